/*
 * Kills the player on contact. A collision or trigger with an object tagged Player sends it
 * OnDeathGamePlay, which must have a receiver.
 */
using UnityEngine;

public class InitDeath : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnCollisionEnter(Collision obj) {
        if (obj.collider.gameObject.tag == "Player") {
			obj.collider.gameObject.SendMessage("OnDeathGamePlay",SendMessageOptions.RequireReceiver);
		}
    }
	
	void OnTriggerEnter(Collider obj) {
		if (obj.gameObject.tag == "Player") { 
			obj.gameObject.SendMessage("OnDeathGamePlay",SendMessageOptions.RequireReceiver);
		}
	}
}
