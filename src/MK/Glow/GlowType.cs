/*
 * Declares the two glow modes a glow setting can choose between.
 */
namespace MK.Glow {
	
	public enum GlowType
	{
		Selective,
		Fullscreen
	}
}
