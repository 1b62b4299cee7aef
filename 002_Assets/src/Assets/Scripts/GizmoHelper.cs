using UnityEngine;

public class GizmoHelper : MonoBehaviour {
    public IGizmo[] supportedGizmosInEdit;
    public IGizmo defaultGizmoInEdit;

    public IGizmo[] supportedGizmosInView;
    public IGizmo defaultGizmoInView;

    public Vector3 initialScale;

	// Use this for initialization
	void Start () {
	    // Copied once at Start. The gizmo scripts read it as the parent's reference scale.
	    initialScale = new Vector3(gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
