// Stand-in for Unity (UnityEngine.dll): the player loop, scene loading and the static services
// (Time, Input, Application, PlayerPrefs, Debug). Host is the stand-in's side that Unity keeps to
// itself: a host (the example, a test) registers scenes, sets input and runs frames through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float time, rate;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static bool building;
		static int pendingLevel = -1;
		static double fixedTime;

		/// <summary>The platform the game runs on; Application.platform reads it.</summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		/// <summary>Layer names, for LayerMask.NameToLayer.</summary>
		public static string[] layers = new string[32];
		/// <summary>Exceptions thrown by scripts: logged and swallowed, as Unity does.</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();
		public static int vibrations;
		public static bool quitRequested;

		static Host() { Reset(); }

		/// <summary>Drops every object, scene, saved pref and input, and restarts the clock.</summary>
		public static void Reset()
		{
			objects.Clear();
			destroyQueue.Clear();
			invokes.Clear();
			scenes.Clear();
			exceptions.Clear();
			Physics.contacts.Clear();
			PlayerPrefs.DeleteAll();
			Input.Clear();
			building = false;
			pendingLevel = -1;
			fixedTime = 0;
			Time.timeScale = 1f;
			Time.time = Time.realtimeSinceStartup = Time.frameDelta = 0f;
			Time.frameCount = 0;
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			AudioListener.pause = false;
			Advertisements.Advertisement.isShowing = Advertisements.Advertisement.Banner.isShowing = false;
			Purchasing.UnityPurchasing.Clear();
			vibrations = 0;
			quitRequested = false;
			platform = RuntimePlatform.LinuxPlayer;
			layers = new string[32];
			layers[0] = "Default";
			layers[2] = "Ignore Raycast";
			layers[5] = "UI";
		}

		/// <summary>Registers a scene builder under the next build index.</summary>
		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		/// <summary>Loads a scene now, as the player does at startup.</summary>
		public static void Load(int index)
		{
			Application.LoadLevel(index);
			LoadPending();
		}

		/// <summary>Marks an object tree as an asset: it is not in the scene and its scripts do not
		/// run, but Instantiate copies it into the scene.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (GameObject g in go.Tree())
				g.isPrefab = true;
			return go;
		}

		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void SetButton(string name, bool held) { Set(Input.buttons, name, held); }
		/// <summary>Key names as Unity's Input.GetKey(string) takes them: "r", "escape".</summary>
		public static void SetKey(string name, bool held) { Set(Input.keys, name, held); }
		public static void SetAcceleration(Vector3 value) { Input.acceleration = value; }
		public static void SetMouse(Vector3 position, bool held) { Input.mousePosition = position; Input.mouseHeld = held; }
		public static void SetTouches(params Touch[] touches) { Input.touchList = touches; }

		static void Set(HashSet<string> set, string name, bool held)
		{
			if (held)
				set.Add(name);
			else
				set.Remove(name);
		}

		/// <summary>One frame of the player loop, seconds of real time long.</summary>
		public static void Frame(float seconds)
		{
			Time.frameCount++;
			Time.realtimeSinceStartup += seconds;
			Time.frameDelta = seconds * Time.timeScale;
			Time.time += Time.frameDelta;

			// Checked as each comes up: an earlier Start may stop a later script.
			foreach (MonoBehaviour b in Scripts()) {
				if (b.live && !b.started) {
					b.started = true;
					Call(b, "Start");
				}
			}

			fixedTime += Time.frameDelta;
			while (fixedTime >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f) {
				fixedTime -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Pass("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}

			Pass("Update");
			foreach (Invocation i in invokes.ToArray()) {
				if (i.target.destroyed) {
					invokes.Remove(i);
				}
				else if (i.time <= Time.time) {
					if (i.rate < 0f)
						invokes.Remove(i);
					i.time += i.rate;
					Call(i.target, i.method);
				}
			}
			foreach (Animation a in Components<Animation>().Where(a => a.live))
				a.Advance(Time.deltaTime);
			Pass("LateUpdate");

			Camera[] cameras = Components<Camera>().Where(c => c.live).ToArray();
			foreach (Camera c in cameras) {
				Pass("OnPreCull", c.gameObject);
				Pass("OnPostRender", c.gameObject);
			}
			foreach (Renderer r in Components<Renderer>()) {
				bool visible = r.enabled && r.gameObject.activeInHierarchy && cameras.Any(c => c.Sees(r.transform.position));
				if (visible != r.isVisible && r.gameObject.activeInHierarchy)
					Send(r.gameObject, visible ? "OnBecameVisible" : "OnBecameInvisible");
				r.isVisible = visible;
			}
			Pass("OnGUI");

			foreach (var d in destroyQueue.ToArray()) {
				if (d.Value <= Time.time) {
					destroyQueue.Remove(d);
					DestroyNow(d.Key);
				}
			}
			Input.EndFrame();
			LoadPending();
		}

		internal static void LoadLevel(int index) { pendingLevel = index; }
		internal static void LoadLevel(string name) { pendingLevel = scenes.FindIndex(s => s.Key == name); }

		static void LoadPending()
		{
			if (pendingLevel < 0)
				return;
			var scene = scenes[pendingLevel];
			Application.loadedLevel = pendingLevel;
			Application.loadedLevelName = scene.Key;
			pendingLevel = -1;
			foreach (GameObject g in objects.ToArray()) {
				if (g.transform.parent == null && !g.keepOnLoad)
					DestroyNow(g);
			}
			destroyQueue.RemoveAll(d => !d.Key);
			building = true;
			try {
				scene.Value();
			}
			finally {
				building = false;
			}
			foreach (GameObject g in objects.ToArray())
				Refresh(g);
		}

		/// <summary>Every object of the loaded scenes, active or not, in the order they were made.</summary>
		public static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.isPrefab).ToArray(); }
		internal static IEnumerable<T> Components<T>() { return SceneObjects().SelectMany(g => g.components.OfType<T>()).ToArray(); }
		static IEnumerable<MonoBehaviour> Scripts() { return Components<MonoBehaviour>(); }

		/// <summary>Starts or stops the scripts of an object tree whose active state changed.</summary>
		internal static void Refresh(GameObject go)
		{
			foreach (Behaviour b in go.GetComponentsInChildren<Behaviour>(true))
				b.Refresh();
		}

		static void Pass(string message, GameObject only = null)
		{
			foreach (MonoBehaviour b in only == null ? Scripts() : only.components.OfType<MonoBehaviour>().ToArray()) {
				if (b.live && b.started)
					Call(b, message);
			}
		}

		/// <summary>A message to every script of the object, enabled or not, as physics and
		/// SendMessage deliver it.</summary>
		internal static void Send(GameObject go, string message, object value = null)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) {
				if (b.awoken && !b.destroyed)
					Call(b, message, value);
			}
		}

		/// <summary>Finds the method by name whatever its access, with no parameter or one.</summary>
		internal static void Call(Behaviour b, string message, object value = null)
		{
			Type type = b.GetType();
			string key = type.FullName + ":" + message;
			if (!methods.TryGetValue(key, out MethodInfo m)) {
				for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m == null)
				return;
			try {
				m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e) {
				exceptions.Add(e.InnerException);
				Debug.LogError(e.InnerException);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			Component[] parts = go != null ? go.GetComponentsInChildren<Component>(true) : new[] { (Component)obj };
			foreach (Component c in parts) {
				c.destroyed = true;
				if (c is Behaviour b) {
					b.Refresh();
					if (b.awoken)
						Call(b, "OnDestroy");
				}
				c.go.components.Remove(c);
			}
			if (go != null) {
				foreach (GameObject g in go.Tree().ToArray()) {
					g.destroyed = true;
					objects.Remove(g);
				}
				go.transform.SetParent(null);
			}
		}
	}

	public static class Time
	{
		internal static float frameDelta;
		internal static bool inFixedStep;

		/// <summary>The frame's scaled seconds; the fixed step inside FixedUpdate.</summary>
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		public static RuntimePlatform platform { get { return Host.platform; } }
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static int levelCount { get { return Host.scenes.Count; } }

		/// <summary>The level loads at the end of the frame.</summary>
		public static void LoadLevel(int index) { Host.LoadLevel(index); }
		public static void LoadLevel(string name) { Host.LoadLevel(name); }
		public static void Quit() { Host.quitRequested = true; }
	}

	public enum KeyCode { R }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>What the host set for this frame; Down and Up compare with the frame before.</summary>
	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<string> buttons = new HashSet<string>(), keys = new HashSet<string>();
		static HashSet<string> lastButtons = new HashSet<string>(), lastKeys = new HashSet<string>();
		internal static Touch[] touchList = new Touch[0];
		internal static bool mouseHeld;
		static bool lastMouseHeld;

		public static Vector3 acceleration { get; internal set; }
		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }

		public static float GetAxis(string axisName) { axes.TryGetValue(axisName, out float v); return v; }
		public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return buttons.Contains(buttonName) && !lastButtons.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return !buttons.Contains(buttonName) && lastButtons.Contains(buttonName); }
		public static bool GetKey(KeyCode key) { return keys.Contains(key.ToString().ToLowerInvariant()); }
		public static bool GetKeyDown(string name) { return keys.Contains(name) && !lastKeys.Contains(name); }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && lastMouseHeld; }

		internal static void EndFrame()
		{
			lastButtons = new HashSet<string>(buttons);
			lastKeys = new HashSet<string>(keys);
			lastMouseHeld = mouseHeld;
		}

		internal static void Clear()
		{
			axes.Clear();
			buttons.Clear();
			keys.Clear();
			touchList = new Touch[0];
			mouseHeld = false;
			acceleration = mousePosition = Vector3.zero;
			EndFrame();
		}
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
	}

	/// <summary>The device's vibration is only counted.</summary>
	public static class Handheld
	{
		public static void Vibrate() { Host.vibrations++; }
	}

	public struct LayerMask
	{
		public static int NameToLayer(string layerName) { return Array.IndexOf(Host.layers, layerName); }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}
}
