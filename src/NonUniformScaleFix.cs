using UnityEngine;

/// <summary>
/// Bakes an object's local scale into its own mesh and box collider and sets the scale to one, so
/// children put back under it keep a uniform scale.
/// </summary>
public static class NonUniformScaleFix {

	public static void FixScale(GameObject obj, bool fixMesh, bool fixCollider) {
		Vector3 scale = obj.transform.localScale;

		MeshFilter filter = obj.GetComponent<MeshFilter>();
		if (fixMesh && filter != null && filter.sharedMesh != null) {
			// The filter's own copy, so other objects sharing the mesh keep theirs.
			Mesh mesh = filter.mesh;
			Vector3[] vertices = mesh.vertices;
			for (int i = 0; i < vertices.Length; i++) {
				vertices[i] = Vector3.Scale(vertices[i], scale);
			}
			mesh.vertices = vertices;
			mesh.RecalculateBounds();
		}

		BoxCollider box = obj.GetComponent<BoxCollider>();
		if (fixCollider && box != null) {
			box.center = Vector3.Scale(box.center, scale);
			box.size = Vector3.Scale(box.size, scale);
		}

		obj.transform.localScale = Vector3.one;
	}
}
