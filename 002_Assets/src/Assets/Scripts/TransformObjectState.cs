using UnityEngine;

/// <summary>
/// A component that allows you to save and resume the transform properties of an object.
/// </summary>
public class TransformObjectState : MonoBehaviour, IObjectState
{
	// Initial state
	public Vector3 position;
	private Vector3 scale;
	private Quaternion rotation;
	
	void Start()
	{
		// Nothing to do
	}
	
	void Update(){
		
	}
	
	/// <summary>
	/// Saves the state including position, scale and rotation.
	/// </summary>
	public void SaveObjectState()
	{
		Transform myTransform = gameObject.transform;
		// Position and rotation are saved in world space, and scale as local scale.
		position = myTransform.position;
		scale = myTransform.localScale;
		rotation = myTransform.rotation;
	}
	
	/// <summary>
	/// Resumes the state, setting the object's position, rotation and scale back to their 
	/// initial values.
	/// </summary>
	public void ResumeObjectState()
	{
		// Restores whatever was last saved or reset. Call SaveObjectState first to capture the
		// real transform.
		Transform myTransform = gameObject.transform;
		myTransform.position = position;
		myTransform.localScale = scale;
		myTransform.rotation = rotation;
	}
	
	/// <summary>
	/// Changes only the stored values and does not move the object. The next resume applies them.
	/// </summary>
	public void ResetState() {
		position = Vector3.zero;
		scale = Vector3.one;
		rotation = Quaternion.identity;
	}
}
