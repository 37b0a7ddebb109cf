// Stand-in for the Unity engine, not the real engine: a plain frame loop, objects, components,
// lifecycle messages, transforms, simple physics with box triggers, scenes by name, PlayerPrefs in
// memory, and the small services the scripts call. The host (the example or a test) drives it through
// UnityEngine.Host. Only the members the project calls are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objName;
		public virtual string name { get => objName; set => objName = value; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object ob ? this == ob : o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public static implicit operator bool(Object o) => o != null;
		public override string ToString() => name;

		public static void Destroy(Object o, float t = 0) { if (o != null) Host.destroyQueue.Add((o, Time.t + t)); }
		public static void DontDestroyOnLoad(Object o)
		{
			Transform t = o is GameObject g ? g.transform : (o as Component)?.transform;
			// A child object marks its root as kept here, while Unity's DontDestroyOnLoad works
			// only on root objects and warns for a child.
			if (t != null) t.root.gameObject.keep = true;
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Host.Clone(original, null, Quaternion.identity);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Host.Clone(original, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Host.Clone(original, position, rotation);
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> comps = new List<Component>();
		[NonSerialized] internal bool activeSelfValue = true, asset, keep;
		[NonSerialized] Transform tr;
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, whose tag setter throws for a tag
		/// that is not defined in the project's tag list.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform { go = this };
			comps.Add(tr);
			Host.objects.Add(this);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => !destroyed && activeSelfValue && (tr.par == null ? !asset : tr.par.go.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			if (!was && activeInHierarchy) Host.Activate(this);
			else if (was && !activeInHierarchy) Host.Deactivate(this);
		}


		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			if (c is MonoBehaviour mb && activeInHierarchy) Host.Wake(mb);
			return c;
		}

		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault(c => (c as Object) != null);
		public Component GetComponent(Type t) => comps.FirstOrDefault(c => c != null && t.IsInstanceOfType(c));
		public T[] GetComponents<T>() => comps.OfType<T>().Where(c => (c as Object) != null).ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			void Walk(GameObject g)
			{
				if (!includeInactive && !g.activeInHierarchy && g != this) return;
				list.AddRange(g.GetComponents<T>());
				foreach (Transform k in g.tr.kids.ToArray()) Walk(k.go);
			}
			Walk(this);
			return list.ToArray();
		}

		public void SendMessage(string methodName) => Host.Message(this, methodName, null, false, true);
		public void SendMessage(string methodName, object value) => Host.Message(this, methodName, value, true, true);
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public override string name { get => go.name; set => go.name = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type t) => go.GetComponent(t);
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public void SendMessage(string methodName) => go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool enabledCalled;
		bool enabledValue = true;
		public bool enabled
		{
			get => enabledValue;
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (this is MonoBehaviour mb && mb.awoken && go.activeInHierarchy) Host.EnableState(mb, value);
			}
		}
		public bool isActiveAndEnabled => enabledValue && go.activeInHierarchy;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, endOfFrame;
		internal int frame;
		internal double until;
		internal Coroutine wait;

		internal void Advance()
		{
			while (stack.Count > 0)
			{
				bool more;
				try { more = stack.Peek().MoveNext(); }
				catch (Exception e) { Host.Fail(e); done = true; return; }
				if (!more) { stack.Pop(); continue; }
				object y = stack.Peek().Current;
				if (y is IEnumerator inner) { stack.Push(inner); continue; }
				frame = Time.frameCount;
				endOfFrame = y is WaitForEndOfFrame;
				until = y is WaitForSeconds w ? Time.t + w.seconds : 0;
				wait = y as Coroutine;
				return;
			}
			done = true;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.Pending { owner = this, method = methodName, due = Time.t + time, seq = Host.seq++ });
		public void CancelInvoke() => Host.invokes.RemoveAll(i => i.owner == (object)this);
		public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this };
			c.stack.Push(routine);
			Host.routines.Add(c);
			c.Advance();
			return c;
		}
		// As in Unity, a name stops only coroutines started by name, which the scripts never do.
		public void StopCoroutine(string methodName) { }
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;
		[NonSerialized] internal Transform par;
		[NonSerialized] internal List<Transform> kids = new List<Transform>();

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Quaternion localRotation { get => localRot; set => localRot = value; }
		public Vector3 localScale { get => localScl; set => localScl = value; }
		public Vector3 lossyScale => par == null ? localScl : Vector3.Scale(par.lossyScale, localScl);
		public Quaternion rotation
		{
			get => par == null ? localRot : par.rotation * localRot;
			set => localRot = par == null ? value : Quaternion.Inverse(par.rotation) * value;
		}
		public Vector3 position
		{
			get => par == null ? localPos : par.TransformPoint(localPos);
			set => localPos = par == null ? value : par.InverseTransformPoint(value);
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		public Transform root => par == null ? this : par.root;

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}
		public void Rotate(Vector3 euler) => localRot = localRot * Quaternion.Euler(euler);
		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 point) { Vector3 d = point - position; if (d != Vector3.zero) rotation = Quaternion.LookRotation(d); }

		public Transform parent { get => par; set => SetParent(value, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			bool was = go.activeInHierarchy;
			Vector3 wp = position;
			Quaternion wr = rotation;
			par?.kids.Remove(this);
			par = p;
			p?.kids.Add(this);
			if (worldPositionStays) { position = wp; rotation = wr; }
			if (!was && go.activeInHierarchy) Host.Activate(go);
			else if (was && !go.activeInHierarchy) Host.Deactivate(go);
		}

		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
				if ((t = t.kids.FirstOrDefault(k => k.name == part)) == null) return null;
			return t;
		}
		public Transform FindChild(string n) => Find(n);
		public IEnumerator GetEnumerator() => kids.ToList().GetEnumerator();
	}

	public static class Time
	{
		internal static double t, ut;
		public static float time => (float)t;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Print(message?.ToString());
		public static void LogWarning(object message) => Host.Print("Warning: " + message);
		public static void LogError(object message) => Host.Print("Error: " + message);
	}

	public static class Application
	{
		public static string loadedLevelName = "";
		/// <summary>
		/// A fixed identifier here, unlike Unity, where this reports the bundle identifier set in
		/// the player settings.
		/// </summary>
		public static string identifier = "com.example.flightgame";
		public static void LoadLevel(string name) => Host.sceneToLoad = name;
		/// <summary>
		/// Only logs the URL and records it in Host.OpenedUrls, while Unity hands the URL to the
		/// operating system to open.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); Host.OpenedUrls.Add(url); }
		/// <summary>
		/// Only logs and sets Host.QuitCalled, so frames go on running, whereas a built Unity
		/// player shuts down.
		/// </summary>
		public static void Quit() { Debug.Log("Quit"); Host.QuitCalled = true; }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in this dictionary and are gone when the process ends, unlike Unity,
		/// which keeps PlayerPrefs on disk between runs.
		/// </summary>
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => prefs[key] = value;
		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static void DeleteKey(string key) => prefs.Remove(key);
	}

	public static class Screen
	{
		public static int sleepTimeout = -2;
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
	}

	/// <summary>The host's side of the stand-in: the example and the tests drive frames through it.</summary>
	public static class Host
	{
		internal class Pending { public MonoBehaviour owner; public string method; public double due; public long seq; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Pending> invokes = new List<Pending>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
		internal static string sceneToLoad;
		internal static long seq;
		static double fixedAccumulator;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>URLs passed to Application.OpenURL.</summary>
		public static List<string> OpenedUrls = new List<string>();
		public static bool QuitCalled;
		/// <summary>Every Debug line, and every exception a script threw (logged and carried on, as Unity does).</summary>
		public static List<string> Logs = new List<string>();
		public static List<Exception> Exceptions = new List<Exception>();
		/// <summary>Echoes Debug lines to the console.</summary>
		public static bool Echo;

		/// <summary>A fresh player: every object dropped, time at 0, and every static field of the engine, the
		/// stand-ins and the scripts back at its initial value (their static initializers run again).</summary>
		public static void Reset(string scene = "")
		{
			Assembly engine = typeof(Host).Assembly;
			var assemblies = AppDomain.CurrentDomain.GetAssemblies()
				.Where(a => a != engine && a.GetReferencedAssemblies().Any(n => n.Name == engine.GetName().Name)).ToList();
			assemblies.Add(engine);
			foreach (Type t in assemblies.SelectMany(a => a.GetTypes()))
			{
				if (t.ContainsGenericParameters || t.IsEnum || t.IsInterface) continue;
				var fields = t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(f => !f.IsLiteral && !f.IsInitOnly).ToList();
				if (fields.Count == 0) continue;
				foreach (FieldInfo f in fields) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				if (t.TypeInitializer == null) continue;
				var rerun = new DynamicMethod("Reinitialize", null, Type.EmptyTypes, t.Module, true);
				ILGenerator il = rerun.GetILGenerator();
				il.Emit(OpCodes.Call, t.TypeInitializer);
				il.Emit(OpCodes.Ret);
				rerun.Invoke(null, null);
			}
			Application.loadedLevelName = scene;
		}

		/// <summary>A GameObject held outside the scene, as a prefab asset is: it gets no lifecycle calls.</summary>
		public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

		/// <summary>GetKeyDown(key) is true during the next frame.</summary>
		public static void PressKey(KeyCode key) => Input.pressed.Add(key);

		/// <summary>Runs frames until the given unscaled time has passed.</summary>
		public static void Run(float seconds, float dt = 0.02f)
		{
			int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
			for (int i = 0; i < frames; i++) Step(dt);
		}

		/// <summary>One frame: Start, fixed steps with physics, Update, coroutines, Invokes, LateUpdate, end of frame.</summary>
		public static void Step(float dt = 0.02f)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.ut += dt;
			float scaled = dt * Time.timeScale;
			Time.t += scaled;
			Input.down = Input.pressed;
			Input.pressed = new HashSet<KeyCode>();
			StartPending();
			fixedAccumulator += scaled;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = scaled;
			StartPending();
			Each("Update");
			Resume(false);
			foreach (Pending p in invokes.Where(p => p.due <= Time.t + 1e-6).OrderBy(p => p.due).ThenBy(p => p.seq).ToList())
			{
				if (!invokes.Remove(p) || p.owner == null) continue;
				if (!Call(p.owner, p.method, null, false)) Debug.LogError("Trying to Invoke method: " + p.owner.GetType().Name + "." + p.method + " couldn't be called.");
			}
			Each("LateUpdate");
			Resume(true);
			foreach (var d in destroyQueue.Where(d => d.at <= Time.t + 1e-6).ToList()) { destroyQueue.Remove(d); DestroyNow(d.obj); }
			if (sceneToLoad != null)
			{
				string scene = sceneToLoad;
				sceneToLoad = null;
				foreach (GameObject g in objects.Where(g => g.transform.par == null && !g.keep && !g.asset).ToList()) DestroyNow(g);
				Application.loadedLevelName = scene;
				Debug.Log("Loaded scene " + scene);
			}
			Input.down.Clear();
		}

		static void StartPending()
		{
			foreach (MonoBehaviour mb in behaviours.ToList())
				if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed)
				{
					mb.started = true;
					MethodInfo m = Method(mb.GetType(), "Start");
					if (m != null && typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) mb.StartCoroutine((IEnumerator)Invoke(mb, m, null));
					else Call(mb, "Start", null, false);
				}
		}

		static void Each(string message)
		{
			behaviours.RemoveAll(b => b.destroyed);
			foreach (MonoBehaviour mb in behaviours.ToList())
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, message, null, false);
		}

		static void Resume(bool endOfFrame)
		{
			routines.RemoveAll(c => c.done || c.owner == null);
			foreach (Coroutine c in routines.Where(c => c.endOfFrame == endOfFrame).ToList())
			{
				if (c.done || c.owner == null) continue;
				bool ready = c.wait != null ? c.wait.done : c.until > 0 ? Time.t + 1e-6 >= c.until : endOfFrame || c.frame < Time.frameCount;
				if (ready) c.Advance();
			}
		}

		internal static void Print(string line)
		{
			Logs.Add(line);
			if (Echo) Console.WriteLine(line);
		}

		internal static void Fail(Exception e)
		{
			if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
			Exceptions.Add(e);
			Print("Exception: " + e);
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = m;
		}

		static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (Exception e) { Fail(e); return null; }
		}

		/// <summary>Calls a method by name with no argument or one, as messages and Invoke do.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object arg, bool hasArg)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			if (hasArg && ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg))
				arg = Convert.ChangeType(arg, ps[0].ParameterType);
			Invoke(mb, m, ps.Length == 0 ? null : new[] { hasArg ? arg : ps[0].HasDefaultValue ? ps[0].DefaultValue : null });
			return true;
		}

		internal static void Message(GameObject g, string name, object arg, bool hasArg, bool requireReceiver)
		{
			bool received = false;
			foreach (MonoBehaviour mb in g.comps.OfType<MonoBehaviour>().ToList())
				if (mb != null) received |= Call(mb, name, arg, hasArg);
			if (!received && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				behaviours.Add(mb);
				Call(mb, "Awake", null, false);
			}
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) EnableState(mb, true);
		}

		internal static void EnableState(MonoBehaviour mb, bool on)
		{
			if (mb.enabledCalled == on) return;
			mb.enabledCalled = on;
			Call(mb, on ? "OnEnable" : "OnDisable", null, false);
		}

		internal static void Activate(GameObject g)
		{
			foreach (Component c in g.comps.ToList())
			{
				if (!g.activeInHierarchy) return;
				if (c is MonoBehaviour mb && !mb.destroyed) Wake(mb);
			}
			foreach (Transform k in g.transform.kids.ToList())
				if (k.go.activeInHierarchy) Activate(k.go);
		}

		internal static void Deactivate(GameObject g)
		{
			foreach (MonoBehaviour mb in g.comps.OfType<MonoBehaviour>().ToList())
			{
				if (mb.enabledCalled) EnableState(mb, false);
				foreach (Coroutine c in routines.Where(c => c.owner == (object)mb)) c.done = true;
			}
			foreach (Transform k in g.transform.kids.ToList())
				if (k.go.activeSelf) Deactivate(k.go);
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy) Deactivate(g);
				foreach (Transform k in g.transform.kids.ToList()) DestroyNow(k.go);
				foreach (Component c in g.comps.ToList()) DestroyNow(c);
				g.transform.par?.kids.Remove(g.transform);
				objects.Remove(g);
				g.destroyed = true;
			}
			else if (o is Component c && !(o is Transform))
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.enabledCalled) EnableState(mb, false);
					if (mb.awoken) Call(mb, "OnDestroy", null, false);
				}
				c.go.comps.Remove(c);
				c.destroyed = true;
			}
			else if (o is Transform t) t.destroyed = true;
			else o.destroyed = true;
		}

		/// <summary>Instantiate: copies the object tree with its components and points references inside the copy
		/// at the copies; as in Unity, public and [SerializeField] fields of scripts are copied.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (!(original is GameObject) && !(original is Component))
			{
				var o = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, o, new Dictionary<Object, Object>());
				o.name = original.name + "(Clone)";
				return o;
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.asset = true;
			foreach (var pair in map.ToList())
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation; }
			copy.asset = false;
			if (copy.activeInHierarchy) Activate(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelfValue = source.activeSelfValue, asset = parent == null };
			map[source] = g;
			map[source.transform] = g.transform;
			g.transform.par = parent;
			parent?.kids.Add(g.transform);
			foreach (Component c in source.comps)
				if (!(c is Transform))
				{
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.go = g;
					g.comps.Add(n);
					map[c] = n;
				}
			foreach (Transform k in source.transform.kids) CopyTree(k.go, g.transform, map);
			return g;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engineType && (f.IsInitOnly || !f.IsPublic && !f.IsDefined(typeof(SerializeField)))) continue;
					f.SetValue(to, MapValue(f.GetValue(from), map));
				}
			}
		}

		static object MapValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
			if (v is Array a)
			{
				var c = (Array)a.Clone();
				for (int i = 0; i < c.Length; i++) c.SetValue(MapValue(c.GetValue(i), map), i);
				return c;
			}
			if (v is IDictionary dictionary)
			{
				var c = (IDictionary)Activator.CreateInstance(v.GetType());
				foreach (DictionaryEntry e in dictionary) c[e.Key] = e.Value;
				return c;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				var c = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) c.Add(MapValue(e, map));
				return c;
			}
			return v;
		}
	}

	// Rendering, sound and animation: plain state holders, nothing is drawn or heard.
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		/// <summary>
		/// The pivot argument is ignored and not stored here, while a Unity sprite keeps it as its
		/// pivot.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
	}

	public class Material : Object
	{
		public Texture mainTexture;
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public void SetTextureOffset(string name, Vector2 offset) => offsets[name] = offset;
		public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
	}

	public static class RenderSettings
	{
		public static Material skybox = new Material();
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = { new Material() };
		/// <summary>
		/// Returns the first material as it stands, while Unity's Renderer.material makes a copy
		/// for this renderer on first access. Here a change therefore acts on whatever Material
		/// object was assigned, including one that other renderers also hold.
		/// </summary>
		public Material material { get => materials[0]; set => materials[0] = value; }
	}

	public class AudioClip : Object
	{
		public float length;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, isPlaying;
		public float volume = 1;
		/// <summary>
		/// isPlaying turns true whenever a clip is set and then stays true, since nothing is
		/// played. In Unity it turns false again when a clip that does not loop ends or when
		/// playback is stopped.
		/// </summary>
		public void Play() => isPlaying = clip != null;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		/// <summary>
		/// No state machine reads these parameters. A trigger is stored as true and stays set,
		/// whereas Unity clears a trigger once a transition uses it.
		/// </summary>
		public void SetTrigger(string name) => parameters[name] = true;
		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
	}

	public class ParticleEmitter : Component
	{
		public Vector3 localVelocity;
	}

	// Physics: bodies move by their velocity and gravity in the fixed step; colliders are world-axis boxes,
	// triggers are reported, and a body's solid box only rests on solid boxes without a body.
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true;
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
		internal virtual (Vector3 min, Vector3 max) Box() => (transform.position, transform.position);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		/// <summary>
		/// The box follows position and scale but not rotation, so a rotated collider still gets a
		/// world-axis box, unlike Unity, whose box turns with the transform. For example, size
		/// (2,1,1) rotated 90 degrees about y still spans 2 on x here, instead of 2 on z.
		/// </summary>
		internal override (Vector3 min, Vector3 max) Box()
		{
			Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			return (c - s, c + s);
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static bool[,] ignored = new bool[32, 32];
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>
		/// Here the table is read only for trigger reports, and the solid push-out in Step ignores
		/// layers. Unity's setting also stops solid contact between the two layers.
		/// </summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) => ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;

		internal static void Step(float dt)
		{
			var active = Host.objects.Where(g => g.activeInHierarchy).ToList();
			foreach (Rigidbody r in active.SelectMany(g => g.GetComponents<Rigidbody>()).Where(r => !r.isKinematic))
			{
				if (r.useGravity) r.velocity += gravity * dt;
				r.transform.position += r.velocity * dt;
				if (r.angularVelocity != Vector3.zero)
					r.transform.rotation = Quaternion.AngleAxis(r.angularVelocity.magnitude * dt * Mathf.Rad2Deg, r.angularVelocity) * r.transform.rotation;
			}
			var colliders = active.SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();
			// A moving body's solid collider is pushed out of a solid collider that has no body, along the shallowest axis.
			foreach (Collider a in colliders.Where(c => !c.isTrigger && c.attachedRigidbody != null && !c.attachedRigidbody.isKinematic))
				foreach (Collider b in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == null))
				{
					var (amin, amax) = a.Box();
					var (bmin, bmax) = b.Box();
					float[] push = { bmax.x - amin.x, bmin.x - amax.x, bmax.y - amin.y, bmin.y - amax.y, bmax.z - amin.z, bmin.z - amax.z };
					if (push[0] <= 0 || push[1] >= 0 || push[2] <= 0 || push[3] >= 0 || push[4] <= 0 || push[5] >= 0) continue;
					int axis = Enumerable.Range(0, 6).OrderBy(i => Math.Abs(push[i])).First();
					Rigidbody r = a.attachedRigidbody;
					Vector3 n = axis < 2 ? Vector3.right : axis < 4 ? Vector3.up : Vector3.forward;
					r.transform.position += n * push[axis];
					float into = Vector3.Dot(r.velocity, n);
					if (into * push[axis] < 0) r.velocity -= n * into;
				}
			touching.RemoveWhere(p => !colliders.Contains(p.Item1) || !colliders.Contains(p.Item2));
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!a.isTrigger && !b.isTrigger || ignored[a.gameObject.layer, b.gameObject.layer]) continue;
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra == null && rb == null || ra == rb) continue;
					var (amin, amax) = a.Box();
					var (bmin, bmax) = b.Box();
					bool overlap = amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
					bool was = touching.Contains((a, b));
					if (overlap == was) continue;
					if (overlap) touching.Add((a, b)); else touching.Remove((a, b));
					// Only enter and exit messages are sent. Unity also sends OnTriggerStay on
					// every physics step while two colliders overlap, and collision messages for
					// solid contacts, and neither happens here.
					string message = overlap ? "OnTriggerEnter" : "OnTriggerExit";
					Send(a, ra, b, message);
					Send(b, rb, a, message);
				}
		}

		static void Send(Collider self, Rigidbody body, Collider other, string message)
		{
			if (self == null || other == null) return;
			Host.Message(self.gameObject, message, other, true, false);
			if (body != null && body.gameObject != self.gameObject) Host.Message(body.gameObject, message, other, true, false);
		}
	}

	/// <summary>Fetches a file:// URL or an http URL on this machine (loopback) when made.</summary>
	public class WWW : IDisposable
	{
		public readonly string url;
		public string error;
		public byte[] bytes = new byte[0];

		public void Dispose() { bytes = new byte[0]; }

		/// <summary>
		/// The fetch runs inside the constructor and blocks until it ends or the ten-second timeout
		/// is reached. Any host other than this machine gets an error string and no request at all.
		/// Unity's WWW downloads in the background and is yielded on until it is done.
		/// </summary>
		public WWW(string url)
		{
			this.url = url;
			try
			{
				var uri = new Uri(url);
				if (uri.IsFile) bytes = File.ReadAllBytes(uri.LocalPath);
				else if ((uri.Scheme == "http" || uri.Scheme == "https") && uri.IsLoopback)
					using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
						bytes = client.GetByteArrayAsync(uri).Result;
				else error = "Cannot resolve destination host";
			}
			catch (Exception e) { error = (e.InnerException ?? e).Message; }
		}

		/// <summary>A texture sized from the PNG header; other data gives Unity's 8x8 placeholder.</summary>
		public Texture2D texture
		{
			get
			{
				bool png = bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
				int Read(int at) => bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
				return png ? new Texture2D(Read(16), Read(20)) : new Texture2D(8, 8);
			}
		}
	}

	public static class Social
	{
		public static SocialPlatforms.ISocialPlatform Active;
		public static SocialPlatforms.ILocalUser localUser => Active.localUser;
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine.SceneManagement
{
	public class AsyncOperation : YieldInstruction { }

	public static class SceneManager
	{
		/// <summary>
		/// The load still waits for the end of the current frame, as LoadLevel does, and the
		/// returned operation has no isDone or progress. Yielded in a coroutine, it resumes in the
		/// next frame's update phase, after the scene switch that ended the frame before.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName) { Application.LoadLevel(sceneName); return new AsyncOperation(); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour { public Color color = Color.white; }
	public class Text : Graphic { public string text = ""; }
	public class Image : Graphic { public Sprite sprite; public float fillAmount = 1; }
	public class Selectable : MonoBehaviour { public bool interactable = true; }
	public class Button : Selectable { }
	public class Scrollbar : Selectable { public float value; }
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
	}
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}
