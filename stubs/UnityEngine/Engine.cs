// Stand-in for the Unity engine (UnityEngine): the frame loop and coroutines.
// Engine is not a Unity API; it is the stand-in's control surface for the start (host/) and the tests:
//   Engine.Step()            runs exactly one frame; Engine.Run(seconds) runs frames for that much unscaled time.
//   Engine.FrameCount        frames run since the last Reset. Engine.FrameTime = 1/30 s, scaled by Time.timeScale.
//   Engine.Reset()           destroys every scene object, resets time, timeScale, frames, pending scene loads, input
//                            and the loaded assets (registered scenes and prefabs stay), then raises
//                            Engine.Resetting so that the other stand-ins clear their static state.
//   Engine.Asset(build)      builds a GameObject tree as an asset (a prefab): it is in no scene, gets no messages,
//                            is not found by Find, survives LoadScene; nothing wakes while it is built.
//   Engine.SceneName         the scene last loaded by SceneManager.LoadScene.
//   Engine.Objects           the GameObjects now in the scenes (not the assets).
// A frame: the pending SceneManager.LoadScene, Start of new components, FixedUpdate and 2D triggers (once for
// each 1/30 s of scaled time, so not while paused), Update,
// coroutines, LateUpdate, then the objects given to Destroy. Awake/OnEnable/OnDisable/OnDestroy run when a
// component is added, activated, enabled, disabled or destroyed. Messages are found by name, by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal bool done;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int frame;
		internal float until;
	}

	public static class Engine
	{
		public const float FrameTime = 1f / 30;
		public static int FrameCount { get; private set; }
		public static string SceneName { get; internal set; }
		public static event Action Resetting;
		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static int building;
		static float fixedTime;
		static bool unstarted; // a behaviour turned live that has not had its Start yet
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static readonly Type[] engineTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		public static GameObject Asset(Func<GameObject> build)
		{
			building++;
			try { return build(); }
			finally { building--; }
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Step();
		}

		public static void Step()
		{
			FrameCount++;
			Time.Advance(FrameTime);
			Input.NextFrame();
			SceneManager.LoadPending();
			if (unstarted)
			{
				unstarted = false;
				foreach (MonoBehaviour m in Behaviours(objects))
					if (m.live && !m.started)
					{
						m.started = true;
						if (Call(m, "Start") is IEnumerator routine) StartCoroutine(m, routine, null);
					}
			}
			for (fixedTime += Time.deltaTime; fixedTime > FrameTime - 1e-5f; fixedTime -= FrameTime)
			{
				Message("FixedUpdate");
				Collider2D.StepTriggers();
			}
			Message("Update");
			foreach (Coroutine c in coroutines.ToList())
			{
				if (!c.done && !c.owner.gameObject.activeInHierarchy) c.done = true;
				if (!c.done && c.frame < FrameCount && (c.wait is WaitForSeconds ? Time.time + 1e-4f >= c.until : !(c.wait is Coroutine k) || k.done)) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
			Message("LateUpdate");
			Object[] dying = doomed.ToArray();
			doomed.Clear();
			foreach (Object o in dying) Kill(o);
		}

		public static void Reset()
		{
			for (int i = 0; i < 3 && objects.Count > 0; i++) // OnDestroy may make new objects
				foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) Kill(g);
			foreach (GameObject g in objects) g.destroyed = true;
			objects.Clear();
			coroutines.Clear();
			doomed.Clear();
			FrameCount = 0;
			fixedTime = 0;
			SceneName = null;
			Time.Reset();
			Input.Reset();
			Random.Reset();
			Application.Reset();
			Resources.Reset();
			SceneManager.pending = null;
			Collider2D.touching.Clear();
			Collider2D.turnedOff.Clear();
			Resetting?.Invoke();
		}

		static IEnumerable<MonoBehaviour> Behaviours(IEnumerable<GameObject> of) { return of.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()); }

		static void Message(string name, object arg = null)
		{
			foreach (MonoBehaviour m in Behaviours(objects)) if (m.live) Call(m, name, arg);
		}

		internal static void ApplicationQuit() { Message("OnApplicationQuit"); }

		static MethodInfo Find(Type type, string name)
		{
			if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return messages[(type, name)] = found;
		}

		// Calls a message by name, as Unity does; an exception is logged and the frame goes on.
		internal static object Call(object target, string name, object arg = null)
		{
			MethodInfo method = Find(target.GetType(), name);
			if (method == null) return null;
			try { return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
		}

		internal static void Send(IEnumerable<GameObject> targets, string name, object arg, SendMessageOptions options)
		{
			bool received = false;
			foreach (MonoBehaviour m in Behaviours(targets))
				if (!m.destroyed && Find(m.GetType(), name) != null)
				{
					received = true;
					Call(m, name, arg);
				}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// Brings the messages of a GameObject's tree up to date with its active and enabled state.
		internal static void Sync(GameObject root)
		{
			if (root.asset) return;
			foreach (GameObject g in root.Tree(true).ToList())
			{
				bool active = g.activeInHierarchy;
				foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (active && !m.awoken)
					{
						m.awoken = true;
						Call(m, "Awake");
					}
					bool live = active && m.enabled && !m.destroyed;
					if (live != m.live)
					{
						m.live = live;
						if (live && !m.started) unstarted = true;
						Call(m, live ? "OnEnable" : "OnDisable");
					}
					if (!active) m.StopAllCoroutines();
				}
			}
		}

		internal static void Kill(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject g)
			{
				foreach (GameObject child in g.Tree(true).ToList())
				{
					foreach (Component c in child.components.ToList()) Kill(c);
					child.destroyed = true;
					objects.Remove(child);
				}
				g.transform.parent?.children.Remove(g.transform);
				return;
			}
			if (obj is MonoBehaviour m)
			{
				m.StopAllCoroutines();
				if (m.live)
				{
					m.live = false;
					Call(m, "OnDisable");
				}
				if (m.awoken) Call(m, "OnDestroy");
			}
			obj.destroyed = true;
			if (obj is Component k && !(obj is Transform)) k.gameObject.components.Remove(k);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		// Runs a coroutine to its next wait; a yielded IEnumerator runs nested, at once.
		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogError(e); more = false; c.stack.Clear(); }
				if (!more)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					c.done = c.stack.Count == 0;
					continue;
				}
				if (top.Current is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				c.wait = top.Current;
				c.frame = FrameCount;
				c.until = top.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
				return;
			}
		}

		// Instantiate: a deep copy of the object tree, whose references into the tree point at the copies.
		internal static Object Copy(Object original)
		{
			var map = new Dictionary<Object, Object>();
			if (original is ScriptableObject)
			{
				var asset = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, asset, map);
				return asset;
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			bool asAsset = building > 0;
			building++;
			try { Clone(source, null, map); }
			finally { building--; }
			foreach (var pair in map.Where(p => p.Key is Component).ToList()) CopyFields(pair.Key, pair.Value, map);
			var root = (GameObject)map[source];
			root.name = source.name + "(Clone)";
			if (!asAsset)
			{
				foreach (GameObject g in root.Tree(true))
				{
					g.asset = false;
					objects.Add(g);
				}
				Sync(root);
			}
			return map[original];
		}

		static void Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(source.name) { layer = source.layer, active = source.active };
			map[source] = g;
			g.transform.SetParent(parent, false);
			for (int i = 0; i < source.components.Count; i++)
				map[source.components[i]] = i == 0 ? g.transform : g.AddComponent(source.components[i].GetType(), false);
			foreach (Transform child in source.transform.children) Clone(child.gameObject, g.transform, map);
		}

		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && !engineTypes.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			if (from is Transform t)
			{
				var c = (Transform)to;
				c.localPosition = t.localPosition;
				c.localScale = t.localScale;
				c.rotation = t.rotation;
				return;
			}
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
			foreach (FieldInfo f in Fields(from.GetType()))
				if (!f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is Array a && a.Rank == 1)
			{
				var b = (Array)a.Clone();
				for (int i = 0; i < b.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
				return b;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		// Blank placeholders for the unset art fields of a new component (see Object.cs).
		internal static void FillPlaceholders(Component c)
		{
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				Type t = f.FieldType;
				if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || f.GetValue(c) != null) continue;
				if (t != typeof(GameObject) && t != typeof(Transform) && !(typeof(Component).IsAssignableFrom(t) && t.IsDefined(typeof(StandInAttribute), false))) continue;
				var g = new GameObject(f.Name);
				g.transform.SetParent(c.transform, false);
				f.SetValue(c, t == typeof(GameObject) ? g : t == typeof(Transform) ? g.transform : g.AddComponent(t, false));
			}
		}
	}
}
