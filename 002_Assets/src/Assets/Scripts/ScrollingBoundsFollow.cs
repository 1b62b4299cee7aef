using UnityEngine;

/**
 * 
 * 
 * The Follow The User Camera
 * 
 * 
 */
public class ScrollingBoundsFollow : MonoBehaviour {
	
	// SCROLLING BOUNDS CONTROLLER
	public bool useScrollingBoundsFollow;
	/// <summary>
	/// These rates are in units per second for MoveTowards. Each setter copies one of them into
	/// followRate.
	/// </summary>
	public float playerFollowRate = 100f;
	public float panCameraRate = 20f;
	public float resetCameraRate = 50f;
	/// <summary>
	/// PAN moves only when the target comes within this many pixels of a screen edge.
	/// </summary>
	public int pixelsFromEdge = 50;
	/// <summary>
	/// START mode ends once the camera is within this distance of its goal.
	/// </summary>
	public float snapToTarget = 0.025f;

	public float followRate;
	public Vector3 initialCameraPosition = new Vector3(0, 0, -10);

	// Set the start game object
	public Vector3 startLocation{ get; set; }
	
	// User location
	GameObject target;
	
	// Start location (for reset)
	GameObject startGameObject;
	
	float waitTime = 0;
	
	float distanceFromSide = 0f;            // Adjustment in the width from the edges of the screen
	float distanceFromTop = 0f;             // Adjustment in height from the top of the screen

	private InitToolbar initToolbar;
	
	private enum PanMode 
	{
		START   = 0,
		FOLLOW,
		PAN,
		NONE
	};
	
	/// <summary>
	/// Stays NONE until a setter is called. In NONE, LateUpdate leaves the camera where it is.
	/// </summary>
	private PanMode mode = PanMode.NONE;
	
	// Use this for initialization
	void Start () {
	    initToolbar = (InitToolbar) FindObjectOfType(typeof(InitToolbar));
	}
	
	/// <summary>
	/// Runs in LateUpdate so the camera moves after the target has moved this frame.
	/// </summary>
	void LateUpdate () {
		if(mode == PanMode.NONE) {
			return;
		}
		
		Vector3 position = new Vector3(0f, 0f, 0f);
		
		switch( mode ) {
			case PanMode.START:
			// Make sure the start game object is set
			if(startGameObject == null) {
				// The Respawn-tagged object is looked up lazily and cached.
				startGameObject = GameObject.FindGameObjectWithTag("Respawn");
			}
			position.x = startGameObject.transform.position.x;
			position.y = startGameObject.transform.position.y;
			break;
			case PanMode.FOLLOW:
			position = gameObject.transform.position;
			if(target != null) {
				position.x = target.transform.position.x;
				position.y = target.transform.position.y;
			}
			break;
			case PanMode.PAN:
			position = gameObject.transform.position;
			// move the camera only if the target is off screen
			if(target != null) {
				Vector3 scrPos = Camera.main.WorldToScreenPoint(target.transform.position);
				// With an 800-pixel-wide screen and a margin of 50, the camera moves once scrPos.x
				// is >= 750 or <= 50.
				if(scrPos.x + pixelsFromEdge >= Screen.width || scrPos.x - pixelsFromEdge <= 0
					|| scrPos.y + pixelsFromEdge >= Screen.height || scrPos.y - pixelsFromEdge <= 0) {
					position.x = target.transform.position.x;
					position.y = target.transform.position.y;
				}
			}
			break;
		}

		Rect constrainedZone = CalculateConstrainedZone();
		
		
		
		// limit the camera to the constrained zone during panning, Follow can violate this but will bring the camera back in.
		if( mode == PanMode.PAN ) {
			if(position.x > constrainedZone.xMax) {
				position.x = constrainedZone.xMax;
			}
			if(position.x < constrainedZone.xMin) {
				position.x = constrainedZone.xMin;
			}
			if(position.y > constrainedZone.yMax) {
				position.y = constrainedZone.yMax;
			}
			if(position.y < constrainedZone.yMin) {
				position.y = constrainedZone.yMin;
			}
		}

		// The step is capped at followRate * deltaTime. For example, a rate of 20 at 60 fps moves
		// about 0.33 units per frame.
		Vector3 moveTowards = Vector3.MoveTowards( gameObject.transform.position, position, followRate * Time.deltaTime);
		if(moveTowards.x > constrainedZone.xMax) {
			moveTowards.x = constrainedZone.xMax;
		}
		if(moveTowards.x < constrainedZone.xMin) {
			moveTowards.x = constrainedZone.xMin;
		}
		if(moveTowards.y > constrainedZone.yMax) {
			moveTowards.y = constrainedZone.yMax;
		}
		if(moveTowards.y < constrainedZone.yMin) {
			moveTowards.y = constrainedZone.yMin;
		}
		
		// The distance is measured from the position before this frame's move.
		float dist = Vector3.Distance(gameObject.transform.position, position);
		// Only START ends itself. FOLLOW and PAN continue until another setter changes the mode.
		// Snapping to the goal skips the last fractional step.
		if(dist <= snapToTarget && mode == PanMode.START ) {
			mode = PanMode.NONE;
			moveTowards = position;
		}
		// The camera depth is always -10, whatever the goal's z.
		moveTowards.z = -10f;
		gameObject.transform.position = moveTowards;
	}
	
