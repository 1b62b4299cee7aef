using UnityEngine;

public class Rotation : MonoBehaviour {
	
	public float speed;
	
	// Use this for initialization
	void Start () {
	
	}
	
	
	// Update is called once per frame
	void Update () {
	
		// Turns by speed degrees per frame, so the spin rate depends on frame rate.
		transform.Rotate(0,0,speed);
		
	}
}
