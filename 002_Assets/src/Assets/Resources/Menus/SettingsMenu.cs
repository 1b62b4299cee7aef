/*
 * Draws a settings screen with Unity's immediate-mode GUI: a title bar with a back button, then
 * rows for two on/off options and links for facebook, twitter and profile editing. The title bar
 * rects are parented in Start, and OnGUI draws everything inside nested groups before a background
 * window that pushes itself behind them.
 */
using UnityEngine;
using Valtelor;

public class SettingsMenu : MonoBehaviour {

    public GUIContent content_title = new GUIContent("Settings", "Settings");
	
	public GUISkin skin;
	public Texture2D arrowTexture;
	
	public ARRect windowRect;
	
	public ARRect rect_root;
	public ARRect rect_TitleBar;
	public ARRect rect_TitleBar_BackButton;
	public ARRect rect_TitleBar_SettingsButton;
	public ARRect rect_TitleBar_Title;
	public ARRect rect_ContentArea;

    private GUIStyle titleStyle;
	
	private bool showStatus = false;
	private bool shareLocation = false;
	
	void Awake()
    {
        // Starts disabled so nothing is drawn until the menu is enabled.
        enabled = false;
    }
	
	void Start ()
	{
		// Links the title bar rects to their parents so each is laid out inside the group that
		// contains it.
		rect_TitleBar.parent = rect_root;
		rect_TitleBar_BackButton.parent = rect_TitleBar;
		rect_TitleBar_SettingsButton.parent = rect_TitleBar;
		rect_TitleBar_Title.parent = rect_TitleBar;
		
		titleStyle = skin.FindStyle("Title");
	}
	
	void Update ()
	{
		
	}
	
	public bool HasInternetConnection
	{
		get
		{
			return (iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable);
		}
	}
	
	void OnGUI()
	{
		// Width shared by each row's label or text button, leaving the 40-pixel arrow button
		// beside it.
		int buttonWidth = 650;
		
		GUI.skin = skin;

		GUI.BeginGroup(rect_root.GetRectAR());
		
		GUI.BeginGroup(rect_TitleBar.GetRectAR());	{
			if(GUI.Button(rect_TitleBar_BackButton.GetRectAR(), "Back")) {
				MenuManager.Instance.onBack();
			}
			GUI.Label(rect_TitleBar_Title.GetRectAR(), content_title, titleStyle);
		} GUI.EndGroup();
		
		GUI.BeginGroup(rect_ContentArea.GetRectAR());	{

			GUILayout.BeginHorizontal();
			GUILayout.Label("show my online status", GUILayout.Width(buttonWidth), GUILayout.Height(60));
			// Toggle states are held in these fields and drawn from them each frame.
			showStatus = GUILayout.Toggle(showStatus,"yes");
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Label("share my location", GUILayout.Width(buttonWidth), GUILayout.Height(60));
			shareLocation = GUILayout.Toggle(shareLocation,"yes");
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			// Each row's text button and arrow button call the same handler, so either one
			// triggers it.
			if (GUILayout.Button("facebook connect", skin.label, GUILayout.Width(buttonWidth), GUILayout.Height(60)))
			{
				facebookConnect();
			}
			
			if (GUILayout.Button(arrowTexture, skin.label, GUILayout.Width(40), GUILayout.Height(40)))
			{
				facebookConnect();
			}
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("twitter connect", skin.label, GUILayout.Width(buttonWidth), GUILayout.Height(60)))
			{
				twitterConnect();
			}
			
			if (GUILayout.Button(arrowTexture, skin.label, GUILayout.Width(40), GUILayout.Height(40)))
			{
					twitterConnect();
			}
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("edit profile", skin.label, GUILayout.Width(buttonWidth), GUILayout.Height(60)))
			{
				editProfile();
			}
			if (GUILayout.Button(arrowTexture, skin.label, GUILayout.Width(40), GUILayout.Height(40)))
			{
					editProfile();
			}
			GUILayout.EndHorizontal();
			
		} GUI.EndGroup();
        
		GUI.EndGroup();
		// Drawn after the groups and sent to the back, keeping the background behind the settings
		// content.
		GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));
	}
    
    void BackgroundWindow(int id)
    {
    	GUI.depth--;
    	GUI.BringWindowToBack(id);
    }
	
	#region Methods

	/// <summary>
	/// Shows an alert naming the action.
	/// </summary>
	void facebookConnect()
	{
	    DialogManager.Instance.ShowAlert("facebook connect");
	}
	
	void twitterConnect()
	{
		DialogManager.Instance.ShowAlert("twitter connect");
	}
	
	void editProfile()
	{
        MenuManager.Instance.ActivateMenu<EditProfileMenu>(true);
	}
	
	#endregion
}
