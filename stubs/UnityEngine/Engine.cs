// Stand-in for the Unity 4 engine (not Unity): the frame, maths, input, GUI, application and the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using N = System.Numerics;

namespace UnityEngine
{
	// the host's part: frames, keys, clicks, what the screen drew, the log
	public static class Host
	{
		internal static List<GameObject> scene = new();
		internal static HashSet<string> held = new(), down = new(), up = new();
		static List<(MonoBehaviour b, IEnumerator e, float at)> routines = new();
		static HashSet<MonoBehaviour> started = new();
		static float clickX = -1, clickY;
		public static List<string> Log = new();
		public static List<(string kind, string text, Rect rect)> Drawn = new();

		public static void Press(string key) { held.Add(key); down.Add(key); }
		public static void Release(string key) { held.Remove(key); up.Add(key); }
		public static void Click(float x, float y) { clickX = x; clickY = y; }
		// an object outside the scene, to instantiate
		public static GameObject Prefab(string name) { var g = new GameObject(name); scene.Remove(g); return g; }
		public static void Reset()
		{
			scene.Clear(); held.Clear(); down.Clear(); up.Clear(); routines.Clear(); started.Clear(); Log.Clear(); PlayerPrefs.floats.Clear();
			Time.time = 0;
			clickX = -1;
		}

		public static void Frame(int n = 1)
		{
			for (; n > 0; n--)
			{
				each("Start", b => started.Add(b));
				var bodies = scene.Where(g => g.active).Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null).ToList();
				bodies.ForEach(r => r.torque = Vector3.zero);
				// FixedUpdate runs exactly once per frame here, unlike Unity, which may run it
				// zero or several times in a frame.
				each("FixedUpdate");
				bodies.ForEach(r => r.step());
				each("Update");
				foreach (var r in routines.Where(r => r.at <= Time.time && r.b.gameObject.active).ToList())
				{
					routines.Remove(r);
					resume(r.b, r.e);
				}
				each("LateUpdate");
				Drawn.Clear();
				each("OnGUI");
				clickX = -1;
				down.Clear();
				up.Clear();
				Time.time += Time.deltaTime;
			}
		}

		// behaviours of inactive or destroyed objects don't run
		static void each(string name, Func<MonoBehaviour, bool> first = null)
		{
			foreach (var b in scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
				if (b.gameObject.active && (first == null || first(b)))
					invoke(b, method(b.GetType(), name), null);
		}
		internal static MethodInfo method(Type t, string name) => t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		static void invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try { m?.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.Log("Exception: " + e.InnerException); }
		}
		// calls the method of that name on every MonoBehaviour of the objects
		internal static void send(IEnumerable<GameObject> objects, string name, object value, SendMessageOptions options)
		{
			var found = false;
			foreach (var b in objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
			{
				var m = method(b.GetType(), name);
				found |= m != null;
				invoke(b, m, m?.GetParameters().Length == 1 ? new[] { value } : null);
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.Log("Error: SendMessage " + name + " has no receiver!");
		}
		internal static void resume(MonoBehaviour b, IEnumerator e)
		{
			if (e.MoveNext())
				routines.Add((b, e, Time.time + (e.Current is WaitForSeconds w ? w.seconds : 0.001f)));
		}
		// the control under the click takes it: where in its width it was clicked, else -1
		internal static float control(string kind, string text, Rect r)
		{
			Drawn.Add((kind, text, r));
			var at = (clickX - r.x) / r.width;
			if (at < 0 || at >= 1 || clickY < r.y || clickY >= r.y + r.height)
				return -1;
			clickX = -1;
			return at;
		}
	}

	public static class Time
	{
		/// <summary>
		/// This stub fixes deltaTime at 0.02 s every frame, unlike Unity, where it is the measured
		/// time since the last frame.
		/// </summary>
		public static float deltaTime => 0.02f;
		public static float time { get; internal set; }
	}

	public enum KeyCode { C, J }

	public static class Input
	{
		static Dictionary<string, string[]> axes;
		public static bool GetKey(string name) => Host.held.Contains(name);
		public static bool GetKeyDown(string name) => Host.down.Contains(name);
		public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLower());
		public static bool GetKeyUp(KeyCode key) => Host.up.Contains(key.ToString().ToLower());
		// from ProjectSettings/InputManager.asset: -1, 0 or 1
		public static float GetAxis(string axisName)
		{
			axes ??= Regex.Matches(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ProjectSettings/InputManager.asset")),
				@"m_Name: (\S+)\s+negativeButton: (\S+)\s+positiveButton: (\S+)").ToDictionary(m => m.Groups[1].Value, m => new[] { m.Groups[2].Value, m.Groups[3].Value });
			if (!axes.TryGetValue(axisName, out var b))
				throw new ArgumentException("Input Axis " + axisName + " is not setup.");
			// This gives exactly -1, 0 or 1 from the held keys at once, unlike Unity, which by
			// default moves keyboard axes toward these values over time.
			return (GetKey(b[1]) ? 1 : 0) - (GetKey(b[0]) ? 1 : 0);
		}
	}

