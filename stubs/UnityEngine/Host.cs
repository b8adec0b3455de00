// Stand-in for the Unity player: scenes, the frame loop, messages, coroutines, invokes and destroys.
// The host example and the tests drive it: register scenes, load one, step frames, set input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		class Routine { public MonoBehaviour owner; public IEnumerator body; public Coroutine handle; public float until; public Coroutine waitFor; public int frame; }
		class Invocation { public MonoBehaviour owner; public string method; public float time, rate; }

		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static List<GameObject> scene = new List<GameObject>();
		static List<Routine> routines = new List<Routine>();
		static List<Invocation> invokes = new List<Invocation>();
		static List<(Object obj, float time)> doomed = new List<(Object, float)>();
		static readonly Dictionary<(System.Type, string), MethodInfo[]> methods = new Dictionary<(System.Type, string), MethodInfo[]>();
		static object pendingLevel;
		internal static bool loading;
		public static bool quitRequested;
		public static string loadedLevelName { get; private set; }

		public static void RegisterScene(string name, Action build) { scenes.Add((name, build)); }

		/// <summary>Clears the scene, timers, input and saved prefs, as a fresh start of the player.</summary>
		public static void Reset()
		{
			ClearScene();
			scenes.Clear();
			pendingLevel = null;
			quitRequested = false;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.DeleteAll();
		}

		static void ClearScene()
		{
			foreach (GameObject go in scene)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			scene = new List<GameObject>();
			routines = new List<Routine>();
			invokes = new List<Invocation>();
			doomed = new List<(Object, float)>();
			Physics.ResetState();
		}

		public static void LoadLevel(int index)
		{
			ClearScene();
			loadedLevelName = scenes[index].name;
			loading = true;
			try { scenes[index].build(); }
			finally { loading = false; }
			foreach (GameObject go in scene.ToArray())
				if (go.active && !go.destroyed)
					foreach (Behaviour b in go.Behaviours()) Activate(b);
		}

		public static void LoadLevel(string name) { LoadLevel(scenes.FindIndex(s => s.name == name)); }

		internal static void RequestLevel(object level) { pendingLevel = level; }

		internal static void Add(GameObject go)
		{
			go.inScene = true;
			scene.Add(go);
		}

		internal static IEnumerable<GameObject> SceneObjects() { return scene.ToArray(); }

		/// <summary>The running (active, enabled) components of type T in the scene.</summary>
		public static List<T> All<T>() where T : Component
		{
			var list = new List<T>();
			foreach (GameObject go in scene)
			{
				if (!go.active || go.destroyed) continue;
				foreach (Component c in go.components)
					if (c is T t && !c.destroyed && (!(c is Behaviour b) || b.enabled)) list.Add(t);
			}
			return list;
		}

		/// <summary>Finds a scene object by name, inactive ones too.</summary>
		public static GameObject FindAny(string name)
		{
			foreach (GameObject go in scene) if (go.name == name && !go.destroyed) return go;
			return null;
		}

		/// <summary>Takes the object's hierarchy out of the scene: a prefab that only Instantiate uses.</summary>
		public static T Prefab<T>(T obj) where T : Object
		{
			GameObject root = obj is GameObject g ? g : ((Component)(Object)obj).gameObject;
			foreach (GameObject go in Tree(root)) { go.inScene = false; scene.Remove(go); }
			return obj;
		}

		static List<GameObject> Tree(GameObject root)
		{
			var list = new List<GameObject> { root };
			foreach (Transform child in root.transform.children) list.AddRange(Tree(child.gameObject));
			return list;
		}

		public static void Wait(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds * 60));
			for (int i = 0; i < frames && !quitRequested; i++) Frame();
		}

		/// <summary>One frame of 1/60 s, in Unity's order.</summary>
		public static void Frame()
		{
			Time.Advance();
			GUIElement.ProcessMouse();
			List<MonoBehaviour> running = Running();
			foreach (MonoBehaviour b in running)
				if (b.Running && !b.started) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in running) if (b.Running && b.started) Call(b, "Update");
			RunInvokes();
			RunCoroutines();
			// Physics steps once a frame, after Update and coroutines, by the frame's deltaTime,
			// and no FixedUpdate is called; Unity steps physics on a fixed timestep before Update,
			// calling FixedUpdate for each step.
			Physics.Simulate(Time.deltaTime);
			ParticleEmitter.Step();
			foreach (MonoBehaviour b in Running()) if (b.Running && b.started) Call(b, "LateUpdate");
			foreach (MonoBehaviour b in Running()) if (b.Running && b.started) Call(b, "OnGUI");
			DestroyDue();
			Input.EndFrame();
			if (pendingLevel != null)
			{
				object level = pendingLevel;
				pendingLevel = null;
				if (level is int i) LoadLevel(i); else LoadLevel((string)level);
			}
		}

		static List<MonoBehaviour> Running()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in scene)
				if (go.active && !go.destroyed)
					foreach (Component c in go.components)
						if (c is MonoBehaviour m && m.Running) list.Add(m);
			return list;
		}

		internal static void Activate(Behaviour b)
		{
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled && b.go.active && !b.destroyed) Call(b, "OnEnable");
		}

		static MethodInfo[] Methods(System.Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (System.Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			return methods[(type, name)] = list.ToArray();
		}

		/// <summary>Calls a message method on one behaviour; exceptions are logged, as in Unity.</summary>
		internal static bool Call(Behaviour b, string name, object value = null, bool hasValue = false)
		{
			if (!(b is MonoBehaviour mb)) return false;
			MethodInfo[] found = Methods(b.GetType(), name);
			if (found.Length == 0) return false;
			MethodInfo m = Array.Find(found, x => x.GetParameters().Length == (hasValue ? 1 : 0)) ?? found[0];
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { Convert(value, ps[0].ParameterType) };
			try
			{
				object result = m.Invoke(b, args);
				if (result is IEnumerator routine) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (Exception e) { Debug.LogException(e); }
			return true;
		}

		static object Convert(object value, System.Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type)) return System.Convert.ChangeType(value, type);
			return value;
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (!Deliver(go, name, value, hasValue) && options == SendMessageOptions.RequireReceiver) NoReceiver(go, name);
		}

		internal static bool Deliver(GameObject go, string name, object value, bool hasValue)
		{
			if (go.destroyed || !go.inScene) return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour b && !c.destroyed) received |= Call(b, name, value, hasValue);
			return received;
		}

		internal static void NoReceiver(Object target, string name)
		{
			Debug.LogError("SendMessage " + name + " has no receiver! (" + target.name + ")");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body, handle = new Coroutine() };
			routines.Add(r);
			Step(r);
			return r.handle;
		}

		/// <summary>Runs a coroutine to its next yield and notes what it waits for.</summary>
		static void Step(Routine r)
		{
			r.frame = Time.frameCount;
			bool more;
			try { more = r.body.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { r.handle.done = true; routines.Remove(r); return; }
			object current = r.body.Current;
			r.until = current is WaitForSeconds w ? Time.time + w.seconds : 0;
			r.waitFor = current as Coroutine;
			if (current is IEnumerator nested) r.waitFor = StartCoroutine(r.owner, nested);
		}

		static void RunCoroutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner.destroyed) { routines.Remove(r); continue; }
				if (!routines.Contains(r) || r.frame == Time.frameCount) continue;
				if (r.waitFor != null ? r.waitFor.done : Time.time >= r.until) Step(r);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + delay, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (!invokes.Contains(i) || Time.time < i.time) continue;
				if (i.rate < 0) invokes.Remove(i);
				else i.time += Math.Max(i.rate, 0.0001f);
				Call(i.owner, i.method);
			}
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null) return;
			doomed.Add((obj, Time.time + delay));
		}

		static void DestroyDue()
		{
			foreach (var d in doomed.ToArray())
			{
				if (Time.time < d.time) continue;
				doomed.Remove(d);
				if (d.obj == null) continue;
				if (d.obj is GameObject go) DestroyTree(go);
				else if (d.obj is Component c && !(c is Transform)) DestroyComponent(c);
				else d.obj.destroyed = true;
			}
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
			go.transform.SetParentLocal(null);
			go.transform.destroyed = true;
			go.destroyed = true;
			scene.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c is Behaviour b && b.Running) Call(b, "OnDisable");
			c.destroyed = true;
			c.go.components.Remove(c);
			routines.RemoveAll(r => r.owner == (object)c);
			invokes.RemoveAll(i => i.owner == (object)c);
		}

		/// <summary>
		/// Deep-clones the hierarchy into the scene, copies every component's fields and re-points
		/// references that lead inside the cloned hierarchy to the copies.
		/// </summary>
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(source, map);
			foreach (Object o in map.Values)
				if (o is Component c && !(c is Transform)) Repoint(c, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = rotation ?? source.transform.rotation;
			if (!loading)
				foreach (GameObject go in Tree(copy))
					if (go.active) foreach (Behaviour b in go.Behaviours()) Activate(b);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, isStatic = source.isStatic };
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			Transform t = copy.transform;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component clone = (Component)c.ShallowCopy();
				clone.go = copy;
				if (clone is Behaviour b) { b.awoken = false; b.started = false; }
				clone.OnCloned();
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children.ToArray())
			{
				if (child.destroyed) continue;
				CloneTree(child.gameObject, map).transform.SetParentLocal(t);
			}
			return copy;
		}

		static void Repoint(Component c, Dictionary<Object, Object> map)
		{
			for (System.Type t = c.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(c);
					if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
					else if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
					{
						var copy = (Array)array.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
						f.SetValue(c, copy);
					}
				}
			}
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1;

		internal static void Advance()
		{
			frameCount++;
			// Every frame lasts exactly 1/60 s of game time, scaled by timeScale, whereas Unity
			// measures the real time each frame took.
			deltaTime = timeScale / 60f;
			time += deltaTime;
			// Real time also moves a fixed 1/60 s a frame, unaffected by timeScale, instead of
			// following the wall clock as in Unity.
			realtimeSinceStartup += 1 / 60f;
		}

		internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1; }
	}

	/// <summary>Input as the host sets it: keys and buttons share one set of names; mouse buttons are "mouse 0", "mouse 1".</summary>
	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static readonly List<string> releaseAfterFrame = new List<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition { get; private set; }

		public static void Hold(string name) { if (held.Add(name)) down.Add(name); }
		public static void Release(string name) { if (held.Remove(name)) up.Add(name); }
		public static void Press(string name) { Hold(name); releaseAfterFrame.Add(name); }
		public static void Click(int button) { Press("mouse " + button); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void SetMouse(float x, float y) { mousePosition = new Vector3(x, y, 0); }

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			foreach (string name in releaseAfterFrame) Release(name);
			releaseAfterFrame.Clear();
		}

		internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); releaseAfterFrame.Clear(); axes.Clear(); mousePosition = Vector3.zero; }

		/// <summary>
		/// Keys and virtual buttons are looked up by name in the same set, whereas Unity maps
		/// buttons to keys through its input settings.
		/// </summary>
		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return down.Contains(name); }
		public static bool GetButtonUp(string name) { return up.Contains(name); }
		public static bool GetMouseButtonDown(int button) { return down.Contains("mouse " + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains("mouse " + button); }
		/// <summary>
		/// The value the host set is returned as it is, with none of the smoothing Unity applies to
		/// keyboard axes; an axis never set reads 0.
		/// </summary>
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }
	}

	public static class Debug
	{
		/// <summary>
		/// Log output goes to standard error, so it stays apart from the screen the example prints
		/// to standard output.
		/// </summary>
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
	}

	public static class Application
	{
		public static string loadedLevelName { get { return Host.loadedLevelName; } }
		public static void LoadLevel(int index) { Host.RequestLevel(index); }
		public static void LoadLevel(string name) { Host.RequestLevel(name); }
		/// <summary>
		/// Unity closes the player; here it only sets the flag that ends Host.Wait and the
		/// example's command loop.
		/// </summary>
		public static void Quit() { Host.quitRequested = true; }

		/// <summary>The page that would run the call is not here: the call is printed on the screen.</summary>
		public static void ExternalCall(string functionName, params object[] args)
		{
			Console.WriteLine("ExternalCall " + functionName + "(" + string.Join(", ", args) + ")");
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Prefs live only in this dictionary, which Host.Reset clears, and are never saved to disk
		/// as Unity saves them.
		/// </summary>
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 800 x 600, while Unity reports the current resolution.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 600; } }
		public static bool showCursor = true;
		/// <summary>
		/// Setting fullScreen only stores the value; in Unity it switches the display mode.
		/// </summary>
		public static bool fullScreen;
	}

	public enum QualityLevel { Good, Beautiful, Fantastic }

	public static class QualitySettings
	{
		/// <summary>
		/// A plain field that starts at Fantastic; changing it affects nothing here.
		/// </summary>
		public static QualityLevel currentLevel = QualityLevel.Fantastic;
	}
}
