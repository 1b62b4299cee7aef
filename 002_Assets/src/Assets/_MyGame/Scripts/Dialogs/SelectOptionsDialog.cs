/*
 * Lets the player pick a head, body and feet from five characters, each cycled with arrow buttons,
 * and draws a lock over characters not owned. Picker index 0 to 4 maps to Bundi, Deevah, Djane,
 * Martia and Meana in that order throughout: loading, saving, messaging, ownership and tutorials.
 * Init loads the stored picks and the owned set. OK writes the picks per account to PlayerPrefs,
 * notifies listeners and the toolbar, reloads textures, and then runs a head, body and foot
 * tutorial chain, one coroutine after another.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SelectOptionsDialog : MonoBehaviour, IDialogRenderer
{
	public ARRect overlayRect;
	public ARRect dialogRect;
	public ARRect titleRect;
	public ARRect containerRect;
	public ARRect toolPickerRect;
	public ARRect upArrowRect;
	public ARRect downArrowRect;
	public ARRect lockRect;
	public ARRect toolRect;
	public ARRect buttonRect;
	public ARRect headDescriptionRect;
	public ARRect bodyDescriptionRect;
	public ARRect feetDescriptionRect;
	
	public Texture2D leftArrowTexture;
	public Texture2D rightArrowTexture;
	public Texture2D okTexture;
	public Texture2D cancelTexture;
	public Texture2D lockTexture;
	public Texture2D selectionTexture;
	public Texture2D[] headTextures;
	public Texture2D[] bodyTextures;
	public Texture2D[] feetTextures;
	
	public string[] headDescriptions;
	public string[] bodyDescriptions;
	public string[] feetDescriptions;
	
	/// <summary>
	/// When set, every character counts as owned, whatever has been purchased.
	/// </summary>
	public bool unlockAllCharacters = false;
	
	/// <summary>
	/// Indexed by picker index, with five entries; false draws the lock and stops that pick from
	/// being stored.
	/// </summary>
	private bool[] availableCharacters;
	
	/// <summary>
	/// Current picker indexes, 0 to 4, loaded from PlayerPrefs in Init and again after saving.
	/// </summary>
	private int selectedHead = 0;
	private int selectedBody = 0;
	private int selectedFeet = 0;
	
	private GUIStyle dialogStyle;
	private GUIStyle titleStyle;
	private GUIStyle descStyle;
	private GUIStyle imageStyle;
	private GUIStyle overlayStyle;
	private GUIStyle toolbarStyle;
	private GUIStyle buttonRoundStyle;
	
	public Vector2 okPos = new Vector2 (0.5f, 0.5f);
	public Vector2 cancelPos = new Vector2 (0.5f, 0.5f);
	
	/// <summary>
	/// Offsets for the three pickers and their images, in head, body and feet order; DrawWindow
	/// reads indexes 0 to 2.
	/// </summary>
	public Vector2[] toolPickers = new Vector2[3];
	public Vector2[] toolImages = new Vector2[3];
	
	private bool dialogActive = false;
	private int depth = 0;
	
	#region IDialogRenderer implementation
	public int getDialogId ()
	{
		return (int) Dialogs.SELECT_OPTIONS_DIALOG;
	}
	public bool isActive ()
	{
		return dialogActive;
	}
	public void setActive (bool active)
	{
		dialogActive = active;
		if (active) {
			Init ();
		}
	}
	public int getDepth ()
	{
		return depth;
	}
	public void setDepth (int depth)
	{
		this.depth = depth;
	}
	#endregion
	
	private InitToolbar initToolbar;
	
	// Use this for initialization
	private void Init ()
	{
		dialogRect.parent = overlayRect;
		titleRect.parent = dialogRect;
		containerRect.parent = dialogRect;
		toolPickerRect.parent = dialogRect;
		// The arrows, tool image and lock are drawn inside the picker group, so they take
		// toolPickerRect as parent rather than the dialog.
		upArrowRect.parent = toolPickerRect;
		downArrowRect.parent = toolPickerRect;
		toolRect.parent = toolPickerRect;
		lockRect.parent = toolPickerRect;
		
		dialogStyle = DialogManager.Instance.dialogSkin.FindStyle ("Dialog");
		titleStyle = DialogManager.Instance.dialogSkin.FindStyle ("Title");
		descStyle = DialogManager.Instance.dialogSkin.FindStyle ("SecondaryTextSmall");
		imageStyle = DialogManager.Instance.dialogSkin.FindStyle ("Image");
		overlayStyle = DialogManager.Instance.dialogSkin.FindStyle ("Overlay");
		toolbarStyle = DialogManager.Instance.dialogSkin.FindStyle ("Toolbar");
		buttonRoundStyle = DialogManager.Instance.dialogSkin.FindStyle ("RoundButton");

		// Null when no InitToolbar is in the scene; setCurrentValues checks for this before using
		// it.
		initToolbar = (InitToolbar)FindObjectOfType (typeof(InitToolbar));
		getCurrentValues ();

		InitAvailableCharacters ();
	}

    public void Draw ()
	{
		GUI.depth = getDepth ();
		GUI.Window (getDialogId (), overlayRect.GetRectAR (), DrawWindow, string.Empty, overlayStyle);	
	}

	void DrawWindow (int id)
	{
		Rect buttonRect;

		GUI.BeginGroup (dialogRect.GetRectAR ());

		buttonRect = titleRect.GetRectAR ();
		GUI.Label (buttonRect, "character options", titleStyle);

		buttonRect = containerRect.GetRectAR ();
		GUI.Box (buttonRect, string.Empty, dialogStyle);

		// Each picker opens its own group at one of the toolPickers offsets, so the same arrow,
		// tool and lock rects serve all three. Selected indexes are passed by ref so that clicks
		// update the fields.
		buttonRect = toolPickerRect.GetRectAR (toolPickers [0]);
		GUI.BeginGroup (buttonRect);
		renderPicker (ref selectedHead, headTextures, toolImages [0]);
		GUI.EndGroup ();

		buttonRect = headDescriptionRect.GetRectAR ();
		// The description arrays use the same picker index, so each needs as many entries as its
		// texture array.
		GUI.Label (buttonRect, headDescriptions [selectedHead], descStyle);

		buttonRect = toolPickerRect.GetRectAR (toolPickers [1]);
		GUI.BeginGroup (buttonRect);
		renderPicker (ref selectedBody, bodyTextures, toolImages [1]);
		GUI.EndGroup ();

		buttonRect = bodyDescriptionRect.GetRectAR ();
		GUI.Label (buttonRect, bodyDescriptions [selectedBody], descStyle);

		buttonRect = toolPickerRect.GetRectAR (toolPickers [2]);
		GUI.BeginGroup (buttonRect);
		renderPicker (ref selectedFeet, feetTextures, toolImages [2]);
		GUI.EndGroup ();

		buttonRect = feetDescriptionRect.GetRectAR ();
		GUI.Label (buttonRect, feetDescriptions [selectedFeet], descStyle);

		// OK and cancel are drawn after the dialog group closes, so their rects are in window
		// coordinates, not dialog ones.
		GUI.EndGroup ();

		buttonRect = this.buttonRect.GetRectAR (okPos);
		
		if (GUI.Button (buttonRect, okTexture, buttonRoundStyle)) {
			// Saving comes before the tutorials because setCurrentValues reloads the picks, and
			// the tutorials read those reloaded values.
			setCurrentValues ();
			ShowPieceTutorials ();
			setActive (false);
		}

		buttonRect = this.buttonRect.GetRectAR (cancelPos);
		
		if (GUI.Button (buttonRect, cancelTexture, buttonRoundStyle)) {
			setActive (false);
		}
	}

	private void renderPicker (ref int index, Texture2D[] textures, Vector2 pos)
	{
		// The up arrow, drawn with the left-arrow texture, steps forward and wraps: with five
		// textures, index 4 becomes 0.
		Rect buttonRect = upArrowRect.GetRectAR ();
		
		if (GUI.Button (buttonRect, leftArrowTexture, imageStyle)) {
			index++;
			
			if (index >= textures.Length) {
				index = 0;
			}
		}

		buttonRect = toolRect.GetRectAR (pos);
		GUI.Label (buttonRect, textures [index], toolbarStyle);

		// The same index reads availableCharacters, which has five slots, so each texture array
		// must hold at most five entries.
		if (!availableCharacters [index]) {
			buttonRect = lockRect.GetRectAR (pos);
			GUI.Label (buttonRect, lockTexture, imageStyle);
		}

		buttonRect = downArrowRect.GetRectAR ();

		// The down arrow steps back and wraps: index 0 becomes textures.Length - 1.
		if (GUI.Button (buttonRect, rightArrowTexture, imageStyle)) {
			index--;
			
			if (index < 0) {
				index = textures.Length - 1;
			}
		}
		
	}

	private void getCurrentValues ()
	{
		int accountId = MenuManager.Instance.profiles.currentProfile.accountId;
		// Keys are the part name with the account id appended, e.g. "CurrentHead" and account 42
		// give "CurrentHead42".
		selectedHead = getCurrentValue (accountId, "CurrentHead");
		selectedBody = getCurrentValue (accountId, "CurrentBody");
		selectedFeet = getCurrentValue (accountId, "CurrentFoot");
	}

	private int getCurrentValue (int accountId, string name)
	{
		int value = 0;

		ZalvaZo.Character character = ZalvaZo.Character.Bundi;
		// With no stored value the default is Martia, so a new account starts at index 3.
		string text = PlayerPrefs.GetString (name + accountId, ZalvaZo.Character.Martia.ToString ());

		// Enum.Parse throws ArgumentException for a name outside the enum; the exception is caught
		// and logged, leaving the Bundi default, which maps to 0.
		try {
			character = (ZalvaZo.Character)Enum.Parse (typeof(ZalvaZo.Character), text);
		} catch (ArgumentException) {
			Debug.Log (text + " is not a member of the Body enumeration.");
		}

		// Maps the character to its picker index; any enum value outside these five falls through
		// and returns 0.
		switch (character) {
		case ZalvaZo.Character.Bundi:
			value = 0;
			break;
		case ZalvaZo.Character.Deevah:
			value = 1;
			break;
		case ZalvaZo.Character.Djane:
			value = 2;
			break;
		case ZalvaZo.Character.Martia:
			value = 3;
			break;
		case ZalvaZo.Character.Meana:
			value = 4;
			break;
		
		}
		return value;
	}
	
	private void setCurrentValues ()
	{
		int accountId = MenuManager.Instance.profiles.currentProfile.accountId;
		setCurrentValue (accountId, selectedHead, "CurrentHead");
		setCurrentValue (accountId, selectedBody, "CurrentBody");
		setCurrentValue (accountId, selectedFeet, "CurrentFoot");

		// These messages carry the selected character's name even when that pick is locked and was
		// not stored. DontRequireReceiver lets them go out with no listener on this GameObject.
		SendMessage ("ChoseHead", GetCharacterFromIndex(selectedHead), SendMessageOptions.DontRequireReceiver);
		SendMessage ("ChoseBody", GetCharacterFromIndex(selectedBody), SendMessageOptions.DontRequireReceiver);
		SendMessage ("ChoseFeet", GetCharacterFromIndex(selectedFeet), SendMessageOptions.DontRequireReceiver);

		// Reloading makes a locked pick snap back to the stored one: choosing locked index 2 over
		// a stored Bundi leaves selectedHead at 0.
		getCurrentValues ();

		if (initToolbar != null) {
			// Asks the toolbar to refresh its tool prefabs for the new picks; this is skipped when
			// Init found no InitToolbar.
			initToolbar.SendMessage ("setActiveToolsPrefabs", SendMessageOptions.DontRequireReceiver);
		}
		
		TextureManager.Instance.LoadActiveParts ();
	}
	
	private void setCurrentValue (int accountId, int selectedIndex, string name)
	{
		// Locked picks are not written, so the previously stored value stays.
		if (availableCharacters [selectedIndex]) {
			switch (selectedIndex) {
			case 0:
				PlayerPrefs.SetString (name + accountId, ZalvaZo.Character.Bundi.ToString ());
				break;
			case 1:
				PlayerPrefs.SetString (name + accountId, ZalvaZo.Character.Deevah.ToString ());
				break;
			case 2:
				PlayerPrefs.SetString (name + accountId, ZalvaZo.Character.Djane.ToString ());
				break;
			case 3:
				PlayerPrefs.SetString (name + accountId, ZalvaZo.Character.Martia.ToString ());
				break;
			case 4:
				PlayerPrefs.SetString (name + accountId, ZalvaZo.Character.Meana.ToString ());
				break;
			
			}
		}
	}

	/// <summary>
	/// Indexes outside 0 to 4 fall back to Bundi.
	/// </summary>
	private string GetCharacterFromIndex (int index)
	{
		switch (index) {
		case 0:
			return ZalvaZo.Character.Bundi.ToString ();
		case 1:
			return ZalvaZo.Character.Deevah.ToString ();
		case 2:
			return ZalvaZo.Character.Djane.ToString ();
		case 3:
			return ZalvaZo.Character.Martia.ToString ();
		case 4:
			return ZalvaZo.Character.Meana.ToString ();
		default:
			return ZalvaZo.Character.Bundi.ToString ();
		}
	}

	private void InitAvailableCharacters ()
	{
		availableCharacters = new bool[5];
		
		// Ownership comes from the profile's purchase items: those with a quantity above zero
		// whose name matches a character, ignoring case.
		List<PurchaseItemData> purchaseItems = MenuManager.Instance.profiles.currentProfile.appInfo.purchaseItems;
		
		foreach (PurchaseItemData item in purchaseItems) {
			if (item.Quantity <= 0)
				continue;

			// Purchase names that are not characters make Enum.Parse throw, and those items are
			// skipped.
			try {
				ZalvaZo.Character character = (ZalvaZo.Character)Enum.Parse (typeof(ZalvaZo.Character), item.Name, true);

				switch (character) {
				case ZalvaZo.Character.Bundi:
					availableCharacters [0] = true;
					break;
				case ZalvaZo.Character.Deevah:
					availableCharacters [1] = true;
					break;
				case ZalvaZo.Character.Djane:
					availableCharacters [2] = true;
					break;
				case ZalvaZo.Character.Martia:
					availableCharacters [3] = true;
					break;
				case ZalvaZo.Character.Meana:
					availableCharacters [4] = true;
					break;
				}

			} catch (ArgumentException) {
			
			} 
		}
		
		if (unlockAllCharacters) {
			for (int i = 0; i < 5; i++) {
				availableCharacters [i] = true;
			}
		}
	}
	
	private void ShowPieceTutorials ()
	{
		ShowHeadTutorial ();
	}

	private void ShowHeadTutorial ()
	{
		StartCoroutine (HeadTutorialCoroutine ());
	}

	IEnumerator HeadTutorialCoroutine ()
	{
		// Yielding to the end of the frame defers ShowTutorial out of the GUI pass in which OK or
		// the previous tutorial was handled.
		yield return new WaitForEndOfFrame ();
		string tutorial = string.Empty;
		
		// An index outside 0 to 4 leaves the tutorial name empty.
		switch (selectedHead) {
		case 0:
			tutorial = "Bundi Head Tutorial";
			break;
		case 1:
			tutorial = "Deevah Head Tutorial";
			break;
		case 2:
			tutorial = "Djane Head Tutorial";
			break;
		case 3:
			tutorial = "Martia Head Tutorial";
			break;
		case 4:
			tutorial = "Meana Head Tutorial";
			break;
		}

		// Both callbacks passed to ShowTutorial start the body step, so the chain continues
		// whichever one fires.
		DialogManager.Instance.ShowTutorial (tutorial, ShowBodyTutorial, ShowBodyTutorial);
	}

	private void ShowBodyTutorial ()
	{
		StartCoroutine (BodyTutorialCoroutine ());
	}

	IEnumerator BodyTutorialCoroutine ()
	{
		yield return new WaitForEndOfFrame ();
		string tutorial = string.Empty;
		
		switch (selectedBody) {
		case 0:
			tutorial = "Bundi Body Tutorial";
			break;
		case 1:
			tutorial = "Deevah Body Tutorial";
			break;
		case 2:
			tutorial = "Djane Body Tutorial";
			break;
		case 3:
			tutorial = "Martia Body Tutorial";
			break;
		case 4:
			tutorial = "Meana Body Tutorial";
			break;
		}

		DialogManager.Instance.ShowTutorial (tutorial, ShowFootTutorial, ShowFootTutorial);
	}

	private void ShowFootTutorial ()
	{
		StartCoroutine (FootTutorialCoroutine ());
	}
	
	IEnumerator FootTutorialCoroutine ()
	{
		yield return new WaitForEndOfFrame ();
		
		string tutorial = string.Empty;
		
		switch (selectedFeet) {
		case 0:
			tutorial = "Bundi Foot Tutorial";
			break;
		case 1:
			tutorial = "Deevah Foot Tutorial";
			break;
		case 2:
			tutorial = "Djane Foot Tutorial";
			break;
		case 3:
			tutorial = "Martia Foot Tutorial";
			break;
		case 4:
			tutorial = "Meana Foot Tutorial";
			break;
		}

		// The foot step passes null as its follow-up, which ends the chain.
		DialogManager.Instance.ShowTutorial (tutorial, null);
	}

	public void showDialog(System.Collections.Generic.Dictionary<string, object> data)
	{}
}
