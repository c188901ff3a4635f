using System.Reflection;
using CompleteProject;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's scene with empty prefs and reads what the player would see.
/// </summary>
public abstract class Play : IDisposable
{
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter output = new StringWriter ();
	protected readonly string prefs = Path.GetTempFileName ();
	protected GameScene game;

	protected Play ()
	{
		File.Delete (prefs);
		Console.SetOut (output);
		Restart ();
	}

	public void Dispose ()
	{
		Console.SetOut (console);
		File.Delete (prefs);
	}

	/// <summary>
	/// A new start on the saved prefs, with the scripts' statics as a new process has them.
	/// </summary>
	protected GameScene Restart ()
	{
		BallScript.isFire = ScoreManagerScript.bigPerfect = false;
		foreach (var field in new [] { "m_StoreController", "m_StoreExtensionProvider" })
			typeof (Purchaser).GetField (field, BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, null);
		return game = GameScene.Start (prefs, 7);
	}

	protected string Text (string name)
	{
		return game.Screen ().Split ('\n').Where (l => l.StartsWith (name + ": ")).Select (l => l.Substring (name.Length + 2).TrimEnd ()).FirstOrDefault ();
	}

	protected bool Open (string panel)
	{
		return Text ("panels").Split (", ").Contains (panel);
	}

	protected void Press (string button, int n = 0)
	{
		game.Press (button, n);
	}

	protected void Wait (float seconds, bool paused = false)
	{
		if (paused)
			Host.Pause (true);
		Host.Wait (seconds);
		if (paused)
			Host.Pause (false);
	}

	/// <summary>
	/// Runs frames until the condition holds, for at most the given seconds.
	/// </summary>
	protected void Until (Func<bool> condition, float seconds = 30)
	{
		for (int n = 0; n < seconds * Application.targetFrameRate && !condition (); n++)
			Host.Frame ();
		Assert.True (condition ());
	}

	protected void Tap ()
	{
		Host.Wait (1);
		Host.Touch (TouchPhase.Began, 540, 300);
	}

	/// <summary>
	/// Drags the basket under the next ball in flight until it scores, or away from it until it
	/// lands.
	/// </summary>
	protected void Follow (bool catchIt)
	{
		Func<Rigidbody, bool> flying = b => b.gameObject.activeInHierarchy && !b.isKinematic && !b.GetComponent<BallScript> ().pointOnce;
		Until (() => game.balls.Any (flying));
		var ball = game.balls.First (flying);
		for (int n = 0; n < 600 && flying (ball); n++) {
			float x = Camera.main.WorldToScreenPoint (ball.transform.position).x;
			Host.Touch (TouchPhase.Moved, catchIt ? x : (x < 540 ? 1000 : 80), 300);
		}
	}

	protected BallSkinScript[] Skins {
		get { return game.balls.Select (b => b.GetComponent<BallScript> ().ballSkins).ToArray (); }
	}
}
