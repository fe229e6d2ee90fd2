// Stand-in for the Unity engine's UnityEngine.UI.Graphic: the base of the UI elements that show
// something. It keeps colour, material and raycast flag and draws nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		private static Material s_defaultMaterial;

		[SerializeField]
		private Color m_color = Color.white;
		[SerializeField]
		private Material m_material;
		[SerializeField]
		private bool m_raycastTarget = true;

		public virtual Color color
		{
			get { return m_color; }
			set { m_color = value; }
		}

		public bool raycastTarget
		{
			get { return m_raycastTarget; }
			set { m_raycastTarget = value; }
		}

		// With none set, the UI's shared default material, as in the engine.
		public virtual Material material
		{
			get
			{
				if (m_material != null)
				{
					return m_material;
				}
				if (s_defaultMaterial == null)
				{
					s_defaultMaterial = new Material(Shader.Find("UI/Default"));
				}
				return s_defaultMaterial;
			}
			set { m_material = value; }
		}

		public virtual Material materialForRendering
		{
			get { return material; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		// Marks the mesh for a rebuild; with nothing drawn, no rebuild follows.
		public virtual void SetVerticesDirty()
		{
		}

		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
		}
	}
}
