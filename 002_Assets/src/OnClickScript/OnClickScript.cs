using UnityEngine;
using System.Collections.Generic;
public class OnClickScript : MonoBehaviour 
{
	/// <summary>
	/// Shared by all instances and fetched only once.
	/// </summary>
	static DialogManager dm = null;
	
	public float doubleTap = 0.5f;
	
	Rect actionRect;
	
	private bool gameRunning = false;  // true is game run, false is level editor
	
	//zooming
	public float pixelToZoomFactor = .1f;
	private MouseClickEvent CurrentEvent = null;
	private MouseClickEvent LastEvent = null;
	private MouseClickEvent LastTriggerEvent = null;
	
	//distance between the two touches when a pinch starts
	private float InitialMultiTouchDistance = 0;
	
	//the pick radius when you click
	public float pickRadius = 1.0f;
	
	private InitToolbar toolbar;
	
	public Dictionary<string, byte> DeleteTags = new Dictionary<string, byte>();
	public string[] deleteTags;

    public bool GameWon { get; set; }
	public bool GameSave {get; set;}
	
	static Dictionary<string,int> fm;
	//Track gizmos for rescaling
	GameObject ActiveGizmo {get;set;}
	
	public bool GameState
	{
		get { return gameRunning; }
		set { gameRunning = value; }
	}
	
	//the current tool that is attached to the pen
	public GameObject ActiveTool {get;set;}

