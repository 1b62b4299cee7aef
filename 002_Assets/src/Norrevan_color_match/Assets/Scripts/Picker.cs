/*
 * While the left button is held, each frame casts a ray up to 100 units from the cursor. Hitting a
 * Tool-tagged object captures it and shows every gizmo, hitting a Gizmo-tagged one keeps the
 * captured tool and marks that gizmo, and hitting anything else or nothing releases both and hides
 * the gizmos. LateUpdate then sends ModifyTool with the captured tool to the marked gizmo after
 * each frame in which both are set.
 */
using UnityEngine;

public class Picker : MonoBehaviour {
    
    public Camera mainCamera;
    
    private GameObject currentTool;
    private GameObject currentGizmo;
        
    public GameObject[] gizmos;
    
    // Use this for initialization
	void Start () {
        
        ActivateGizmos(false);
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetMouseButton(0)){
            Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            Debug.Log("Mouse pressed");
			if(Physics.Raycast(ray, out hit, 100)){
                GameObject hitObj = hit.collider.gameObject;
                
                switch(hitObj.tag){
                    case "Tool":
                        ReleaseTool();
                        CaptureTool(hitObj);
                        break;
                    
                    case "Gizmo":
                        currentGizmo = hitObj;
                        currentGizmo.SendMessageUpwards("UpdateMousePosition", Input.mousePosition);
                        Debug.Log ("Picked Gizmo: " + currentGizmo.name);
                        break;
                    
                    default:
                        ReleaseTool();
                        break;
                }
			} else {
                ReleaseTool();
            }
		}
	}
    
    void LateUpdate(){
        if(currentGizmo != null && currentTool != null){
            currentGizmo.SendMessageUpwards("ModifyTool", currentTool);
        }
    }
    
    private void ActivateGizmos(bool activate){
        foreach (GameObject obj in gizmos) {
            obj.SetActiveRecursively(activate);
            if(activate){
                obj.SendMessage("Initialize", currentTool);
            }
        }
	}
	
	private void CaptureTool(GameObject tool){
        // Set before the gizmos are shown so their Initialize message receives this tool rather
        // than the previous one.
        currentTool = tool;
        ActivateGizmos(true);
	}
	
	private void ReleaseTool(){
        currentTool = null;
        currentGizmo = null;
        ActivateGizmos(false);
	}
}
