/*
 * Plays a scripted ending cutscene: the player's chosen character faces the enemy, is replaced by
 * a group of five members, beats the enemy, and the scene then loads the main menu. OnEnable runs
 * InitStory, which loads this story's textures, resets every flag and position, and starts
 * StoryCoroutine. StoryCoroutine is the only timer: it flips the show flags, swaps textures and
 * changes targets at fixed waits. ContainerWindow, called from OnGUI, reads those flags on each
 * GUI pass, moves sprites toward their targets and draws them. The skip button and the end of the
 * coroutine both leave through BackToMenu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CompletedGameStory : IntroStory {
    public ARRect heroRect;
    public ARRect enemyRect;
    public ARRect flashRect;
    public ARRect flashRect1;
    public ARRect bookRect;
    public ARRect bookStandRect;
    public ARRect flashScreenRect;
    
    private Texture2D heroHead;
    private Texture2D heroBody;
    private Texture2D heroFeet;
    private Texture2D[] headTextures;
    private Texture2D[] bodyTextures;
    private Texture2D[] feetTextures;
    private int selectedCharacter;
    
    /// <summary>
    /// heroPos1 is where the hero starts and heroPos2 where it walks to; heroPos holds the position
    /// currently drawn between them.
    /// </summary>
    public Vector2 heroPos1;
    public Vector2 heroPos2;
    private Vector2 heroPos;
    
    public Vector2 enemyPos;
    private Texture2D enemyTexture;

    /// <summary>
    /// unitePos is assigned one of the public arrays itself, not a copy, so while it refers to
    /// unitePos1 the per-frame writes in ContainerWindow change unitePos1's elements too. Every
    /// array here is indexed 0 to 4, so each needs at least five entries.
    /// </summary>
    private Vector2[] unitePos;
    private Vector2[] uniteTargetPos;
    public Vector2[] unitePos1;
    public Vector2[] unitePos2;
    public Vector2[] unitePos3;
    public Vector2[] unitePos4;
    
    public Vector2 bookPos1;
    public Vector2 bookPos2;
    public Vector2 bookPos;
    
    /// <summary>
    /// Speeds in position units per second, scaled by Time.deltaTime: at 0.05, a gap of 0.5 takes
    /// 10 seconds to close. enterRate moves the lone hero and attackRate moves the group.
    /// </summary>
    public float enterRate = 0.05f;
    public float attackRate = 0.125f;
    
    private bool showFlash1 = false;
    private bool showFlash2 = false;
    private bool showFlash3 = false;
    
    private bool showEnemy = true;
    private bool showUnited = false;
    private bool showHero = true;
    private bool showNormal = false;
    private bool showBook1 = true;
    private bool showBook2 = false;
    
    private string characterName;
    
    // Use this for initialization
    void Start () {
        containerWindowStyle = MenuManager.Instance.menuSkin.FindStyle("ContainerWindow");
        navButtonStyle = MenuManager.Instance.menuSkin.FindStyle("NavButton");
        bannerWindowStyle = MenuManager.Instance.menuSkin.FindStyle("BannerWindow");
        
        source = Camera.main.audio;
        source.volume = MenuManager.Instance.AppSettings.VolumeSFX;
    }
    
    /// <summary>
    /// OnEnable runs on every enable, so each enable restarts the cutscene from its first line.
    /// </summary>
    void OnEnable() {
        InitStory();
    }
    
    void OnDisable() {
        enemyTexture = null;
        if (TextureManager.Instance != null)
            TextureManager.Instance.UnloadCompletedPackStory();
    }
    
    /// <summary>
    /// LoadCompletedGameStory must come first, because backgrounds[0], enemy and the hero layers
    /// are read from TextureManager right after. The flags are reset here instead of relying on
    /// their initializers, since a re-enabled object keeps whatever values the previous run left.
    /// </summary>
    private void InitStory() {		
		 int accountId = MenuManager.Instance.profiles.currentProfile.accountId;
		selectedCharacter = RenderCharacter.GetCurrentValue(accountId, "OriginalCharacter");
		characterName = GetCurrentCharacter("OriginalCharacter").ToString();
        
		TextureManager.Instance.LoadCompletedGameStory(MenuManager.Instance.ActiveLevel, selectedCharacter);       
        backgroundTexture = TextureManager.Instance.backgrounds[0];
        enemyTexture = TextureManager.Instance.enemy;
        SetHeroTexture(ZalvaZo.State.Descending);
        
        heroPos = heroPos1;
        unitePos = unitePos1;
        uniteTargetPos = unitePos1;
        bookPos = bookPos1;
        showFlash1 = false;
        showFlash2 = false;
        showFlash3 = false;
        showEnemy = true;
        showHero = true;
        showUnited = false;
        showNormal = false;
        showBook1 = true;
        showBook2 = false;
        
        StartCoroutine(StoryCoroutine());
    }
    
	// Update is called once per frame
	void Update () {
        
	}
    
    /// <summary>
    /// Window 2 draws the animated scene, and window 1000 draws the background through the
    /// inherited BackgroundWindow.
    /// </summary>
    void OnGUI(){
        GUI.skin = MenuManager.Instance.menuSkin;
        GUI.depth = 0;
        GUI.Window(1, bannerARRect.GetRectAR(), BannerWindow, string.Empty, bannerWindowStyle);
        GUI.Window(2, containerARRect.GetRectAR(), ContainerWindow, string.Empty, containerWindowStyle);
        
        GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, containerWindowStyle);
    }
    
    void BannerWindow(int id) {
        if (GUI.Button(skipButtonARRect.GetRectAR(), "skip", navButtonStyle)) {
            SendMessage("SkippedCompletedPackSequence", name, SendMessageOptions.DontRequireReceiver);
            BackToMenu();
        }
    }
    
    /// <summary>
    /// Runs on every GUI pass and does all motion and drawing. It keeps no timing of its own and
    /// only follows the flags and targets that StoryCoroutine sets. Later draws paint over earlier
    /// ones, so the order of the blocks sets the layering.
    /// </summary>
    void ContainerWindow(int id) {
        Rect r;
        
        //Hero
        if (showHero) {
            // MoveTowards stops exactly on heroPos2, so once there the hero stays put without a
            // separate check. Feet, body and head share one rect and are drawn in that order,
            // which puts the head on top.
            heroPos = Vector2.MoveTowards(heroPos, heroPos2, enterRate * Time.deltaTime); 
            r = heroRect.GetRectAR(heroPos);
            GUI.DrawTexture(r, heroFeet);
            GUI.DrawTexture(r, heroBody);
            GUI.DrawTexture(r, heroHead);
        }
        
        if (showUnited) {
            // Each member moves toward its own entry in uniteTargetPos. Assigning a new array to
            // uniteTargetPos from the coroutine is therefore enough to send the whole group to a
            // new formation.
            for (int i = 0; i < 5; i++) {
                unitePos[i] = Vector2.MoveTowards(unitePos[i], uniteTargetPos[i], attackRate * Time.deltaTime);
                r = heroRect.GetRectAR(unitePos[i]);
            
                GUI.DrawTexture(r, feetTextures[i]);
                GUI.DrawTexture(r, bodyTextures[i]);
                GUI.DrawTexture(r, headTextures[i]);
            }
        }
        
        if (showNormal) {
            r = heroRect.GetRectAR(unitePos4[0]);
            GUI.DrawTexture(r, TextureManager.Instance.bundiTexture);
            r = heroRect.GetRectAR(unitePos4[1]);
            GUI.DrawTexture(r, TextureManager.Instance.deevahTexture);
            r = heroRect.GetRectAR(unitePos4[2]);
            GUI.DrawTexture(r, TextureManager.Instance.djaneTexture);
            r = heroRect.GetRectAR(unitePos4[3]);
            GUI.DrawTexture(r, TextureManager.Instance.martiaTexture);
            r = heroRect.GetRectAR(unitePos4[4]);
            GUI.DrawTexture(r, TextureManager.Instance.meanaTexture);
        }
        
        //Book
        if (showBook1) {
            r = bookRect.GetRectAR(bookPos);
            GUI.DrawTexture(r, TextureManager.Instance.bookTexture);
        }
        if (showBook2) {
            r = bookStandRect.GetRectAR();
            GUI.DrawTexture(r, TextureManager.Instance.bookTexture1);
        }
        
        //Flash
        if (showFlash2) {
            r = flashRect.GetRectAR(enemyPos);
            GUI.DrawTexture(r, TextureManager.Instance.redBurstTexture);
        }
        
        //Enemy
        if (showEnemy) {
            // Flips the sprite horizontally. Moving x right by the width and negating the width
            // draws the same area mirrored: a rect at x 100 with width 50 becomes x 150 with width
            // -50 and still covers 100 to 150.
            r = enemyRect.GetRectAR(enemyPos);
            r.x = r.x + r.width;
            r.width = -r.width;			
            GUI.DrawTexture(r, enemyTexture);
        }
        
        //Rescue Flash
        if (showFlash1) {
            // Drawn after the enemy so the yellow burst covers it, while the red burst above is
            // drawn behind it.
            r = flashRect.GetRectAR(heroPos2);
            GUI.DrawTexture(r, TextureManager.Instance.yellowBurstTexture);
        }
        
        if (showFlash3) {
            r = flashScreenRect.GetRectAR();
            GUI.DrawTexture(r, TextureManager.Instance.yellowBurstTexture);
        }
    }
    
    /// <summary>
    /// The waits add up to a fixed timeline: the opening exchange ends at 8 s, the group appears at
    /// 13 s, the enemy is hit at 16.5 s and hidden at 18 s, the final formation shows at 25 s, and
    /// BackToMenu runs at 28 s.
    /// </summary>
    private IEnumerator StoryCoroutine() {			
		string message = string.Format("{0}: \"You're totally in trouble, you magic maniac!\"", characterName);
		DisplayMessage(message);
		yield return new WaitForSeconds(2.5f);
        
        enemyTexture = TextureManager.Instance.enemy1;
        SetHeroTexture(ZalvaZo.State.Jump);
        
		yield return new WaitForSeconds(1.5f);		
		message = string.Format("{0}: \"Give up the book and your evil schemes!\"", characterName);	
		DisplayMessage(message);
		yield return new WaitForSeconds(4f);
		
        message = string.Format("{0}: \"Never. I am the evilest of evil!\"", TextureManager.Instance.enemyName);		
		DisplayMessage(message);
        enemyTexture = TextureManager.Instance.enemy2;
		yield return new WaitForSeconds(4f);
        
        message = string.Format("{0}: \"ZalvaZo Gather!\"", characterName);		
		DisplayMessage(message);
		yield return new WaitForSeconds(0.5f);
        
        showFlash1 = true;
        yield return new WaitForSeconds(0.5f);
        
        // The lone hero is swapped for the group under the 0.5 s yellow burst. SetUnitedTextures
        // runs before the next yield, so the texture arrays are filled before a GUI pass reads
        // showUnited.
        showHero = false;
        showUnited = true;
        SetUnitedTextures(ZalvaZo.State.Recovery);
        
        yield return new WaitForSeconds(0.5f);
        showFlash1 = false;
        yield return new WaitForSeconds(0.5f);
        
		message = string.Format("ZalvaZo: \"You're not getting away this time {0}\"!", TextureManager.Instance.enemyName);		
		DisplayMessage(message);
		yield return new WaitForSeconds(1.5f);
        
        uniteTargetPos = unitePos2;
        SetUnitedTextures(ZalvaZo.State.Apex);
        uniteTargetPos = unitePos2;
        
        yield return new WaitForSeconds(1f);
        showFlash2 = true;
        
        enemyTexture = TextureManager.Instance.enemy3;
        message = string.Format("{0}: \"Double Dratz...\"", TextureManager.Instance.enemyName);
        DisplayMessage(message);
        
        yield return new WaitForSeconds(1.5f);
        
        showEnemy = false;
        showFlash2 = false;
        SetUnitedTextures(ZalvaZo.State.Recovery);
        
        yield return new WaitForSeconds(1f);
        
        DisplayMessage(string.Empty);
        // The book jumps straight to bookPos2, while the group glides to unitePos3.
        bookPos = bookPos2;
        uniteTargetPos = unitePos3;
        
		yield return new WaitForSeconds(2f);
		message = "ZalvaZo: \"We did it!  Together we can do anything!\"";		
		DisplayMessage(message);
        
        yield return new WaitForSeconds(1f);
        PlaySound();

        SetUnitedTextures(ZalvaZo.State.Cheer);
        
        yield return new WaitForSeconds(2f);
        showFlash3 = true;    
        
        yield return new WaitForSeconds(1f);
        // Runs as the one-second full-screen flash ends and, in one step, swaps the animated group
        // for fixed textures, the book for its stand version, and the first background for the
        // second.
        showBook1 = false;
        showBook2 = true;
        
        showFlash3 = false;
        showUnited = false;
        showNormal = true;
        uniteTargetPos = unitePos4;
        backgroundTexture = TextureManager.Instance.backgrounds[1];
                
        message = "ZalvaZo: \"ZalvaZo Forever!\"";		
		DisplayMessage(message);
        
        yield return new WaitForSeconds(3f);
        
        BackToMenu();
    }
    
    /// <summary>
    /// Clears the back stack, leaves SelectGameMenu as its only entry, asks the main menu to open
    /// SelectPackMenu, and loads the main menu scene.
    /// </summary>
    void BackToMenu() {
        MenuManager.Instance.clearBackStack();
     	MenuManager.Instance.PushToBackStack(MenuManager.Instance.SelectGameMenu);
		MenuManager.Instance["MenuToActivate"] = MenuManager.Instance.SelectPackMenu;        
		Application.LoadLevel(MenuManager.Instance.AppSettings.MainMenuScene);        
    }
    
    /// <summary>
    /// Fetches all three layers for one pose, so ContainerWindow always draws a matching head, body
    /// and feet.
    /// </summary>
    private void SetHeroTexture(ZalvaZo.State state) {
        heroHead = RenderCharacter.GetHeadTexture(state, selectedCharacter);
        heroBody = RenderCharacter.GetBodyTexture(state, selectedCharacter);
        heroFeet = RenderCharacter.GetFeetTexture(state, selectedCharacter);
    }
    
    private void SetUnitedTextures(ZalvaZo.State state) {
        headTextures = RenderCharacter.GetHeadTextures(state);
        bodyTextures = RenderCharacter.GetBodyTextures(state);
        feetTextures = RenderCharacter.GetFeetTextures(state);
    }
}
