// The host's part: builds the scene the game's scripts expect (objects, components, serialized
// fields and data, the physical layout), starts it, and gives the player its buttons and screen.
using System.Text;
using CompleteProject;
using UnityEngine;
using UnityEngine.UI;

public class GameScene
{
	public const string appId = "com.example.catchballs";
	/// <summary>
	/// Maps each button's name to its Button and the action Press runs. The key is the name given
	/// to AddButton, even where the object is renamed afterwards. A later AddButton with the same
	/// name would replace the earlier entry.
	/// </summary>
	public readonly Dictionary<string, (Button button, Action<int> press)> buttons = new Dictionary<string, (Button, Action<int>)> ();
	/// <summary>
	/// Texts, panels and animators are recorded only so that Screen can list them. Objects made
	/// with Make or Add alone never appear there.
	/// </summary>
	readonly List<Text> texts = new List<Text> ();
	readonly List<GameObject> panels = new List<GameObject> ();
	readonly List<Animator> animators = new List<Animator> ();
	public ScoreManagerScript score;
	public BallManagerScript ballManager;
	public MissionsScript missions;
	public StarsScript stars;
	public Purchaser purchaser;
	public Transform basket;
	public Rigidbody[] balls;

	/// <summary>
	/// Empties the engine, builds the scene with PlayerPrefs from prefsPath and starts it.
	/// </summary>
	public static GameScene Start (string prefsPath, int seed)
	{
		// Reset runs before anything is built, because it empties the engine's object lists.
		// Building first would leave the new objects out of the scene.
		Host.Reset (prefsPath, seed);
		Application.identifier = appId;
		// Build has to finish before Host.Start. Start then wakes the active objects in creation
		// order, so each script's Awake and Start sees a complete scene with every field set.
		var scene = new GameScene ();
		scene.Build ();
		Host.Start ();
		return scene;
	}

	static GameObject Make (string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject (name);
		go.transform.parent = parent;
		go.SetActive (active);
		return go;
	}

	static T Add<T> (string name, Transform parent = null, bool active = true) where T : Component, new ()
	{
		return Make (name, parent, active).AddComponent<T> ();
	}

	/// <summary>
	/// Position and size are local to parent. Depth is fixed at 1 and z at 0, so every box lies in
	/// the plane the camera looks at.
	/// </summary>
	static GameObject Box (string name, Transform parent, float x, float y, float width, float height, bool trigger = false)
	{
		var box = Add<Collider> (name, parent);
		box.transform.localPosition = new Vector3 (x, y, 0);
		box.size = new Vector3 (width, height, 1);
		box.isTrigger = trigger;
		return box.gameObject;
	}

	Text Label (string name, Transform parent)
	{
		var text = Add<Text> (name, parent);
		texts.Add (text);
		return text;
	}

	GameObject Panel (string name, Transform parent = null, bool active = false)
	{
		// Panels start inactive unless asked otherwise, unlike Make.
		var panel = Make (name, parent, active);
		panels.Add (panel);
		return panel;
	}

	Animator Anim (string name, Transform parent = null)
	{
		var animator = Add<Animator> (name, parent);
		animators.Add (animator);
		return animator;
	}

	/// <summary>
	/// The action receives the number given to Press. Only the "skin" button uses it, as a skin
	/// index.
	/// </summary>
	Button AddButton (string name, Transform parent, Action<int> press, bool active = true)
	{
		var button = Add<Button> (name, parent, active);
		buttons [name] = (button, press);
		return button;
	}

	static T[] Many<T> (int count, Func<int, T> make)
	{
		// make is called for 0 to count-1 in order, so array index i is also creation order.
		return Enumerable.Range (0, count).Select (make).ToArray ();
	}

