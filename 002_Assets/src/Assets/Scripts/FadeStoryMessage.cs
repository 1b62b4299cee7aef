/*
 * Shows a story message in a GUI window and fades it out: ShowMessage sets the text and fade speed
 * and resets alpha to 1, Update lowers alpha each frame, and OnGUI draws the window only while the
 * text is non-empty.
 */
using UnityEngine;

public class FadeStoryMessage : MonoBehaviour {
    public ARRect windowRect;
    public ARRect messageRect;

    private GUIStyle fadeStyle;
    private GUIStyle containerWindowStyle;
    private string fadeMessage;
    public float fadeMultiplier = 0.25f;
    private float alpha = 1f;
    
	// Use this for initialization
	void Start () {
        fadeStyle = MenuManager.Instance.menuSkin.FindStyle("SecondaryTextMedium");
        containerWindowStyle = MenuManager.Instance.menuSkin.FindStyle("CharacterTalk");
        fadeMessage = string.Empty;
        messageRect.parent = windowRect;
	}
	
	// Update is called once per frame
	void Update () {
	    if (fadeMessage.Length > 0) {
	        if (alpha > 0f) {
	            // Alpha falls by fadeMultiplier per second, so with 0.25 the message lasts about
	            // four seconds.
	            alpha -= Time.deltaTime*fadeMultiplier;
	        } else {
	            // Once alpha reaches zero the text is cleared, which hides the window, and alpha
	            // is reset ready for the next message.
	            alpha = 1f;
	            fadeMessage = string.Empty;
	        }
	    }
	}

    void OnGUI() {
        GUI.skin = MenuManager.Instance.menuSkin;
        GUI.depth = 0;

        if (fadeMessage.Length > 0) {
            Rect windowDrawRect = windowRect.GetRectAR();
            GUI.Window(345, windowDrawRect, ContainerWindow, string.Empty, containerWindowStyle);
        }
    }

    void ContainerWindow(int id) {
        GUI.color = new Color(1f, 1f, 1f, alpha);
        Rect messageDrawRect = messageRect.GetRectAR();
        GUI.Label(messageDrawRect, fadeMessage, fadeStyle);
        GUI.BringWindowToFront(id);
    }

    void ShowMessage(FadeData data) {
        fadeMessage = data.message;
        fadeMultiplier = data.speed;
        alpha = 1f;
    }
}
