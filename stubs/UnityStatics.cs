// Part of the plain Unity engine stand-in (not Unity): time, input, screen, scenes, PlayerPrefs (in memory),
// resources, logging and IMGUI as the game calls them. Host.cs sets what the player would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum ScreenOrientation { Unknown, LandscapeLeft }

	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		// Screen coordinates: the origin is the bottom-left corner.
		public Vector2 position;

		public Touch(int fingerId, TouchPhase phase, Vector2 position)
		{
			this.fingerId = fingerId;
			this.phase = phase;
			this.position = position;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public static class Input
	{
		public static Touch[] touches => Host.touches.ToArray();
		public static Vector3 acceleration => Host.acceleration;
		public static bool GetKey(KeyCode key) => Host.held.Contains(key) || Host.pressed.Contains(key);
		public static bool GetKeyDown(KeyCode key) => Host.pressed.Contains(key);
		public static float GetAxis(string axisName) => Host.axes.GetValueOrDefault(axisName);
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 in this stub, whereas Unity reports the size of the real screen or
		/// window.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
		public static ScreenOrientation orientation { get; set; }
	}

	public static class SystemInfo
	{
		public static bool supportsImageEffects = true;
	}

	public static class Application
	{
		public static int loadedLevel { get; private set; }
		public static string loadedLevelName { get; private set; }

		// The scene is not rebuilt: the level changes, its clock restarts and OnLevelWasLoaded is sent.
		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= Host.scenes.Count)
			{
				Debug.LogError("Level " + index + " is not in the build's scenes");
				return;
			}
			Loaded(index);
			Host.Send("OnLevelWasLoaded", index);
		}

		public static void LoadLevel(string name)
		{
			if (Host.scenes.Contains(name))
				LoadLevel(Host.scenes.IndexOf(name));
			else
				Debug.LogError("Level '" + name + "' is not in the build's scenes");
		}

		internal static void Loaded(int index)
		{
			loadedLevel = index;
			loadedLevelName = Host.scenes[index];
			Time.timeSinceLevelLoad = 0;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
			Host.url = url;
		}
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) => values.GetValueOrDefault(key, defaultValue);
		public static void SetInt(string key, int value) { values[key] = value; }
		/// <summary>
		/// Does nothing here; values live only in memory for the process, while Unity writes them
		/// to persistent storage.
		/// </summary>
		public static void Save() { }
	}

	public static class Resources
	{
		// The placeholder art of that name, in Resources/ beside the program, or null.
		public static Object Load(string path) => File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Texture2D { name = path } : null;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	public static class Graphics
	{
		/// <summary>
		/// Only records the call for tests to read; unlike Unity, nothing is rendered into dest.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat) { Host.blits.Add((source, dest, mat)); }
	}

	public class GUIStyle
	{
		public int fontSize;
	}

	public class GUISkin
	{
		public GUIStyle button = new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static Color color;
		public static Matrix4x4 matrix;
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		internal static bool tapUsed;

		internal static void Begin()
		{
			color = Color.white;
			matrix = Matrix4x4.identity;
			groups.Clear();
		}

		// A rect of the current group, on the screen.
		static Rect Place(Rect r)
		{
			var offset = groups.Count > 0 ? groups.Peek() : Vector2.zero;
			return new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
		}

		public static void BeginGroup(Rect position)
		{
			var r = Place(position);
			groups.Push(new Vector2(r.x, r.y));
		}

		public static void EndGroup() { groups.Pop(); }

		/// <summary>
		/// Applies only the group offset and records the texture; GUI.matrix and GUI.color, which
		/// Unity applies when drawing, are ignored, and nothing is drawn.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image) { Host.drawn.Add((Place(position), image)); }

		public static bool Button(Rect position, string text) => Button(position, text, skin.button);

		// True for the first button under a touch that ends this frame.
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			var rect = Place(position);
			return !tapUsed && (tapUsed = Input.touches.Any(t => t.phase == TouchPhase.Ended && rect.Contains(new Vector2(t.position.x, Screen.height - t.position.y))));
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			GUI.matrix.n *= N.Matrix4x4.CreateTranslation(-pivot.x, -pivot.y, 0) * N.Matrix4x4.CreateRotationZ(angle * Mathf.Deg2Rad) * N.Matrix4x4.CreateTranslation(pivot.x, pivot.y, 0);
		}
	}
}
