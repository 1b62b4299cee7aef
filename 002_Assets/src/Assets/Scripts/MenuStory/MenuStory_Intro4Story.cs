/*
 * Plays the last intro scene and then sends the player on. A mirrored scientist alternates between
 * two frames, henchmen start walking at 4 seconds, and every character except the stored original
 * one is drawn under an overlay. After 7.5 seconds, or at once when start is pressed,
 * LoadMenuScene finds the first pack that has levels. It either opens that pack's first level with
 * a rebuilt back stack, or, when there is no level or on a replay, reloads the main menu scene at
 * game selection. OnDisable drops the frame references and unloads the story.
 */
using UnityEngine;
using System.Collections;

public class Intro4Story : IntroStory {
	
	public ARRect overlayARRect;
	public ARRect characterARRect;
	public ARRect scientistARRect;
	public ARRect henchmenARRect;
	
	Texture2D[] scientistTextures;
	Texture2D scientistTexture;
	
	public Vector2 henchmenStartPos;
	public Vector2 henchmenEndPos;
	Vector2 henchmenPos;
	bool moveHenchmen;
	public float henchmenRate = 0.05f;
	
	public Vector2 bundiPos;
	public Vector2 deevahPos;
	public Vector2 djanePos;
	public Vector2 martiaPos;
	public Vector2 meanaPos;
	public Texture2D overlayTexture;
	
	ZalvaZo.Character currentCharacter;
	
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
		scientistTextures = null;
		scientistTexture = null;
		
