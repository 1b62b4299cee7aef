using UnityEngine;

/// <summary>
/// A component that allows you to save and resume the velocity of an object.
/// </summary>
[RequireComponent (typeof(Rigidbody))]
public class SimpleVelocityObjectState : MonoBehaviour, IObjectState
{
	public bool enableGravity = false;
	
	InitToolbar initToolbar;
	
	void Start()
	{
		// Requires an object named GameScene with an InitToolbar when Start runs.
		initToolbar = GameObject.Find("GameScene").GetComponent<InitToolbar>();
		ResetState();
	}
	
	void Update(){
		// Only mesh colliders are switched. Outside play they are made non-convex every frame.
		// Entering play makes them convex once, guarded by the convex check.
		if(collider!=null){
			if(collider is MeshCollider){
				if(!initToolbar.playMode){
					(collider as MeshCollider).convex=false;
					Physics.IgnoreLayerCollision(0, 17, true);
					Physics.IgnoreLayerCollision(1, 17, true);
					Physics.IgnoreLayerCollision(2, 17, true);
					// Layers 12 and 17 stay ignored in both branches, while the other pairs are
					// restored in play.
					Physics.IgnoreLayerCollision(12, 17, true);
					Physics.IgnoreLayerCollision(15, 17, true);
					Physics.IgnoreLayerCollision(16, 17, true);
					Physics.IgnoreLayerCollision(17, 17, true);
				}else if((collider as MeshCollider).convex==false){
					(collider as MeshCollider).convex=true;
					Physics.IgnoreLayerCollision(0, 17, false);
					Physics.IgnoreLayerCollision(1, 17, false);
					Physics.IgnoreLayerCollision(2, 17, false);
					Physics.IgnoreLayerCollision(12, 17, true);
					Physics.IgnoreLayerCollision(15, 17, false);
					Physics.IgnoreLayerCollision(16, 17, false);
					Physics.IgnoreLayerCollision(17, 17, false);
				}
			}
		}
	}
	
	/// <summary>
	/// Saves the state; nothing needs to be stored, since resuming resets the velocities.
	/// </summary>
	public void SaveObjectState()
	{
	}
	
	/// <summary>
	/// Resumes the state by setting the object's velocities back to zero.
	/// </summary>
	public void ResumeObjectState()
	{
		// Reset the velocities and gravity
		rigidbody.velocity = Vector3.zero;
		// Gravity stays off after a resume. Only a collision during play turns it on, and only
		// when enableGravity is set.
		rigidbody.useGravity = false;
		rigidbody.angularVelocity = Vector3.zero;
	}
	
	public void ResetState() {
		rigidbody.velocity = Vector3.zero;
		rigidbody.useGravity = false;
		rigidbody.angularVelocity = Vector3.zero;
	}
	
	void OnCollisionEnter(Collision collision) {
		// Gravity is re-decided on each collision, so toggling enableGravity during play takes
		// effect at the next contact.
		if(!initToolbar.playMode){
			rigidbody.useGravity = false;
		}else{
			rigidbody.useGravity = enableGravity;
		}
	}
}
