/*
 * Plays a timed intro scene. Each enable loads the story textures, resets the character and cloud
 * positions, and starts coroutines that show five lines of dialogue, reveal clouds, swap the
 * character frames and change menu after 21 seconds. OnGUI draws the banner, container, cloud and
 * background windows, and the window functions move each sprite one step toward its end position
 * as they draw it. ShowCharacterSelection picks the next menu once per activation and may write
 * the character to PlayerPrefs. Disabling drops the texture references and unloads the story, so
 * the next enable starts again from the beginning.
 */
using UnityEngine;
using System.Collections;

public class Intro2Story : IntroStory {
	
	public ARRect characterARRect;

	//CHARACTERS
	public Vector2 bundiStartPos;
	public Vector2 bundiEndPos;
	Vector2 bundiPos;
	public float characterRate = 0.05f;
	Texture2D bundiTexture;

	public Vector2 deevahStartPos;
	public Vector2 deevahEndPos;
	Vector2 deevahPos;
	Texture2D deevahTexture;

	public Vector2 djaneStartPos;
	public Vector2 djaneEndPos;
	Vector2 djanePos;
	Texture2D djaneTexture;

	public Vector2 martiaStartPos;
	public Vector2 martiaEndPos;
	Vector2 martiaPos;
	Texture2D martiaTexture;

	public Vector2 meanaStartPos;
	public Vector2 meanaEndPos;
	Vector2 meanaPos;
	Texture2D meanaTexture;

	//CLOUD
	public ARRect cloudARRect;
	/// <summary>
	/// Working copies of cloudStartPos that CloudWindow advances. cloudEndPos is read with the same
	/// index, so it needs at least as many entries.
	/// </summary>
	Vector2[] cloudPos;
	public Vector2[] cloudStartPos;
	public float cloudRate = 0.05f;
	public Vector2[] cloudEndPos;
	bool showClouds;
	/// <summary>
	/// The menu opened when the timeline ends or skip is pressed. InitStory sets it on each enable.
	/// </summary>
	string nextStory;

	private void Start()
	{	
		containerWindowStyle = MenuManager.Instance.menuSkin.FindStyle("ContainerWindow");
		navButtonStyle = MenuManager.Instance.menuSkin.FindStyle("NavButton");
		bannerWindowStyle = MenuManager.Instance.menuSkin.FindStyle("BannerWindow");
	}
	
	void OnEnable()
	{	
		InitStory();
	}
	
	void OnDisable()
	{
		// References are cleared before UnloadStory so none of the released textures stay held
		// here. InitStory fetches them again on the next enable.
		bundiTexture = null;
		deevahTexture = null;
		djaneTexture = null;
		martiaTexture = null;
		meanaTexture = null;

		if(TextureManager.Instance != null)
			TextureManager.Instance.UnloadStory("Intro2Story");
	}
	
	void Update()
	{	
	}
	
