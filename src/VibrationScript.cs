using UnityEngine;

/// <summary>
/// Whether a perfect streak may vibrate the phone; on by default.
/// </summary>
public class VibrationScript : MonoBehaviour
{
	public static bool allowVibrate = true;
}
