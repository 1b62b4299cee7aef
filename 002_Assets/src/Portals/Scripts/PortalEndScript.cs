/*
 * Teleports the player between paired portal ends. It clones the player at the other end, carries
 * its velocity over, points the camera followers at the clone and destroys the original.
 */
using UnityEngine;

public class PortalEndScript : MonoBehaviour {
	// gameobject
	public PortalEndScript OtherEnd;
	bool teleported;
    public float Speed
    {
        get;
        set;
    }

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {	
	}

	void OnTriggerEnter(Collider other) { 
	    GameObject ball = other.gameObject;
	    if (ball.tag == "Player") {
	        // The clone appears inside the other end's trigger. The flag set at the sending end
	        // makes that arrival reset both flags instead of sending the player straight back.
	        if (OtherEnd.teleported) {
	            teleported = false;
	            OtherEnd.teleported = false;
	        } else {
	            GameObject clone = Instantiate(ball) as GameObject;
	            clone.transform.position = OtherEnd.gameObject.transform.position;
	            clone.name = ball.name;
	            clone.rigidbody.velocity = ball.rigidbody.velocity;
				SmoothFollow smooth = Camera.main.gameObject.GetComponent<SmoothFollow>();
				smooth.setTarget(clone);
				ScrollingBoundsFollow sb = Camera.main.gameObject.GetComponent<ScrollingBoundsFollow>();
				sb.setTarget(clone);
				Destroy(ball);
                teleported = true;
	        }
	    }
	}
}