	private void InitStory()
	{	
		TextureManager.Instance.LoadStory("Intro2Story");
		
		bundiPos = bundiStartPos;
		bundiTexture = TextureManager.Instance.bundiTextures[0];
		
		deevahPos = deevahStartPos;
		deevahTexture = TextureManager.Instance.deevahTextures[0];
		
		djanePos = djaneStartPos;
		djaneTexture = TextureManager.Instance.djaneTextures[0];
		
		martiaPos = martiaStartPos;
		martiaTexture = TextureManager.Instance.martiaTextures[0];
		
		meanaPos = meanaStartPos;
		meanaTexture = TextureManager.Instance.meanaTextures[0];
		
		// Character selection is the default. When ShowCharacterSelection finds a character, it
		// has already stored it, so the intro moves on to Intro3Story instead.
		nextStory = "PCCharacterSelectionMenu";
		if(!ShowCharacterSelection())
			nextStory = "Intro3Story";
		
		// This is an element-wise copy of structs, so moving cloudPos leaves cloudStartPos
		// unchanged for the next enable.
		cloudPos = new Vector2[cloudStartPos.Length];
		for (int i = 0; i < cloudPos.Length; i++)
			cloudPos[i] = cloudStartPos[i];
		showClouds = false;
		
		// All coroutines start now and count from this moment. Lines show at 0, 3 and 6 s, the
		// message hides at 8 s, and more lines show at 10 and 16 s. Clouds appear at 8 s, the
		// second frames at 8.1 s, and the next menu at 21 s.
		string message = "Deevah: \"ZalvaZo Gather!\"";
		StartCoroutine(TimerCoroutine(0.0f, message, 0.0f));
		
		message = "Bundi: \"The maniacal Evil Scientist has swiped the Book of Dreams!\"";
		StartCoroutine(TimerCoroutine(3.0f, message, 0.0f));
		
		message = "Meana: \"We gotta get it back.\"";
		StartCoroutine(TimerCoroutine(6.0f, message, 0.0f));
		
		StartCoroutine(HideMessage(8.0f));
		
		message = "Djane: \"Together we're strong enough to recapture the book and wreck the Evil Scientist.\"";
		StartCoroutine(TimerCoroutine(10.0f, message, 0.0f));
		
		message = "Martia: \"Because, he can't open the book without all five of our superpowers.\"";
		StartCoroutine(TimerCoroutine(16.0f, message, 0.0f));
		
		StartCoroutine(FlashCoroutine(8.0f));
		StartCoroutine(AnimateCharactersCoroutine(8.1f));
		StartCoroutine(NextCoroutine(21.0f, nextStory));
	}

