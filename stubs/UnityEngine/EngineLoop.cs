// Stand-in for the Unity engine: the frame loop (Awake/Start/Update, coroutines, delayed Destroy) and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal float m_ResumeTime;
		internal int m_LastFrame;
		internal bool m_Done;

		// Runs until the next yield; a yielded IEnumerator runs to its end first.
		internal void Step()
		{
			m_LastFrame = Time.frameCount;
			while (!m_Done)
			{
				IEnumerator top = m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Console.Error.WriteLine(e); m_Done = true; return; }
				if (m_Done) return;
				if (!more)
				{
					m_Stack.Pop();
					if (m_Stack.Count == 0) m_Done = true;
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator nested) { m_Stack.Push(nested); continue; }
				// Null, WaitForEndOfFrame and any other yielded value resume at the next frame's
				// coroutine pass, unlike Unity, where WaitForEndOfFrame resumes at the end of the
				// same frame.
				m_ResumeTime = cur is WaitForSeconds w ? Time.time + w.m_Seconds : 0f;
				return;
			}
		}
	}

	public static class EngineLoop
	{
		internal static readonly List<Transform> s_Roots = new List<Transform>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Type, MethodInfo[]> s_Magic = new Dictionary<Type, MethodInfo[]>();

		// Awake, Start, Update as declared on the behaviour's own classes (any access), like Unity.
		static MethodInfo[] Magic(Type type)
		{
			if (s_Magic.TryGetValue(type, out MethodInfo[] m)) return m;
			m = new MethodInfo[3];
			// Only these three messages are ever looked up and called, so OnEnable, OnDisable,
			// OnDestroy, LateUpdate and the other Unity messages never run in this stub.
			string[] names = { "Awake", "Start", "Update" };
			for (Type t = type; t != null && t.Assembly != typeof(EngineLoop).Assembly; t = t.BaseType)
				for (int i = 0; i < 3; i++)
					if (m[i] == null)
						m[i] = t.GetMethod(names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			return s_Magic[type] = m;
		}

		static void Call(MonoBehaviour b, MethodInfo m)
		{
			if (m == null) return;
			try
			{
				object r = m.Invoke(b, null);
				if (r is IEnumerator e) b.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
		}

		// A behaviour added to a scene object: Awake at once when its object is active.
		internal static void Register(MonoBehaviour b)
		{
			MethodInfo[] m = Magic(b.GetType());
			if (m[0] == null && m[1] == null && m[2] == null) { b.m_Awoken = b.m_Started = true; return; }
			s_Behaviours.Add(b);
			if (b.m_GameObject.activeInHierarchy) { b.m_Awoken = true; Call(b, m[0]); }
		}

		// One frame: time, Awake/Start, Update, coroutines, then the Destroys that are due.
		public static void RunFrame(float deltaTime)
		{
			Time.frameCount++;
			Time.deltaTime = Time.unscaledDeltaTime = deltaTime;
			Time.time += deltaTime;
			Time.unscaledTime += deltaTime;

			MonoBehaviour[] list = s_Behaviours.ToArray();
			foreach (MonoBehaviour b in list)
			{
				if (b.m_Destroyed || !b.m_GameObject.activeInHierarchy) continue;
				MethodInfo[] m = Magic(b.GetType());
				// A behaviour registered while its object was inactive gets Awake only at the next
				// RunFrame after the object becomes active, unlike Unity, which calls Awake as
				// soon as SetActive(true) activates it.
				if (!b.m_Awoken) { b.m_Awoken = true; Call(b, m[0]); }
				if (!b.m_Started && b.enabled && !b.m_Destroyed) { b.m_Started = true; Call(b, m[1]); }
			}
			foreach (MonoBehaviour b in list)
				if (b.m_Started && b.enabled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
					Call(b, Magic(b.GetType())[2]);

			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done || c.m_LastFrame == Time.frameCount || Time.time < c.m_ResumeTime) continue;
				if (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.activeInHierarchy) { c.m_Done = true; continue; }
				c.Step();
			}
			s_Coroutines.RemoveAll(c => c.m_Done);

			List<KeyValuePair<Object, float>> due = s_Destroys.FindAll(d => d.Value <= Time.time);
			s_Destroys.RemoveAll(d => d.Value <= Time.time);
			foreach (KeyValuePair<Object, float> d in due) DestroyNow(d.Key);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine };
			c.m_Stack.Push(routine);
			s_Coroutines.Add(c);
			c.Step();
			return c;
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in s_Coroutines)
				if (c.m_Owner == (object)owner && c.m_Routine == routine) c.m_Done = true;
		}

		internal static void QueueDestroy(Object obj, float dueTime)
		{
			s_Destroys.Add(new KeyValuePair<Object, float>(obj, dueTime));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				Transform t = go.transform;
				if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
				else s_Roots.Remove(t);
				MarkDestroyed(go);
			}
			else if (obj is Transform) { }  // Unity refuses to destroy a Transform
			else if (obj is Component c)
			{
				c.m_Destroyed = true;
				c.m_GameObject.m_Components.Remove(c);
			}
			else obj.m_Destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			foreach (Component c in go.m_Components) c.m_Destroyed = true;
			foreach (Transform child in go.transform.m_Children) MarkDestroyed(child.m_GameObject);
		}
	}
}
