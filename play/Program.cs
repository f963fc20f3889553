// The engine's host part for the console: builds the three scenes in code, feeds typed commands to the
// stand-in's Input, runs them at 60 frames a second and prints a status line after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// BuildLevel fills these fields for Status and the tests; after another scene loads they still
/// point at the old level's objects, and Status reads them only in scene 1.
/// </summary>
public static class Program {

	public static Player Player;
	public static EnableCardboard CardboardButton;
	public static TextMesh Score, Timer;

	/// <summary>
	/// Make collects every parentless object here; Build hands them to Engine and empties the list,
	/// so each scene starts from nothing.
	/// </summary>
	static List<GameObject> _roots = new List<GameObject>();

	static void Main(string[] args) {
		SystemInfo.supportsGyroscope = args.Contains("--gyro");
		Start();
		Status();
		for(string line; (line = Console.ReadLine()) != null;) {
			if(Command(line)) Status();
		}
	}

	public static void Start() {
		// Build must be in place before the first Load, which calls it, as does every later scene
		// switch.
		Engine.Build = Build;
		Engine.Load(0);
	}

	// Runs one typed command; false for an unknown one.
	public static bool Command(string line) {
		// Four empty strings of padding keep words[0] and n[0] to n[2] in range: "tilt 30" gives n
		// = {30, 0, 0, 0, 0}, a blank line gives words[0] = "", and a word that does not parse
		// becomes 0.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Concat(Enumerable.Repeat("", 4)).ToArray();
		float[] n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f).ToArray();
		switch(words[0]) {
			case "wait": Frames(n[0]); break;
			case "click":
				// Held for one frame and released on the next, so the frame loop sees exactly one
				// press for GetMouseButtonDown.
				Input.mouseHeld = true;
				Frames(0);
				Input.mouseHeld = false;
				Frames(0);
				break;
			case "drag":
				// The first frame presses at the old position, the second at the moved one;
				// mousePosition is never reset, so drags add up.
				Input.mouseHeld = true;
				Frames(0);
				Input.mousePosition += new Vector3(n[0], n[1], 0);
				Frames(0);
				break;
			// Fire stays held for the given seconds; with no number it lasts the one frame that
			// Frames always runs.
			case "fire": Input.fire1 = true; Frames(n[0]); break;
			case "cardboard": CardboardButton?.CardboardButtonClicked(); Frames(0); break;
			case "gyro": GyroCam.Instance?.SetGyroInput(); Frames(0); break;
			case "manual": GyroCam.Instance?.SetManualInput(); Frames(0); break;
			case "tilt": Input.gyro.attitude = Quaternion.Euler(n[0], n[1], n[2]); Frames(0); break;
			case "": return false;
			default: Console.WriteLine("unknown command: " + words[0]); return false;
		}
		// Every command ends with mouse and fire released, so nothing stays held into the next
		// one.
		Input.mouseHeld = Input.fire1 = false;
		return true;
	}

	// At least one frame.
	static void Frames(float seconds) {
		// Seconds become frames at 60 a second: 0.5 gives 30 frames and 1.05 gives 63, while a
		// value of at most half a frame rounds to 0 and still runs one.
		for(int i = 0; i < Math.Max(1, Math.Round(seconds * 60)); i++) Engine.Frame();
	}

	static void Status() {
		// Scene 0 is the start screen, and any scene other than 1 is reported as game over.
		if(Engine.loadedScene != 1) {
			Console.WriteLine($"scene {Engine.loadedScene}: {(Engine.loadedScene == 0 ? "start screen" : "game over")}, click to play");
			return;
		}
		Transform socket = Player.SelectedObjectSocket.transform;
		// Player's non-public _ammo field is read by reflection, for display only.
		object ammo = typeof(Player).GetField("_ammo", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Player);
		Vector3 view = Player.transform.rotation.eulerAngles;
		Console.WriteLine($"scene 1 | time {Timer.text} | score {Score.text} | health {Player.Health} | holding {(socket.childCount > 0 ? socket.GetChild(0).gameObject.name + " x" + ammo : "nothing")}"
			+ $" | view pitch {view.x:F0} yaw {view.y:F0} | VR {(Player.GetComponent<Cardboard>().enabled ? "on" : "off")} {CardboardButton.CardboardButtonImage.sprite?.name}");
	}

	static GameObject[] Build(int scene) {
		if(scene != 1) {
			// Every scene but 1 gets the same one-object screen whose StartScreen loads scene 1;
			// only the name differs.
			Make(scene == 0 ? "Start screen" : "Game over", Vector3.zero).AddComponent<StartScreen>().LevelToLoad = 1;
		} else {
			BuildLevel();
		}
		GameObject[] roots = _roots.ToArray();
		_roots.Clear();
		return roots;
	}

	// The player stands at the origin and looks toward -Z; the baskets lie just below the view,
	// one to each side, and the enemies come from 20 units ahead.
	static void BuildLevel() {
		GameObject camera = Make("Main Camera", new Vector3(0, 1.6f, 0));
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<GyroCam>().GyroButtonGO = Make("Gyro button", Vector3.zero);
		camera.AddComponent<Cardboard>();
		camera.AddComponent<StereoController>();
		camera.AddComponent<CardboardHead>();
		Player = camera.AddComponent<Player>();
		Player.Spawnpoint = new Vector3(0, -0.2f, 0.6f);
		Player.ThrowForce = 10f;
		Player.SelectedObjectSocket = Make("Selected object socket", new Vector3(0.3f, 1.3f, -0.6f), camera.transform);

		GameObject button = Make("Cardboard button", Vector3.zero);
		CardboardButton = button.AddComponent<EnableCardboard>();
		CardboardButton.CameraGO = camera;
		CardboardButton.CardboardButtonImage = button.AddComponent<Image>();
		CardboardButton.CardboardSprites = Enumerable.Range(0, 4).Select(i => new Sprite { name = "cardboard" + i }).ToArray();

		// Ketchup gives 5 throws of 5 damage and mustard 3 throws of 10, so an Enemy's default
		// health of 10 takes two ketchup hits or one mustard hit.
		GameObject ketchup = Condiment("Ketchup", 5, 5f), mustard = Condiment("Mustard", 3, 10f);
		foreach(GameObject condiment in new[] { ketchup, mustard }) {
			// Ketchup's basket goes left at x = -1 and mustard's right at x = 1, both 3 units
			// ahead.
			GameObject basket = Make(condiment.name + " basket", new Vector3(condiment == ketchup ? -1 : 1, 0.6f, -3));
			basket.tag = "Basket";
			basket.AddComponent<BoxCollider>();
			basket.AddComponent<Basket>().Throwable = condiment;
		}

		// Because it is made with new GameObject rather than Make, the enemy stays out of the
		// scene's objects, like the condiments.
		GameObject enemy = new GameObject("Enemy");
		enemy.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		EnemySpawnManager waves = Make("Enemy spawn manager", new Vector3(0, 1, -20)).AddComponent<EnemySpawnManager>();
		waves.Enemies = new[] { enemy.AddComponent<Enemy>() };
		waves.PlayerObject = Player;
		for(int i = -1; i <= 1; i++) Make("Enemy spawn point", new Vector3(i * 0.5f, 1, -20), waves.transform);

		ObjectSpawnManager shelf = Make("Object spawn manager", new Vector3(4, 0.5f, -6)).AddComponent<ObjectSpawnManager>();
		shelf.Objects = new[] { ketchup, mustard };
		for(int i = 0; i < 3; i++) Make("Object spawn point", new Vector3(4, 0.5f, -5 - i), shelf.transform);

		Score = Make("Score", new Vector3(-2, 3, -8)).AddComponent<TextMesh>();
		Score.text = "0";
		Score.gameObject.AddComponent<ScoreManager>();
		Timer = Make("Timer", new Vector3(2, 3, -8)).AddComponent<TextMesh>();
		Timer.gameObject.AddComponent<GameTimer>();
		GameObject sound = Make("Sound manager", Vector3.zero);
		sound.AddComponent<AudioSource>();
		sound.AddComponent<SoundManager>().clips = new[] { new AudioClip { name = "Music" } };
		Make("Sign", new Vector3(0, 4, -10)).AddComponent<RotatingObject>().RotateSpeed = 45f;
	}

	// A condiment prefab, left out of the scene: only its copies run.
	static GameObject Condiment(string name, int ammo, float damage) {
		GameObject condiment = new GameObject(name);
		PickupObject item = condiment.AddComponent<PickupObject>();
		item.Ammo = ammo;
		item.Damage = damage;
		item.SplashParticle = new GameObject(name + " splash");
		item.Clip = new AudioClip { name = name + " splat" };
		condiment.AddComponent<Rigidbody>();
		condiment.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
		return condiment;
	}

	static GameObject Make(string name, Vector3 position, Transform parent = null) {
		GameObject g = new GameObject(name);
		g.transform.position = position;
		// The parent test uses Object's bool conversion; only parentless objects become roots, and
		// children enter the scene through their root.
		if(parent) g.transform.SetParent(parent);
		else _roots.Add(g);
		return g;
	}
}
