using UnityEngine;

/// <summary>
/// Spawns two trigger cube endpoints on either side of this object along its z rotation. A copy of
/// block is placed at the center and, outside editor mode, shuttles between the endpoints.
/// </summary>
public class Pathing : MonoBehaviour {

	public GameObject one; // these are the end points on each side of the path
	public GameObject two;
	public GameObject block; // the block attached to the path
	public GameObject moveblock; // the block that is moved along the path, attached to the other end of the path
	public GameObject line; //the cylinders that shows where the path starts and ends

	public Material material; // material attached to this object

	public Vector3 point1; // the calculated world position of endpoint 1 a.k.a. "one"
	public Vector3 point2; // the calculated world position of the other endpoint
	public bool init;

	public float scale; // how far apart the vertexes extends out from the center
	public Vector3 replayvelocity; // the velocity of the "moveblock"

	public float endPointScale = 1;
	public GameObject[] lines = new GameObject[8]; //the cylinders that shows where the path starts and ends

	public int robNitpick = 1;

	public float scaleFactor = 1f; //just can't work with scale so having this in for easy tweaking
	public float minScaleMultiplier = 1f;
	public float maxScaleMultiplier = 1f;
	private float scaleMultiplier = 1f;
	public int speed = 5;
	public int dir = 1;

	public int TempDirection{ get; set; }
	// sets default values
	void Start () {
		scaleMultiplier = minScaleMultiplier;
		// Flattens z to 0. The endpoints below copy this z, so the whole path lies on the z=0
		// plane.
		transform.gameObject.transform.position = new Vector3(transform.gameObject.transform.position.x, transform.gameObject.transform.position.y, 0);
		one = GameObject.CreatePrimitive(PrimitiveType.Cube); 
		two = GameObject.CreatePrimitive(PrimitiveType.Cube);
		moveblock = Instantiate(block) as GameObject;
		moveblock.SendMessage("SaveObjectState");

		// The block prefab must carry a PathingLinker, or setting link throws.
		PathingLinker pathLink = moveblock.GetComponent<PathingLinker>();
		pathLink.link = gameObject;

		one.collider.isTrigger = true;
		two.collider.isTrigger = true;
		one.transform.localScale = Vector3.one * endPointScale;
		two.transform.localScale = Vector3.one * endPointScale;

		//actual world positions
		scale = transform.localScale.x * scaleFactor * scaleMultiplier;

		// Each endpoint is offset by scale along the z angle; 3.14159/180 converts degrees to
		// radians. Example: at the origin with z=90 and scale 2, point1 is (0,2) and point2 is
		// (0,-2).
		point1 = new Vector3(transform.position.x + Mathf.Cos (3.14159f * transform.eulerAngles.z/180f) * scale,
            transform.position.y + Mathf.Sin (3.14159f * transform.eulerAngles.z/180f) * scale,
                             transform.position.z);
		point2 = new Vector3(transform.position.x - Mathf.Cos(3.14159f * transform.eulerAngles.z/180f) * scale,
		                     transform.position.y - Mathf.Sin(3.14159f * transform.eulerAngles.z/180f) * scale,
		                     transform.position.z);
	
		one.transform.position = point1;
		two.transform.position = point2;

		InitWin goalScript = GameObject.Find ("GoalPoint").GetComponent<InitWin>();

		// During an instant replay the moved block keeps its current position instead of being
		// reset to the center.
		if (! goalScript.instantReplay) {
			moveblock.transform.position = gameObject.transform.position;
			moveblock.transform.rotation = gameObject.transform.rotation;
		}
		init = false;

		for(int i=0; i < lines.Length; i++)
		{
			lines[i] = Instantiate(line) as GameObject;
		}
	}
	