	// Use this for initialization
	void Start () 
	{
		gameRunning = false ;
		toolbar = GetComponent<InitToolbar>();
		
		// Dictionary.Add throws if deleteTags lists the same tag twice.
		foreach(string tag in deleteTags){
			DeleteTags.Add(tag, 0);
		}
		
		if (dm == null) {
			dm = DialogManager.Instance;
		}
		
		//set up action rectangle for bottom right corner of screen
		Rect btnRect = toolbar.gameButtonRect.GetRectAR();
		// Covers the right half of the screen, height Screen.height - btnRect.y, measured from the
		// bottom in mouse coordinates. For a 1024x768 screen with btnRect.y 700, that is x
		// 512–1024 and the bottom 68 pixels.
		actionRect = new Rect( Screen.width/2, 0, Screen.width/2, Screen.height - btnRect.y );
	}
	
	
	//For handleing click, zooming, etc.
	void Update ()
	{
		bool dialogActive = dm.DialogActive;
		// No zoom or clicks are handled while a dialog is open.
		if (dialogActive) return;
		
		//When multi-touch enabled, only calulcat the distance between two touches to zoom in/out
		if( Input.multiTouchEnabled )
		{
			//Check if there're two touches registered
			int count = 0;
			// Once a pinch is under way, any finger ending it resets the baseline and skips the
			// rest of this frame.
			foreach( Touch t in Input.touches )
			{
				if( t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled )
					count++;
				else if( InitialMultiTouchDistance > 0 )
				{
					//Somebody releases a touch, ending the zoom
					InitialMultiTouchDistance = 0;
					return;
				}
			}
			
			if( count >= 2 )
			{
				//Release active tool, disable the dragging behavior if zooming
				ReleaseActiveTool();
				
				Vector2 pos1 = Input.touches[0].position;
				Vector2 pos2 = Input.touches[1].position;
				float currentDistance= Vector2.Distance(pos1, pos2);
				
				if( InitialMultiTouchDistance == 0)
					InitialMultiTouchDistance = currentDistance;
				else
				{
					// The baseline only moves when the rounded delta is non-zero, so slow pinches
					// still add up. From 300 px to 250 px with factor 0.1 the delta is +5; a
					// positive value means the fingers closed.
					int zoomDelta = Mathf.RoundToInt((InitialMultiTouchDistance-currentDistance)*pixelToZoomFactor);
					// RequireReceiver makes Unity log an error if the main camera has no
					// ZoomInOrOut.
					Camera.main.SendMessage("ZoomInOrOut", zoomDelta, SendMessageOptions.RequireReceiver);
					if( zoomDelta != 0 )
						InitialMultiTouchDistance = currentDistance;
				}
				return;
			}
		}
		else
		{	
			//MOUSE ONLY...
			if (Input.GetAxis("Mouse ScrollWheel") != 0) 
			{
				if (Input.GetAxis ("Mouse ScrollWheel") > 0 )
				{
					Camera.main.SendMessage("ZoomIn", SendMessageOptions.RequireReceiver);
				}
				if (Input.GetAxis ("Mouse ScrollWheel") < 0 )
				{
					Camera.main.SendMessage("ZoomOut", SendMessageOptions.RequireReceiver);
				}
				// A scroll frame is consumed by zooming, and no click is handled in it.
				return;
			}
		}

		
		//Handling Object Clicking when not in Game
		if( gameRunning )
		{
			// While the game runs, the only click action is a fresh press outside actionRect,
			// which sends OnAbilityEnter to the Player.
			LastEvent = CurrentEvent;
			CurrentEvent = GetMouseState(0);
			if( CurrentEvent.CurrentState == MouseClickEvent.MouseState.TRIGGERED )
			{
				//make sure mouse is not in action menu
				if(actionRect.Contains(CurrentEvent.MousePosition)) return;
				
				GameObject player = GameObject.FindGameObjectWithTag("Player");
				if( player != null )
				{
					player.SendMessage("OnAbilityEnter", SendMessageOptions.DontRequireReceiver);
				}
			}
			
			return;
		}
		
		LastEvent = CurrentEvent;
		CurrentEvent = GetMouseState(0);
		if( CurrentEvent.CurrentState == MouseClickEvent.MouseState.TRIGGERED )
		{
			//make sure mouse is not in action menu
			if (actionRect.Contains(CurrentEvent.MousePosition)) return;
			
			//Check whether the mouse clicking is a double-tap 
			if (LastTriggerEvent!=null)
			{
				// A second press within doubleTap seconds pans the camera home instead of picking.
				// LastTriggerEvent is not updated on a double tap, so further taps are timed from
				// the earlier press.
				float timeDiff=CurrentEvent.CurrentTime-LastTriggerEvent.CurrentTime;
				if (timeDiff<=doubleTap)
				{
					ScrollingBoundsFollow camScroll=Camera.main.gameObject.GetComponent<ScrollingBoundsFollow>();
					camScroll.panCameraToStart();
					return ;
				}
			}
			LastTriggerEvent=CurrentEvent;
			
			GameObject pickedObj = null;
			
			Ray pickRay = Camera.main.ScreenPointToRay(CurrentEvent.MouseLocation);
			
			Vector3 clickLocation = Camera.main.ScreenToWorldPoint(CurrentEvent.MouseLocation);
			//set Z value to -5, because that's the lowest image Z
			clickLocation.z = -5.0f;
			
			Rect cameraZone = toolbar.getCameraZone();
			//if the user clicked on the zones, then ignore the tool and don't edit it..
			if(!cameraZone.Contains(clickLocation))return;
			
			// Objects more than 100 units along the ray are never picked.
			RaycastHit[] hits = Physics.SphereCastAll(pickRay, pickRadius, 100);
			
			
			// Hits farther than 1000 units from the click point are ignored.
			float pickedDistance = 1000.0f;

			
			foreach (RaycastHit hit in hits)
			{
				Vector3 objToMouse = hit.transform.position - clickLocation;
				float distance = objToMouse.magnitude;
				//compare distance of 2 objects
				if (distance == pickedDistance && pickedObj != null)
				{
					//get colliders of each object
					Vector3 p_PrevClosest = pickedObj.collider.ClosestPointOnBounds(clickLocation);
					Vector3 p_NewClosest = hit.collider.ClosestPointOnBounds(clickLocation);
					//find the distance from mouse to the closest point for each collider
					float p_PrevPdistance = Vector3.Distance(clickLocation, p_PrevClosest);
					float p_NewPdistance = Vector3.Distance(clickLocation, p_NewClosest);
					
					if (p_PrevPdistance>p_NewPdistance)
					{
						pickedObj=hit.collider.gameObject;
						pickedDistance=distance;
					}
				}
				if (distance<pickedDistance)
				{
					pickedObj = hit.collider.gameObject;
					pickedDistance = distance;
				}
			}
			
			
			//If something is clicked
			if (pickedObj!=null)
			{
				// Finish/Obstacle/Enemy are only selectable in editor mode. Respawn/Tool open in
				// edit or view mode, Gizmo is only remembered for dragging, and Background selects
				// the camera.
				switch(pickedObj.tag) {
				case "Finish":
				case "Obstacle":
				case "Enemy":
					if (toolbar.isEditorMode())
					{
						if (toolbar.penTool != null && toolbar.penTool.Active)
							toolbar.penTool.Active = false;
						
						ActivateToolEdit(pickedObj);
					}
					break;
				case "Respawn":
				case "Tool":
					if (toolbar.penTool != null && toolbar.penTool.Active)
						toolbar.penTool.Active=false;
					
					if (InitToolbar.editorMode)
					{
						ActivateToolEdit(pickedObj);
					}
					else
					{
						ActivateToolView(pickedObj);
					}
					break;
				
				case "Gizmo":
					//keep track of which gizmo is picked up
					ActiveGizmo = pickedObj;
					
					break;
				case "Background":
					
					if (InitToolbar.editorMode)
					{
						// A background click does not take the camera while the pen tool is
						// active.
						if (toolbar.penTool == null || !toolbar.penTool.Active)
							ActivateToolEdit(Camera.main.gameObject);
					}
					else
					{
						ActivateToolView(Camera.main.gameObject);
					}	
					break;
				default:
					break;
				}
			
			}
			else
			{	
				//Release active tool
				ReleaseActiveTool();
			}
		}

			//if a tool is chosen, update gizmos
		if( ActiveGizmo != null )
		{
			// The gizmo receives every frame's event while held, including the RELEASED one,
			// because it is only cleared after this call.
			ActiveGizmo.GetComponent<IGizmo>().OnClick(CurrentEvent);
		}
	
		if( CurrentEvent.CurrentState == MouseClickEvent.MouseState.RELEASED){
			ActiveGizmo = null;
		}
	}
	
