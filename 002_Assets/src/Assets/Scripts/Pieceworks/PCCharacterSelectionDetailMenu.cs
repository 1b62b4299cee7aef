using UnityEngine;

/// <summary>
/// PC CLASS THAT DETERMINES THE BEHAVIOR OF THE CHARACTER SELECTION MENU
/// </summary>
public class PCCharacterSelectionDetailMenu : MonoBehaviour {

	/// <summary>
	/// This is the stack-object key shared with PCCharacterSelectionMenu, which stores the chosen
	/// character name under it.
	/// </summary>
	public static string CHARACTER_SELECTED = "Character_Selected";

	//our rects that determine our visuals
	public ARRect 
		rect_NavButton,
		rect_Banner,
		rect_Container, 
		rect_Window, 

		// character section
		rect_CharacterSection,
		rect_CharacterFaceFrame,
		rect_CharacterBody,
		rect_CharacterNameFrame,
		rect_CharacterNameText,
		rect_CharacterSwapButton,

		// description text stuff
		rect_TextSection,
		rect_Text_Active,
		rect_Text_Passive,
		rect_Text_Tool,
		rect_Text_Description;

	//Vector2 for the buttons
	public Vector2
		vec2_BackButtonPos,
		vec2_GoButtonPos,

		//positions for characters
		vec2_CharacterPos,

		// position for text section
		vec2_TextSectionPos;


	//our styles that determine our visuals
	private GUIStyle 
		style_NavButton, style_CharacterText;

	// cache each characters passive and active ability in here
	private string 
		p_introText,
		currentCharacterActiveText,
		currentCharacterPassiveText, 
		currentCharacterToolText,
		currentCharacterDescriptionText;

	// the current character selected
	private string 
		currentCharacterSelected;

	// boolean to decide if we should show our p_character pictures in our character section
	private bool
		show_P_Character;

	//our scrollviewer that renders our list of content on the second level
	public ScrollViewer viewer;

	//our cell texture
	public Texture2D cellTest;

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
		// Rects and styles are set up on every enable. Reassigning the same parents again leaves
		// the layout unchanged.
		InitRects ();
		InitStyles ();

		TextureManager.Instance.LoadStory ("CharacterSelectionDetails");
		// Each time the menu opens it shows the p_ picture first.
		show_P_Character = true;

		// A forward stack object takes precedence over a back stack object. With neither, Martia
		// is selected.
		if (MenuManager.Instance.tempForwardStackObject == null) {
			if (MenuManager.Instance.tempBackStackObject == null) {
				currentCharacterSelected = ZalvaZo.Character.Martia.ToString ();
			} else {
				currentCharacterSelected = MenuManager.Instance.tempBackStackObject.getString (CHARACTER_SELECTED);
			}
		} else {
			currentCharacterSelected = MenuManager.Instance.tempForwardStackObject.getString (CHARACTER_SELECTED);
		}