		if(TextureManager.Instance != null)
			TextureManager.Instance.UnloadStory("Intro4Story");
	}
	
	void Update()
	{
	}
	
	private void InitStory()
	{	
		TextureManager.Instance.LoadStory("Intro4Story");
		
		// Eight frames that alternate source indices 0 and 3, so evilScientist needs at least four
		// entries.
		scientistTextures = new Texture2D[8];
		scientistTextures[0] = TextureManager.Instance.evilScientist[0];
		scientistTextures[1] = TextureManager.Instance.evilScientist[3];
		scientistTextures[2] = TextureManager.Instance.evilScientist[0];
		scientistTextures[3] = TextureManager.Instance.evilScientist[3];
		scientistTextures[4] = TextureManager.Instance.evilScientist[0];
		scientistTextures[5] = TextureManager.Instance.evilScientist[3];
		scientistTextures[6] = TextureManager.Instance.evilScientist[0];
		scientistTextures[7] = TextureManager.Instance.evilScientist[3];
		
		currentCharacter = GetCurrentCharacter("OriginalCharacter");
		moveHenchmen = false;
		henchmenPos = henchmenStartPos;
		scientistTexture = scientistTextures[0];
        string message = "Evil Scientist: \"Get me that girl!\"";
        StartCoroutine(TimerCoroutine(0.0f, message, 0.0f));
       
		// Timeline from enable: the message hides at 7.45 s, just before the scene change at 7.5
		// s, and the henchmen start moving at 4 s.
		StartCoroutine(HideMessage(7.45f));
		// With delay 0 and timer 1, frames 1 to 7 show at about 0, 1, … 6 s after frame 0, and the
		// last frame stays.
		StartCoroutine(AnimateScientistCoroutine(0.0f, 1.0f));
		StartCoroutine(AnimateHenchmenCoroutine(4.0f));
		StartCoroutine(LoadMenuCoroutine(7.5f));
	}
	
	void OnGUI()
	{
		GUI.skin = MenuManager.Instance.menuSkin;
		GUI.depth = 0;
		
		//Menu background windows
		GUI.Window(1, bannerARRect.GetRectAR(), BannerWindow, string.Empty, bannerWindowStyle);	
		GUI.Window(2, containerARRect.GetRectAR(), ContainerWindow, string.Empty, containerWindowStyle);
		GUI.Window(3, containerARRect.GetRectAR(), CharacterWindow, string.Empty, containerWindowStyle);
		GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, containerWindowStyle);
	}
	
	void BannerWindow(int id)
	{
		// back button
		if(GUI.Button(backButtonARRect.GetRectAR(), "back", navButtonStyle))
			MenuManager.Instance.onBack();
		
		// skip button
		if(GUI.Button(skipButtonARRect.GetRectAR(), "start", navButtonStyle))
		{
			StopAllCoroutines();
			// HideMessage was just stopped with the other coroutines, so the line on screen is
			// cleared here.
			DisplayMessage(string.Empty);
			LoadMenuScene();
		}
	}
	
	void CharacterWindow(int id)
	{
		// The original character is left out. Each other character gets its sprite and then the
		// overlay at the same position on top.
		if(currentCharacter != ZalvaZo.Character.Bundi)
		{
			Rect pos = characterARRect.GetRectAR(bundiPos);
			GUI.DrawTexture(pos, TextureManager.Instance.bundiTexture1);
			
			pos = overlayARRect.GetRectAR(bundiPos);
			GUI.DrawTexture(pos, overlayTexture);
		}
		
		if(currentCharacter != ZalvaZo.Character.Deevah)
		{
			Rect pos = characterARRect.GetRectAR(deevahPos);
			GUI.DrawTexture(pos, TextureManager.Instance.deevahTexture1);
			
			pos = overlayARRect.GetRectAR(deevahPos);
			GUI.DrawTexture(pos, overlayTexture);
		}
		
		if(currentCharacter != ZalvaZo.Character.Djane)
		{
			Rect pos = characterARRect.GetRectAR(djanePos);
			GUI.DrawTexture(pos, TextureManager.Instance.djaneTexture1);
			
			pos = overlayARRect.GetRectAR(djanePos);
			GUI.DrawTexture(pos, overlayTexture);
		}
		
		if(currentCharacter != ZalvaZo.Character.Martia)
		{
			Rect pos = characterARRect.GetRectAR(martiaPos);
			GUI.DrawTexture(pos, TextureManager.Instance.martiaTexture1);
			
			pos = overlayARRect.GetRectAR(martiaPos);
			GUI.DrawTexture(pos, overlayTexture);
		}
		
		if(currentCharacter != ZalvaZo.Character.Meana)
		{
			Rect pos = characterARRect.GetRectAR(meanaPos);
			GUI.DrawTexture(pos, TextureManager.Instance.meanaTexture1);
			
			pos = overlayARRect.GetRectAR(meanaPos);
			GUI.DrawTexture(pos, overlayTexture);
		}
	} 
	
	void ContainerWindow(int id)
	{
		Rect pos = henchmenARRect.GetRectAR(henchmenPos);
		// The henchmen are drawn unmirrored and still until AnimateHenchmenCoroutine sets this
		// flag at 4 s.
		if(moveHenchmen)
		{
			// A negative width mirrors the texture horizontally, and shifting x first keeps the
			// same area. For example, x 100 and width 50 become x 150 and width -50, still
			// covering 100 to 150.
			pos.x += pos.width;
			pos.width = -pos.width;
			
			henchmenPos = Vector2.MoveTowards(henchmenPos, henchmenEndPos, henchmenRate*Time.deltaTime);
		}
		GUI.DrawTexture(pos, TextureManager.Instance.henchmenTexture);
		
		// The scientist is always drawn mirrored, using the same flip as the henchmen.
		pos = scientistARRect.GetRectAR();
		pos.x += pos.width;
		pos.width = -pos.width;
		GUI.DrawTexture(pos, scientistTexture);
	}

	void LoadMenuScene()
	{
		int accountId = MenuManager.Instance.profiles.currentProfile.accountId;
		// Falls back to the name Martia when no character is stored for this account.
		string moltenCharacter = PlayerPrefs.GetString("OriginalCharacter" + accountId, ZalvaZo.Character.Martia.ToString());
		SendMessage("ChoseCharacter", moltenCharacter, SendMessageOptions.DontRequireReceiver);

        long firstLevelId = 0;
		// The first pack with at least one level wins, and its first level is the one launched.
		// firstLevelId stays 0 when no pack has levels.
		foreach(Valtelor.DefaultGamePack p in MenuManager.Instance.profiles.currentProfile.packs)
		{
			if(p.Levels.Count > 0)
			{
				MenuManager.Instance.PackId = p.packId;
				MenuManager.Instance.LevelId = p.Levels[0].GameLevelId;
				MenuManager.Instance.levelToPreview = p.Levels[0];
				firstLevelId = p.Levels[0].GameLevelId;
				break;
			}
		}
		
		// ReplayIntro is reset right after reading, so a "true" set by ShowCharacterSelection
		// affects only this run.
		bool replayIntro = bool.Parse(PlayerPrefs.GetString("ReplayIntro", "false"));
		PlayerPrefs.SetString("ReplayIntro", "false");
		
		// A replay, or no level with an id above 0, skips straight play and returns to game
		// selection instead.
		if(firstLevelId > 0 && !replayIntro)
		{
			PlayerPrefs.SetInt("ValtelorLevelId", (int)firstLevelId);
			PlayerPrefs.SetString("ValtelorLevelName", MenuManager.Instance.levelToPreview.LevelName);
			if(MenuManager.Instance.levelToPreview.owner != null)
				PlayerPrefs.SetString("ValtelorLevelAuthor", MenuManager.Instance.levelToPreview.owner.display);
			PlayerPrefs.SetString("ValtelorLevelDescription", MenuManager.Instance.levelToPreview.LevelDescription);
			
			MenuManager.Instance.LevelId = (int)firstLevelId;
			MenuManager.Instance["editorMode"] = false;
			MenuManager.Instance["Editable"] = false;		
			MenuManager.Instance["DeleteSearchCache"] = true;
			
			// Clears earlier entries, then pushes game, pack and level selection in that order.
			MenuManager.Instance.clearBackStack();
			MenuManager.Instance.PushToBackStack(MenuManager.Instance.SelectGameMenu);
			MenuManager.Instance.PushToBackStack(MenuManager.Instance.SelectPackMenu);
			MenuManager.Instance.PushToBackStack("SelectLevelMenu");
			
			gameObject.SendMessage("LevelPlayed", MenuManager.Instance.LevelId, SendMessageOptions.DontRequireReceiver);
			DialogManager.Instance.ShowLoadLevel(MenuManager.Instance.levelToPreview.LevelName);
		}
		else
		{
			MenuManager.Instance.clearBackStack();
			MenuManager.Instance["MenuToActivate"] = MenuManager.Instance.SelectGameMenu;	
			Application.LoadLevel(MenuManager.Instance.AppSettings.MainMenuScene);
		}
	}
	
	protected IEnumerator LoadMenuCoroutine(float delay)
	{
		yield return new WaitForSeconds(delay);
		LoadMenuScene();
	}
	
	IEnumerator AnimateScientistCoroutine(float delay, float timer)
	{
		yield return new WaitForSeconds(delay);
		
		// Starts at 1 because InitStory already shows frame 0. Each later frame stays on screen
		// for timer seconds.
		for(int i = 1; i < scientistTextures.Length; i++)
		{
			scientistTexture = scientistTextures[i];
			yield return new WaitForSeconds(timer);
		}
	}
	
	IEnumerator AnimateHenchmenCoroutine(float delay)
	{
		yield return new WaitForSeconds(delay);
		moveHenchmen = true;
	}
}