	void Build ()
	{
		// Translations first: ScoreManagerScript.Start reads them.
		var trad = Add<TraductionScript> ("traduction");
		trad.english = new [] { "Best", "New record!" };
		trad.french = new [] { "Meilleur", "Nouveau record !" };
		trad.chinese = new [] { "最高分", "新纪录！" };

		var camera = Add<Camera> ("Main Camera");
		// The tag lets Camera.main find this camera; Pixels depends on that.
		camera.tag = "MainCamera";
		// A half-height of 10 units shows y from -10 to 10. The touch surface's height of 21
		// covers it, and the ground at -11 lies just past the bottom edge.
		camera.orthographicSize = 10;
		camera.transform.position = new Vector3 (0, 0, -10);

		// The world: the touch surface on layer 8, the ground below the screen and the hider below it.
		var touch = Add<Collider> ("touch");
		touch.gameObject.layer = 8;
		touch.size = new Vector3 (12, 21, 0.02f);
		Box ("ground", null, 0, -11, 40, 1).tag = "ground";
		Box ("hider", null, 0, -14, 40, 1).tag = "hider";

		var canvas = new GameObject ("canvas").transform;
		// This animator goes to moveBasket.canvasAnim but not through Anim, so Screen does not
		// list its state.
		var ui = canvas.gameObject.AddComponent<Animator> ();
		stars = canvas.gameObject.AddComponent<StarsScript> ();
		stars.starsMoneyCustom = Label ("stars-menu", canvas);
		stars.starsMoneyGame = Label ("stars", canvas);
		// Each manager script gets its own object. Build fills their fields before Host.Start
		// wakes them.
		score = Add<ScoreManagerScript> ("score-manager");
		ballManager = Add<BallManagerScript> ("ball-manager");
		missions = Add<MissionsScript> ("missions");
		var moveBasket = Add<MoveBasketScript> ("basket-control");
		var starsGame = Add<StarsGameScript> ("gift");
		var ads = Add<AdsManagerScript> ("AdsManager");
		var panelSkins = Add<PanelSkinsScript> ("skins-control");

		// The basket: rims at its edges, detector 1 above the opening, detector 2 inside below it,
		// detector 3 beside its lower part, ForceDefeat under the net, ChangeBallLayer in it.
		basket = new GameObject ("basket").transform;
		// The basket's child boxes are placed relative to this point, so moving the basket moves
		// all of them.
		basket.position = new Vector3 (0, -6, 0);
		// Each rim is 0.3 wide and centred at ±1.25, so the opening runs from -1.1 to 1.1. The
		// 2-wide detectors fit inside it.
		Box ("rim", basket, -1.25f, 0, 0.3f, 1.2f).tag = "basket";
		Box ("rim", basket, 1.25f, 0, 0.3f, 1.2f).tag = "basket";
		var detectors = new [] { Box ("detector_1", basket, 0, 1, 2, 0.6f, true), Box ("detector_2", basket, 0, -0.3f, 2, 0.4f, true),
			Box ("detector_3", basket, -1.9f, -0.6f, 1, 1, true), Box ("detector_3", basket, 1.9f, -0.6f, 1, 1, true) };
		for (int i = 0; i < detectors.Length; i++) {
			var detect = detectors [i].AddComponent<DetectBallScript> ();
			// The index is capped at 2. Indexes 0 and 1 give the enum's first two values, and both
			// detector_3 boxes (indexes 2 and 3) share the third.
			detect.currDetector = (DetectBallScript.detector)Math.Min (i, 2);
			detect.scoreManager = score;
		}
		Box ("change-layer", basket, 0, -0.6f, 2, 0.3f, true).AddComponent<ChangeBallLayerScript> ();
		Box ("force-defeat", basket, 0, -1.2f, 1.6f, 0.5f, true).AddComponent<ForceDefeatScript> ();

		// The pool of balls, each with 35 skins and a star.
		var ballMaterial = new Material ();
		var smallMaterial = new Material ();
		// Ten balls are pooled. Each starts inactive and parked at y 30, far above the top edge at
		// 10, on layer 9 rather than the touch surface's 8.
		balls = Many (10, i => {
			var body = Add<Rigidbody> ("ball", null, false);
			body.tag = "ball";
			body.gameObject.layer = 9;
			body.transform.position = new Vector3 (0, 30, 0);
			body.gameObject.AddComponent<Collider> ();
			var skin = Add<BallSkinScript> ("skin", body.transform);
			// Only skin-0 starts active, so each ball begins with the first of its 35 skins
			// showing.
			skin.AllSkins = Many (35, s => Make ("skin-" + s, skin.transform, s == 0));
			skin.stars = Make ("star", skin.transform, false);
			var ball = body.gameObject.AddComponent<BallScript> ();
			ball.scoreManager = score;
			ball.ballSkins = skin;
			ball.myTrail = body.gameObject.AddComponent<TrailRenderer> ();
			ball.particlesFire = body.gameObject.AddComponent<ParticleSystem> ();
			ball.particlesRainbow = body.gameObject.AddComponent<ParticleSystem> ();
			ball.smallVector = new Vector3 (0.6f, 0.6f, 0.6f);
			ball.normalBall = ballMaterial;
			ball.smallBall = smallMaterial;
			return body;
		});

		// Menu.
		score.bestScoreMenu = Label ("best-menu", canvas);
		score.maxPerfectMenu = Label ("max-perfect-menu", canvas);
		score.textScore = Label ("score", canvas);
		// The lambda reads purchaser only when pressed. The field is assigned further down, so it
		// is set by the time any button can be pressed.
		var noAds = AddButton ("no-ads", canvas, n => purchaser.BuyConsumable ("no_ads")).gameObject;
		// Only the GameObject is renamed. Press still knows this button as "no-ads".
		noAds.name = "remove_ads";
		// The same object is given to both scripts, so showing or hiding it through either affects
		// both.
		score.noAds = moveBasket.noAds = noAds;
		AddButton ("stars", canvas, n => moveBasket.StartGameStars ());
		AddButton ("buy-stars", canvas, n => purchaser.BuyConsumable ("stars_25"));
		AddButton ("restore", canvas, n => purchaser.RestorePurchases ());
		var skinsButton = AddButton ("skins", canvas, n => panelSkins.ShowAll ());
		// One Image serves as the notification on the skins button for both scripts.
		score.notifImage = panelSkins.notifImage = skinsButton.gameObject.AddComponent<Image> ();
		var settings = Add<SettingsScript> ("settings-control");
		settings.panel = Panel ("settings", canvas);
		AddButton ("settings", canvas, n => settings.Show ());
		// The close button sits inside the inactive settings panel. Pressing it reports "not on
		// screen" until settings.Show has made the panel active.
		AddButton ("settings-close", settings.panel.transform, n => settings.Hide ());
		var googlePlay = Add<GooglePlayScript> ("google-play");
		AddButton ("leaderboard", canvas, n => googlePlay.ShowScore ());
		Add<FacebookScript> ("facebook");
		Add<VibrationScript> ("vibration");
		Add<AnalyticsEventScript> ("analytics");
		Add<TCP2_ShaderUpdateUnityTime> ("shader-time");
		purchaser = Add<Purchaser> ("purchaser");
		purchaser.starsManager = stars;

		// Missions progress, on the menu and on the skins panel.
		missions.scoreManager = score;
		// The four threshold tables hold 8, 4, 4 and 4 steps.
		missions.valueScore = new [] { 10, 25, 50, 75, 100, 150, 200, 300 };
		missions.valuePerfect = new [] { 10, 50, 100, 250 };
		missions.valueMaxPerfect = new [] { 3, 5, 7, 10 };
		missions.valueLaunch = new [] { 5, 20, 50, 100 };
		var skinsPanel = Panel ("skins", canvas);
		// Index 0 is the menu's slider and index 1 the skins panel's; textSlider below keeps the
		// same order.
		missions.sliders = new [] { Add<Slider> ("missions-slider", canvas), Add<Slider> ("missions-slider", skinsPanel.transform) };
		foreach (var slider in missions.sliders)
			slider.maxValue = 35;
		missions.textSlider = new [] { Label ("missions", canvas), Label ("missions", skinsPanel.transform) };

		// Gift timer.
		starsGame.timerGift = Label ("gift-timer", canvas);
		starsGame.imageGiftGrey = Add<Image> ("gift-grey", canvas);
		starsGame.imageGiftYellow = Add<Image> ("gift-yellow", canvas);
		// The timer is reset right after the rewarded ad is requested, without waiting for any
		// reward callback.
		starsGame.buttonGift = AddButton ("gift", canvas, n => {
			ads.PlayRewarded ("stars");
			starsGame.ResetTimer ();
		});

		// In game.
		ballManager.canvasLevel = Anim ("level", canvas);
		ballManager.smallLevel = Label ("level", canvas);
		ballManager.bigLevel = Label ("level-big", canvas);
		ballManager.bonusValue = Label ("level-bonus", canvas);
		// The warning panel starts inactive, like every Panel, and its transform is handed over
		// separately.
		ballManager.canvasWarning = Panel ("warning", canvas);
		ballManager.warningTransform = ballManager.canvasWarning.transform;
		score.perfectUI = Label ("perfect", canvas);
		score.perfectUIYellow = Label ("perfect-yellow", canvas);
		score.valuePerfect = Label ("perfect-value", canvas);
		score.valuePerfectBig = Label ("perfect-value-big", canvas);
		score.animCanvas = Anim ("score-popup", canvas);
		score.animCanvasGame = Anim ("perfect-popup", canvas);
		score.camAnim = camera.gameObject.AddComponent<Animator> ();
		// Eight score particle systems are made, all directly under the canvas.
		score.ParticlesScores = Many (8, i => Add<ParticleSystem> ("score-particles", canvas));

		// End of a round.
		var end = Make ("end", canvas).transform;
		score.panelEnd = Anim ("end", end);
		score.scoreEnd = Label ("score-end", end);
		score.bestScore = Label ("best-end", end);
		score.maxPerfectEnd = Label ("max-perfect-end", end);
		score.bestGO = Panel ("best", end);
		score.newRecordText = Label ("new-record", score.bestGO.transform);
		// The five fireworks start inactive under the best panel, so they can show only once
		// bestGO is active.
		score.allFireWorks = Many (5, i => Make ("firework", score.bestGO.transform, false));
		var goContinue = Panel ("continue", end);
		// Only element 0 is a Panel, so Screen's panel line lists "continue" but never the other
		// two objects.
		score.goContinue = new [] { goContinue, Make ("continue-text", end, false), Make ("continue-video", end, false) };
		score.circleBlue = goContinue.AddComponent<Image> ();
		// The button lives inside the continue panel, so Press accepts it only while that panel is
		// active; the same holds for retry below.
		AddButton ("continue", goContinue.transform, n => score.AskRewarded ());
		score.goRetry = Panel ("retry", end);
		AddButton ("retry", score.goRetry.transform, n => score.Reset ());

		// New skin won.
		score.popUpSkin = Panel ("new-skin", canvas);
		score.allBalls = Many (35, i => Add<Image> ("new-skin-" + i, score.popUpSkin.transform));
		AddButton ("equip", score.popUpSkin.transform, n => score.EquipSkin ());
		AddButton ("new-skin-close", score.popUpSkin.transform, n => score.CloseSkins ());

		// Skins panel and the mission pop-up of a locked skin.
		panelSkins.allGO = skinsPanel;
		panelSkins.missionsScript = missions;
		panelSkins.starsScript = stars;
		// One BallSkinScript per pooled ball gives ten entries, in the pool's order.
		panelSkins.allBallsSkin = balls.Select (b => b.GetComponent<BallScript> ().ballSkins).ToArray ();
		panelSkins.selectRect = new GameObject ("selected", typeof (RectTransform)).transform as RectTransform;
		panelSkins.allBalls = Many (35, i => {
			var entry = new GameObject ("skin-" + i, typeof (RectTransform)).transform as RectTransform;
			entry.parent = skinsPanel.transform;
			// The grid has five columns: skin 7 goes to column 2, row 1, and skin 34 to column 4,
			// row 6.
			entry.localPosition = new Vector3 (i % 5, i / 5, 0);
			Add<Image> ("ballon", entry);
			return entry;
		});
		panelSkins.allInfo = Many (35, i => Make ("info", panelSkins.allBalls [i]));
		// Only the first eight entries get a mystery child.
		panelSkins.mystereGO = Many (8, i => Make ("mystery", panelSkins.allBalls [i]));
		// A single button serves every skin. "press skin 7" calls SelectSkins(7), and with no
		// number the index is 0.
		AddButton ("skin", skinsPanel.transform, n => panelSkins.SelectSkins (n));
		AddButton ("skins-close", skinsPanel.transform, n => panelSkins.Hide ());
		panelSkins.panelMissions = Panel ("mission", canvas);
		var mission = panelSkins.panelMissions.transform;
		panelSkins.animPop = Anim ("mission", mission);
		panelSkins.allBallons = Many (35, i => Add<Image> ("mission-ball", mission));
		panelSkins.allText = new [] { "Score", "Perfects", "Perfects in a row", "Games played", "Calendar" };
		panelSkins.explain = Label ("mission-goal", mission);
		panelSkins.valueProgress = Label ("mission-progress", mission);
		panelSkins.sliderPop = Add<Slider> ("mission-slider", mission);
		AddButton ("mission-close", mission, n => panelSkins.HidePopMissions ());

		// Calendar.
		var calendar = Add<CalendarScript> ("calendar-control");
		calendar.calendarGO = Panel ("calendar", canvas);
		// Days are named day-1 to day-7; element i is day i+1, and all start hidden.
		calendar.yellowBackground = Many (7, i => Make ("day-" + (i + 1), calendar.calendarGO.transform, false));
		calendar.missionsScript = missions;
		calendar.starsScript = stars;
		AddButton ("calendar-close", calendar.calendarGO.transform, n => calendar.CloseCalendar ());

		// The scripts' references to each other.
		score.starsScript = stars;
		score.ballManager = ballManager;
		score.missionsScript = missions;
		score.moveBasketScript = moveBasket;
		score.trad = trad;
		score.panelSkins = panelSkins;
		score.adsManager = ads;
		ads.scoreManager = score;
		ads.starsScript = stars;
		ads.askRate = Panel ("rate", canvas);

		// These arrays follow the pool's order, so index i names the same ball in each.
		// moveBasket.allBalls below is the very same ballScript array.
		ballManager.newTransform = balls.Select (b => b.transform).ToArray ();
		ballManager.myBall = balls;
		ballManager.ballScript = balls.Select (b => b.GetComponent<BallScript> ()).ToArray ();
		ballManager.mainCamera = camera;
		ballManager.starsGame = starsGame;
		ballManager.scoreManager = score;
		ballManager.force = 250;
		ballManager.torkMe = new Vector3 (0, 0, 5);
		ballManager.torkFront = new Vector3 (0, 0, 3);
		// Each of the 19 colours keeps green at 0.5 while red climbs and blue falls. i=0 gives (0,
		// 0.5, 1), i=9 gives (0.5, 0.5, 0.5) and i=18 gives (1, 0.5, 0).
		ballManager.colorLevel = Many (19, i => new Color (i / 18f, 0.5f, 1 - i / 18f));
		ballManager.allTextures = Many (10, i => new Texture ());
		ballManager.ballonMaterial = ballMaterial;

		moveBasket.basketTrans = basket;
		moveBasket.allBalls = ballManager.ballScript;
		moveBasket.ballManager = ballManager;
		moveBasket.canvasAnim = ui;
		moveBasket.netMaterial = new Material ();
		moveBasket.backgroundMaterial = new Material ();
		moveBasket.torusMaterial = new Material ();
		moveBasket.torusGOLD = new Material ();
		// The renderer and both particle systems sit on the basket object itself, beside its child
		// boxes.
		moveBasket.torusMesh = basket.gameObject.AddComponent<MeshRenderer> ();
		moveBasket.normalNet = new Texture ();
		moveBasket.burningNet = new Texture ();
		moveBasket.particlesShiny = basket.gameObject.AddComponent<ParticleSystem> ();
		moveBasket.particlesSystem = basket.gameObject.AddComponent<ParticleSystem> ();
		moveBasket.newColor = new Color (1, 0.5f, 0);
	}

