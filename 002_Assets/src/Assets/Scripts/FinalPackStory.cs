/*
 * Plays the final cutscene of a finished pack, built on IntroStory. Each enable loads the scene's
 * textures and resets all flags and positions. From then on ContainerWindow runs on every GUI
 * call: it moves the hero through four waypoints and starts RescueCoroutine when the hero nears
 * the last one. RescueCoroutine then runs the rest of the scene on a timer by flipping the shared
 * show flags, textures and target positions, and ends by calling BackToMenu. That method selects
 * the first level of the next pack, rebuilds the menu back stack and asks for that level to load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Valtelor;

public class FinalPackStory : IntroStory
{
	public ARRect heroRect;
	public ARRect enemyRect;
	public ARRect rescueRect;
	public ARRect escapedRect;
	public ARRect capsuleRect;
	public ARRect flashRect;
	public ARRect flashRect1;
	public ARRect smokeRect;
	public ARRect bookRect;

	private bool showEnemy1 = true;
	private bool showHero = true;
	private bool showRescue = true;
	private bool showSmoke = true;
	private bool showCapsule = true;

	private Texture2D heroHead;
	private Texture2D heroBody;
	private Texture2D heroFeet;

	private Texture2D rescueHead;
	private Texture2D rescueBody;
	private Texture2D rescueFeet;

	private Texture2D[] headTextures;
	private Texture2D[] bodyTextures;
	private Texture2D[] feetTextures;

	private int selectedCharacter;
	private int selectedRescue;

	/// <summary>
	/// Hero waypoints in order: 1 is where the hero enters, 2 is where it pauses before the attack,
	/// 3 is the strike and 4 is where the rescue starts.
	/// </summary>
	public Vector2 heroPos1;
	public Vector2 heroPos2;
	public Vector2 heroPos3;
	public Vector2 heroPos4;

	Vector2 heroPos;
	Vector2 heroTargetPos;
	public float enterRate = 0.05f;
	public float attackRate = 0.125f;
	/// <summary>
	/// Current hero speed in units per second. It starts at enterRate, is 0 while the hero waits at
	/// heroPos2, and is attackRate after that.
	/// </summary>
	float heroRate;

	public Vector2 enemyPos1;
	public Vector2 enemyPos2;
	public Vector2 enemyPos3;

	Vector2 enemyPos;
	Vector2 enemyTargetPos;
	Texture2D enemyTexture1;
	Texture2D enemyTexture2;

	public Vector2 rescuePos1;
	public Vector2 rescuePos2;

	Vector2 rescuePos;
	Vector2 capsulePos;
	/// <summary>
	/// One position for each of the five united characters. ContainerWindow reads indexes 0 to 4.
	/// </summary>
	public Vector2[] unitePos;

	public Vector2 bookPos1;
	public Vector2 bookPos2;
	public Vector2 bookPos3;

	Vector2 bookPos;
	Vector2 bookTargetPos;

	private bool showFlash1 = false;
	private bool showFlash2 = false;
	private bool showFlash3 = false;
	private bool showFlash4 = false;
	private bool showEnemy2 = false;
	private bool showUnited = false;
	private bool showBook = false;

	bool moveRescue = false;
	/// <summary>
	/// Set on the first line of RescueCoroutine. Because a coroutine runs to its first yield before
	/// StartCoroutine returns, later GUI calls see it at once and do not start the rescue again.
	/// </summary>
	bool rescueStarted = false;
	bool attackStarted = false;

	string characterName;
	string rescueName;
	string rescueNextName;

	// Use this for initialization
	void Start ()
	{
		// Unity calls OnEnable before Start, so InitStory has already run by the time these styles
		// are looked up. Only OnGUI reads them, later.
		containerWindowStyle = MenuManager.Instance.menuSkin.FindStyle("ContainerWindow");
		navButtonStyle = MenuManager.Instance.menuSkin.FindStyle("NavButton");
		bannerWindowStyle = MenuManager.Instance.menuSkin.FindStyle("BannerWindow");

		source = Camera.main.audio;
		source.volume = MenuManager.Instance.AppSettings.VolumeSFX;
	}

	// This function is called when the object becomes enabled and active
	void OnEnable()
	{
		// InitStory resets every scene field, so each time the object is enabled the scene plays
		// again from the start.
		InitStory();
	}

	// This function is called when the behaviour becomes disabled or inactive
	void OnDisable()
	{
		enemyTexture1 = null;
		enemyTexture2 = null;

		// Guarded so that disabling still works when no TextureManager instance exists.
		if (TextureManager.Instance != null)
		{
			TextureManager.Instance.UnloadCompletedPackStory();
		}
	}

	// Called when object loads
	private void InitStory()
	{
		int uid = MenuManager.Instance.profiles.currentProfile.accountId;

		// Get the selected character
		selectedCharacter = RenderCharacter.GetCurrentValue(uid, "OriginalCharacter");
		characterName = GetCurrentCharacter("OriginalCharacter").ToString( );

		// Get the selected rescuer
		int selectedPackIndex = MenuManager.Instance.profiles.currentProfile.packs.IndexOf(MenuManager.Instance.ActivePack);
		rescueName = InitWin.GetNextCharacterToUnlock(MenuManager.Instance.profiles.currentProfile.packs[selectedPackIndex]).Name;

		// Maps the rescuer's name to its character index, 0 to 4. A name not listed here leaves
		// selectedRescue at its previous value, which is 0 on the first run.
		switch (rescueName)
		{
			case "Bundi": // Bunny
				selectedRescue = 0;
				break;
			case "Deevah": // Pilot
				selectedRescue = 1;
				break;
			case "Djane": // Butterfly
				selectedRescue = 2;
				break;
			case "Martia": // Martian
				selectedRescue = 3;
				break;
			case "Meana": // Alien
				selectedRescue = 4;
				break;
		}

		// Load textures
		TextureManager.Instance.LoadCompletedPackStory(MenuManager.Instance.ActiveLevel, selectedCharacter, selectedRescue, -1);

		// Init global properties
		backgroundTexture = TextureManager.Instance.backgrounds[0];

		// Hero properties
		SetHeroTexture(ZalvaZo.State.Descending);
		SetRescueTexture(ZalvaZo.State.Front);
		heroPos = heroPos1;
		heroTargetPos = heroPos2;

		// Enemy properties
		enemyPos = enemyPos1;
		// Target and start are the same, so the enemy stays still until RescueCoroutine gives it
		// new targets.
		enemyTargetPos = enemyPos1;
		enemyTexture1 = TextureManager.Instance.enemy;
		enemyTexture2 = TextureManager.Instance.enemy3;

		// Rescue properties
		rescuePos = rescuePos1;

		// Book properties
		bookPos = bookPos1;
		bookTargetPos = bookPos1;

		// Other props
		showFlash1 = false;
		showFlash2 = false;
		showFlash3 = false;
		showFlash4 = false;
		showEnemy1 = true;
		showEnemy2 = false;
		showSmoke = false;
		showCapsule = true;
		showHero = true;
		showRescue = true;
		showBook = false;
		showUnited = false;
		moveRescue = false;
		attackStarted = false;
		rescueStarted = false;

		// Script
		heroRate = enterRate;

		string message = string.Format("{0}: \"Quit messing with my friends, bozo!\"", characterName);
		// Opening lines are scheduled at 0, 2.5 and 4.5 seconds, timed from this call.
		StartCoroutine(TimerCoroutine(0f, message, 0f));

		message = string.Format("{0}: \"You'll never defeat us!\"", TextureManager.Instance.enemyName);
		StartCoroutine(TimerCoroutine(2.5f, message, 0f));

		message = string.Format("{0}: \"It's all good, {1}! I'm here to rescue you!\"", characterName, rescueName);
		StartCoroutine(TimerCoroutine(4.5f, message, 0f));
	}

	// Update is called once per frame
	void Update ()
	{

	}

	// Main GUI function
	void OnGUI()
	{
		GUI.skin = MenuManager.Instance.menuSkin;
		GUI.depth = 0;

		// Windows 1 and 2 are drawn first, and window 1000 is the background window.
		GUI.Window(1, bannerARRect.GetRectAR(), BannerWindow, string.Empty, bannerWindowStyle);
		GUI.Window(2, containerARRect.GetRectAR(), ContainerWindow, string.Empty, containerWindowStyle);

		// Master Container Window
		GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, containerWindowStyle);
	}

	// Draw the Banner Window
	private void BannerWindow(int id)
	{
		if (GUI.Button(skipButtonARRect.GetRectAR(), "skip", navButtonStyle))
		{
			// The message goes to every component on this GameObject, and DontRequireReceiver
			// means no error if none handles it. Skipping then leaves at once through BackToMenu.
			SendMessage("SkippedCompletedPackSequence", name, SendMessageOptions.DontRequireReceiver);
			BackToMenu();
		}
	}

	// Draw the Container Window
	private void ContainerWindow(int id)
	{
		Rect rect1;
		string message = string.Empty;

		// Hero Sequence
		if (heroPos == heroPos2)
		{
			// MoveTowards returns the target itself once it is within one step, so the exact
			// equality above catches arrival. Retargeting to heroPos3 here means the hero leaves
			// as soon as heroRate is non-zero.
			heroTargetPos = heroPos3;
			enemyTexture1 = TextureManager.Instance.enemy1;

			// Attack sequence
			if (!attackStarted)
			{
				SetHeroTexture(ZalvaZo.State.Jump);
				StartCoroutine(AttackCoroutine(2.5f));
				// A rate of zero holds the hero at heroPos2 until AttackCoroutine sets
				// attackStarted 2.5 seconds later.
				heroRate = 0.0f;
			}
			else
			{
				heroRate = attackRate;
				SetHeroTexture(ZalvaZo.State.Ascending);
			}
		}
		else if (Vector2.Distance(heroPos, heroPos3) < 0.01f)
		{
			// This branch fires while the hero is within 0.01 of the strike point. It retargets to
			// heroPos4 and shows the hit on the first enemy.
			heroTargetPos = heroPos4;
			SetHeroTexture(ZalvaZo.State.Apex);
			enemyTexture1 = TextureManager.Instance.enemy2;
	
			showFlash1 = true;

			// Message
			message = string.Format("{0}: \"Wah...\"", TextureManager.Instance.enemyName);
			StartCoroutine(TimerCoroutine(0.5f, message, 0f));
		}
		else if (Vector2.Distance(heroPos, heroPos4) < 0.05f)
		{
			showFlash1 = false;
			showEnemy1 = false;

			// Within 0.05 of heroPos4 the first enemy disappears and the rescue sequence takes
			// over.
			if (!rescueStarted)
				StartCoroutine(RescueCoroutine());
		}

		// Animate Hero
		if (showHero)
		{
			// Face right
			heroPos = Vector2.MoveTowards(heroPos, heroTargetPos, heroRate * Time.deltaTime);
			rect1 = heroRect.GetRectAR(heroPos);

			// All three layers share one rect, so the head, drawn last, sits on top of the body
			// and feet.
			GUI.DrawTexture(rect1, heroFeet);
			GUI.DrawTexture(rect1, heroBody);
			GUI.DrawTexture(rect1, heroHead);
		}

		// Animate Rescue
		if (showRescue)
		{
			rect1 = rescueRect.GetRectAR(rescuePos);
			if (moveRescue)
			{
				// Once the rescuer is freed it jumps straight to rescuePos2 and is sized with
				// heroRect, so it matches the hero.
				rescuePos = rescuePos2;
				rect1 = heroRect.GetRectAR(rescuePos);
			}

			GUI.DrawTexture(rect1, rescueFeet);
			GUI.DrawTexture(rect1, rescueBody);
			GUI.DrawTexture(rect1, rescueHead);
		}

		// Animate United
		if (showUnited)
		{
			// Needs at least five entries in unitePos and in each texture array that
			// SetUnitedTextures fills.
			for (int n = 0; n < 5; n++)
			{
				rect1 = heroRect.GetRectAR(unitePos[n]);
				GUI.DrawTexture(rect1, feetTextures[n]);
				GUI.DrawTexture(rect1, bodyTextures[n]);
				GUI.DrawTexture(rect1, headTextures[n]);
			}
		}

		// Draw enemy capsule
		if (showCapsule)
		{
			// The capsule is anchored at the rescuer's starting spot.
			rect1 = capsuleRect.GetRectAR(rescuePos1);
			GUI.DrawTexture(rect1, TextureManager.Instance.capsuleTexture);
		}

		// Naive gangster has a flash
		if (showFlash1)
		{
			rect1 = flashRect.GetRectAR(enemyPos1);
			GUI.DrawTexture(rect1, TextureManager.Instance.redBurstTexture);
		}

		// Animate Enemy 1
		if (showEnemy1)
		{
			// The first enemy is always drawn at enemyPos1. enemyPos moves only the second enemy.
			rect1 = enemyRect.GetRectAR(enemyPos1);
			GUI.DrawTexture(rect1, enemyTexture1);
		}

		// Animate Enemy 2
		if (showEnemy2)
		{
			enemyPos = Vector2.MoveTowards(enemyPos, enemyTargetPos, attackRate * Time.deltaTime);
			rect1 = enemyRect.GetRectAR(enemyPos);

			// Face left
			rect1.x += rect1.width;
			rect1.width = -rect1.width;
			GUI.DrawTexture(rect1, enemyTexture2);
		}

		// The book
		if (showBook)
		{
			bookPos = Vector2.MoveTowards(bookPos, bookTargetPos, attackRate * Time.deltaTime);
			rect1 = bookRect.GetRectAR(bookPos);
			GUI.DrawTexture(rect1, TextureManager.Instance.bookTexture);
		}

		// The smoke
		if (showSmoke)
		{
			rect1 = smokeRect.GetRectAR();
			GUI.DrawTexture(rect1, TextureManager.Instance.smokeTexture);
		}

		// Rescuer has a flash above her head
		if (showFlash2)
		{
			rect1 = flashRect.GetRectAR(rescuePos1);
			GUI.DrawTexture(rect1, TextureManager.Instance.yellowBurstTexture);
		}

		if (showFlash3)
		{
			rect1 = flashRect.GetRectAR(rescuePos2);
			GUI.DrawTexture(rect1, TextureManager.Instance.yellowBurstTexture);
		}

		if (showFlash4)
		{
			rect1 = flashRect1.GetRectAR();
			GUI.DrawTexture(rect1, TextureManager.Instance.yellowBurstTexture);
		}
	}

	// Animated Rescue
	private IEnumerator RescueCoroutine()
	{
		// Timeline in seconds from the start: 0.5 flashes on and capsule gone; 1.0 rescuer moves;
		// 1.25 unite line; 2.0 big flash; 3.0 united group appears; 4.0 cheer; 6.0 second enemy
		// and book move; 10.0 smoke; 12.0 taunt; 17.75 scientist scene; 21.75 back to menu.
		rescueStarted = true;
		enemyPos = enemyPos2;
		enemyTargetPos = enemyPos2;

		yield return new WaitForSeconds(0.5f);

		showFlash2 = true;
		showFlash3 = true;
		showCapsule = false;

		yield return new WaitForSeconds(0.5f);

		showFlash2 = false;
		showFlash3 = false;
		moveRescue = true;

		yield return new WaitForSeconds(0.25f);

		string message = string.Format("{0} & {1}: \"ZalvaZo unite!\"", characterName, rescueName);
		DisplayMessage(message);
		yield return new WaitForSeconds(0.75f);

		showFlash4 = true;

		yield return new WaitForSeconds(1.0f);

		showHero = false;
		showRescue = false;
		showUnited = true;
		SetUnitedTextures(ZalvaZo.State.Apex);

		yield return new WaitForSeconds(0.5f);

		showFlash4 = false;

		yield return new WaitForSeconds(0.5f);

		SetUnitedTextures(ZalvaZo.State.Cheer);
		PlaySound();

		yield return new WaitForSeconds(2f);

		DisplayMessage(string.Empty);
		SetUnitedTextures(ZalvaZo.State.Apex);
		// The second enemy starts at enemyPos2, set at the top of this coroutine, and now walks
		// toward enemyPos3.
		enemyTargetPos = enemyPos3;
		showEnemy2 = true;

		bookTargetPos = bookPos2;
		showBook = true;

		yield return new WaitForSeconds(1f);
		
		message = string.Format("{0}: \"Dratz! If they recapture the book, I'm poached!\"", TextureManager.Instance.enemyName1);
		DisplayMessage(message);
		yield return new WaitForSeconds(3f);

		// The smoke covers the enemy and book for one second while both are hidden.
		showSmoke = true;

		yield return new WaitForSeconds(1f);

		showEnemy2 = false;
		showBook = false;

		yield return new WaitForSeconds(1f);

		showSmoke = false;

		SetUnitedTextures(ZalvaZo.State.Jump);
		message = string.Format("ZalvaZo: \"Watch out, demented loon! We're totally coming for you.\"", characterName, rescueName);
		DisplayMessage(message);

		yield return new WaitForSeconds(5.75f);

		DisplayMessage(string.Empty);

		// Animate scientist
		StartCoroutine(AnimateScientistCoroutine());

		// Reset book and scientist
		enemyPos = enemyPos1;
		enemyTargetPos = enemyPos1;
		bookPos = bookPos3;
		bookTargetPos = bookPos3;

		// Start and target are the same for both the enemy and the book, so in this closing shot
		// they hold still.
		showEnemy2 = true;
		showHero = false;
		showBook = true;
		moveRescue = false;
		showRescue = false;
		showUnited = false;
		backgroundTexture = TextureManager.Instance.backgrounds[1];

		yield return new WaitForSeconds(0.5f);

		message = string.Format("{0}: \"{1}\"", TextureManager.Instance.enemyName1, TextureManager.Instance.enemyText);
		DisplayMessage(message);

		yield return new WaitForSeconds(3.5f);

		BackToMenu();
	}

	private IEnumerator AttackCoroutine(float delay)
	{
		yield return new WaitForSeconds(delay);
		// Setting this lets ContainerWindow give the hero attackRate on its next call.
		attackStarted = true;
	}

	// Animate scientist
	private IEnumerator AnimateScientistCoroutine()
	{
		// Runs 11 times, with i going from 10 down to 0, one second apart. Even values show enemy4
		// and odd values show enemy3, so the sequence starts and ends on enemy4.
		int i = 10;
		while (i >= 0)
		{
			// Show grin
			if (i % 2 == 0)
				enemyTexture2 = TextureManager.Instance.enemy4;
			else
				enemyTexture2 = TextureManager.Instance.enemy3;

			i--;
			yield return new WaitForSeconds(1f);
		}
	}

	// Back to main menu
	private void BackToMenu()
	{
		int selectedPackIndex = MenuManager.Instance.profiles.currentProfile.packs.IndexOf(MenuManager.Instance.ActivePack);
		// Expects a pack after the active one in the profile's list.
		DefaultGamePack nextPack = MenuManager.Instance.profiles.currentProfile.packs[selectedPackIndex + 1];
		// If the next pack has no levels, PackId, LevelId and levelToPreview keep their current
		// values. That means the load request below uses the current level's name.
		if (nextPack.Levels.Count > 0)
		{
			MenuManager.Instance.PackId = nextPack.packId;
			MenuManager.Instance.LevelId = nextPack.Levels[0].GameLevelId;
			MenuManager.Instance.levelToPreview = nextPack.Levels[0];
		}

		// The back stack is rebuilt in this order, so going back from the level leads to level
		// select, then pack select, then game select.
		MenuManager.Instance.clearBackStack();
		MenuManager.Instance.PushToBackStack(MenuManager.Instance.SelectGameMenu);
		MenuManager.Instance.PushToBackStack(MenuManager.Instance.SelectPackMenu);
		MenuManager.Instance.PushToBackStack("SelectLevelMenu");
		gameObject.SendMessage("LevelPlayed", MenuManager.Instance.LevelId, SendMessageOptions.DontRequireReceiver);

		FadeData fader = new FadeData(string.Empty, 0f);
		gameObject.SendMessage("ShowMessage", fader, SendMessageOptions.DontRequireReceiver);

		DialogManager.Instance.ShowLoadLevel(MenuManager.Instance.levelToPreview.LevelName);
	}

	// Set the main hero textures
	private void SetHeroTexture(ZalvaZo.State state)
	{
		// Builds the hero from separate head, body and feet textures for the given pose.
		heroHead = RenderCharacter.GetHeadTexture(state, selectedCharacter);
		heroBody = RenderCharacter.GetBodyTexture(state, selectedCharacter);
		heroFeet = RenderCharacter.GetFeetTexture(state, selectedCharacter);
	}

	// Set the main Rescue textures
	private void SetRescueTexture(ZalvaZo.State state)
	{
		rescueHead = RenderCharacter.GetHeadTexture(state, selectedRescue);
		rescueBody = RenderCharacter.GetBodyTexture(state, selectedRescue);
		rescueFeet = RenderCharacter.GetFeetTexture(state, selectedRescue);
	}

	// Set the united textures
	private void SetUnitedTextures(ZalvaZo.State state)
	{
		// Fills one array per layer for the given pose. ContainerWindow reads five entries from
		// each.
		headTextures = RenderCharacter.GetHeadTextures(state);
		bodyTextures = RenderCharacter.GetBodyTextures(state);
		feetTextures = RenderCharacter.GetFeetTextures(state);
	}

	// static

	private static Dictionary<string,int> lg;
}
