using UnityEngine;

/// <summary>
/// PC CLASS THAT DETERMINES THE BEHAVIOR OF THE CHARACTER SELECTION MENU
/// </summary>
public class PCCharacterSelectionMenu : MonoBehaviour {

	//our rects that determine our visuals
	public ARRect 
		rect_NavButton,
		rect_Banner,
		rect_Container, 
		rect_Window, 
		rect_CharacterSection,
		rect_CharacterFaceFrame,
		rect_CharacterBody,
		rect_CharacterNameFrame,
		rect_CharacterNameText;

	//Vector2 for the buttons
	public Vector2
		vec2_BackButtonPos,
		vec2_CharacterMartiaPos,
		vec2_CharacterMeanaPos,
		vec2_CharacterBundiPos,
		vec2_CharacterDjanePos,
		vec2_CharacterDeevahPos;

	//our styles that determine our visuals
	private GUIStyle 
		style_NavButton, style_CharacterText;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		//deactivating our game object for the time being
		this.enabled = false;
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable()
	{
		// Parenting and styles are redone on every enable. Repeating the same assignments leaves
		// the result unchanged.
		InitRects ();
		InitStyles ();

		// This is paired with UnloadStory of the same name in OnDisable.
		TextureManager.Instance.LoadStory ("CharacterSelection");
	}

	void OnDisable()
	{
		// adding the null check because the application may be exiting and the TextureManager may be destroyed
		if(TextureManager.Instance != null)
		{
			TextureManager.Instance.UnloadStory ("CharacterSelection");
		}
	}

	/// <summary>
	/// initializes our ar rects
	/// </summary>
	private void InitRects()
	{
		rect_CharacterFaceFrame.parent = rect_CharacterSection;
		rect_CharacterBody.parent = rect_CharacterSection;
		rect_CharacterNameFrame.parent = rect_CharacterSection;
		rect_CharacterNameText.parent = rect_CharacterSection;
	}//end InitRects

