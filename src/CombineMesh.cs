/*
 * Merges the meshes of this object and its children into one new mesh on its own MeshFilter when
 * combineNow is ticked in the Inspector.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CombineMesh : MonoBehaviour
{
	public bool combineNow;

    private void OnValidate()
    {
        if (combineNow)
        {
            combineNow = false;
            Combine();
        }
    }

    private void Combine()
	{
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
		CombineInstance[] combine = new CombineInstance[meshFilters.Length];

		for (int i = 0; i < meshFilters.Length; i++)
		{
			combine[i].mesh = meshFilters[i].sharedMesh;
			combine[i].transform = transform.worldToLocalMatrix * meshFilters[i].transform.localToWorldMatrix;
			meshFilters[i].gameObject.SetActive(false);
		}

		GetComponent<MeshFilter>().mesh = new Mesh();
		GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
		// GetComponentsInChildren includes this object's own MeshFilter, so the loop deactivated
		// it too; this turns it back on.
		gameObject.SetActive(true);
	}
}
