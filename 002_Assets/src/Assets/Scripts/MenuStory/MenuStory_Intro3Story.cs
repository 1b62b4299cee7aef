/*
 * Plays a two-phase scene driven from the container window. First the helicopter flies to a middle
 * point while the five characters stand still. Once it arrives, each character walks to its end
 * position, the stored original character also heads toward escapePos, and two lines are queued
 * for that character. InitStory resets the shared isLeaving and showMessage flags on each enable
 * and schedules two scientist lines and the switch to Intro4Story at 13 seconds.
 */
using UnityEngine;

public class Intro3Story : IntroStory {
	
	public ARRect characterARRect;
	public ARRect heliARRect;
	
	public Vector2 bundiStartPos;
	public Vector2 bundiEndPos;
	Vector2 bundiPos;
	
	public Vector2 deevahStartPos;
	public Vector2 deevahEndPos;
	Vector2 deevahPos;
	
	public Vector2 djaneStartPos;
	public Vector2 djaneEndPos;
	Vector2 djanePos;
	
	public Vector2 martiaStartPos;
	public Vector2 martiaEndPos;
	Vector2 martiaPos;
	
	public Vector2 meanaStartPos;
	public Vector2 meanaEndPos;
	Vector2 meanaPos;
	
	public Vector2 heliStartPos;
	public Vector2 heliMiddlePos;
	public Vector2 heliEndPos;
	Vector2 heliPos;
	
	public Vector2 escapePos;
	