	/// <summary>
	/// Initializes the styles.
	/// </summary>
	/// 
	private void InitStyles()
	{
		style_NavButton = MenuManager.Instance.menuSkin.FindStyle("NavButton");
	}

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}

	private void OnGUI()
	{
		GUI.skin = MenuManager.Instance.menuSkin;
		// Windows 1 and 2 draw over window 1000, which BackgroundWindow sends to the back.
		GUI.Window (1, rect_Banner.GetRectAR (), BannerWindow, "Choose Character", GUI.skin.FindStyle("BannerWindow"));
		GUI.Window (2, rect_Container.GetRectAR (), ContainerWindow, string.Empty, GUI.skin.FindStyle("ContainerWindow"));
		GUI.Window (1000, rect_Window.GetRectAR (), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle ("Background"));
	}	

	private void BannerWindow(int id)
	{
		GUI.depth--;
		if (GUI.Button (rect_NavButton.GetRectAR (vec2_BackButtonPos), "back", style_NavButton)) {
			DialogManager.Instance.HideDialog("LoadingDialog");
			MenuManager.Instance.onBack();
		}//end if
	}

	private void ContainerWindow(int id)
	{
		GUI.depth--;

		//render our characters
		renderCharacter("MARTIA", TextureManager.Instance.martiaTexture, vec2_CharacterMartiaPos);
		// All five portraits reuse the single rect_CharacterSection, moving it to each character's
		// position before drawing. The last call leaves it at Deevah's position.
		renderCharacter("MEANA", TextureManager.Instance.meanaTexture, vec2_CharacterMeanaPos);
		renderCharacter("BUNDI", TextureManager.Instance.bundiTexture, vec2_CharacterBundiPos);
		renderCharacter("DJANE", TextureManager.Instance.djaneTexture, vec2_CharacterDjanePos);
		renderCharacter("DEEVAH", TextureManager.Instance.deevahTexture, vec2_CharacterDeevahPos);

		// Each invisible GUIStyle.none button sits over one portrait, because GetRectAR is given
		// that character's position. The buttons are drawn after the portraits so they receive the
		// click.
		if (GUI.Button (rect_CharacterSection.GetRectAR (vec2_CharacterMartiaPos), string.Empty, GUIStyle.none)) {
			BackStackObject forwardStackObject = new BackStackObject("PCCharacterSelectionDetailMenu");
			forwardStackObject.add(PCCharacterSelectionDetailMenu.CHARACTER_SELECTED, ZalvaZo.Character.Martia.ToString());
			
			// The name is stored under the key that PCCharacterSelectionDetailMenu reads on
			// enable. It must equal a ZalvaZo.Character name for the detail texts and textures to
			// show.
			MenuManager.Instance.ActivateMenu(typeof(PCCharacterSelectionDetailMenu), true, null, forwardStackObject);

		}

		if (GUI.Button (rect_CharacterSection.GetRectAR (vec2_CharacterMeanaPos), string.Empty, GUIStyle.none)) {
			BackStackObject forwardStackObject = new BackStackObject("PCCharacterSelectionDetailMenu");
			forwardStackObject.add(PCCharacterSelectionDetailMenu.CHARACTER_SELECTED, ZalvaZo.Character.Meana.ToString());
			
			MenuManager.Instance.ActivateMenu(typeof(PCCharacterSelectionDetailMenu), true, null, forwardStackObject);
		}

		if (GUI.Button (rect_CharacterSection.GetRectAR (vec2_CharacterBundiPos), string.Empty, GUIStyle.none)) {
			BackStackObject forwardStackObject = new BackStackObject("PCCharacterSelectionDetailMenu");
			forwardStackObject.add(PCCharacterSelectionDetailMenu.CHARACTER_SELECTED, ZalvaZo.Character.Bundi.ToString());
			
			MenuManager.Instance.ActivateMenu(typeof(PCCharacterSelectionDetailMenu), true, null, forwardStackObject);
		}

		if (GUI.Button (rect_CharacterSection.GetRectAR (vec2_CharacterDjanePos), string.Empty, GUIStyle.none)) {
			BackStackObject forwardStackObject = new BackStackObject("PCCharacterSelectionDetailMenu");
			forwardStackObject.add(PCCharacterSelectionDetailMenu.CHARACTER_SELECTED, ZalvaZo.Character.Djane.ToString());

			MenuManager.Instance.ActivateMenu(typeof(PCCharacterSelectionDetailMenu), true, null, forwardStackObject);
		}

		if (GUI.Button (rect_CharacterSection.GetRectAR (vec2_CharacterDeevahPos), string.Empty, GUIStyle.none)) {
			BackStackObject forwardStackObject = new BackStackObject("PCCharacterSelectionDetailMenu");
			forwardStackObject.add(PCCharacterSelectionDetailMenu.CHARACTER_SELECTED, ZalvaZo.Character.Deevah.ToString());

			MenuManager.Instance.ActivateMenu(typeof(PCCharacterSelectionDetailMenu), true, null, forwardStackObject);
		}
	}

	private void renderCharacter(string characterName, Texture2D characterPic, Vector2 characterPos)
	{
		//set the position for the character text
		rect_CharacterSection.screenPosition = characterPos;;

		//getting our characterRect
		Rect characterRect = rect_CharacterSection.GetRectAR ();

		//begin group
		GUI.BeginGroup (characterRect);
		
		//render our box
		GUI.Label (rect_CharacterFaceFrame.GetRectAR (), TextureManager.Instance.faceFrameTexture);
		// Labels inside the group draw in order, so the body is drawn over the face frame and the
		// name frame over the body.
		GUI.Label (rect_CharacterBody.GetRectAR (), characterPic);
		GUI.Label (rect_CharacterNameFrame.GetRectAR (), TextureManager.Instance.nameFrameTexture);

		// render the name
		GUI.Label (rect_CharacterNameText.GetRectAR (), characterName);

		//end group
		GUI.EndGroup ();
	}

	/// <summary>
	/// This Window allows us to always show the windows in it at the bottom of our Window's List
	/// </summary>
	/// <param name="id">Identifier.</param>
	private void BackgroundWindow(int id)
	{
		// Sending this window to the back each frame keeps the background behind the banner and
		// container windows.
		GUI.depth--;
		GUI.BringWindowToBack (id);
	}
}//end class