	public enum ScaleMode { ScaleToFit = 2 }

	public static class Screen
	{
		/// <summary>
		/// This stub fixes the screen at 800 by 600, unlike Unity, which reports the real screen or
		/// window size.
		/// </summary>
		public static int width => 800;
		public static int height => 600;
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static bool Button(Rect position, string text) => Host.control("Button", text, position) >= 0;
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			var at = Host.control("Slider", "" + value, position);
			return at < 0 ? value : leftValue + (rightValue - leftValue) * at;
		}
		public static void Label(Rect position, string text) => Host.Drawn.Add(("Label", text, position));
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) => Host.Drawn.Add(("Texture", "", position));
	}

	// one control under the other in the area
	public static class GUILayout
	{
		static Rect area;
		static Rect next() => new(area.x, (area.y += 25) - 25, area.width, 25);
		public static void BeginArea(Rect screenRect) => area = screenRect;
		public static void EndArea() { }
		public static void BeginVertical(string style) { }
		public static void EndVertical() { }
		public static bool Toggle(bool value, string text) => Host.control("Toggle", text, next()) >= 0 ? !value : value;
		public static bool Button(string text) => Host.control("Button", text, next()) >= 0;
		public static void Label(string text) => Host.Drawn.Add(("Label", text, next()));
		public static string TextArea(string text) { Label(text); return text; }
	}

	public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer, BB10Player, WP8Player }

	// only logged: nothing is loaded, quit or rendered
	public static class Application
	{
		public static RuntimePlatform platform;
		/// <summary>
		/// loadedLevel is always 0, and LoadLevel only logs, unlike Unity, which loads the scene;
		/// here the current scene simply keeps running.
		/// </summary>
		public static int loadedLevel => 0;
		public static void LoadLevel(int index) => Debug.Log("LoadLevel " + index);
		public static void LoadLevel(string name) => Debug.Log("LoadLevel " + name);
		/// <summary>
		/// This only logs "Quit", on which the host's loop stops, whereas Unity would close the
		/// player.
		/// </summary>
		public static void Quit() => Debug.Log("Quit");
		public static void CaptureScreenshot(string filename) => Debug.Log("CaptureScreenshot " + filename);
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Log.Add("" + message);
	}

	public static class QualitySettings
	{
		static int level;
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index) => level = index;
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, float> floats = new();
		public static float GetFloat(string key) => floats.GetValueOrDefault(key);
		public static void SetFloat(string key, float value) => floats[key] = value;
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public override string ToString() => $"({x}, {y}, {width}, {height})";
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new(0, 0, 0);
		public static Vector3 up => new(0, 1, 0);
		public float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public float magnitude => (float)Math.Sqrt(dot(this, this));
		public Vector3 normalized => magnitude > 0 ? this / magnitude : zero;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
		public static Vector3 operator -(Vector3 a) => a * -1;
		public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);
		public static float Angle(Vector3 from, Vector3 to) => Quaternion.degrees(Math.Acos(Math.Clamp(dot(from, to) / (from.magnitude * to.magnitude), -1, 1)));
		internal static float dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	}

	// rotations by System.Numerics
	public struct Quaternion
	{
		internal N.Quaternion q;
		Quaternion(N.Quaternion q) { this.q = q; }
		public static Quaternion identity => new(N.Quaternion.Identity);
		internal Quaternion inverse => new(N.Quaternion.Inverse(q));
		public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.q * b.q);
		public static Vector3 operator *(Quaternion a, Vector3 v)
		{
			var r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), a.q);
			return new(r.X, r.Y, r.Z);
		}
		// Unity's order: z, then x, then y
		public static Quaternion Euler(float x, float y, float z) => new(N.Quaternion.CreateFromYawPitchRoll(y * rad, x * rad, z * rad));
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new(N.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0, 1)));
		public Vector3 eulerAngles
		{
			get
			{
				var (x, y, z, w) = (q.X, q.Y, q.Z, q.W);
				return new(degrees(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
					degrees(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))), degrees(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
			}
		}
		const float rad = (float)Math.PI / 180;
		internal static float degrees(double radians) => (float)((radians / rad + 360) % 360);
		public static Quaternion LookRotation(Vector3 forward)
		{
			var f = forward.normalized;
			return Euler(-degrees(Math.Asin(f.y)), degrees(Math.Atan2(f.x, f.z)), 0);
		}
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}
}