	public bool getGameState(){
		return gameRunning;
	}
	
	public void setGameState(bool running){
		//release the active tool because we need to deactivate it.
		ReleaseActiveTool();
		
		gameRunning = running;
	}
	
	public void ReleaseActiveTool()
	{
		//Because we are releasing the active tool we wan to turn
		//off the guizmo
			if( ActiveTool != null )
			{
				// BroadcastMessage also reaches children, which is where gizmos are parented.
				ActiveTool.BroadcastMessage("DeleteGizmo", SendMessageOptions.DontRequireReceiver);
				
				ActiveTool = null;
			}
		
		/**
		 * We could've made it so that when you released an object, you could place it somewhere else
		 * but that would disrupt a lot of things that were already coded. If the player wants to place oobject
		 * where they want to put it, they would just have to undo that placement in the cartoon studio editor
		 * and place it back down in the cartoon studio editor.
		 */
		//when you release the active tool,
		//cancel the panning so that the object stays where it is.
		Camera.main.SendMessage("CancelPanning", SendMessageOptions.DontRequireReceiver);
	}
	
	private void DeleteActiveTool()
	{
		if( ActiveTool != null )
		{
			ActiveTool.BroadcastMessage("DeleteGizmo", SendMessageOptions.DontRequireReceiver);
			
			string tag = ActiveTool.tag;
			//If it's an obstacle/target/etc.
		
			if( DeleteTags.ContainsKey( tag ) )
			{
				// Only tools whose tag is in DeleteTags are destroyed; others are just deselected.
				Destroy( ActiveTool );
			}
			
			//Regardless, clear the tool
			ActiveTool = null;
		}
	}
	
	/// <summary>
	/// State cycle: UP→TRIGGERED on press, TRIGGERED/DOWN→DOWN while held, →RELEASED on letting go,
	/// RELEASED→TRIGGERED or UP. TRIGGERED lasts exactly one frame.
	/// </summary>
	private MouseClickEvent GetMouseState(int button)
	{
		MouseClickEvent curEvent = new MouseClickEvent();
		curEvent.Button = button;
		
		bool isDown = Input.GetMouseButton(button);
	
		if( LastEvent != null )
		{
			//We do this at the beginning, as we can't do it at the end -- the object would no longer be highlighted
			
			if(LastEvent.CurrentState == MouseClickEvent.MouseState.DOWN)
			{
				//two states - held down and released
				if(isDown)
					curEvent.CurrentState = MouseClickEvent.MouseState.DOWN;
				else
				{
					//Just released
                    curEvent.CurrentState = MouseClickEvent.MouseState.RELEASED;
				}
			}
			else if(LastEvent.CurrentState == MouseClickEvent.MouseState.UP)
			{
				//Just came from up, so necessarily a new event is coming
				if(isDown)
					curEvent.CurrentState = MouseClickEvent.MouseState.TRIGGERED;
				else
					curEvent.CurrentState = MouseClickEvent.MouseState.UP;
			}
			else if(LastEvent.CurrentState == MouseClickEvent.MouseState.TRIGGERED)
			{
				//Just came from an event
				if(isDown)
					curEvent.CurrentState = MouseClickEvent.MouseState.DOWN;
				else
					curEvent.CurrentState = MouseClickEvent.MouseState.RELEASED;
			}
			else if(LastEvent.CurrentState == MouseClickEvent.MouseState.RELEASED)
			{
				//if last state was released
				if(isDown)
					curEvent.CurrentState = MouseClickEvent.MouseState.TRIGGERED;
				else
					curEvent.CurrentState = MouseClickEvent.MouseState.UP;
			}
		}
		else
		{
			// With no previous event, a held button counts as a fresh press.
			if(isDown)
				curEvent.CurrentState = MouseClickEvent.MouseState.TRIGGERED;
			else
				curEvent.CurrentState = MouseClickEvent.MouseState.UP;
		}
		
		curEvent.CurrentTime = Time.time;
		curEvent.MouseLocation = Input.mousePosition;
		if( ActiveTool != null )
			curEvent.ActiveTool = ActiveTool;
	
		return curEvent;
	}
	
