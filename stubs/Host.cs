// Host API of the plain Unity engine stand-in (not Unity): what the Unity player does for the game, done here
// by the example and the tests.
//   Reset()                       destroys every object (OnDisable is sent), then forgets clocks, input,
//                                 PlayerPrefs, invokes, LeanTween tweens and records (the screen is always 1280x720)
//   scenes                        the build's scene list, in build index order
//   Build(scene, make)            loads that listed scene: make() creates its objects, and when it returns the
//                                 active ones get Awake and OnEnable (components added later get them at once)
//   Frame(dt), Run(seconds, dt)   runs frames of dt seconds of real time (1/60 by default): Start, FixedUpdate
//                                 in 0.02 s steps of scaled time, Update, due Invokes, LeanTween, OnGUI, then
//                                 OnRenderImage for the behaviours on each enabled camera
//   touches, held, pressed, axes, acceleration
//                                 the input of the next frames; Touch() and Tap() take GUI coordinates (top-left
//                                 origin) and store screen ones; ended touches and pressed keys last one frame,
//                                 a touch that began is stationary after its first frame
//   drawn, blits                  what the last frame's OnGUI drew and its cameras blitted
//   url, ads                      the last address opened, and every ad call made
// Collisions and triggers are the host's: send them with GameObject.SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static readonly List<string> scenes = new List<string>();
		public static readonly List<Touch> touches = new List<Touch>();
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 acceleration;
		public static readonly List<(Rect rect, Texture texture)> drawn = new List<(Rect, Texture)>();
		public static readonly List<(Texture source, RenderTexture destination, Material material)> blits = new List<(Texture, RenderTexture, Material)>();
		public static string url;
		public static readonly List<string> ads = new List<string>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static bool building;
		static float fixedTime;

		public static void Reset()
		{
			objects.ToList().ForEach(Object.DestroyImmediate);
			scenes.Clear();
			touches.Clear();
			held.Clear();
			pressed.Clear();
			axes.Clear();
			acceleration = Vector3.zero;
			drawn.Clear();
			blits.Clear();
			url = null;
			ads.Clear();
			invokes.Clear();
			PlayerPrefs.values.Clear();
			HZVideoAd.fetched.Clear();
			AppTrackerAndroid.session = null;
			LeanTween.tweens.Clear();
			SystemInfo.supportsImageEffects = true;
			Time.time = Time.timeSinceLevelLoad = Time.deltaTime = fixedTime = 0;
			Time.timeScale = 1;
		}

		public static void Build(string scene, Action make)
		{
			Application.Loaded(scenes.IndexOf(scene));
			building = true;
			try
			{
				make();
			}
			finally
			{
				building = false;
			}
			Sync();
		}

		public static void Run(float seconds, float dt = 1f / 60)
		{
			for (float t = 0; t < seconds - dt / 2; t += dt)
				Frame(dt);
		}

		public static void Frame(float dt = 1f / 60)
		{
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			foreach (var b in behaviours.ToArray().Where(b => b.live && !b.started))
			{
				b.started = true;
				b.Send("Start");
			}
			for (fixedTime += Time.deltaTime; fixedTime >= 0.02f; fixedTime -= 0.02f)
				Send("FixedUpdate");
			Send("Update");
			foreach (var call in invokes.Where(c => c.time <= Time.time).ToList())
			{
				invokes.Remove(call);
				if (call.target)
					call.target.Send(call.method);
			}
			LeanTween.Update();
			drawn.Clear();
			GUI.tapUsed = false;
			foreach (var b in Started())
			{
				GUI.Begin();
				b.Send("OnGUI");
			}
			blits.Clear();
			foreach (var camera in objects.ToArray().Select(o => o.GetComponent<Camera>()).Where(c => c && c.enabled && c.gameObject.activeInHierarchy))
			{
				Texture source = new RenderTexture();
				foreach (var b in camera.gameObject.components.OfType<MonoBehaviour>().Where(b => b.live && Message(b.GetType(), "OnRenderImage") != null))
				{
					var destination = new RenderTexture();
					b.Send("OnRenderImage", source, destination);
					source = destination;
				}
			}
			pressed.Clear();
			touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < touches.Count; i++)
				if (touches[i].phase == TouchPhase.Began)
					touches[i] = new Touch(touches[i].fingerId, TouchPhase.Stationary, touches[i].position);
		}

		// A touch by finger fingerId at (x, y) in GUI coordinates, replacing that finger's last one.
		public static void Touch(int fingerId, TouchPhase phase, float x, float y)
		{
			touches.RemoveAll(t => t.fingerId == fingerId);
			touches.Add(new Touch(fingerId, phase, new Vector2(x, Screen.height - y)));
		}

		public static void Tap(float x, float y) { Touch(9, TouchPhase.Ended, x, y); }

		public static void Ad(string call)
		{
			Console.WriteLine(call);
			ads.Add(call);
		}

		static IEnumerable<MonoBehaviour> Started() => behaviours.ToArray().Where(b => b.live && b.started);

		internal static void Send(string message, params object[] args)
		{
			foreach (var b in Started())
				b.Send(message, args);
		}

		internal static MethodInfo Message(Type type, string name)
		{
			if (!messages.TryGetValue((type, name), out var method))
			{
				for (var t = type; method == null && t != null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 2);
				messages[(type, name)] = method;
			}
			return method;
		}

		// Brings every behaviour in line with its object and its enabled flag: Awake once its object is
		// active, then OnEnable or OnDisable when that changes. Nothing is sent while a scene is built.
		internal static void Sync()
		{
			if (building)
				return;
			foreach (var b in behaviours.ToArray())
			{
				bool active = !b.destroyed && b.gameObject.activeInHierarchy;
				if (active && !b.awoken)
				{
					b.awoken = true;
					b.Send("Awake");
				}
				active &= b.enabled && !b.destroyed;
				if (active != b.live)
				{
					b.live = active;
					b.Send(active ? "OnEnable" : "OnDisable");
				}
			}
		}
	}
}