	// Set the target
	public void setTarget(GameObject target){
		// Follow the target
		mode = PanMode.FOLLOW;
		followRate = playerFollowRate;
		this.target = target;
	}

	// Set the target
	public void setPanningTarget(GameObject target){
		// Follow the target
		mode = PanMode.PAN;
		followRate = panCameraRate;
		this.target = target;
	}
	
	// Move the camera to the start position
	public void panCameraToStart() {
		mode = PanMode.START;
		followRate = resetCameraRate;
	}
	
	// Move the camera to the start position
	public void panCameraEndToStart(Vector3 endPoint) {
		// Jumps instantly to the clamped end point, then glides back to Respawn at panCameraRate
		// rather than resetCameraRate.
		Rect constrainedZone = CalculateConstrainedZone();
		
		// limit the camera to the constrained zone
		if(endPoint.x > constrainedZone.xMax) {
			endPoint.x = constrainedZone.xMax;
		}
		if(endPoint.x < constrainedZone.xMin) {
			endPoint.x = constrainedZone.xMin;
		}
		if(endPoint.y > constrainedZone.yMax) {
			endPoint.y = constrainedZone.yMax;
		}
		if(endPoint.y < constrainedZone.yMin) {
			endPoint.y = constrainedZone.yMin;
		}
		gameObject.transform.position = endPoint;
		mode = PanMode.START;
		followRate = panCameraRate;
	}
	
	// Keep the position of the camera but stop refocusing from this point on
	private void CancelPanning() {
		// Don't pan
		mode = PanMode.NONE;
	}
	
	// Hard set the camera to the start location
	private void SnapToStart() {
		// Don't pan
		mode = PanMode.NONE;
		
		// Get the start position
		if(startGameObject == null) {
			startGameObject = GameObject.FindGameObjectWithTag("Respawn");
		}
		Vector3 position = startGameObject.transform.position;
		
		Rect constrainedZone = CalculateConstrainedZone();
		
		// limit the camera to the constrained zone
		if(position.x > constrainedZone.xMax) {
			position.x = constrainedZone.xMax;
		}
		if(position.x < constrainedZone.xMin) {
			position.x = constrainedZone.xMin;
		}
		if(position.y > constrainedZone.yMax) {
			position.y = constrainedZone.yMax;
		}
		if(position.y < constrainedZone.yMin) {
			position.y = constrainedZone.yMin;
		}
		
		// We don't need to pan the camera, we just need to move it to the new location
		position.z = -10f;
		gameObject.transform.position = position;
	}
	
	/// <summary>
	/// Returns the area the camera centre may occupy so the view stays inside the toolbar's camera
	/// zone. Each side is shrunk by half the view. For example, a zone at x 0 with width 40 and a
	/// view 10 wide allows centre x from 5 to 35.
	/// </summary>
	private Rect CalculateConstrainedZone() {
		if(initToolbar == null) {
			// Fetched again here in case this runs before Start.
			initToolbar = (InitToolbar) FindObjectOfType(typeof(InitToolbar));
		}
		
		// establish what world location the bottom left corner of the screen represents
		Vector3 scrPosOrigin = new Vector3(0, 0, 0);
		Vector3 worldPosOrigin = Camera.main.ScreenToWorldPoint(scrPosOrigin);
		
		// get the world location of the upper right 
		Vector3 scrPosFullScreen = new Vector3(Screen.width, Screen.height, 0);
		Vector3 worldPosFullscreen = Camera.main.ScreenToWorldPoint(scrPosFullScreen);

		// total width and height for the camera
		float totalWidth = worldPosFullscreen.x - worldPosOrigin.x;
		float totalHeight = worldPosFullscreen.y - worldPosOrigin.y;
		
		// Initialize the camera zone
		Rect cameraZone = initToolbar.getCameraZone();
		
		// update camera zone with adjustments for the total height and width
		cameraZone.x += totalWidth/2;
		cameraZone.y += totalHeight/2;
		// If the view is wider than the zone, the width goes negative. Because xMin is checked
		// last, the clamps then always settle on xMin; the same holds for y.
		cameraZone.width -= totalWidth;
		cameraZone.height -= totalHeight;
		
		return cameraZone;
	}
}
