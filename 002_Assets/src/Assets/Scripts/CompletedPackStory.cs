/*
 * Plays the cutscene that follows a finished pack: the player's character attacks the enemy, frees
 * the captive tied to this pack, and the enemy flees. The scene then shows the next pack's captive
 * and opens that pack's first level. Three things drive the timing. Dialogue timers are all
 * started in InitStory. ContainerWindow checks the hero's own position to run the attack phases.
 * RescueCoroutine is started by ContainerWindow once the hero nears heroPos4. All three change
 * shared flags, targets and textures that ContainerWindow draws on each GUI pass, and
 * BackToMenuCoroutine or the skip button ends the scene through BackToMenu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Valtelor;

public class CompletedPackStory : IntroStory {
    public ARRect heroRect;
    public ARRect enemyRect;
    public ARRect rescueRect;
    public ARRect escapedRect;
    public ARRect capsuleRect;
    public ARRect flashRect;
    public ARRect smokeRect;
    
    private Texture2D heroHead;
    private Texture2D heroBody;
    private Texture2D heroFeet;
    private Texture2D rescueHead;
    private Texture2D rescueBody;
    private Texture2D rescueFeet;
    /// <summary>
    /// Character indices for RenderCharacter lookups: the player's character, this pack's captive,
    /// and the next pack's captive.
    /// </summary>
    private int selectedCharacter;
    private int selectedRescue;
    private int selectedRescue1;
    
    public Vector2 heroPos1;
    public Vector2 heroPos2;
    public Vector2 heroPos3;
    public Vector2 heroPos4;
    private Vector2 heroPos;
    private Vector2 heroTargetPos;
    /// <summary>
    /// Current hero speed. ContainerWindow switches it between enterRate, zero during the pause at
    /// heroPos2, and attackRate.
    /// </summary>
    private float heroRate;
    
    public Vector2 enemyPos1;
    public Vector2 enemyPos2;
    public Vector2 enemyPos3;
    private Vector2 enemyPos;
    private Vector2 enemyTargetPos;
    private Texture2D enemyTexture;

    public Vector2 rescuePos1;
    public Vector2 rescuePos2;
    private Vector2 rescuePos;

    private Vector2 capsulePos;
    
    public float enterRate = 0.05f;
    public float attackRate = 0.125f;
    
    private bool showFlash1 = false;
    private bool showFlash2 = false;
    private bool showFlash3 = false;
    private bool showEnemy1 = true;
    private bool showEnemy2 = false;
    private bool showSmoke = true;
    private bool showCapsule = true;
    private bool showHero = true;
    /// <summary>
    /// When set, the captive is drawn at rescuePos2 with the hero's rect instead of at its capsule
    /// position.
    /// </summary>
    private bool moveRescue = false;
    
    /// <summary>
    /// rescueStarted keeps RescueCoroutine from starting again while the hero stays near heroPos4.
    /// attackStarted ends the pause at heroPos2.
    /// </summary>
    private bool rescueStarted = false;
    private bool attackStarted = false;
    
    private string characterName;
    private string rescueName;
    private string rescueNextName;
    
    // Use this for initialization
    void Start () {
        containerWindowStyle = MenuManager.Instance.menuSkin.FindStyle("ContainerWindow");
        navButtonStyle = MenuManager.Instance.menuSkin.FindStyle("NavButton");
        bannerWindowStyle = MenuManager.Instance.menuSkin.FindStyle("BannerWindow");
        
        source = Camera.main.audio;
        source.volume = MenuManager.Instance.AppSettings.VolumeSFX;
    }
    
    /// <summary>
    /// Runs on every enable, so the cutscene restarts from the beginning each time.
    /// </summary>
    void OnEnable() {
        InitStory();
    }
    
    void OnDisable() {
        enemyTexture = null;
        if (TextureManager.Instance != null)
            TextureManager.Instance.UnloadCompletedPackStory();
    }
    
    private void InitStory() {		
		int accountId = MenuManager.Instance.profiles.currentProfile.accountId;
		selectedCharacter = RenderCharacter.GetCurrentValue(accountId, "OriginalCharacter");
		characterName = GetCurrentCharacter("OriginalCharacter").ToString();
        
        // The captive is the next character to unlock in the active pack, and the second captive
        // comes from the pack after it, so the active pack must not be the last one in the list.
        int activeIndex = MenuManager.Instance.profiles.currentProfile.packs.IndexOf(MenuManager.Instance.ActivePack);
        rescueName = InitWin.GetNextCharacterToUnlock(MenuManager.Instance.profiles.currentProfile.packs[activeIndex]).Name;
		// Maps the name to a character index. A name outside these five leaves selectedRescue
		// unchanged, which is 0 on a first run.
		switch(rescueName) {
			case "Bundi":
                selectedRescue = 0;
                break;
            case "Deevah":
                selectedRescue = 1;
                break;
            case "Djane":
                selectedRescue = 2;
                break;
            case "Martia":
                selectedRescue = 3;
                break;
            case "Meana":
                selectedRescue = 4;
                break;
		}
        
        rescueNextName = InitWin.GetNextCharacterToUnlock(MenuManager.Instance.profiles.currentProfile.packs[activeIndex + 1]).Name;
		switch(rescueNextName) {
			case "Bundi":
                selectedRescue1 = 0;
                break;
            case "Deevah":
                selectedRescue1 = 1;
                break;
            case "Djane":
                selectedRescue1 = 2;
                break;
            case "Martia":
                selectedRescue1 = 3;
                break;
            case "Meana":
                selectedRescue1 = 4;
                break;
		}
        
		// Loads textures for all three characters before any of them is looked up below.
		TextureManager.Instance.LoadCompletedPackStory(MenuManager.Instance.ActiveLevel, selectedCharacter, selectedRescue, selectedRescue1);
        
        backgroundTexture = TextureManager.Instance.backgrounds[0];
        
        SetHeroTexture(ZalvaZo.State.Descending);
        SetRescueTexture(ZalvaZo.State.Front);
        
        enemyTexture = TextureManager.Instance.enemy;
        heroPos = heroPos1;
        heroTargetPos = heroPos2;
        enemyPos = enemyPos1;
        // Position and target are equal, so the enemy stays still until RescueCoroutine gives it
        // another target.
        enemyTargetPos = enemyPos1;
        rescuePos = rescuePos1;
        showFlash1 = false;
        showFlash2 = false;
        showFlash3 = false;
        showEnemy1 = true;
        showEnemy2 = false;
        showSmoke = false;
        showCapsule = true;
        showHero = true;
        moveRescue = false;

		attackStarted = false;
		rescueStarted = false;
        
        heroRate = enterRate;
        
        string message = string.Format("{0}: \"Quit messing with my friends, bozo!\"", characterName);
		// All dialogue timers start together in this call, with first arguments rising from 0 to
		// 24.5. The animation advances separately in ContainerWindow and RescueCoroutine, so the
		// two stay in step only through these fixed numbers.
		StartCoroutine(TimerCoroutine(0f, message, 0f));
        
        message = string.Format("{0}: \"You'll never defeat us!\"", TextureManager.Instance.enemyName);		
		StartCoroutine(TimerCoroutine(2.5f, message, 0f));
        
        message = string.Format("{0}: \"It's all good, {1}! I'm here to rescue you!\"", characterName, rescueName);		
		StartCoroutine(TimerCoroutine(4.5f, message, 0f));
        
        message = string.Format("{0}: \"Wah...\"", TextureManager.Instance.enemyName);		
		StartCoroutine(TimerCoroutine(6.5f, message, 0f));
        
		StartCoroutine(TimerCoroutine(8f, string.Empty, 0f));
        
        message = string.Format("{0} & {1}: \"ZalvaZo unite!\"", characterName, rescueName);
		StartCoroutine(TimerCoroutine(9f, message, 0f));
        
        message = string.Format("{0}: \"Dratz! If they save anyone else, we're fried!\"", TextureManager.Instance.enemyName1);		
		StartCoroutine(TimerCoroutine(13f, message, 0f));
        
        message = string.Format("{0} & {1}: \"Watch out, baddies! We're totally coming for you.\"", characterName, rescueName);		
		StartCoroutine(TimerCoroutine(18f, message, 0f));
        
        StartCoroutine(TimerCoroutine(23f, string.Empty, 0f));
        
        message = string.Format("{0}: \"{1}\"", TextureManager.Instance.enemyName1, TextureManager.Instance.enemyText);		
		StartCoroutine(TimerCoroutine(24.5f, message, 0f));
        
        // Ends the scene 28 seconds after the enable, which is 3.5 seconds after the last line is
        // scheduled.
        StartCoroutine(BackToMenuCoroutine(28f));
    }
    
	// Update is called once per frame
	void Update () {
        
	}
    
    void OnGUI(){
        GUI.skin = MenuManager.Instance.menuSkin;
        GUI.depth = 0;
        GUI.Window(1, bannerARRect.GetRectAR(), BannerWindow, string.Empty, bannerWindowStyle);
        GUI.Window(2, containerARRect.GetRectAR(), ContainerWindow, string.Empty, containerWindowStyle);
        
        GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, containerWindowStyle);
    }
    
    void BannerWindow(int id) {
        if (GUI.Button(skipButtonARRect.GetRectAR(), "skip", navButtonStyle)) {
            // Stopping every coroutine first keeps the pending dialogue timers and
            // BackToMenuCoroutine from firing after leaving, so BackToMenu does not run a second
            // time.
            StopAllCoroutines();
            SendMessage("SkippedCompletedPackSequence", name, SendMessageOptions.DontRequireReceiver);
            BackToMenu();
        }
    }
    
    void ContainerWindow(int id) {
        // MoveTowards lands exactly on heroPos2, so exact equality marks arrival. The rate drops
        // to 0, so the hero waits there. Once AttackCoroutine sets attackStarted after 2.5 s, the
        // next pass switches to the Ascending pose and attackRate, and the hero leaves for
        // heroPos3.
        if (heroPos == heroPos2) {
            heroTargetPos = heroPos3;
            enemyTexture = TextureManager.Instance.enemy1;
            
            if (attackStarted) {
                SetHeroTexture(ZalvaZo.State.Ascending);
                heroRate = attackRate;
            }
            else {
                SetHeroTexture(ZalvaZo.State.Recovery);
                StartCoroutine(AttackCoroutine(2.5f));
                heroRate = 0;
            }
        }
        else if (Vector2.Distance(heroPos, heroPos3) < 0.01f) {
            heroTargetPos = heroPos4;
            SetHeroTexture(ZalvaZo.State.Apex);
            enemyTexture = TextureManager.Instance.enemy2;
            showFlash1 = true;
        }
        else if (Vector2.Distance(heroPos, heroPos4) < 0.05f && !rescueStarted) {
            // StartCoroutine runs RescueCoroutine up to its first yield at once, and rescueStarted
            // is set before that yield, so the very next pass sees the flag and does not start it
            // again.
            StartCoroutine(RescueCoroutine());
        }
        
        Rect r;
        
        //Hero
        if (showHero) {
            heroPos = Vector2.MoveTowards(heroPos, heroTargetPos, heroRate * Time.deltaTime); 
            r = heroRect.GetRectAR(heroPos);
            GUI.DrawTexture(r, heroFeet);
            GUI.DrawTexture(r, heroBody);
            GUI.DrawTexture(r, heroHead); 
        }
        
        //Rescue
        r = rescueRect.GetRectAR(rescuePos);
        // The captive jumps straight to rescuePos2 rather than gliding, and it takes the hero's
        // rect so both are drawn at the same size.
        if (moveRescue) {
            rescuePos = rescuePos2;
            r = heroRect.GetRectAR(rescuePos);
        }
        GUI.DrawTexture(r, rescueFeet);
        GUI.DrawTexture(r, rescueBody);
        GUI.DrawTexture(r, rescueHead);     
        
        //Capsule
        if (showCapsule) {
            // Drawn after the captive, so the capsule covers it until RescueCoroutine hides it.
            r = capsuleRect.GetRectAR(rescuePos1);
            GUI.DrawTexture(r, TextureManager.Instance.capsuleTexture);
        }
        
        if (showFlash1) {
            r = flashRect.GetRectAR(enemyPos1);
            GUI.DrawTexture(r, TextureManager.Instance.redBurstTexture);
        }
        
        //Enemy
        if (showEnemy1) {
            r = enemyRect.GetRectAR(enemyPos1);
            GUI.DrawTexture(r, enemyTexture);
        }
        if (showEnemy2) {
            // The fleeing enemy always uses enemy3 and moves at attackRate. RescueCoroutine sets
            // both its start and its target.
            enemyPos = Vector2.MoveTowards(enemyPos, enemyTargetPos, attackRate * Time.deltaTime);
            r = enemyRect.GetRectAR(enemyPos);			
            GUI.DrawTexture(r, TextureManager.Instance.enemy3);
        }
        
        //Smoke
        if (showSmoke) {
            r = smokeRect.GetRectAR();
            GUI.DrawTexture(r, TextureManager.Instance.smokeTexture);
        }
        
        //Rescue Flash
        if (showFlash2) {
            r = flashRect.GetRectAR(rescuePos1);
            GUI.DrawTexture(r, TextureManager.Instance.yellowBurstTexture);
        }
        if (showFlash3) {
            r = flashRect.GetRectAR(rescuePos2);
            GUI.DrawTexture(r, TextureManager.Instance.yellowBurstTexture);
        }
    }
    
    /// <summary>
    /// Runs the rescue as one timeline from arrival near heroPos4: bursts and capsule removal at 1
    /// s, the captive freed at 1.5 s, cheer and sound at 3 s, the enemy fleeing at 5 s, smoke from
    /// 9 to 11 s, and the closing shot at 16.5 s.
    /// </summary>
    private IEnumerator RescueCoroutine() {
        rescueStarted = true;

        showFlash1 = false;
        showEnemy1 = false;
        // Position and target are both set to enemyPos2, so the fleeing sprite appears there and
        // holds still until enemyTargetPos changes.
        enemyPos = enemyPos2;
        enemyTargetPos = enemyPos2;
        
        yield return new WaitForSeconds(1f);
        
        showFlash2 = true;
        showFlash3 = true;
        showCapsule = false;
        
        yield return new WaitForSeconds(0.5f);
        showFlash2 = false;
        showFlash3 = false;
        
        moveRescue = true;
                
        yield return new WaitForSeconds(1.5f);
        SetHeroTexture(ZalvaZo.State.Cheer);
        SetRescueTexture(ZalvaZo.State.Cheer);
        PlaySound();
        
        yield return new WaitForSeconds(2f);
        SetHeroTexture(ZalvaZo.State.Apex);
        SetRescueTexture(ZalvaZo.State.Apex);
        enemyTargetPos = enemyPos3;
        showEnemy2 = true;
        
        yield return new WaitForSeconds(4f);
        showSmoke = true;
        
        yield return new WaitForSeconds(1f);
        showEnemy2 = false;
        
        yield return new WaitForSeconds(1f);
        showSmoke = false;
        SetHeroTexture(ZalvaZo.State.Jump);
        SetRescueTexture(ZalvaZo.State.Jump);
        
        yield return new WaitForSeconds(5.5f);
        // Sets up the closing shot. The enemy stands still at enemyPos1 beside a new capsule, the
        // hero is hidden, and the captive slot now shows the next pack's character at rescuePos1
        // under the capsule.
        enemyPos = enemyPos1;
        enemyTargetPos = enemyPos1;
        showCapsule = true;
        showEnemy2 = true;
        showHero = false;
        backgroundTexture = TextureManager.Instance.backgrounds[1];
        
        SetRescue1Texture(ZalvaZo.State.Front);
        moveRescue = false;
        rescuePos = rescuePos1;
    }
    
    /// <summary>
    /// Sets attackStarted after the delay. ContainerWindow reads it to end the pause at heroPos2.
    /// </summary>
    private IEnumerator AttackCoroutine(float delay) {
        yield return new WaitForSeconds(delay);
        attackStarted = true;
    }
    
    private IEnumerator BackToMenuCoroutine(float delay) {
        yield return new WaitForSeconds(delay);
        BackToMenu();
    }
    
    /// <summary>
    /// Selects the first level of the pack after the active one. If that pack has no levels,
    /// PackId, LevelId and levelToPreview keep their earlier values, and that earlier level is the
    /// one loaded.
    /// </summary>
    void BackToMenu() {
        int activeIndex = MenuManager.Instance.profiles.currentProfile.packs.IndexOf(MenuManager.Instance.ActivePack);
        
        DefaultGamePack nextPack = MenuManager.Instance.profiles.currentProfile.packs[activeIndex+1];
        if (nextPack.Levels.Count > 0) {
            MenuManager.Instance.PackId = nextPack.packId;
            MenuManager.Instance.LevelId = nextPack.Levels[0].GameLevelId;
            MenuManager.Instance.levelToPreview = nextPack.Levels[0];
        }
        
        // Rebuilds navigation as game, pack and level selection, pushed in that order.
        MenuManager.Instance.clearBackStack();
     	MenuManager.Instance.PushToBackStack(MenuManager.Instance.SelectGameMenu);
		MenuManager.Instance.PushToBackStack(MenuManager.Instance.SelectPackMenu);
		MenuManager.Instance.PushToBackStack("SelectLevelMenu");
        
        // Notifies any LevelPlayed and ShowMessage receivers on this object, then opens the load
        // dialog for levelToPreview's level.
        gameObject.SendMessage("LevelPlayed", MenuManager.Instance.LevelId, SendMessageOptions.DontRequireReceiver);
        FadeData fd = new FadeData(string.Empty, 0f);
        gameObject.SendMessage("ShowMessage", fd, SendMessageOptions.DontRequireReceiver);
        DialogManager.Instance.ShowLoadLevel(MenuManager.Instance.levelToPreview.LevelName);
    }
    
    private void SetHeroTexture(ZalvaZo.State state) {
        heroHead = RenderCharacter.GetHeadTexture(state, selectedCharacter);
        heroBody = RenderCharacter.GetBodyTexture(state, selectedCharacter);
        heroFeet = RenderCharacter.GetFeetTexture(state, selectedCharacter);
    }
    
    /// <summary>
    /// SetRescueTexture and SetRescue1Texture fill the same three rescue fields, so after
    /// SetRescue1Texture the captive slot draws the next pack's character.
    /// </summary>
    private void SetRescueTexture(ZalvaZo.State state) {
        rescueHead = RenderCharacter.GetHeadTexture(state, selectedRescue);
        rescueBody = RenderCharacter.GetBodyTexture(state, selectedRescue);
        rescueFeet = RenderCharacter.GetFeetTexture(state, selectedRescue);
    }
    
    private void SetRescue1Texture(ZalvaZo.State state) {
        rescueHead = RenderCharacter.GetHeadTexture(state, selectedRescue1);
        rescueBody = RenderCharacter.GetBodyTexture(state, selectedRescue1);
        rescueFeet = RenderCharacter.GetFeetTexture(state, selectedRescue1);
    }
}
