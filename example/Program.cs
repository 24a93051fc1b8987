// The start: does the Unity player's part for the game on the engine stand-in (stubs/Host.cs). It lists the
// build's scenes, builds the race scene with every component of both parts and what their code looks up,
// then runs frames (60 a second) for the seconds given on the command line, 3 by default.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes the race scene in code: every object, child and field the components need is created and
/// assigned here, as no scene file is loaded.
/// </summary>
public static class RaceScene
{
	/// <summary>
	/// Kept in build index order; Host.Build passes the position of the named scene, so Level1
	/// loads as index 1.
	/// </summary>
	public static readonly string[] scenes = { "MainMenu", "Level1", "Level2", "WorldSelectionScene" };

	// Lists the build's scenes and loads Level1, built here.
	public static void Build()
	{
		// The list must be filled before Build, which looks the scene up in it; a name not listed
		// would give index -1.
		Host.scenes.AddRange(scenes);
		// Make runs while the host is building, so no Awake or OnEnable reaches a component before
		// every field below is set.
		Host.Build("Level1", Make);
	}

	/// <summary>
	/// A named child at local (x, 0, z); an inactive child, with everything beneath it, is passed
	/// over by GameObject.Find and GetComponentsInChildren.
	/// </summary>
	static GameObject Child(GameObject parent, string name, float x = 0, float z = 0, bool active = true)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = new Vector3(x, 0, z);
		child.SetActive(active);
		return child;
	}

	static WheelCollider Wheel(GameObject parent, string name)
	{
		var wheel = Child(parent, name).AddComponent<WheelCollider>();
		// Nothing here simulates ground contact, so each wheel is marked grounded once and stays
		// so.
		wheel.isGrounded = true;
		return wheel;
	}

	// The two AI bikes have the same parts under the same names.
	static void Bike<T>(float x) where T : MonoBehaviour
	{
		// Named after the type, which is how Main finds each bike again with GameObject.Find.
		var go = new GameObject(typeof(T).Name);
		go.transform.position = new Vector3(x, 0, 0);
		go.AddComponent<Rigidbody>();
		go.AddComponent<AudioSource>();
		go.AddComponent<Animation>();
		// dynamic lets one method fill fields that both bike types declare but MonoBehaviour does
		// not; a misnamed field fails only when this line runs.
		dynamic bike = go.AddComponent<T>();
		bike.CoM = Child(go, "CoM").transform;
		bike.WheelF = Wheel(go, "WheelF");
		bike.WheelR = Wheel(go, "WheelR");
		var rider = Child(go, "Rider");
		rider.AddComponent<Animation>();
		bike.man = rider.transform;
	}

	static void Make()
	{
		// Host.Frame passes each enabled camera's image through those of its behaviours that have
		// OnRenderImage, in the order they were added, so the order of these lines sets the order
		// of the effects.
		var camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		var grayscale = camera.AddComponent<GrayscaleEffect>();
		grayscale.shader = new Shader();
		grayscale.textureRamp = new Texture2D { name = "GrayscaleRamp" };
		var colorCorrection = camera.AddComponent<ColorCorrectionEffect>();
		colorCorrection.shader = new Shader();
		colorCorrection.textureRamp = new Texture2D { name = "ColorRamp" };
		camera.AddComponent<EdgeDetectEffect>().shader = new Shader();

		new GameObject("AdsAPI").AddComponent<AdsAPI>();

		var sound = new GameObject("SoundManager2").AddComponent<SoundManager2>();
		sound.soundSource = sound.gameObject.AddComponent<AudioSource>();
		sound.soundSource.clip = new AudioClip { name = "ButtonSound" };
		sound.musicSound = sound.gameObject.AddComponent<AudioSource>();

		var canvas = new GameObject("Canvas");
		var gui = canvas.AddComponent<GUIManager2>();
		// MainScreen, PauseBtn and the on buttons start active; the other screens and the off
		// buttons are built inactive.
		gui.MainScreen = Child(canvas, "MainScreen");
		gui.GameOverScreen = Child(canvas, "GameOverScreen", active: false);
		gui.PauseScreen = Child(canvas, "PauseScreen", active: false);
		gui.SittingScreen = Child(canvas, "SittingScreen", active: false);
		gui.SettingsScreen = Child(canvas, "SettingsScreen", active: false);
		gui.PauseBtn = Child(canvas, "PauseBtn");
		gui.soundOnButton = Child(canvas, "soundOnButton");
		gui.soundOffButton = Child(canvas, "soundOffButton", active: false);
		gui.CarsoundOnButton = Child(canvas, "CarsoundOnButton");
		gui.CarsoundOffButton = Child(canvas, "CarsoundOffButton", active: false);
		gui.text = Child(canvas, "Text").AddComponent<Text>();
		gui.positionText = Child(canvas, "PositionText").AddComponent<Text>();
		gui.storeUrl = "market://details?id=com.example.racing";

		new GameObject("CoinAct").AddComponent<CoinAct>();

		// An oval of eight waypoints; the last is named point8, after which the bikes go round again.
		var waypoints = new GameObject("WayPointsContainer");
		// Point i+1 sits at (20 sin 45i°, 40 (1 - cos 45i°)): point1 at (0, 0), point3 at (20,
		// 40), point5 at (0, 80) and point7 at (-20, 40).
		for (int i = 0; i < 8; i++)
			Child(waypoints, "point" + (i + 1), 20 * (float)Math.Sin(i * Math.PI / 4), 40 * (float)(1 - Math.Cos(i * Math.PI / 4)));
		new GameObject("center");
		new GameObject("left");
		new GameObject("right");

		Bike<BikePlay1>(-4);
		Bike<BikePlay2>(4);

		var car = new GameObject("PlayerCar");
		car.transform.position = new Vector3(0, 0, -3);
		car.AddComponent<Rigidbody>();
		var player = car.AddComponent<PlayerCar_Script>();
		player.FrontLeftWheel = Wheel(car, "FrontLeftWheel");
		player.FrontRightWheel = Wheel(car, "FrontRightWheel");
		player.BackLeftWheel = Wheel(car, "BackLeftWheel");
		player.BackRightWheel = Wheel(car, "BackRightWheel");
		player.GearRatio = new float[] { 4.31f, 2.71f, 1.88f, 1.41f, 1.13f, 0.93f };
		Child(car, "MirrorCamera").AddComponent<Camera>();
		player.Chances = new GameObject("Chances").AddComponent<GUITexture>();
		player.Star = new Texture2D { name = "Star" };
		player.StarActive = new Texture2D { name = "StarActive" };
		player.TitleTexture = new Texture2D { name = "Title" };
		new GameObject("StartEngineAudioSource").AddComponent<AudioSource>();
		new GameObject("BackLights");

		new GameObject("HeyZap").AddComponent<HeyZap>();
		new GameObject("ChartBoost").AddComponent<ChartBoost>();
	}
}

public static class Program
{
	public static int Main(string[] args)
	{
		// Parsed with the invariant culture, so 2.5 reads the same under any locale; a value that
		// is not a number throws.
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 3;
		Console.WriteLine("Scenes in the build: " + string.Join(", ", RaceScene.scenes));
		RaceScene.Build();
		// At the default step of 1/60 s, 3 seconds are 180 frames; Run's half-step margin keeps
		// float rounding from adding one more.
		Host.Run(seconds);
		foreach (var name in new[] { "BikePlay1", "BikePlay2" })
			Console.WriteLine(name + " steers " + GameObject.Find(name).transform.FindChild("WheelF").GetComponent<WheelCollider>().steerAngle.ToString("F1", CultureInfo.InvariantCulture) + " degrees toward its waypoint");
		return 0;
	}
}
