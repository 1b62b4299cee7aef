using UnityEngine;

/**
 * 
 * 
 * The Zoom Of The Game Camera
 * 
 * OnClickScript sends ZoomIn / ZoomOut (mouse wheel) and ZoomInOrOut (pinch), InitToolbar sends ResetZoom when a level's background is set.
 * 
 */
public class CameraZoom : MonoBehaviour {

	public float minSize = 5f;
	public float maxSize = 20f;
	public float zoomStep = 1f;

	// the size the level starts with
	private float initialSize;

	void Awake () {
		initialSize = camera.orthographicSize;
	}

	public void ResetZoom () {
		camera.orthographicSize = initialSize;
	}

	public void ZoomIn () {
		SetSize(camera.orthographicSize - zoomStep);
	}

	public void ZoomOut () {
		SetSize(camera.orthographicSize + zoomStep);
	}

	// a pinch: fingers coming together (positive) zoom out
	public void ZoomInOrOut (int zoomDelta) {
		SetSize(camera.orthographicSize + zoomDelta);
	}

	private void SetSize (float size) {
		camera.orthographicSize = Mathf.Clamp(size, minSize, maxSize);
	}
}
