// Stand-in for the Unity engine, written from what src/ calls: the frame loop, levels, time, input,
// saved settings and random numbers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// The engine's player loop: 60 frames a second, fixed steps of 0.02 s run at the start of the frame
	/// in which they fall due, then Update, then what was invoked for that time.
	/// </summary>
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		private static List<(double time, Object owner, Action action)> timers = new List<(double, Object, Action)>();
		private static int frames;
		private static int steps;

		private static double now {
			get { return frames / 60.0; }
		}

		/// <summary>
		/// Starts the game afresh at a level, as a new run of the program would.
		/// </summary>
		public static void Start(int level) {
			objects.ForEach(go => go.destroyed = true);
			objects.Clear();
			timers.Clear();
			Application.isPlaying = true;
			Application.LoadLevel(level);
		}

		/// <summary>
		/// Runs frames with keys held; they go down in the first frame.
		/// </summary>
		public static void Step(int count, params KeyCode[] keys) {
			Input.Press(keys);
			for (int i = 0; i < count && Application.isPlaying; i++) {
				frames++;
				while ((steps + 1) * 6 <= frames * 5) {
					steps++;
					Pass("FixedUpdate");
					Physics2D.Triggers();
				}
				Pass("Update");
				Input.down.Clear();
				foreach (var timer in timers.FindAll(t => t.time <= now + 1e-6)) {
					timers.Remove(timer);
					if (timer.owner != null) timer.action();
				}
				objects.RemoveAll(go => !go.alive);
			}
			Input.Press();
		}

		internal static void Later(float seconds, Object owner, Action action) {
			timers.Add((now + seconds, owner, action));
		}

		private static List<MonoBehaviour> Behaviours() {
			return Object.FindObjectsOfType<MonoBehaviour>().ToList();
		}

		private static void Pass(string message) {
			List<MonoBehaviour> pending;
			while ((pending = Behaviours().FindAll(b => !b.started)).Count > 0) {
				foreach (MonoBehaviour behaviour in pending) {
					behaviour.started = true;
					if (behaviour.alive) Message(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in Behaviours()) {
				if (behaviour.alive) Message(behaviour, message);
			}
		}

		internal static void Message(Component component, string name, params object[] args) {
			MethodInfo method = component.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) method.Invoke(component, args);
		}
	}

	public static class Application {
		private static Dictionary<int, Action> levels = new Dictionary<int, Action>();
		public static int targetFrameRate;
		public static int loadedLevel { get; private set; }
		public static bool isPlaying { get; internal set; }

		public static void RegisterLevel(int index, Action build) {
			levels[index] = build;
		}

		public static void LoadLevel(int index) {
			foreach (GameObject go in Engine.objects) {
				if (!go.kept && go.transform.parent is null) go.destroyed = true;
			}
			loadedLevel = index;
			Console.WriteLine("level " + index);
			levels[index]();
		}

		public static void Quit() {
			Console.WriteLine("quit");
			isPlaying = false;
		}
	}

	public static class Time {
		public static float deltaTime {
			get { return 1 / 60f; }
		}

		public static float fixedDeltaTime {
			get { return 0.02f; }
		}
	}

	public enum KeyCode {
		None, Space, F, D, R, Escape, UpArrow, DownArrow
	}

	public static class Input {
		private static HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

		/// <summary>
		/// Holds these keys, and only these, and puts them down.
		/// </summary>
		public static void Press(params KeyCode[] keys) {
			held = new HashSet<KeyCode>(keys);
			down = new HashSet<KeyCode>(keys);
		}

		public static bool GetKey(KeyCode key) {
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key) {
			return down.Contains(key);
		}
	}

	/// <summary>
	/// Kept as name=value lines in the file that PLAYERPREFS_FILE names, else ~/.runner-prefs.
	/// </summary>
	public static class PlayerPrefs {
		private static string file {
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".runner-prefs"); }
		}

		private static Dictionary<string, int> Read() {
			if (!File.Exists(file)) return new Dictionary<string, int>();
			return File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]));
		}

		public static int GetInt(string key) {
			Read().TryGetValue(key, out int value);
			return value;
		}

		public static void SetInt(string key, int value) {
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(file, prefs.Select(pair => pair.Key + "=" + pair.Value));
		}
	}

	public static class Random {
		private static System.Random random = new System.Random();

		public static void InitState(int seed) {
			random = new System.Random(seed);
		}

		public static int Range(int min, int max) {
			return random.Next(min, max);
		}

		public static float Range(float min, float max) {
			return min + (float)(random.Next() / (double)(int.MaxValue - 1)) * (max - min);
		}
	}
}