	//run tool mode (avatar, no gizmo)
	private void ActivateToolView( GameObject tool )
	{
		//Release the current tool
		ReleaseActiveTool();
		//Set the new tool
		ActiveTool = tool;
		CurrentEvent.ActiveTool = tool;
		ActivateGizmosView(tool);
	}
	
	//view mode, gizmo
	private void ActivateGizmosView(GameObject obj)
	{
		//Get an array of suppoted gizmo names from the tool
		GizmoHelper helper = obj.GetComponent<GizmoHelper>();
		
		if( helper == null )
		{
				return;
		}
		
		foreach( IGizmo gizmo in helper.supportedGizmosInView )
		{
			if( gizmo == null )
				continue;
			
			GameObject gizmoPrefab = gizmo.gameObject;
	
			// An existing child gizmo with the prefab's name is reused, but the camera always gets
			// a new instance.
			Transform mGizmo = obj.transform.FindChild(gizmoPrefab.name);
			GameObject gizmoObj = null;
			
			//--> check if it is camera object
			if(  mGizmo == null  || obj == Camera.main.gameObject )
			{
				// Spawned initialDistance along the camera's forward axis from the object.
				gizmoObj = Instantiate( gizmoPrefab, obj.transform.position + Camera.main.transform.forward * gizmo.initialDistance, obj.transform.rotation   ) as GameObject;
				gizmoObj.name = gizmoPrefab.name;
			}
			else
			{
				gizmoObj = mGizmo.gameObject;
			}
			
			gizmoObj.transform.parent = obj.transform;
			
			// Only the default gizmo becomes ActiveGizmo; the others are just attached.
			if( gizmo == helper.defaultGizmoInView )
				ActiveGizmo = gizmoObj;
			else
				continue;
		}
		
		//now handle panning
		if (!obj.tag.Equals("MainCamera"))
		{
			Camera.main.SendMessage("setPanningTarget",obj, SendMessageOptions.DontRequireReceiver);
		}
		
	}
	
	private void ActivateToolEdit( GameObject tool )
	{
		//Release the current tool
		ReleaseActiveTool();
		//Set the new tool
		ActiveTool = tool;
		CurrentEvent.ActiveTool = tool;
		ActivateGizmosEdit(tool);
	}
	
	//edit mode, gizmo
	private void ActivateGizmosEdit(GameObject obj)
	{
		//Get an array of suppoted gizmo names from the tool
		GizmoHelper helper = obj.GetComponent<GizmoHelper>();
		
		if( helper == null )
			return;
		
		// Same as ActivateGizmosView, but it uses the edit-mode gizmo lists.
		foreach( IGizmo gizmo in helper.supportedGizmosInEdit )
		{
			if( gizmo == null )
				continue;
			
			GameObject gizmoPrefab = gizmo.gameObject;
	
			Transform mGizmo = obj.transform.FindChild(gizmoPrefab.name);
			GameObject gizmoObj = null;
			
			//--> check if it is camera object
			if(  mGizmo == null  || obj == Camera.main.gameObject )
			{
				gizmoObj = Instantiate( gizmoPrefab, obj.transform.position + Camera.main.transform.forward * gizmo.initialDistance, obj.transform.rotation   ) as GameObject;
				gizmoObj.name = gizmoPrefab.name;
			}
			else
			{
				gizmoObj = mGizmo.gameObject;
			}
			
			gizmoObj.transform.parent = obj.transform;
			
			if( gizmo == helper.defaultGizmoInEdit )
				ActiveGizmo = gizmoObj;
			else
				continue;
		}
		
		//pan to this spot if possible
		if (!obj.tag.Equals("MainCamera"))
		{
			Camera.main.SendMessage("setPanningTarget",obj, SendMessageOptions.DontRequireReceiver);
		}
	}
	
}
