// Stand-in for Unity (UnityEngine.dll): objects, game objects, components and the transform
// hierarchy, with the script lifecycle Unity drives (Awake, OnEnable, OnDisable, OnDestroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps game objects in a hierarchy and drives the script callbacks. Creating an object
	/// registers it with Host. Changes to activity, enabling or parenting call Host.Refresh or
	/// Behaviour.Refresh, which calls Awake once and then OnEnable or OnDisable as the running
	/// state flips. Instantiate rebuilds the tree and maps each original to its copy, so references
	/// inside the tree point at the copies. It then copies the field values and only after that
	/// refreshes the copy, so Awake already sees the copied values.
	/// </summary>
	public class Object
	{
		static int nextId;
		internal readonly int id = ++nextId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>A destroyed object counts as null, as in Unity.</summary>
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return (!a || !b) ? !a && !b : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Clone(original);
			Transform t = copy is GameObject g ? g.transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		/// <summary>Destroys at the end of the frame, or t seconds later.</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj)
				Host.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		/// <summary>
		/// Unity ignores this call with a warning when the object is not a root, while this stub
		/// marks the object's root to be kept.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		public static Object[] FindObjectsOfType(Type type)
		{
			return Host.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
		}

		/// <summary>Copies the object tree with its components' field values; references inside the
		/// tree point at the copies. Scripts copy their public fields, as Unity serializes them.</summary>
		static Object Clone(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source.transform, null, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map.ToArray()) {
				if (pair.Key is Component from && !(from is Transform))
					CopyFields(from, (Component)pair.Value, map);
			}
			Host.Refresh(copy);
			return (Object)map[original];
		}

		static GameObject CopyTree(Transform from, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(from.name) { tag = from.gameObject.tag, layer = from.gameObject.layer };
			go.activeSelfFlag = from.gameObject.activeSelfFlag;
			go.transform.SetParent(parent);
			go.transform.localPosition = from.localPosition;
			go.transform.localRotation = from.localRotation;
			go.transform.localScale = from.localScale;
			map[from.gameObject] = go;
			map[from] = go.transform;
			foreach (Component c in from.gameObject.components.Where(c => !(c is Transform))) {
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = go;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in from.children)
				CopyTree(child, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			bool script = from is MonoBehaviour;
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Unlike Unity, this copies no private field marked SerializeField on a
					// script, but it does copy public fields marked NonSerialized.
					if (!script || (f.IsPublic && !f.IsInitOnly))
						f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
			if (from is Behaviour b)
				((Behaviour)to).enabled = b.enabled;
			to.OnCloned();
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out object mapped) ? mapped : o;
			if (value is Array array) {
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(CopyValue(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			// Other reference values, such as instances of serializable classes, end up shared by
			// the original and the copy here, where Unity gives the copy its own instance.
			return value;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true, keepOnLoad, isPrefab;
		readonly Transform t;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			t = new Transform { go = this };
			components.Add(t);
			Host.objects.Add(this);
		}

		public Transform transform { get { return t; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy { get { return activeSelfFlag && !destroyed && (t.parentTransform == null || t.parentTransform.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (value == activeSelfFlag)
				return;
			activeSelfFlag = value;
			Host.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(rc.m_Type0) == null)
					AddComponent(rc.m_Type0);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (c is Behaviour b)
				b.Refresh();
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) {
				if (c is T found)
					return found;
			}
			return default(T);
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren<Component>().Where(type.IsInstanceOfType).ToArray();
		}

		/// <summary>This object and all below it, depth first in hierarchy order.</summary>
		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform child in t.children.ToArray()) {
				foreach (GameObject g in child.gameObject.Tree())
					yield return g;
			}
		}

		public static GameObject Find(string name) { return Host.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name); }
		public static GameObject FindWithTag(string tag) { return Host.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag); }

		/// <summary>Calls the method on every script of this object, enabled or not.</summary>
		public void SendMessage(string methodName, object value = null) { Host.Send(this, methodName, value); }
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type); }

		internal virtual void OnCloned() { }
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;
		internal bool awoken, live, started;

		public bool enabled
		{
			get { return enabledFlag; }
			set { if (enabledFlag != value) { enabledFlag = value; Refresh(); } }
		}

		/// <summary>Awake the first time the object is active, then OnEnable or OnDisable when the
		/// script starts or stops running.</summary>
		internal void Refresh()
		{
			if (!awoken) {
				if (destroyed || Host.building || go.isPrefab || !go.activeInHierarchy)
					return;
				awoken = true;
				Host.Call(this, "Awake");
			}
			bool on = !destroyed && enabledFlag && go.activeInHierarchy;
			if (on != live) {
				live = on;
				Host.Call(this, on ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

		/// <summary>A negative rate calls once.</summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Host.invokes.Add(new Host.Invocation { target = this, method = methodName, time = Time.time + time, rate = repeatRate });
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos, localScl = Vector3.one;
		Quaternion localRot = Quaternion.identity;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		internal Vector3 lossyScale { get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); } }
		internal Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		/// <summary>Setting the parent keeps the world pose.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				SetParent(value);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScl = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
				Host.Refresh(gameObject);
			}
		}

		internal void SetParent(Transform value)
		{
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null)
				value.children.Add(this);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPos + localRot * Vector3.Scale(localScl, p);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentTransform != null)
				p = parentTransform.InverseTransformPoint(p);
			Vector3 q = Quaternion.Inverse(localRot) * (p - localPos);
			return new Vector3(q.x / localScl.x, q.y / localScl.y, q.z / localScl.z);
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

		public Matrix4x4 localToWorldMatrix
		{
			get {
				Matrix4x4 local = Matrix4x4.TRS(localPos, localRot, localScl);
				return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get {
				Matrix4x4 local = Matrix4x4.InverseTRS(localPos, localRot, localScl);
				return parentTransform == null ? local : local * parentTransform.worldToLocalMatrix;
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
