/*
 * Mesh effect that tints a UI graphic from bottomColor at its lowest vertex to topColor at its
 * highest, multiplying into each vertex's existing colour.
 */
namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Effects/Gradient")]
	public class Gradient : BaseMeshEffect
	{
		[SerializeField]
		private Color topColor = Color.white;
		[SerializeField]
		private Color bottomColor = Color.black;

		public override void ModifyMesh(VertexHelper vertexHelper)
		{
			if (!IsActive())
				return;

			System.Collections.Generic.List<UIVertex> vertexList = new System.Collections.Generic.List<UIVertex>();
			vertexHelper.GetUIVertexStream(vertexList);
			ModifyVertices(vertexList);
			vertexHelper.Clear();
			vertexHelper.AddUIVertexTriangleStream(vertexList);
		}

		public void ModifyVertices(System.Collections.Generic.List<UIVertex> vertexList)
		{
			if( !IsActive() )
				return;
			
			int count = vertexList.Count;
			if( count == 0 )
				return;
			
			// Both bounds start at the first vertex, so a single pass finds the lowest and highest
			// y.
			float bottomY = vertexList[0].position.y;
			float topY = vertexList[0].position.y;
			
			for(int i = 1; i < count; i++)
			{
				float y = vertexList[i].position.y;
				if (y > topY)
				{
					topY = y;
				}
				else if (y < bottomY)
				{
					bottomY = y;
				}
			}
			
			float uiElementHeight = topY - bottomY;

			for (int i = 0; i < count; i++)
			{
				UIVertex uiVertex = vertexList[i];
				// For example, with bottomY 0 and topY 100, a vertex at y 25 takes the colour 25%
				// of the way from bottomColor to topColor, multiplied into its own colour.
				uiVertex.color *= Color.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY) / uiElementHeight);
				vertexList[i] = uiVertex;
			}
		}
	}
}
