using UnityEngine;

/// <summary>
/// PC CLASS THAT DETERMINES THE BEHAVIOR OF THE ABOUT MENU
/// </summary>
public class PCAboutMenu : MonoBehaviour {

	/// <summary>
	/// the about text.
	/// </summary>
	public string aboutText;

	//our rects that determine our visuals
	public ARRect bannerARRect;
	public ARRect navButtonARRect;
	public ARRect containerARRect;
	public ARRect aboutAreaARRect;
	public ARRect versionARRect;
	public ARRect windowARRect;

	//Vector2 for the back button
	public Vector2 backButtonPosition;
	public Vector2 introButtonPosition;

	//our styles that determine our visuals
	private GUIStyle bannerStyle,navButtonStyle, containerStyle,aboutTextStyle, backgroundStyle,versionStyle;

	//our scrollviewer that renders our list of content
	public ScrollViewer viewer;

	private void OnEnable()
	{
		Init ();
	}

	/// <summary>
	/// The menu starts disabled. Start then runs on the first enable, after OnEnable, so Init runs
	/// twice on that first showing.
	/// </summary>
	private void Awake()
	{
		//deactivating our game object for the time being
		this.enabled = false;
	}

	// Use this for initialization
	void Start () {
		InitRects ();
		Init ();
	}

	// Update is called once per frame
	void Update () {
		viewer.Update ();
	}

	private void Init()
	{
		// Styles are fetched only when MenuManager exists. Otherwise they stay null and the
		// windows draw with default styles.
		if(MenuManager.Instance != null)
		{
			InitStyles ();
		}//end if MenuManager is not null
	}

	/// <summary>
	/// initializes our ar rects
	/// </summary>
	private void InitRects()
	{
		// The version label and the about area are laid out relative to the container rect, and
		// the scroll area relative to the about area.
		versionARRect.parent = containerARRect;
		aboutAreaARRect.parent = containerARRect;
		viewer.scrollARRect.parent = aboutAreaARRect;
		// This is subscribed only from Start, which runs once, so re-enabling the menu never adds
		// DrawInfo twice.
		viewer.onRenderList += DrawInfo;
	}//end InitRects
	
	/// <summary>
	/// Initializes the styles.
	/// </summary>
	///
	private void InitStyles()
	{
		bannerStyle = MenuManager.Instance.menuSkin.FindStyle("BannerWindow");
		containerStyle = MenuManager.Instance.menuSkin.FindStyle("ContainerWindow");
		backgroundStyle = MenuManager.Instance.menuSkin.FindStyle("Background");
		navButtonStyle = MenuManager.Instance.menuSkin.FindStyle("NavButton");
		aboutTextStyle = MenuManager.Instance.menuSkin.FindStyle ("SecondaryTextSmall");
		versionStyle = MenuManager.Instance.menuSkin.FindStyle ("SecondaryTextXSmall");
	}

	private void OnGUI()
	{
		GUI.skin = MenuManager.Instance.menuSkin;
		GUI.Window (1, bannerARRect.GetRectAR (), BannerWindow, "About", bannerStyle);
		GUI.Window (2, containerARRect.GetRectAR (), InformationWindow, string.Empty, containerStyle);
		// Window 1000 is sent to the back each frame, so the banner and container windows stay
		// drawn over it.
		GUI.Window (1000, windowARRect.GetRectAR (), BackgroundWindow, string.Empty, backgroundStyle);
	}

	private void BackgroundWindow(int id)
	{
		GUI.depth--;
		GUI.BringWindowToBack (id);
	}

	private void BannerWindow(int id)
	{
		GUI.depth--;
		if (GUI.Button (navButtonARRect.GetRectAR (backButtonPosition), "back", navButtonStyle)) {
				MenuManager.Instance.onBack ();
		}

		if (GUI.Button (navButtonARRect.GetRectAR (introButtonPosition), "intro", navButtonStyle)) {
						// flag for the intro story script that the intro is being replayed
						PlayerPrefs.SetString ("ReplayIntro", "true");
						Application.LoadLevel (MenuManager.Instance.AppSettings.StoryScene);
		}
	}

	private void InformationWindow(int id)
	{	
		//render our list of the content
		viewer.Render ();

		//render our version number
		GUI.Label (versionARRect.GetRectAR (), "Version: " + MenuManager.Instance.AppSettings.AppVersionMajor + "." + MenuManager.Instance.AppSettings.AppVersionMinor + "." + MenuManager.Instance.AppSettings.revision, versionStyle);
	}

	/// <summary>
	/// Draws the about text.
	/// </summary>
	private void DrawInfo()
	{
		GUILayout.Label (aboutText, aboutTextStyle , GUILayout.ExpandWidth (true));
	}
}//end class
