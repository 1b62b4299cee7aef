/*
 * Spawns a hidden platform from platformPrefab as a child, at this object's position plus offset.
 * The platform is shown only while showPlatform holds and this object's own renderer is enabled.
 * showPlatform means the object is above height. Outside editor mode it is set once at Start, and
 * only if the scene is not editable. In editor mode it is recomputed every frame.
 */
using UnityEngine;

public class RenderPlatform : MonoBehaviour {

	public GameObject platformPrefab;
	public Vector2 offset;
	public float height = -15;

	private bool showPlatform = false;
	private GameObject platform;


	void Start () {

		showPlatform = false;

		float x = transform.position.x + offset.x;
		float y = transform.position.y + offset.y;
		Vector3 pos = new Vector3(x, y, 0);
		
		platform = Instantiate(platformPrefab, pos, transform.rotation) as GameObject;
		platform.transform.parent = transform;
		platform.name = "Platform";

		platform.renderer.enabled = false;

		if(!InitToolbar.editorMode) {
			if(!GameObject.Find("GameScene").GetComponent<InitToolbar>().editable) {
				if(gameObject.transform.position.y > height) {
					showPlatform = true;
				}else {
					showPlatform = false;
				}
			}
		}

	}
	
	void Update () {

		if(InitToolbar.editorMode) {
			if(gameObject.transform.position.y > height) {
				showPlatform = true;
			}else {
				showPlatform = false;
			}

		}

		if(showPlatform && platform.transform.parent.renderer.enabled) {
			platform.renderer.enabled = true;
		}else {
			platform.renderer.enabled = false;
		}

	}

}
