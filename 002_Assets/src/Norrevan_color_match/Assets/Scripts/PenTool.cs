/*
 * Draws freehand strokes while Active: a left-button press spawns a copy of the prefab, each held
 * frame adds the cursor's world position to linePoints once it has moved more than threshold, and
 * each added point rebuilds the spawned object's mesh through PolyMeshGenerator. Releasing the
 * button drops the reference and clears the points, so the finished stroke stays in the scene and
 * the next press starts a new one; F5 toggles Active, and ResetState destroys only the stroke
 * still being drawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class PenTool : MonoBehaviour {
	
	
	public GameObject prefab;
    public Texture2D texture;
    private GameObject obj;
	
	public float threshold = 0.01f;
	public float brushStrokeThickness = 0.5f;
	
	private List<Vector3> linePoints = new List<Vector3>();
	/// <summary>
	/// Starts at float.MaxValue so the very first sample is always farther than threshold and gets
	/// recorded.
	/// </summary>
	private Vector3 lastPos = Vector3.one * float.MaxValue;
	
	public bool Active{ get; set; }
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyDown(KeyCode.F5)) {
			ToggleActive();
		}
		if (Active){
			if(!GameObject.Find("GameScene").GetComponent<InitToolbar>().isEditorMode()){
				Active = false;
			}
			GameObject.Find("Pens").GetComponent<ToolbarMenuItemScript>().toolbarTexture = prefab.GetComponent<PenComponent>().toolbarTexture;

			if(obj == null){
				if(Input.GetMouseButtonDown(0)){
					obj = Instantiate(prefab) as GameObject;
				}
			} 
			else{
				if(Input.GetMouseButtonUp(0)){
					obj = null;
					linePoints.Clear();
				}
				
				if(Input.GetMouseButton(0)){
					
					if (obj == null){
						obj = Instantiate(prefab) as GameObject;
					}
					
					Vector3 mousePos = Input.mousePosition;
					mousePos.z = Camera.main.nearClipPlane;
					Vector3 p = Camera.main.ScreenToWorldPoint(mousePos);
					// Flattened to z = 0 so every stroke lies in one plane.
					p.z = 0;
				
					float dist = Vector3.Distance(lastPos, p);
					
					if (dist <= threshold){
						return;
					}
					
					lastPos = p;
					
					if (linePoints == null){
						linePoints = new List<Vector3>();
					}
					
					linePoints.Add(p);
					
					UpdateObject();
				}
			}
		}
	}
	
	public void ResetState(){
		if(obj != null){
			Destroy(obj);
			obj = null;
		}
		if(linePoints.Count>0){
			linePoints.Clear ();
		}
	}
	
	private void ToggleActive(){
		if(Active){
			Active = false;
			}
		else{
			Active = true;
		}
		Debug.Log("PenTool Active:"+Active);
	}
	
	
	private void UpdateObject(){
		int n = linePoints.Count - 1;
		List<Vector2> points = new List<Vector2>();
		
		// Needs at least two points: after the first sample n is 0 and nothing is built, and the
		// second sample gives n = 1 and the first segment.
		if(n>0){
			foreach(Vector3 point in linePoints){
				points.Add(new Vector2(point.x, point.y));
			}
			PolyMeshData newMesh = new PolyMeshData();
			newMesh.LinePoints2D = points;
			newMesh.Thickness = this.brushStrokeThickness;
			newMesh.ClosedSet = false;
			PolyMeshGenerator.BuildPolyMesh(ref this.obj, newMesh);
		}
	}
	
	
	
	
}
