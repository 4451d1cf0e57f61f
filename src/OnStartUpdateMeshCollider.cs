/*
 * Gives the object's MeshCollider an inside-out copy of its mesh, with negated normals and
 * reversed triangle winding, so collisions happen against the inner faces. The rendered mesh is
 * not modified. The object needs both a MeshFilter and a MeshCollider.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnStartUpdateMeshCollider : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {


        MeshFilter meshFilter = this.GetComponent<MeshFilter>();


        Mesh newMesh = flipNormals(meshFilter.mesh);

        MeshCollider mc = this.GetComponent<MeshCollider>();

        mc.sharedMesh = newMesh;
    }

    Mesh flipNormals(Mesh mesh)
    {
        System.Collections.Generic.List<Vector3> normals = new System.Collections.Generic.List<Vector3>(mesh.normals);

        for (int i = 0; i < normals.Count; i++)
        {
            normals[i] = -normals[i];
        }

        // The copy is edited, so the mesh used for rendering keeps its original normals and
        // winding.
        Mesh newMesh = Instantiate(mesh) as Mesh;

        newMesh.normals = normals.ToArray();
        for (int i = 0; i < newMesh.subMeshCount; i++)
        {

            int[] newMeshTriangles = newMesh.GetTriangles(i);
            for (int j = 0; j < newMeshTriangles.Length; j += 3)
            {
                // Swapping the first two indices reverses each triangle's winding; for example,
                // (0,1,2) becomes (1,0,2), which flips the face direction.
                int temp = newMeshTriangles[j + 0];
                newMeshTriangles[j + 0] = newMeshTriangles[j + 1];
                newMeshTriangles[j + 1] = temp;
            }
            newMesh.SetTriangles(newMeshTriangles, i);
        }

        return newMesh;
    }

	// Update is called once per frame
	void Update ()
    {	
	}
}