	/// <summary>
	/// False while the helicopter approaches heliMiddlePos. ContainerWindow sets it once the
	/// helicopter arrives, and only InitStory clears it.
	/// </summary>
	bool isLeaving;
	public float characterRate = 0.05f;
	/// <summary>
	/// Makes the leaving lines queue once per activation instead of on every GUI call.
	/// </summary>
	bool showMessage = true;
	public float heliRate = 0.05f;
	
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
		if(TextureManager.Instance != null)
			TextureManager.Instance.UnloadStory("Intro3Story");
	}
	
	void Update()
	{
	}
	
	private void InitStory()
	{	
		TextureManager.Instance.LoadStory("Intro3Story");
		isLeaving = false;
		showMessage = true;
		
		bundiPos = bundiStartPos;
		deevahPos = deevahStartPos;
		djanePos = djaneStartPos;
		martiaPos = martiaStartPos;
		meanaPos = meanaStartPos;
		heliPos = heliStartPos;
		
		string message = "Evil Scientist: \"You see, girls, any fool can use a stolen child's dream to rule the school.\"";
		StartCoroutine(TimerCoroutine(0.0f, message, 0.0f));
		
		message = "Evil Scientist: \"But only an evil master can use it to conquer the universe! Muuaahh!\"";
		StartCoroutine(TimerCoroutine(5.0f, message, 0.0f));
		
		StartCoroutine(NextCoroutine(13f, "Intro4Story"));
	}
	
	void OnGUI()
	{
		GUI.skin = MenuManager.Instance.menuSkin;
		GUI.depth = 0;
		
		//Menu background windows
		GUI.Window(1, bannerARRect.GetRectAR(), BannerWindow, string.Empty, bannerWindowStyle);	
		GUI.Window(2, containerARRect.GetRectAR(), ContainerWindow, string.Empty, containerWindowStyle);
		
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
			// Halts the pending lines and the 13 s switch so they cannot fire after the jump to
			// Intro4Story.
			StopAllCoroutines();
			SendMessage("SkippedIntroSequence", name, SendMessageOptions.DontRequireReceiver);
			MenuManager.Instance.ActivateMenu("Intro4Story");
		}
	}
	
	void ContainerWindow(int id)
	{
		if(isLeaving)
		{
			ZalvaZo.Character character;
			// Looked up on every leaving-phase call. The result picks the one character that also
			// moves toward escapePos.
			character = GetCurrentCharacter("OriginalCharacter");
			float charRate = characterRate*Time.deltaTime;
			
			GUI.depth--;
			bundiPos = Vector2.MoveTowards(bundiPos, bundiEndPos, charRate);
			if(character == ZalvaZo.Character.Bundi)
				bundiPos = Vector2.MoveTowards(bundiPos, escapePos, charRate);
			Rect pos = characterARRect.GetRectAR(bundiPos);
			GUI.DrawTexture(pos, TextureManager.Instance.bundiTexture);
			
			GUI.depth--;
			meanaPos = Vector2.MoveTowards(meanaPos, meanaEndPos, charRate);
			if(character == ZalvaZo.Character.Meana)
				meanaPos = Vector2.MoveTowards(meanaPos, escapePos, charRate);
			pos = characterARRect.GetRectAR(meanaPos);
			GUI.DrawTexture(pos, TextureManager.Instance.meanaTexture);
			
			GUI.depth--;
			martiaPos = Vector2.MoveTowards(martiaPos, martiaEndPos, charRate);
			if(character == ZalvaZo.Character.Martia)
				martiaPos = Vector2.MoveTowards(martiaPos, escapePos, charRate);
			pos = characterARRect.GetRectAR(martiaPos);
			GUI.DrawTexture(pos, TextureManager.Instance.martiaTexture);
			
			GUI.depth--;
			deevahPos = Vector2.MoveTowards(deevahPos, deevahEndPos, charRate);
			if(character == ZalvaZo.Character.Deevah)
				deevahPos = Vector2.MoveTowards(deevahPos, escapePos, charRate);
			pos = characterARRect.GetRectAR(deevahPos);
			GUI.DrawTexture(pos, TextureManager.Instance.deevahTexture);
			
			GUI.depth--;
			djanePos = Vector2.MoveTowards(djanePos, djaneEndPos, charRate);
			if(character == ZalvaZo.Character.Djane)
				djanePos = Vector2.MoveTowards(djanePos, escapePos, charRate);
			pos = characterARRect.GetRectAR(djanePos);
			GUI.DrawTexture(pos, TextureManager.Instance.djaneTexture);
			
			GUI.depth--;
			// The helicopter keeps flying on to heliEndPos, now at charRate instead of heliRate.
			heliPos = Vector2.MoveTowards(heliPos, heliEndPos, charRate);
			pos = heliARRect.GetRectAR(heliPos);
			GUI.DrawTexture(pos, TextureManager.Instance.heliTexture);
			
			if(showMessage)
			{
				showMessage = false;
				// The enum value prints as its member name, giving e.g. Meana: "Don't fret...".
				// The 4 s and 6 s delays count from the first leaving call, not from enable.
				string message = character + ": \"Don't fret...\"";
				StartCoroutine(TimerCoroutine(4.0f, message, 0.0f));
				message = character + ": \"...I'll save you!\"";
				StartCoroutine(TimerCoroutine(6.0f, message, 0.0f));
			}
		}
		else
		{
			GUI.depth--;
			Rect pos = characterARRect.GetRectAR(bundiPos);
			GUI.DrawTexture(pos, TextureManager.Instance.bundiTexture);
			
			GUI.depth--;
			pos = characterARRect.GetRectAR(meanaPos);
			GUI.DrawTexture(pos, TextureManager.Instance.meanaTexture);
			
			GUI.depth--;
			pos = characterARRect.GetRectAR(martiaPos);
			GUI.DrawTexture(pos, TextureManager.Instance.martiaTexture);
			
			GUI.depth--;
			pos = characterARRect.GetRectAR(deevahPos);
			GUI.DrawTexture(pos, TextureManager.Instance.deevahTexture);
			
			GUI.depth--;
			pos = characterARRect.GetRectAR(djanePos);
			GUI.DrawTexture(pos, TextureManager.Instance.djaneTexture);
			
			GUI.depth--;
			// The approach speed is heliRate times 1.5 per second of deltaTime. MoveTowards stops
			// exactly on heliMiddlePos.
			heliPos = Vector2.MoveTowards(heliPos, heliMiddlePos, heliRate*1.5f*Time.deltaTime);
			pos = heliARRect.GetRectAR(heliPos);
			GUI.DrawTexture(pos, TextureManager.Instance.heliTexture);
			
			// Only x is compared, and MoveTowards lands exactly on the target, so x matches on
			// arrival. If heliStartPos.x already equals heliMiddlePos.x, leaving starts on the
			// first call even when y differs.
			if(heliPos.x == heliMiddlePos.x)
				isLeaving = true;
		}
	}
}
