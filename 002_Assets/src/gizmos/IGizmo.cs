/*
 * Base for the gizmos: OnClick routes a mouse event to OnButton0Clicked or OnButton1Clicked by
 * button index, and each subclass here subscribes its handlers in Awake.
 */
using UnityEngine;
using System;

public class IGizmo : MonoBehaviour {
	public float initialDistance;

	public event Action<MouseClickEvent> OnButton0Clicked;
	public event Action<MouseClickEvent> OnButton1Clicked;
	
	public void OnClick(MouseClickEvent mce) {
		switch (mce.Button) {
			case 0: 
				if (OnButton0Clicked != null)
					{ OnButton0Clicked(mce); }
				break;
			case 1: 
				if (OnButton1Clicked != null)
					{ OnButton1Clicked(mce); }
				break;
			default: 
				Debug.LogWarning("Unknown mouse button was passed to AGizmo for handling!");
				break;
		}
	}
	
	private void DeleteGizmo() {
		Destroy(gameObject);
	}
}