	// updates object positions and attachments according to user input
	void Update() {	

		// Recomputed every frame so resizing the object in the editor moves the endpoints.
		scale = transform.localScale.x * scaleFactor * scaleMultiplier;

		replayvelocity = moveblock.rigidbody.velocity;
		// In editor mode the path follows the object's edits and the moved block is held at the
		// center.
		if(GameObject.Find ("GameScene").GetComponent <InitToolbar>().isEditorMode())
        {
            point1 = new Vector3(transform.position.x + Mathf.Cos(3.14159f * transform.eulerAngles.z / 180f) * scale,
            transform.position.y + Mathf.Sin(3.14159f * transform.eulerAngles.z / 180f) * scale,
                             transform.position.z);
            point2 = new Vector3(transform.position.x - Mathf.Cos(3.14159f * transform.eulerAngles.z / 180f) * scale,
                                 transform.position.y - Mathf.Sin(3.14159f * transform.eulerAngles.z / 180f) * scale,
                                 transform.position.z);

            one.transform.position = point1;
            two.transform.position = point2;

            init = false;

            moveblock.transform.position = gameObject.transform.position;
            moveblock.transform.rotation = gameObject.transform.rotation;
            one.renderer.enabled = true;
            two.renderer.enabled = true;

            float i = 1f;
            foreach (GameObject it in lines)
            {
                it.transform.rotation = transform.rotation;
                // Markers are spaced strictly between the endpoints. With 8 lines the fractions
                // are 1/9 through 8/9.
                it.transform.position = Vector3.Lerp(one.transform.position, two.transform.position, i / (lines.Length + 1));

                if (it.renderer != null) { it.renderer.enabled = true; }
                i++;
            }

            i = 1;
            if (renderer != null) { renderer.enabled = true; }
        }
		else {
			// Swapped, so dir = 1 travels from point2 toward point1.
			Vector3 p1 = point2;
			Vector3 p2 = point1;
			Vector3 distanceVector = p2 - p1;
			Vector3 velocity = distanceVector.normalized * speed;
			// Signed distance for this frame. Example: speed 5, dir 1, deltaTime 0.02 gives 0.1.
			float distanceTraveled = velocity.magnitude * dir * Time.deltaTime; // right now this is based off the position
			Vector3 movedPosition = moveblock.transform.position;
			// The fraction comes from the distance to p1, so it is never negative and assumes the
			// block lies on the segment.
			float distanceTraveledFromPoint1 = (movedPosition - p1).magnitude;
			float totalDistance = (p2 - p1).magnitude;
			float movedPercentage = distanceTraveledFromPoint1 / totalDistance;
			float percentageTraveled = distanceTraveled / totalDistance;
		    float newPercentage = movedPercentage + percentageTraveled;
		    float newPosPer = 0;
		    // Overshoot is reflected back inside and direction flips. -0.05 becomes 0.05, and 1.05
		    // becomes 1 - 0.05 = 0.95.
		    if (newPercentage <= 0) { 
				ChangeDirection();
				newPosPer = -newPercentage;
			} else if (newPercentage >= 1) { 
				ChangeDirection(); 
				newPosPer = 1- (newPercentage % 1);
			} else {
				newPosPer = newPercentage;
			}
			Vector3 newPos = Vector3.Lerp(p1, p2 , newPosPer);

			moveblock.transform.position = newPos;
			
			one.renderer.enabled = false;
		    two.renderer.enabled = false;
		    // Mirrors the texture horizontally to match dir.
		    moveblock.renderer.material.mainTextureScale = new Vector2(dir, -1);
		    foreach (GameObject it in lines)
		    {

                if (it.renderer != null) { it.renderer.enabled = false; }
		    }
		}
	}

    /// <summary>
    /// Maps 0..1 onto min..max. With min 1, max 3 and scale 0.5 the multiplier is 2.
    /// </summary>
    private void ApplyScaleMapping(float scale)
    {
        scaleMultiplier = minScaleMultiplier + scale * (maxScaleMultiplier - minScaleMultiplier);
    }

    /// <summary>
    /// The endpoints, moved block and markers are separate root objects, so they would outlive this
    /// one.
    /// </summary>
    void OnDestroy ()
    {
        Destroy(one);
        Destroy(two);
        Destroy(moveblock);

        foreach (GameObject it in lines)
        {
            Destroy(it);
        }
    }
/// <summary>
/// A nonzero TempDirection replaces the reversal once and is then cleared.
/// </summary>
public void ChangeDirection() {
		if(TempDirection==0) {
			dir = -dir;
		} else {
			dir = TempDirection;
		}
		TempDirection = 0;
	}
}