		// This must run after currentCharacterSelected is set. A name matching no character leaves
		// the texts from the previous selection, or null on first use.
		setCharacterText ();
	}

	void OnDisable()
	{
		// adding the null check because the application may be exiting and the TextureManager may be destroyed
		if(TextureManager.Instance != null)
		{
			// This unloads what LoadStory loaded in OnEnable under the same name.
			TextureManager.Instance.UnloadStory ("CharacterSelectionDetails");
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
		rect_CharacterSwapButton.parent = rect_CharacterSection;

		rect_Text_Active.parent = rect_TextSection;
		rect_Text_Passive.parent = rect_TextSection;
		rect_Text_Tool.parent = rect_TextSection;
		rect_Text_Description.parent = rect_TextSection;
	}//end InitRects


	/// <summary>
	/// Initializes the styles.
	/// </summary>
	/// 
	private void InitStyles()
	{
		style_NavButton = MenuManager.Instance.menuSkin.FindStyle("NavButton");
		// The style is copied so the alignment change does not alter the shared skin style.
		style_CharacterText = new GUIStyle (MenuManager.Instance.menuSkin.FindStyle("SecondaryTextXSmall"));
		style_CharacterText.alignment = TextAnchor.MiddleLeft;
	}

	// Use this for initialization
	void Start () {
		//setting our scrollARRect parent to our Rect container
		viewer.scrollARRect.parent = rect_Container;
		
		//adding function to our OnRenderList method
		viewer.onRenderList += renderCharacterInfoText;
	}

	private void setCharacterText()
	{
		// Selection is an exact, case-sensitive match against the ZalvaZo.Character enum names.
		if (currentCharacterSelected.Equals (ZalvaZo.Character.Martia.ToString ())) {
			p_introText = "If you enjoy soaking up exotic Latin rays one minute and spinning through frigid outer space the next, Martia is your guide.";
			currentCharacterActiveText = "Martia's antennas can spin into a helicopter, allowing her to fly for a momentary time.";
			currentCharacterPassiveText = "Martia's tentacles have the ability to negate the enemies' harmful fan and gravity effects.";
			currentCharacterToolText = "Martia can place a planet to create a force field around herself or her friends. Upon contact, she becomes briefly invulnerable.";
		} else if (currentCharacterSelected.Equals (ZalvaZo.Character.Meana.ToString ())) {
			p_introText = "If you wanna be a Goth Goddess and make grown monsters cry, Meana's for you.";
			currentCharacterActiveText = "Meana's mohawk and sunglasses can turn her invisible for a brief moment.";
			currentCharacterPassiveText = "When Meana's boots hit the ground, she gets launched into the air.";
			currentCharacterToolText = "Meana can place a skull whose eyes shoot lasers at enemies.";
		} else if (currentCharacterSelected.Equals (ZalvaZo.Character.Bundi.ToString ())) {
			p_introText = "If you're soulful, sweet, and take comfort in cuddling, Bundi defines the perfect friend for you.";
			currentCharacterActiveText = "While flying, Bundi's ears can generate an object to throw at her enemies.";
			currentCharacterPassiveText = "Upon making contact with objects and obstacles, Bundi's slippers have a bouncy effect.";
			currentCharacterToolText = "Bundi can place a bunny spring tool that will cause enemies to be blocked in their path.";
		} else if (currentCharacterSelected.Equals (ZalvaZo.Character.Djane.ToString ())) {
			p_introText = "If you like to chill, spin shameless tunes, and read manga, you'll love Djane.";
			currentCharacterActiveText = "Djane's headphones can inflate her head, helping her to hover briefly.";
			currentCharacterPassiveText = "Djane's feet slice through objects and obstacles precisely and evenly.";
			currentCharacterToolText = "Djane can place a giant record that sends out deafening music waves, rendering all enemies in plain sight useless.";
		} else if (currentCharacterSelected.Equals (ZalvaZo.Character.Deevah.ToString ())) {
			p_introText = "If you desire being a princess who walks on the wild side, you'll get along famously with Deevah.";
			currentCharacterActiveText = "Deevah's crown can spin like a drill, cutting through objects and obstacles above her.";
			currentCharacterPassiveText = "Deevah's mermaid tail helps her to move faster than any other.";
			currentCharacterToolText = "Deevah can place a star accelerator to speed her up as she passes through it.";
		} 
	}

	// Update is called once per frame
	void Update () {
		//running our viewer's Update method
		viewer.Update ();
	}

	private void OnGUI()
	{
		GUI.skin = MenuManager.Instance.menuSkin;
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
		}

		if (GUI.Button (rect_NavButton.GetRectAR (vec2_GoButtonPos), "go!", style_NavButton)) {
			DialogManager.Instance.HideDialog("LoadingDialog");
			// PlayerPrefs are written before Intro3Story is activated, so they are in place when
			// it opens.
			setCurrentValues ();
			BackStackObject forwardStackObject = new BackStackObject ("PCCharacterSelectionDetailMenu");
			// The selection is carried forward under the same key that OnEnable reads, so coming
			// back restores this character.
			forwardStackObject.add (CHARACTER_SELECTED, currentCharacterSelected);
			MenuManager.Instance.ActivateMenu("Intro3Story", true, forwardStackObject);	
		}//end if
	}

	private void ContainerWindow(int id)
	{	
		GUI.depth--;

		if(currentCharacterSelected.Equals(ZalvaZo.Character.Martia.ToString()))
		{
			//render our characters
			renderCharacter("MARTIA", TextureManager.Instance.martiaTextures[1], TextureManager.Instance.martiaTextures[0]);
		}
		else if(currentCharacterSelected.Equals(ZalvaZo.Character.Meana.ToString()))
		{
			//render our characters
			renderCharacter("MEANA", TextureManager.Instance.meanaTextures[1], TextureManager.Instance.meanaTextures[0]);
		}
		else if(currentCharacterSelected.Equals(ZalvaZo.Character.Bundi.ToString()))
		{
			//render our characters
			renderCharacter("BUNDI", TextureManager.Instance.bundiTextures[1], TextureManager.Instance.bundiTextures[0]);
		}
		else if(currentCharacterSelected.Equals(ZalvaZo.Character.Djane.ToString()))
		{
			//render our characters
			renderCharacter("DJANE", TextureManager.Instance.djaneTextures[1], TextureManager.Instance.djaneTextures[0]);
		}
		else if(currentCharacterSelected.Equals(ZalvaZo.Character.Deevah.ToString()))
		{
			//render our characters
			renderCharacter("DEEVAH", TextureManager.Instance.deevahTextures[1], TextureManager.Instance.deevahTextures[0]);
		}

		// The scroll viewer is drawn after the character section inside the same container window.
		viewer.Render ();
	}

	private void renderCharacter(string characterName, Texture2D characterPic_P, Texture2D characterPic)
	{
		//set the position for the character text
		rect_CharacterSection.screenPosition = vec2_CharacterPos;;

		//getting our characterRect
		Rect characterRect = rect_CharacterSection.GetRectAR ();

		//begin group
		GUI.BeginGroup (characterRect, cellTest);

		//render our objects
		GUI.Label (rect_CharacterFaceFrame.GetRectAR (), TextureManager.Instance.faceFrameTexture1);

		// This state lasts until the next enable, which resets it to true.
		if(show_P_Character)
		{
			GUI.Label (rect_CharacterBody.GetRectAR (), characterPic_P);
		}
		else
		{
			GUI.Label (rect_CharacterBody.GetRectAR (), characterPic);
		}

		GUI.Label (rect_CharacterNameFrame.GetRectAR (), TextureManager.Instance.nameFrameTexture1);
		GUI.Label (rect_CharacterNameText.GetRectAR (), characterName);

		// render button for changing between the p_character and the regular character
		if (GUI.Button (rect_CharacterSwapButton.GetRectAR(), TextureManager.Instance.swapTexture)) {
			// The new picture appears on the next OnGUI pass.
			show_P_Character = !show_P_Character;
		}//end click

		//end group
		GUI.EndGroup ();
	}


	private void renderCharacterInfoText()
	{
		//set the position for the character text
		rect_TextSection.screenPosition = vec2_TextSectionPos;;
		
		//getting our textRect
		Rect textRect = rect_TextSection.GetRectAR ();

		// The max width and height keep the layout inside the text section. Spare height is shared
		// among the FlexibleSpace entries, and the six at the end outweigh those between labels,
		// so the text sits toward the top.
		GUILayout.BeginVertical (MenuManager.Instance.menuSkin.FindStyle("BannerWindow"), GUILayout.MaxWidth(textRect.width), GUILayout.MaxHeight(textRect.height));
		GUILayout.Label (p_introText, style_CharacterText);
		GUILayout.FlexibleSpace ();
		GUILayout.FlexibleSpace ();
		// HEAD shows the active text, BODY the tool text and FEET the passive text. This is not
		// the order the fields are declared in.
		GUILayout.Label ("HEAD: " + currentCharacterActiveText, style_CharacterText);
		GUILayout.FlexibleSpace ();
		GUILayout.Label ("BODY: " + currentCharacterToolText, style_CharacterText);
		GUILayout.FlexibleSpace ();
		GUILayout.Label ("FEET: " + currentCharacterPassiveText, style_CharacterText);
		GUILayout.FlexibleSpace ();
		GUILayout.FlexibleSpace ();
		GUILayout.FlexibleSpace ();
		GUILayout.FlexibleSpace ();
		GUILayout.FlexibleSpace ();
		GUILayout.FlexibleSpace ();
		GUILayout.EndVertical ();
	}

	/// <summary>
	/// This Window allows us to always show the windows in it at the bottom of our Window's List
	/// </summary>
	/// <param name="id">Identifier.</param>
	private void BackgroundWindow(int id)
	{
		GUI.depth--;
		GUI.BringWindowToBack (id);
	}

	/// <summary>
	/// Sets the current values.
	/// </summary>
	private void setCurrentValues()
	{
		int accountId = MenuManager.Instance.profiles.currentProfile.accountId;
		// Martia is the fallback when the name matches no character.
		int selectedItemIndex = (int)ZalvaZo.Character.Martia;

		if(currentCharacterSelected.Equals(ZalvaZo.Character.Martia.ToString()))
		{
			selectedItemIndex = (int)ZalvaZo.Character.Martia;
		}
		else if(currentCharacterSelected.Equals(ZalvaZo.Character.Meana.ToString()))
		{
			selectedItemIndex = (int)ZalvaZo.Character.Meana;
		}
		else if(currentCharacterSelected.Equals(ZalvaZo.Character.Bundi.ToString()))
		{
			selectedItemIndex = (int)ZalvaZo.Character.Bundi;
		}
		else if(currentCharacterSelected.Equals(ZalvaZo.Character.Djane.ToString()))
		{
			selectedItemIndex = (int)ZalvaZo.Character.Djane;
		}
		else if(currentCharacterSelected.Equals(ZalvaZo.Character.Deevah.ToString()))
		{
			selectedItemIndex = (int)ZalvaZo.Character.Deevah;
		}

		//set our current values
		setCurrentValue(accountId,selectedItemIndex, "CurrentHead");
		setCurrentValue(accountId,selectedItemIndex, "CurrentBody");
		setCurrentValue(accountId,selectedItemIndex, "CurrentFoot");
		setCurrentValue (accountId,selectedItemIndex, "OriginalCharacter");

		// send a message to the game object, that will redeem the item asynchronously
		if (accountId > 0) {
			// Send a message to this game object
			this.gameObject.SendMessage("RedeemOriginalCharacter", currentCharacterSelected, SendMessageOptions.RequireReceiver);	
		}//end if authenticated

	}//end setCurrentValues

	/// <summary>
	/// Sets our Current Values into our PlayerPrefs for our Final Values to be saved into our receipt once we hit complete
	/// </summary>
	/// <param name="selectedIndex">Selected index.</param>
	private void setCurrentValue(int accountId, int selectedIndex, string name)
	{
		// An index matching no case writes nothing for this key.
		switch(selectedIndex)
		{
			case (int)ZalvaZo.Character.Bundi:
				PlayerPrefs.SetString(name+accountId, ZalvaZo.Character.Bundi.ToString());
				break;
			case (int)ZalvaZo.Character.Deevah:
				PlayerPrefs.SetString(name+accountId, ZalvaZo.Character.Deevah.ToString());
				break;
			case (int)ZalvaZo.Character.Djane:
				PlayerPrefs.SetString(name+accountId, ZalvaZo.Character.Djane.ToString());
				break;
			case (int)ZalvaZo.Character.Martia:
				PlayerPrefs.SetString(name+accountId, ZalvaZo.Character.Martia.ToString());
				break;
			case (int)ZalvaZo.Character.Meana:
				PlayerPrefs.SetString(name+accountId, ZalvaZo.Character.Meana.ToString());
				break;
		}//end switch
	}//end setCurrentValue
}//end class
