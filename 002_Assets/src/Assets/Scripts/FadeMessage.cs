/*
 * Shows a text label that fades out. ShowMessage sets the text at full alpha on the style's font
 * material. Update lowers that alpha by half a unit per second, so it takes about two seconds from
 * 1 to 0. It then restores the alpha and clears the text, which stops OnGUI drawing the label.
 */
using UnityEngine;

public class FadeMessage : MonoBehaviour {

	public ARRect messageRect;
	public GUISkin gameSkin;
	public Vector2 currentPos = new Vector2(0.5f, 0.5f);
	
	private GUIStyle fadeStyle;
	private string fadeMessage;

	void Start () {
		fadeStyle = gameSkin.FindStyle("Message");
		fadeMessage = string.Empty;
	}
	
	void Update () {

		if(fadeMessage.Length > 0) {
			if(fadeStyle.font.material.color.a > 0) {
				Color c = fadeStyle.font.material.color;
				c.a -= Time.deltaTime/2;
				fadeStyle.font.material.color = c;
			}else {
				Color c = fadeStyle.font.material.color;
				c.a = 1;
				fadeStyle.font.material.color = c;
				fadeMessage = string.Empty;
			}
		}

	}

	void OnGUI() {

		if(fadeMessage.Length > 0) {
			Rect r = messageRect.GetRectAR(currentPos);
			GUI.Label(r, fadeMessage, fadeStyle);
		}
	}

	void ShowMessage(string message) {
		fadeMessage = message;
		Color c = fadeStyle.font.material.color;
		c.a = 1;
		fadeStyle.font.material.color = c;
	}

}
