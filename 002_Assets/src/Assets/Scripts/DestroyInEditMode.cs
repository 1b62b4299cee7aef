using UnityEngine;

public class DestroyInEditMode : MonoBehaviour {

	private InitToolbar initToolbar;

	void Start () {
		// The "GameScene" object must already exist when this starts; it is looked up only once.
		initToolbar = GameObject.Find("GameScene").GetComponent<InitToolbar>();
	}
	
	void Update () {

		//Destroy the game object immediately if the camera switches to editor mode
		if(initToolbar.isEditorMode() && initToolbar.editable) {
			Destroy(gameObject);
		}
		
	}

}
