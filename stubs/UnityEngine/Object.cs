// Stand-in for the Unity engine (UnityEngine): the object model. GameObject, Component, Behaviour,
// MonoBehaviour, Transform and ScriptableObject (CreateInstance) with Unity's null rule (a destroyed object equals null),
// Instantiate (a deep copy of the object tree whose inner references point at the copies), Destroy,
// DontDestroyOnLoad, Find and the message calls. The frame loop is in Engine.cs.
// Stand-in attribute [StandIn]: a component type that stands in for art (a sprite, a sound, a camera).
// When a component is added with AddComponent (not Instantiate), each public or [SerializeField] field of
// it that is null and whose type is GameObject, Transform or a [StandIn] component type gets a blank
// placeholder: a child GameObject named after the field, carrying that component (placeholders are not
// themselves filled). Arrays, lists and fields of other types stay as they are.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public class StandInAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object x, Object y) { return Dead(x) ? Dead(y) : !Dead(y) && ReferenceEquals(x, y); }
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !Dead(exists); }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || other == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Uses the short type name, unlike Unity, which gives the full name with its namespace, as
		/// in Cube (UnityEngine.GameObject).
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Engine.Copy(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Copy(original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Engine.Copy(original);
			Transform t = copy is GameObject g ? g.transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj) { if (obj) Engine.doomed.Add(obj); }
		public static void DestroyImmediate(Object obj) { Engine.Kill(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g) g.keep = true;
		}
		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, asset, keep;
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			asset = Engine.building > 0;
			if (!asset) Engine.objects.Add(this);
			AddComponent(typeof(Transform), false);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.Sync(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T), true); }

		internal Component AddComponent(Type type, bool fill)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type, fill);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (fill) Engine.FillPlaceholders(c);
			if (!asset) Engine.Sync(this);
			return c;
		}

		internal Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return Tree(false).SelectMany(g => g.components).OfType<T>().ToArray(); }

		// This object and its descendants, parents first; only the active ones unless all is set.
		internal IEnumerable<GameObject> Tree(bool all)
		{
			if (!all && !activeInHierarchy) yield break;
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject g in child.gameObject.Tree(all)) yield return g;
		}

		public static GameObject Find(string name)
		{
			// Matches the whole name only, unlike Unity, which also reads a name containing
			// slashes as a path through the hierarchy.
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Engine.Send(new[] { this }, methodName, value, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			Engine.Send(Tree(false), methodName, null, options);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentsInChildren<T>().FirstOrDefault(); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, options); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set { if (isEnabled == value) return; isEnabled = value; if (!value && this is Collider2D collider) Collider2D.turnedOff.Add(collider); if (!gameObject.asset) Engine.Sync(gameObject); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			return Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName), methodName);
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.methodName == methodName) c.done = true;
		}
		public void StopCoroutine(Coroutine routine) { routine.done = true; }
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine.coroutines) if (c.owner == this) c.done = true;
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		/// <summary>
		/// Kept on its own here and never combined with the parent's, unlike Unity, where a child's
		/// world rotation turns with its parent.
		/// </summary>
		public Quaternion rotation { get; set; } = Quaternion.identity;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }

		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			parentTransform?.children.Remove(this);
			parentTransform = parent;
			parent?.children.Add(this);
			if (worldPositionStays)
			{
				localScale = parent == null ? scale : Vector3.Scale(scale, Vector3.Inverse(parent.lossyScale));
				position = pos;
			}
			if (!gameObject.asset) Engine.Sync(gameObject);
		}

		public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }
		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : Vector3.Scale(value - parent.position, Vector3.Inverse(parent.lossyScale)); }
		}

		/// <summary>
		/// Ignores rotation, unlike Unity, where the transform's rotation also turns the point, so
		/// here position follows only the parents' offsets and scales.
		/// </summary>
		public Vector3 TransformPoint(Vector3 position) { return this.position + Vector3.Scale(lossyScale, position); }
		public void Rotate(Vector3 axis, float angle) { rotation = rotation * Quaternion.AngleAxis(angle, axis); }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
	}
}
