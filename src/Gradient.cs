/*
 * UI mesh effect that tints each vertex between two colors according to its position along y or x.
 * ModifyMesh finds the mesh's minimum and maximum on that axis, then rewrites each vertex color in
 * place.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect {
	[SerializeField] private Color32 StartColor = Color.white;
	[SerializeField] private Color32 EndColor = Color.black;
	[SerializeField] public Type GradientType;
	[SerializeField, Range(-1.5f, 1.5f)] public float Offset = 0;

	public enum Type { Vertical, Horizontal };

	public override void ModifyMesh(VertexHelper helper) {
		// The empty check also keeps the list[0] reads below in range.
		if (!IsActive() ||
			helper.currentVertCount == 0) {
			return;
		}

		List<UIVertex> list = new List<UIVertex>();
		helper.GetUIVertexStream(list);

		int count = list.Count;
		switch (GradientType) {
			case Type.Vertical:
				float bottomY = list[0].position.y;
				float topY = list[0].position.y;
				float y = 0f;
				// Vertex 0 seeds both extremes, and the loop widens them over the remaining
				// vertices.
				for (int i = count - 1; i >= 1; --i) {
					y = list[i].position.y;
					if (y > topY) {
						topY = y;
					}
					else if (y < bottomY) {
						bottomY = y;
					}
				}
				// This is the reciprocal of the height, so bottomY maps to 0 and topY maps to 1.
				float uiElementHeight = 1f / (topY - bottomY);
				UIVertex uIVertex2;
				uIVertex2 = new UIVertex();
				for (int i = 0; i < helper.currentVertCount; ++i) {
					helper.PopulateUIVertex(ref uIVertex2, i);
					// Color32.Lerp clamps t to 0..1. With Offset 0 the bottom gets EndColor and
					// the top gets StartColor. With Offset 0.5 a mid-height vertex gets t = 0.5 -
					// 0.5 = 0, so the blend shifts upward.
					uIVertex2.color = Color32.Lerp(EndColor, StartColor, (uIVertex2.position.y - bottomY) * uiElementHeight - Offset);
					helper.SetUIVertex(uIVertex2, i);
				}
				break;
			case Type.Horizontal:
				float leftX = list[0].position.x;
				float rightX = list[0].position.x;
				float x = 0f;
				for (int i = count - 1; i >= 1; --i) {
					x = list[i].position.x;
					if (x > rightX) {
						rightX = x;
					}
					else if (x < leftX) {
						leftX = x;
					}
				}
				// Same normalization along x: the left edge maps to 0 and the right edge to 1.
				float UIElementWidth = 1f / (rightX - leftX);
				UIVertex uIVertex;
				uIVertex = new UIVertex();
				for (int i = 0; i < helper.currentVertCount; ++i) {
					helper.PopulateUIVertex(ref uIVertex, i);
					uIVertex.color = Color32.Lerp(EndColor, StartColor, (uIVertex.position.x - leftX) * UIElementWidth - Offset);
					helper.SetUIVertex(uIVertex, i);
				}
				break;
			default:
				break;
		}
	}
}
