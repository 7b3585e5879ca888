// Stand-in for the Unity engine: Object, GameObject and components (a plain scene graph, nothing is drawn).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		// Unity's "fake null": a destroyed object compares equal to null.
		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && IsNull(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, false); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Cloner.Clone(original, parent, worldPositionStays); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineLoop.QueueDestroy(obj, Time.time + t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineLoop.DestroyNow(obj); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }

		// Called when a placeholder's look-up creates this component.
		internal virtual void OnAutoCreated() { }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
		public bool isActiveAndEnabled { get { return enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
		public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutine(this, routine); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_Active = true;
		internal bool m_Asset;     // a prefab (not in the scene: no Awake/Update, not found by Find)
		internal bool m_AutoFill;  // placeholder: Find/GetComponent create what is missing

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_Asset = asset;
			RectTransform rt = new RectTransform();
			rt.m_GameObject = this;
			m_Components.Add(rt);
			if (!asset) EngineLoop.s_Roots.Add(rt);
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_Active) return false;
				return true;
			}
		}
		public void SetActive(bool value) { m_Active = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		internal Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (m_AutoFill) c.OnAutoCreated();
			if (c is MonoBehaviour mb && !m_Asset) EngineLoop.Register(mb);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (c is T t) return t;
			Type type = typeof(T);
			// On a placeholder, a missing concrete component is created and attached, unlike
			// Unity, where GetComponent gives null when the object has no such component.
			if (m_AutoFill && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return (T)(object)AddComponent(type);
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			T found = FindInChildren<T>(this);
			if (found == null && m_AutoFill && activeInHierarchy) return GetComponent<T>();
			return found;
		}
		static T FindInChildren<T>(GameObject go)
		{
			if (!go.activeInHierarchy) return default(T);
			foreach (Component c in go.m_Components)
				if (c is T t) return t;
			foreach (Transform child in go.transform.m_Children)
			{
				T r = FindInChildren<T>(child.m_GameObject);
				if (r != null) return r;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			CollectInChildren(this, list);
			return list.ToArray();
		}
		static void CollectInChildren<T>(GameObject go, List<T> list)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.m_Components)
				if (c is T t) list.Add(t);
			foreach (Transform child in go.transform.m_Children)
				CollectInChildren(child.m_GameObject, list);
		}

		// Finds an active GameObject by name (roots first, then depth first).
		public static GameObject Find(string name)
		{
			// A name containing '/' is compared whole here, unlike Unity, which reads it as a path
			// through the hierarchy.
			foreach (Transform root in EngineLoop.s_Roots)
				if (root.m_GameObject.name == name && root.m_GameObject.m_Active) return root.m_GameObject;
			foreach (Transform root in EngineLoop.s_Roots)
			{
				GameObject r = FindDeep(root.m_GameObject, name);
				if (r != null) return r;
			}
			return null;
		}
		static GameObject FindDeep(GameObject go, string name)
		{
			if (!go.m_Active) return null;
			if (go.name == name) return go;
			foreach (Transform child in go.transform.m_Children)
			{
				GameObject r = FindDeep(child.m_GameObject, name);
				if (r != null) return r;
			}
			return null;
		}
	}

	// Object.Instantiate: clones a hierarchy with its components' data; runtime listeners and delegates are not copied.
	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static FieldInfo[] Fields(Type type)
		{
			if (s_Fields.TryGetValue(type, out FieldInfo[] f)) return f;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != typeof(Object); t = t.BaseType)
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			return s_Fields[type] = list.ToArray();
		}

		internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.m_GameObject;
			if (srcGo == null)
			{
				Object copy = (Object)s_MemberwiseClone.Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject go = CopyTree(srcGo, map);
			go.name = srcGo.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Value is Component c) FixFields(c, map);
			Transform root = go.transform;
			root.m_Parent = null;
			EngineLoop.s_Roots.Add(root);
			if (parent != null) root.SetParent(parent, worldPositionStays);
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Value is MonoBehaviour mb) EngineLoop.Register(mb);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, true);
			go.m_Asset = false;
			go.m_Active = src.m_Active;
			go.m_AutoFill = src.m_AutoFill;
			go.m_Components.Clear();
			map[src] = go;
			foreach (Component c in src.m_Components)
			{
				// MemberwiseClone copies every field, including private ones without
				// SerializeField, unlike Unity, whose Instantiate carries over only serialized
				// fields and leaves the rest at their defaults.
				Component copy = (Component)s_MemberwiseClone.Invoke(c, null);
				copy.m_GameObject = go;
				go.m_Components.Add(copy);
				map[c] = copy;
			}
			Transform t = go.transform;
			t.m_Children = new List<Transform>();
			foreach (Transform child in src.transform.m_Children)
			{
				Transform ct = CopyTree(child.m_GameObject, map).transform;
				ct.m_Parent = t;
				t.m_Children.Add(ct);
			}
			return go;
		}

		static void FixFields(Component c, Dictionary<Object, Object> map)
		{
			if (c is MonoBehaviour mb) mb.m_Awoken = mb.m_Started = false;
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				if (f.Name == "m_Children" && f.DeclaringType == typeof(Transform)) continue;
				object v = f.GetValue(c);
				if (v == null) continue;
				if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
				else if (v is Delegate) f.SetValue(c, null);
				else if (v is Events.UnityEventBase) f.SetValue(c, Activator.CreateInstance(v.GetType(), true));
			}
		}
	}
}