	void OnGUI()
	{
		GUI.skin = MenuManager.Instance.menuSkin;
		GUI.depth = 0;
		
		//Menu background windows
		GUI.Window(1, bannerARRect.GetRectAR(), BannerWindow, string.Empty, bannerWindowStyle);	
		GUI.Window(2, containerARRect.GetRectAR(), ContainerWindow, string.Empty, containerWindowStyle);
		// BringWindowToFront makes the last call frontmost, so the banner (1) ends in front, the
		// clouds (3) sit over the container (2).
		if(showClouds)
		{
			GUI.Window(3, windowRect.GetRectAR(), CloudWindow, string.Empty, containerWindowStyle);
			GUI.BringWindowToFront(2);
			GUI.BringWindowToFront(3);
			GUI.BringWindowToFront(1);
		}
		
		GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, containerWindowStyle);
	}
	
	void BannerWindow(int id)
	{
		// back button
		if(GUI.Button(backButtonARRect.GetRectAR(), "back", navButtonStyle))
			MenuManager.Instance.onBack();
		
		// skip button
		if(GUI.Button(skipButtonARRect.GetRectAR(), "skip", navButtonStyle)) 
		{
			// Stopping the coroutines keeps queued lines and the 21 s menu switch from firing
			// after the menu has already changed.
			StopAllCoroutines();
			SendMessage("SkippedIntroSequence", name, SendMessageOptions.DontRequireReceiver);
			MenuManager.Instance.ActivateMenu(nextStory);
		}
	}
	
	void CloudWindow(int id)
	{
		GUI.depth--;
		for(int i = 0; i < cloudPos.Length; i++)
		{
			// MoveTowards never overshoots, so each cloud stops exactly on its end position. The
			// step is cloudRate per second of deltaTime on each call; for example, rate 0.05 and
			// deltaTime 0.02 give 0.001.
			cloudPos[i] = Vector2.MoveTowards(cloudPos[i], cloudEndPos[i], cloudRate*Time.deltaTime);
			Rect pos = cloudARRect.GetRectAR(cloudPos[i]);
			GUI.DrawTexture(pos, TextureManager.Instance.cloudTexture);
		}
	}
	
	void ContainerWindow(int id)
	{
		GUI.depth--;
		// Each character has its own multiple of characterRate (Bundi 1.5, Djane 2.2, Meana and
		// Martia 2.0, Deevah 1.0), so they arrive at different times. Deevah is drawn last, over
		// the others.
		bundiPos = Vector2.MoveTowards(bundiPos, bundiEndPos, characterRate*1.5f*Time.deltaTime);
		Rect pos = characterARRect.GetRectAR(bundiPos);
		GUI.DrawTexture(pos, bundiTexture);
		
		GUI.depth--;
		djanePos = Vector2.MoveTowards(djanePos, djaneEndPos, characterRate*2.2f*Time.deltaTime);
		pos = characterARRect.GetRectAR(djanePos);
		GUI.DrawTexture(pos, djaneTexture);
		
		GUI.depth--;
		meanaPos = Vector2.MoveTowards(meanaPos, meanaEndPos, characterRate*2.0f*Time.deltaTime);
		pos = characterARRect.GetRectAR(meanaPos);
		GUI.DrawTexture(pos, meanaTexture);
		
		GUI.depth--;
		martiaPos = Vector2.MoveTowards(martiaPos, martiaEndPos, characterRate*2.0f*Time.deltaTime);
		pos = characterARRect.GetRectAR(martiaPos);
		GUI.DrawTexture(pos, martiaTexture);
		
		GUI.depth--;
		deevahPos = Vector2.MoveTowards(deevahPos, deevahEndPos, characterRate*Time.deltaTime);
		pos = characterARRect.GetRectAR(deevahPos);
		GUI.DrawTexture(pos, deevahTexture);
	} 
	
	IEnumerator AnimateCharactersCoroutine(float delay)
	{
		yield return new WaitForSeconds(delay);
		// Index 1 replaces the index-0 frame set in InitStory, so each texture array needs at
		// least two entries.
		bundiTexture = TextureManager.Instance.bundiTextures[1];
		deevahTexture = TextureManager.Instance.deevahTextures[1];
		djaneTexture = TextureManager.Instance.djaneTextures[1];
		martiaTexture = TextureManager.Instance.martiaTextures[1];
		meanaTexture = TextureManager.Instance.meanaTextures[1];
	}
	
	IEnumerator FlashCoroutine(float delay)
	{
		yield return new WaitForSeconds(delay);
		showClouds = true;
	}
	
	private bool ShowCharacterSelection()
	{
		int accountId = MenuManager.Instance.profiles.currentProfile.accountId;
		
		// The key is per account. An empty result means no character has been stored.
		string character = PlayerPrefs.GetString("OriginalCharacter" + accountId, string.Empty);
		if(!string.IsNullOrEmpty(character))
		{
			// A known character sets ReplayIntro, which LoadMenuScene reads and resets. Head, body
			// and foot are all set to that character.
			PlayerPrefs.SetString("ReplayIntro", "true");
			PlayerPrefs.SetString("CurrentHead" + accountId, character);
			PlayerPrefs.SetString("CurrentBody" + accountId, character);
			PlayerPrefs.SetString("CurrentFoot" + accountId, character);
			PlayerPrefs.SetString("OriginalCharacter" + accountId, character);
			return false;
		}
		
		// Otherwise the first item with a positive Quantity becomes the character, and an item
		// that throws ArgumentException is skipped. An empty inventory, or no owned item, returns
		// true and leads to character selection.
		var inventory = MenuManager.Instance.profiles.currentProfile.appInfo.purchaseItems;
		foreach(PurchaseItemData t in inventory)
		{
			try
			{
				if(t.Quantity > 0)
				{
					PlayerPrefs.SetString("ReplayIntro", "true");
					PlayerPrefs.SetString("CurrentHead" + accountId, t.Name);
					PlayerPrefs.SetString("CurrentBody" + accountId, t.Name);
					PlayerPrefs.SetString("CurrentFoot" + accountId, t.Name);
					PlayerPrefs.SetString("OriginalCharacter" + accountId, t.Name);
					return false;
				}
			}
			catch(System.ArgumentException) {}
		}
		
		return true;
	}
}
