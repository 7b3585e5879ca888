// Stand-in for the Unity engine: Transform and RectTransform (hierarchy and plain stored positions).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }

		// World values: the parent's plus the local ones (translation only).
		public Vector3 position
		{
			// Unity also applies the parents' rotation and scale, and composes rotations rather
			// than adding angles, so results differ from Unity's once a parent is rotated or
			// scaled.
			get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
			set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
		}
		public Vector3 eulerAngles
		{
			get { return m_Parent == null ? localEulerAngles : m_Parent.eulerAngles + localEulerAngles; }
			set { localEulerAngles = m_Parent == null ? value : value - m_Parent.eulerAngles; }
		}

		public Transform parent { get { return m_Parent; } set { SetParent(value); } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }

		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == m_Parent) return;
			Vector3 world = position, worldEuler = eulerAngles;
			Siblings().Remove(this);
			m_Parent = parent;
			Siblings().Add(this);
			if (worldPositionStays)
			{
				position = world;
				eulerAngles = worldEuler;
			}
		}

		// A parentless scene object is among the scene's roots (a prefab among nothing).
		List<Transform> Siblings()
		{
			if (m_Parent != null) return m_Parent.m_Children;
			return m_GameObject.m_Asset ? new List<Transform>() : EngineLoop.s_Roots;
		}

		public int GetSiblingIndex() { return Siblings().IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			List<Transform> list = Siblings();
			list.Remove(this);
			list.Insert(System.Math.Max(0, System.Math.Min(index, list.Count)), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		// Finds a child by name or "a/b" path; on a placeholder the missing segments are created.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string seg in n.Split('/'))
			{
				if (seg.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.m_Children)
					if (c.m_GameObject.name == seg) { next = c; break; }
				if (next == null)
				{
					if (!t.m_GameObject.m_AutoFill) return null;
					GameObject go = new GameObject(seg, t.m_GameObject.m_Asset);
					go.m_AutoFill = true;
					if (!go.m_Asset) EngineLoop.s_Roots.Remove(go.transform);
					go.transform.m_Parent = t;
					t.m_Children.Add(go.transform);
					next = go.transform;
				}
				t = next;
			}
			return t;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
	}
}