	/// <summary>
	/// A button's handlers run only while its object is active and the Button enabled.
	/// </summary>
	public void Press (string name, int n = 0)
	{
		// An unknown, disabled or hidden button is reported on the console instead of throwing, so
		// a command script keeps running.
		if (!buttons.TryGetValue (name, out var b))
			Console.WriteLine ("unknown button: " + name);
		else if (!b.button.enabled || !b.button.gameObject.activeInHierarchy)
			Console.WriteLine ("button " + name + " is not on screen");
		else
			b.press (n);
	}

	static string Pixels (Vector3 position)
	{
		var p = Camera.main.WorldToScreenPoint (position);
		// Math.Round rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
		return Math.Round (p.x) + " " + Math.Round (p.y);
	}

	/// <summary>
	/// Each active Text that shows something, the balls in flight and the basket in screen pixels, the open panels and
	/// the last animation each animator was asked to play.
	/// </summary>
	public string Screen ()
	{
		var s = new StringBuilder ();
		foreach (var text in texts.Where (t => t.gameObject.activeInHierarchy && t.text != ""))
			s.AppendLine (text.name + ": " + text.text);
		// Only active, non-kinematic balls count as in flight; a parked or held ball is left out.
		foreach (var ball in balls.Where (b => b.gameObject.activeInHierarchy && !b.isKinematic))
			s.AppendLine ("ball at " + Pixels (ball.transform.position));
		s.AppendLine ("basket at " + Pixels (basket.position));
		s.AppendLine ("panels: " + string.Join (", ", panels.Where (p => p.activeInHierarchy).Select (p => p.name)));
		// An animator appears only once something has set its state.
		foreach (var animator in animators.Where (a => a.state != null))
			s.AppendLine ("animation " + animator.name + ": " + animator.state);
		return s.ToString ();
	}
}
