/*
 * Each frame, places two end-cap objects at the midpoints of the mesh's first and last vertex
 * pairs, turns them by the circle pen's angles, and sizes their sphere colliders to half the pen
 * thickness; with fewer than two vertices both caps are hidden instead.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CirclePenScript), typeof(PolyMeshScript))]
public class UpdateTubeEnds : MonoBehaviour
{

    public GameObject Top, Bottom;
    private PolyMeshScript MeshScript;
    private CirclePenScript CPS;

    // Use this for initialization
    void Start()
    {
        MeshScript = GetComponent<PolyMeshScript>();
        CPS = GetComponent<CirclePenScript>();           
	}
	
	// Update is called once per frame
	void Update()
    {
        List<Vector3> Verts = MeshScript.MeshData.Vertices;
        int VertCount = Verts.Count;

        // Two vertices are needed before indexing Verts[1] and Verts[VertCount - 2].
        if(VertCount<2)//Means we previously deleted curve
        {
            Top.active = false;
            Bottom.active = false;
            return;
        }

        Top.active = true;
        Bottom.active = true;

        // Midpoint of the first pair, e.g. (0,0) and (2,0) give (1,0).
        Bottom.transform.localPosition = ((Verts[1] - Verts[0])) / 2 + Verts[0];
        Bottom.transform.localEulerAngles = new Vector3(0, 0, CPS.rotation + 180);

        Top.transform.localPosition = ((Verts[VertCount - 1] - Verts[VertCount - 2])) / 2 + Verts[VertCount - 2];
        Top.transform.localEulerAngles = new Vector3(0, 0, CPS.rotation + CPS.angleOfCircle);

        // Half the thickness, so thickness 0.4 gives radius 0.2.
        float VertDist = CPS.thickness / 2;
        (Top.collider as SphereCollider).radius = VertDist;
        (Bottom.collider as SphereCollider).radius = VertDist;

    }
}
