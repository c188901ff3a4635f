// The start: builds the scene, then reads the player's commands on standard input, one a line.
using System.Globalization;
using UnityEngine;

// The first argument names the PlayerPrefs file, prefs.json by default. The seed comes from the
// clock, so runs differ.
var game = GameScene.Start (args.Length > 0 ? args [0] : "prefs.json", Environment.TickCount);
string line;
while (!Host.quit && (line = Console.ReadLine ()) != null) {
	var w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
	// Invariant culture makes "1.5" parse the same in every locale. A missing word or a non-number
	// throws, and the catch below handles both.
	Func<int, float> number = i => float.Parse (w [i], CultureInfo.InvariantCulture);
	try {
		switch (w.Length == 0 ? "" : w [0]) {
		case "":
			break;
		case "tap":
			Host.Touch (TouchPhase.Began, number (1), number (2));
			break;
		case "drag":
			Host.Touch (TouchPhase.Moved, number (1), number (2));
			break;
		case "up":
			Host.Release ();
			break;
		case "press":
			// The optional number is truncated: "press skin 3.7" selects 3.
			game.Press (w [1], w.Length > 2 ? (int)number (2) : 0);
			break;
		case "wait":
			Host.Wait (number (1));
			break;
		case "pause":
			Host.Pause (true);
			break;
		case "resume":
			Host.Pause (false);
			break;
		case "back":
			Host.Back ();
			break;
		case "screen":
			Console.Write (game.Screen ());
			break;
		case "quit":
			Host.Quit ();
			break;
		default:
			Console.WriteLine ("unknown command: " + w [0]);
			break;
		}
	} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
		Console.WriteLine ("not understood: " + line);
	}
}
// When input runs out, prefs are still saved; if quit already ran, Quit does nothing.
Host.Quit ();
