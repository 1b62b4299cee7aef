/*
 * Ends a round once this object's rigidbody goes to sleep. The first sleep sets a deadline
 * atRestTime seconds later. When the deadline passes, a sound plays, OnDeath is sent and the game
 * menu dialog opens, once only.
 */
using UnityEngine;

public class CheckAtRest : MonoBehaviour {

	public double atRestTime = 1.5;

	private System.DateTime checkTime;
	private System.DateTime endTime;
	private bool sleeping;
	private bool stopped;
	private Rigidbody rb;
	private AudioSource source;
	private Vector3 lastPos;

	void Start () {

		source = Camera.main.audio;

		rb = gameObject.rigidbody;
		endTime = System.DateTime.Now.AddYears(1);

		sleeping = false;
		stopped = false;

	}
	
	void Update () {

		// The flag latches on the first sleep and is never cleared, so waking again does not
		// cancel or move the deadline.
		if(rb.IsSleeping() && !sleeping) {
			sleeping = true;
			endTime = System.DateTime.Now.AddSeconds(atRestTime);
		}

		if(sleeping && !stopped && System.DateTime.Now >= endTime) {
			PlaySound();
			stopped = true;
			gameObject.SendMessage("OnDeath", SendMessageOptions.RequireReceiver);
			DialogManager.Instance.ShowDialog<GameMenuDialog>(-10);
			GameMenuDialog.title = "Muaahhh! You can't defeat me!";
		}

	}

	void PlaySound() {
		
		SoundFX soundFX = gameObject.GetComponent<SoundFX>();
		if(source != null && soundFX != null && soundFX.soundFX != null) {
			source.PlayOneShot(soundFX.soundFX);
		}
	}

}
