// Stand-in for the Unity player loop: the scene's objects, lifecycle calls by reflection (Awake, OnEnable,
// Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy), messages, coroutines, Invoke,
// Instantiate and Destroy. A host (stubs/Player or a test) calls Engine.Step() once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		static readonly HashSet<Assembly> s_StandIns = new HashSet<Assembly>();
		internal static bool LoadingAssets;
		internal static bool InGUI;

		/// Called after every frame's fixed update, for the stand-in's physics (trigger checks).
		public static event Action FixedStep;
		/// Called before the frame's Update calls, for components of the stand-in that advance with time.
		public static event Action FrameStep;

		class InvokeEntry { public MonoBehaviour target; public string method; public float time; public float repeat; }

		/// Forgets the whole scene and the clock: a new run.
		public static void Reset()
		{
			foreach (GameObject g in s_Objects.ToArray()) { g.m_Destroyed = true; foreach (Component c in g.m_Components) c.m_Destroyed = true; }
			s_Objects.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_DestroyQueue.Clear();
			Time.Reset();
			Input.Reset();
			Debug.History.Clear();
			Application.Reset();
			GUI.Reset();
		}

		internal static void Register(GameObject go) { if (!go.m_IsAsset) s_Objects.Add(go); }
		internal static IEnumerable<GameObject> SceneObjects() { return s_Objects.Where(g => !g.m_Destroyed).ToArray(); }
		public static GameObject[] RootObjects() { return SceneObjects().Where(g => g.transform.parent == null).ToArray(); }

		// ---- types and methods ----
		static bool IsStandIn(Type t)
		{
			string n = t.Assembly.GetName().Name;
			return n == "UnityEngine" || n == "NGUI" || n == "PoolManager";
		}
		static bool s_ScriptsLoaded;
		/// The scripts' assembly, loaded before a class is looked up by name (a host may not have touched it yet).
		static void LoadScripts()
		{
			if (s_ScriptsLoaded) return;
			s_ScriptsLoaded = true;
			try { Assembly.Load("Assembly-CSharp"); } catch (System.IO.IOException) { }
		}
		/// Every class of the loaded assemblies, the scripts' included, the latest loaded first.
		internal static IEnumerable<Type> LoadedTypes()
		{
			LoadScripts();
			return AppDomain.CurrentDomain.GetAssemblies().Reverse()
				.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } });
		}
		internal static Type FindType(string name, bool required = true)
		{
			Type t;
			if (!s_Types.TryGetValue(name, out t))
			{
				t = LoadedTypes().FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x));
				if (t != null) s_Types[name] = t;
			}
			if (t == null && required) throw new ArgumentException("AddComponent: no script class named '" + name + "'");
			return t;
		}
		internal static MethodInfo FindMethod(Type type, string name, int args = -1)
		{
			string key = type.FullName + "." + name + "/" + args;
			MethodInfo m;
			if (s_Methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && (args < 0 ? x.GetParameters().Length <= 1 : x.GetParameters().Length == args))
					.OrderBy(x => x.GetParameters().Length == Math.Max(args, 0) ? 0 : 1).FirstOrDefault();
			s_Methods[key] = m;
			return m;
		}
		/// Calls a lifecycle message (no argument) if the component's class has it; a returned IEnumerator runs as a coroutine.
		internal static void Call(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name, 0);
			if (m == null) return;
			try
			{
				object r = m.Invoke(c, null);
				if (r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r, name);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		// ---- components and activation ----
		internal static Component CreateComponent(Type type, GameObject go)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = go;
			return c;
		}
		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null) throw new ArgumentNullException("type");
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && go.GetComponent(req) == null) AddComponent(go, req);
			Component c = CreateComponent(type, go);
			go.m_Components.Add(c);
			if (go.activeInHierarchy) Wake(c);
			return c;
		}
		static void Wake(Component c)
		{
			if (c.m_Destroyed) return;
			if (!c.m_Awoken) { c.m_Awoken = true; Call(c, "Awake"); }
			var b = c as Behaviour;
			if ((b == null || b.m_Enabled) && !c.m_EnableCalled && !c.m_Destroyed && c.gameObject.activeInHierarchy) { c.m_EnableCalled = true; Call(c, "OnEnable"); }
		}
		static void Sleep(Component c)
		{
			if (!c.m_EnableCalled) return;
			c.m_EnableCalled = false;
			Call(c, "OnDisable");
		}
		internal static void ActiveChanged(GameObject go, bool active)
		{
			foreach (GameObject g in Tree(go, true))
			{
				if (!active) StopCoroutines(g);
				foreach (Component c in g.m_Components.ToArray())
				{
					if (g.activeInHierarchy) Wake(c); else Sleep(c);
				}
			}
		}
		/// The object and the descendants whose activeSelf is set (when onlyActive), parents first.
		static IEnumerable<GameObject> Tree(GameObject go, bool onlyActive)
		{
			yield return go;
			foreach (Transform t in go.transform.Children())
				if (!onlyActive || t.gameObject.m_ActiveSelf)
					foreach (GameObject g in Tree(t.gameObject, onlyActive)) yield return g;
		}
		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.m_Awoken || !b.gameObject.activeInHierarchy) return;
			if (b.m_Enabled) Wake(b); else Sleep(b);
		}

		// ---- messages ----
		internal static void SendMessage(GameObject go, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
				MethodInfo m = FindMethod(c.GetType(), methodName);
				if (m == null) continue;
				// An overloaded handler is picked by the argument's type, as Unity does.
				if (value != null && m.GetParameters().Length == 1 && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
					m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(value)) ?? m;
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
				try
				{
					object r = m.Invoke(c, args);
					if (r is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)r, methodName);
				}
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ---- find ----
		internal static GameObject Find(string path)
		{
			bool rooted = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject g in SceneObjects())
			{
				if (!g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
				Transform t = g.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parent;
					ok = t != null && t.name == parts[i];
				}
				if (ok && rooted && t.parent != null) ok = false;
				if (ok) return g;
			}
			return null;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			co.stack.Push(routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (Coroutine c in s_Coroutines.Where(c => c.owner == (object)owner && match(c)).ToArray()) { c.done = true; s_Coroutines.Remove(c); }
		}
		static void StopCoroutines(GameObject go)
		{
			foreach (Coroutine c in s_Coroutines.Where(c => c.owner.m_GameObject == go).ToArray()) { c.done = true; s_Coroutines.Remove(c); }
		}
		/// Runs the coroutine to its next yield and records what it waits for.
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; co.stack.Clear(); }
				if (!more)
				{
					if (co.stack.Count > 0) co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; s_Coroutines.Remove(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.wait = y;
				co.waitStart = Time.time;
				co.waitFrame = Time.frameCount;
				return;
			}
		}
		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= co.waitStart + ((WaitForSeconds)w).m_Seconds - 1e-5f;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			// A WaitForFixedUpdate falls through to this frame check, so it resumes on the next
			// frame's pass after Update. Unity resumes it after the next FixedUpdate.
			return Time.frameCount > co.waitFrame;
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (!co.done && !co.owner.m_Destroyed && Ready(co, endOfFrame)) Advance(co);
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			s_Invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			s_Invokes.RemoveAll(e => e.target == (object)target && (method == null || e.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return s_Invokes.Any(e => e.target == (object)target && (method == null || e.method == method));
		}
		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.target.m_Destroyed) { s_Invokes.Remove(e); continue; }
				if (Time.time + 1e-5f < e.time || !s_Invokes.Contains(e)) continue;
				if (e.repeat > 0f) e.time += e.repeat; else s_Invokes.Remove(e);
				MethodInfo m = FindMethod(e.target.GetType(), e.method, 0);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called."); continue; }
				try { m.Invoke(e.target, null); }
				catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			}
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object obj, float t) { s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			var go = obj as GameObject;
			if (go != null)
			{
				bool wasActive = go.activeInHierarchy;
				foreach (Transform child in go.transform.Children()) DestroyNow(child.gameObject);
				foreach (Component c in go.m_Components.ToArray()) { if (wasActive) Sleep(c); }
				foreach (Component c in go.m_Components.ToArray()) { if (c.m_Awoken) Call(c, "OnDestroy"); c.m_Destroyed = true; }
				StopCoroutines(go);
				go.m_Destroyed = true;
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
				s_Objects.Remove(go);
				return;
			}
			var comp = obj as Component;
			if (comp != null)
			{
				// Destroying a Transform here destroys its whole GameObject. Unity refuses to
				// destroy a Transform component and logs an error instead.
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				Sleep(comp);
				if (comp.m_Awoken) Call(comp, "OnDestroy");
				if (comp is MonoBehaviour) StopCoroutines((MonoBehaviour)comp, c => true);
				comp.m_Destroyed = true;
				comp.gameObject.m_Components.Remove(comp);
				return;
			}
			obj.m_Destroyed = true;
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				// Every field is copied here, private unmarked ones too. Unity's Instantiate of an
				// object that is neither a GameObject nor a component copies only its serialized
				// fields.
				CopyFields(original, copy, new Dictionary<object, object>(), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			bool wasLoading = LoadingAssets;
			LoadingAssets = false;
			GameObject root;
			try { root = CloneTree(srcGo, null, map); }
			finally { LoadingAssets = wasLoading; }
			foreach (var pair in map.ToArray())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, IsStandIn(pair.Key.GetType()));
			root.name = srcGo.name + "(Clone)";
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			if (root.activeInHierarchy) ActiveChanged(root, true);
			return original is GameObject ? root : (Object)map[original];
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name);
			go.m_IsAsset = false;
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			Transform t = go.transform, st = src.transform;
			map[st] = t;
			t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
			if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component nc = CreateComponent(c.GetType(), go);
				var b = c as Behaviour;
				if (b != null) ((Behaviour)nc).m_Enabled = b.m_Enabled;
				go.m_Components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in st.Children()) CloneTree(child.gameObject, t, map);
			return go;
		}
		static void CopyFields(object src, object dst, Dictionary<object, object> map, bool allFields)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Readonly fields are not skipped, so a public or SerializeField readonly
					// field is copied onto the clone. Unity never serializes readonly fields, so
					// its clone keeps the value its own construction gave.
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					bool serialized = allFields || IsStandIn(t) || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
					if (!serialized || (!allFields && !IsStandIn(t) && !SerializableType(f.FieldType))) continue;
					f.SetValue(dst, CloneValue(f.GetValue(src), map));
				}
			}
		}
		static bool SerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return SerializableType(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && SerializableType(t.GetGenericArguments()[0]);
			if (t.IsInterface || t.IsAbstract) return false;
			// Any struct passes this test, including a script's own struct without [Serializable].
			// Unity serializes a script's struct field only when that struct has [Serializable],
			// so Unity would not copy it.
			return t.IsValueType || t.IsSerializable;
		}
		static object CloneValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			// An instance reached twice maps to one copy, so shared references to a plain
			// serializable class survive the clone. Unity's serialization gives each such field
			// its own separate copy.
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (t.IsArray)
			{
				var a = (Array)v;
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				map[v] = l;
				foreach (object o in (IList)v) l.Add(CloneValue(o, map));
				return l;
			}
			if (t.IsSerializable && !(v is Delegate) && t.Assembly != typeof(object).Assembly)
			{
				object n = Activator.CreateInstance(t, true);
				map[v] = n;
				CopyFields(v, n, map, true);
				return n;
			}
			return v;
		}

		// ---- the frame ----
		/// Runs one frame: Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, OnGUI, end of frame, destroys.
		public static void Step()
		{
			Time.Advance();
			Input.BeginFrame();
			var behaviours = SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.ToArray()).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in behaviours)
				if (!b.m_Started && b.m_Enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) { b.m_Started = true; Call(b, "Start"); }
			if (FrameStep != null) FrameStep();
			// FixedUpdate runs exactly once per frame here, and FixedStep follows it once. Unity
			// instead runs FixedUpdate zero or more times a frame, as many as its fixed timestep
			// needs.
			Each(behaviours, "FixedUpdate");
			if (FixedStep != null) FixedStep();
			Each(behaviours, "Update");
			RunInvokes();
			RunCoroutines(false);
			Each(behaviours, "LateUpdate");
			GUI.BeginFrame();
			InGUI = true;
			// OnGUI runs once per frame here. Unity calls it once for each GUI event, so it always
			// gets at least a layout pass and a repaint pass.
			try { Each(behaviours, "OnGUI"); }
			finally { InGUI = false; }
			RunCoroutines(true);
			foreach (var d in s_DestroyQueue.ToArray())
				if (Time.time + 1e-5f >= d.Value) { s_DestroyQueue.Remove(d); DestroyNow(d.Key); }
			Input.EndFrame();
		}
		static void Each(List<MonoBehaviour> behaviours, string message)
		{
			foreach (MonoBehaviour b in behaviours)
				if (b.m_Started && b.m_Enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) Call(b, message);
		}
		/// Steps frames for the given seconds of game time.
		public static void Run(float seconds)
		{
			int frames = Mathf.CeilToInt(seconds / Time.frameStep - 1e-4f);
			for (int i = 0; i < frames; i++) Step();
		}
		/// Steps frames until the condition holds (waiting in real time for network answers); false if it never did.
		public static bool RunUntil(Func<bool> condition, float maxSeconds = 10f)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(maxSeconds);
			while (!condition())
			{
				if (DateTime.UtcNow > end) return false;
				Step();
				System.Threading.Thread.Sleep(1);
			}
			return true;
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float waitStart;
		internal int waitFrame;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } public float progress { get; internal set; } }
}
