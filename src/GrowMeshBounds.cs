/*
 * Enlarges the bounds of a shared mesh only once; a static set stops other objects that share the
 * mesh from growing it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class GrowMeshBounds : MonoBehaviour
{
    static HashSet<Mesh> grownMeshes = new HashSet<Mesh>();
    public float growFactor = 5f;

	void Awake () {
		Mesh sharedMesh = GetComponent<MeshFilter>().sharedMesh;

		if (!grownMeshes.Contains(sharedMesh)) {
			sharedMesh.RecalculateBounds();
            // Bounds takes a size, so extents of 1 with factor 5 give size 5, which is 2.5 times
            // the original size of 2.
            sharedMesh.bounds = new Bounds(sharedMesh.bounds.center, sharedMesh.bounds.extents * growFactor);
            grownMeshes.Add(sharedMesh);
        } else {
            Debug.Log(sharedMesh.name + " allready grown.");
        }
	}
}
