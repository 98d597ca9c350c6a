/*
 * Mesh effect that outlines a UI graphic by drawing eight offset copies of its vertices in
 * effectColor beneath the original. The copies go in four diagonal and four straight directions.
 * The property setters mark the graphic's vertices dirty so the mesh is rebuilt. ModifyVertices
 * scales the offset when the Text on the same object uses best fit.
 */
using System.Collections.Generic;

namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Effects/Nicer Outline")]
	public class NicerOutline : BaseMeshEffect
	{
		[SerializeField]
		private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
		[SerializeField]
		private Vector2 m_EffectDistance = new Vector2(1f, -1f);
		[SerializeField]
		private bool m_UseGraphicAlpha = true;

		public Color effectColor
		{
			get { return m_EffectColor; }
			set
			{
				m_EffectColor = value;
				if (graphic != null)
				{
					graphic.SetVerticesDirty();
				}
			}
		}

		public Vector2 effectDistance
		{
			get { return m_EffectDistance; }
			set
			{
				// Each axis is clamped to ±600. An unchanged value returns before the mesh is
				// marked dirty.
				if (value.x > 600)
					value.x = 600;
				if (value.x < -600)
					value.x = -600;

				if (value.y > 600)
					value.y = 600;
				if (value.y < -600)
					value.y = -600;

				if (m_EffectDistance == value)
					return;

				m_EffectDistance = value;

				if (graphic != null)
				{
					graphic.SetVerticesDirty();
				}
			}
		}

		public bool useGraphicAlpha
		{
			get { return m_UseGraphicAlpha; }
			set
			{
				m_UseGraphicAlpha = value;
				if (graphic != null)
				{
					graphic.SetVerticesDirty();
				}
			}
		}

		protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
		{
			var count = verts.Count * 2;
			if (verts.Capacity < count)
				verts.Capacity = count;

			// For each vertex in start..end, a copy is appended, and the vertex in place becomes
			// the shadow: moved by (x, y) and recoloured. The unshifted vertices therefore always
			// end up at the tail of the list.
			for (int i = start; i < end; ++i)
			{
				var vt = verts[i];
				verts.Add(vt);

				Vector3 v = vt.position;
				v.x += x;
				v.y += y;
				vt.position = v;
				var newColor = color;
				if (m_UseGraphicAlpha)
					newColor.a = (byte)((newColor.a * verts[i].color.a) / 255);

				vt.color = newColor;
				verts[i] = vt;
			}
		}

		public override void ModifyMesh(VertexHelper vertexHelper)
		{
			if (!IsActive())
				return;

			var verts = new List<UIVertex>();
			vertexHelper.GetUIVertexStream(verts);
			ModifyVertices(verts);

			vertexHelper.Clear();
			vertexHelper.AddUIVertexTriangleStream(verts);
		}
		
		public void ModifyVertices(List<UIVertex> verts)
		{
			if (!IsActive())
				return;

			Text text = GetComponent<Text>();
			float scale = 1;
			if(text && text.resizeTextForBestFit)
			{
				// For example, if best fit chose size 15 with a max size of 31, the scale is 15/30
				// = 0.5, so a distance of (1, -1) becomes (0.5, -0.5).
				scale = (float)text.cachedTextGenerator.fontSizeUsedForBestFit/(float)(text.resizeTextMaxSize-1);
			}
			float x = effectDistance.x*scale;
			float y = effectDistance.y*scale;
            
			// Each pass shadows the N originals at the tail and appends them again, so N vertices
			// become 9N. The eight shadow sets are drawn first and the originals last, on top.
			int start = 0;
			int end = verts.Count;

			// draw downright
            ApplyShadow(verts, effectColor, start, verts.Count, x, y);
			
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, x, -y);
			
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -x, y);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -x, -y);
			
			// more detail
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, x, 0);
			
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -x, 0);
			
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, 0, y);
            
            
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, 0, -y);
			
		}
	}
}
