using UnityEngine;
using System.Collections;

/**
* 
* 
* The Follow The User Camera
* 
* 
*/
public class SmoothFollow : MonoBehaviour {

	// SMOOTH FOLLOW CONTROLLER
	public bool useSmoothFollow;
	public float playerFollowRate = 1f;

	public float returnToStartRate = 0.05f;
	public float waitTime = 0.25f;
	public bool snapToCenter = true;

	public Vector3 initialCameraPosition = new Vector3(0, 0, -10);

	// User location
	GameObject target;

	// Return the the initial position
	bool returnToCenter = false;
	
	// Update is called once per frame	
	void LateUpdate () {
		if(!useSmoothFollow) {
			return;
		}
		// Check to see if we have returned to the original position
		if(gameObject.transform.position == initialCameraPosition) {
			returnToCenter = false;
		}
		
		if( target != null) {
			returnToCenter = false;
			// t is playerFollowRate. The default of 1 puts the camera on the target every frame.
			// Smaller values close that fraction of the gap per frame, which depends on frame
			// rate.
			Vector3 lerp = Vector3.Lerp(gameObject.transform.position, target.transform.position, playerFollowRate);
			lerp.z = initialCameraPosition.z;
			gameObject.transform.position = lerp;
		} else if(returnToCenter) {
			if(snapToCenter) {
				gameObject.transform.position = initialCameraPosition;
			} else {
				Vector3 lerp = Vector3.Lerp(gameObject.transform.position, initialCameraPosition, returnToStartRate);
				lerp.z = initialCameraPosition.z;
				gameObject.transform.position = lerp;
			}
		}
	}
	
	// Set the target
	public void setTarget(GameObject target){
		// Cancels a pending reset so the new target is not cleared when the wait ends. The string
		// name must match the coroutine.
		StopCoroutine("waitAndResetCamera");
		this.target = target;
		returnToCenter = false;
	}
	
	// Reset the camera on an unfollow
	public void resetCamera(){
		StartCoroutine("waitAndResetCamera");
	}
	
	/// <summary>
	/// The camera keeps following the old target until waitTime has passed.
	/// </summary>
	private System.Collections.IEnumerator waitAndResetCamera() {
		yield return new WaitForSeconds(waitTime);
		target = null;
		returnToCenter = true;
	}
}
