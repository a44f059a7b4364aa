/*
 * A Graphic that emits no vertices, so it draws nothing on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class NonDrawingImage : Graphic {

	public override void SetMaterialDirty() {}
	public override void SetVerticesDirty() {}

	protected override void OnPopulateMesh(VertexHelper vh) {
		vh.Clear();
	}
}
