/*
 * Mesh effect for a UI Text that colours the upper vertices of each glyph with colorTop and the
 * lower ones with colorBottom. ModifyMesh expands the mesh into a triangle stream, recolours it
 * six vertices at a time, and rebuilds the mesh from that list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextVerticalGradientTwoColor : BaseMeshEffect
{
	protected TextVerticalGradientTwoColor()
	{
	}

	private static void setColor(List<UIVertex> verts, int index, Color32 c)
	{
		// UIVertex is a struct, so it has to be read, changed and written back into the list.
		UIVertex value = verts[index];
		value.color = c;
		verts[index] = value;
	}

	private void ModifyVertices(List<UIVertex> verts)
	{
		for (int i = 0; i < verts.Count; i += 6)
		{
			// Positions 0, 1 and 5 of each six get the top colour, and 2, 3 and 4 the bottom. This
			// gives a vertical gradient when a glyph's two triangles run top-left, top-right,
			// bottom-right, bottom-right, bottom-left, top-left.
			TextVerticalGradientTwoColor.setColor(verts, i, this.colorTop);
			TextVerticalGradientTwoColor.setColor(verts, i + 1, this.colorTop);
			TextVerticalGradientTwoColor.setColor(verts, i + 2, this.colorBottom);
			TextVerticalGradientTwoColor.setColor(verts, i + 3, this.colorBottom);
			TextVerticalGradientTwoColor.setColor(verts, i + 4, this.colorBottom);
			TextVerticalGradientTwoColor.setColor(verts, i + 5, this.colorTop);
		}
	}

	public override void ModifyMesh(VertexHelper vh)
	{
		// When the component is inactive, the mesh is left as the Text built it.
		if (!this.IsActive())
		{
			return;
		}
		List<UIVertex> list = new List<UIVertex>(vh.currentVertCount);
		vh.GetUIVertexStream(list);
		this.ModifyVertices(list);
		vh.Clear();
		vh.AddUIVertexTriangleStream(list);
	}

	public Color colorTop = Color.red;

	public Color colorBottom = Color.green;
}
