// Stand-in for the Unity engine: uGUI widgets that keep their state (nothing is drawn) and the mesh effects.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		public Material material { get; set; }
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
		/// <summary>
		/// Marking the mesh dirty does nothing in this stub and no mesh is ever built, so an
		/// effect's ModifyMesh runs only when called directly, unlike Unity, which rebuilds the
		/// mesh and runs the effects on it.
		/// </summary>
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }
		protected virtual void OnFillVBO(List<UIVertex> vbo) { }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
		public void SetNativeSize()
		{
			if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
		public void SetNativeSize()
		{
			if (texture != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
		}
	}

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
		// Measured as 20 px a character and 24 px a line, without rich-text tags.
		string[] Lines() { return Regex.Replace(text ?? "", "<[^>]*>", "").Split('\n'); }
		public float preferredWidth
		{
			get
			{
				int n = 0;
				foreach (string l in Lines()) n = System.Math.Max(n, l.Length);
				return n * 20f;
			}
		}
		public float preferredHeight { get { return Lines().Length * 24f; } }
	}

	public class Selectable : UIBehaviour
	{
		Image m_Image;
		public bool interactable { get; set; } = true;
		public Image image { get { return m_Image ?? (m_Image = GetComponent<Image>()); } set { m_Image = value; } }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public string text { get; set; } = "";
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
	}

	public class ScrollRect : UIBehaviour
	{
		public float verticalNormalizedPosition { get; set; }
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		public TextAnchor childAlignment { get; set; }
	}
	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class CanvasScaler : UIBehaviour
	{
		/// <summary>
		/// New scalers start at 1136 by 640 here, unlike Unity, whose default reference resolution
		/// is 800 by 600.
		/// </summary>
		public Vector2 referenceResolution { get; set; } = new Vector2(1136f, 640f);
	}

	// A mesh as vertices and triangle indices.
	public class VertexHelper
	{
		readonly List<UIVertex> m_Verts = new List<UIVertex>();
		readonly List<int> m_Indices = new List<int>();
		public void Clear() { m_Verts.Clear(); m_Indices.Clear(); }
		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			foreach (int i in m_Indices) stream.Add(m_Verts[i]);
		}
		public void AddUIVertexTriangleStream(List<UIVertex> verts)
		{
			foreach (UIVertex v in verts)
			{
				m_Indices.Add(m_Verts.Count);
				m_Verts.Add(v);
			}
		}
	}

	public abstract class BaseMeshEffect : UIBehaviour
	{
		public Graphic graphic { get { return GetComponent<Graphic>(); } }
		public abstract void ModifyMesh(VertexHelper vh);
	}

	public class Shadow : BaseMeshEffect
	{
		protected Shadow() { }
		public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
		public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);

		// Appends a copy of verts[start, end) and turns the originals into the shadow: moved by (x, y), recoloured.
		protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
		{
			for (int i = start; i < end; i++)
			{
				UIVertex v = verts[i];
				verts.Add(v);
				v.position = new Vector3(v.position.x + x, v.position.y + y, v.position.z);
				v.color = color;
				verts[i] = v;
			}
		}

		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive()) return;
			List<UIVertex> verts = new List<UIVertex>();
			vh.GetUIVertexStream(verts);
			ApplyShadow(verts, effectColor, 0, verts.Count, effectDistance.x, effectDistance.y);
			vh.Clear();
			vh.AddUIVertexTriangleStream(verts);
		}
	}
}
