/*
 * Holds a reference to another GameObject; Pathing sets this on its moving block to point back at
 * the path.
 */
using UnityEngine;

public class PathingLinker : MonoBehaviour {
	public GameObject link;
}
