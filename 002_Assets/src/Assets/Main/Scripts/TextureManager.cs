/*
 * Loads and releases the game's textures through Unity's Resources API and holds them in public
 * fields that other scripts read through the static Instance. Awake records itself as the
 * instance, picks the "@2x" or plain path suffix from the screen width, and fills the map from
 * pack location strings to resource paths; when the scene type is GAME it then loads the player's
 * chosen character parts. Each public Load method fills the fields one screen needs (packs,
 * stories, backgrounds, level preview, level winner, completed stories), and the Unload methods
 * release those textures with Resources.UnloadAsset and clear the fields. Per-character arrays
 * share one slot order, Bundi 0, Deevah 1, Djane 2, Martia 3, Meana 4, and the chosen head, body
 * and feet characters come from PlayerPrefs keys built from the current profile's account id.
 * Every path is built from resolutionAppend, so Load methods give plain-resolution paths until
 * Awake has set it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Valtelor;

/// <summary>
/// A field stays null until its Load method has run and goes back to null (or to an array of nulls)
/// after the matching Unload, so callers must load a screen's textures before drawing it and must
/// not keep references past the unload.
/// </summary>
public class TextureManager : MonoBehaviour
{
    /// <summary>
    /// Decides what Awake loads and what Destroy releases: GAME loads the active character parts in
    /// Awake and releases backgrounds and characters in Destroy, while MENU and STORY load and
    /// release nothing there beyond the unused-asset sweep.
    /// </summary>
    public enum SceneType
    {
        STORY,
        MENU,
        GAME
    }

    // Singleton instance of the TextureManager
    private static TextureManager instance = null;

    // Class properties
    public bool UseHighResolution = false;
    public int HighResolutionWidthThreshold = 1024;
    public int HighResolutionMemoryThreshold = 768;
    /// <summary>
    /// Read only in Awake and Destroy, so it must hold its final value before Awake runs; setting
    /// GAME later does not load the parts Awake skipped.
    /// </summary>
    public SceneType sceneType = SceneType.MENU;

    /// <summary>
    /// Every five-element pose array is indexed by character in the fixed order Bundi 0, Deevah 1,
    /// Djane 2, Martia 3, Meana 4; LoadParts, the LoadHead/Body/FeetParts switches and the
    /// completed-story methods all write by that order, so the size of 5 and the order must change
    /// together.
    /// </summary>
    public Texture2D[] frontHead = new Texture2D[5];
    public Texture2D[] frontBody = new Texture2D[5];
    public Texture2D[] frontFeet = new Texture2D[5];
    public Texture2D[] jumpHead = new Texture2D[5];
    public Texture2D[] jumpBody = new Texture2D[5];
    public Texture2D[] jumpFeet = new Texture2D[5];
    public Texture2D[] ascendingHead = new Texture2D[5];
    public Texture2D[] ascendingBody = new Texture2D[5];
    public Texture2D[] ascendingFeet = new Texture2D[5];
    public Texture2D[] apexHead = new Texture2D[5];
    public Texture2D[] apexBody = new Texture2D[5];
    public Texture2D[] apexFeet = new Texture2D[5];
    public Texture2D[] descendingHead = new Texture2D[5];
    public Texture2D[] descendingBody = new Texture2D[5];
    public Texture2D[] descendingFeet = new Texture2D[5];
    public Texture2D[] impactHead = new Texture2D[5];
    public Texture2D[] impactBody = new Texture2D[5];
    public Texture2D[] impactFeet = new Texture2D[5];
    public Texture2D[] recoveryHead = new Texture2D[5];
    public Texture2D[] recoveryBody = new Texture2D[5];
    public Texture2D[] recoveryFeet = new Texture2D[5];
    public Texture2D[] cheerHead = new Texture2D[5];
    public Texture2D[] cheerBody = new Texture2D[5];
    public Texture2D[] cheerFeet = new Texture2D[5];

    /// <summary>
    /// Each ability array holds five frames of one character's ability head, files head1 to head5
    /// under Textures/Abilities, written by LoadAbilities.
    /// </summary>
    public Texture2D[] abilityBundiHead = new Texture2D[5];
    public Texture2D[] abilityDeevahHead = new Texture2D[5];
    public Texture2D[] abilityDjaneHead = new Texture2D[5];
    public Texture2D[] abilityMartiaHead = new Texture2D[5];
    public Texture2D[] abilityMeanaHead = new Texture2D[5];

    /// <summary>
    /// LoadBackgrounds fills all three slots; the completed-story loaders swap in a new array and
    /// fill only slots 0 and 1, leaving slot 2 null.
    /// </summary>
    public Texture2D[] backgrounds = new Texture2D[3];

    /// <summary>
    /// Keyed by the pack's iconLocation (high resolution) or backgroundLocation (plain resolution)
    /// string, filled by LoadPacks and emptied by UnloadPacks.
    /// </summary>
    public Dictionary<string, Texture2D> packTextures = new Dictionary<string, Texture2D>();
    public Texture2D defaultPackTexture;
    /// <summary>
    /// One background image per location, loaded by LoadLevelPreview for the level's location and
    /// released together in UnloadLevelPreview.
    /// </summary>
    public Texture2D cafeteria;
    public Texture2D gym;
    public Texture2D hallway;
    public Texture2D lair;
    public Texture2D outdoor;

    /// <summary>
    /// Each array length equals the number of frames its loaders write, for example coach1 to
    /// coach5 for the five coach slots; a loader writing one index past the length would throw
    /// IndexOutOfRangeException.
    /// </summary>
    public Texture2D[] book = new Texture2D[4];
    public Texture2D[] evilScientist = new Texture2D[4];
    public Texture2D[] janitor = new Texture2D[3];
    public Texture2D[] coach = new Texture2D[5];
    public Texture2D[] hallboy = new Texture2D[3];
    public Texture2D[] hallgirl = new Texture2D[3];
    public Texture2D[] lunchlady = new Texture2D[5];

    /// <summary>
    /// Slot 0 holds the plain story image and slot 1 the "_p" image of the same character, loaded
    /// by the Intro2Story and CharacterSelectionDetails branches of LoadStory.
    /// </summary>
    public Texture2D[] bundiTextures = new Texture2D[2];
    public Texture2D[] deevahTextures = new Texture2D[2];
    public Texture2D[] djaneTextures = new Texture2D[2];
    public Texture2D[] martiaTextures = new Texture2D[2];
    public Texture2D[] meanaTextures = new Texture2D[2];

    /// <summary>
    /// hero and enemy are set by LoadLevelWinner; enemy through enemy4 are also reused by the
    /// completed-story loaders for frames of the current and next enemy.
    /// </summary>
    public Texture2D hero;
    public Texture2D enemy;
    public Texture2D enemy1;
    public Texture2D enemy2;
    public Texture2D enemy3;
    public Texture2D enemy4;

    /// <summary>
    /// Filled by the CharacterSelection and Intro3Story story branches with "_p" images, and by
    /// LoadCompletedGameStory with the plain images, so whichever ran last decides what these
    /// fields hold.
    /// </summary>
    public Texture2D cloudTexture;
    public Texture2D bundiTexture;
    public Texture2D deevahTexture;
    public Texture2D djaneTexture;
    public Texture2D martiaTexture;
    public Texture2D meanaTexture;
    public Texture2D heliTexture;

    /// <summary>
    /// Written by the Intro4Story branch, by LoadLevelPreview for the location's or next unlock's
    /// character, and cleared by both UnloadStory("Intro4Story") and UnloadLevelPreview.
    /// </summary>
    public Texture2D bundiTexture1;
    public Texture2D deevahTexture1;
    public Texture2D djaneTexture1;
    public Texture2D martiaTexture1;
    public Texture2D meanaTexture1;
    public Texture2D henchmenTexture;

    /// <summary>
    /// The plain pair belongs to CharacterSelection and the "1" pair plus swapTexture to
    /// CharacterSelectionDetails, so each screen can be unloaded without clearing the other's
    /// frames.
    /// </summary>
    public Texture2D faceFrameTexture;
    public Texture2D nameFrameTexture;
    public Texture2D faceFrameTexture1;
    public Texture2D nameFrameTexture1;
    public Texture2D swapTexture;

    /// <summary>
    /// Filled by LoadCompletedDefaults for both completed-story screens and released by
    /// UnloadCompletedPackStory.
    /// </summary>
    public Texture2D capsuleTexture;
    public Texture2D redBurstTexture;
    public Texture2D yellowBurstTexture;
    public Texture2D smokeTexture;

    /// <summary>
    /// Set by LoadLevelPreview for lair from packs and by both completed-story loaders, each with
    /// its own choice of book images.
    /// </summary>
    public Texture2D bookTexture;
    public Texture2D bookTexture1;

    /// <summary>
    /// Display text for the completed-pack screen: enemyName names the current location's enemy,
    /// enemyName1 the next location's, and enemyText is the next enemy's line;
    /// LoadCompletedGameStory sets only enemyName.
    /// </summary>
    public string enemyName;
    public string enemyName1;
    public string enemyText;

    private string resolutionAppend = string.Empty;
    
    /// <summary>
    /// Maps a pack's location string to a resource path under Textures/Packs or Textures/Packs@2x,
    /// so LoadPacks can show pack art from local resources instead of the remote location.
    /// </summary>
    private Dictionary<string, string> packImageMap;

    /**
	 * Singleton getter for our manager.
	 **/
    public static TextureManager Instance
    {
        // Returns the TextureManager whose Awake ran last, or null before any has run, so callers
        // that run before Awake see null.
        get
        {
            return instance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        // No check for an existing instance: a later TextureManager's Awake overwrites this, so
        // Instance always points at the most recently awakened component.
        instance = this;

        // Frees assets no longer referenced, such as textures held by a previous scene's objects,
        // before this scene starts loading its own.
        Resources.UnloadUnusedAssets();

        // Use high resolution for displays 1024 in width or above
        if (Screen.currentResolution.width >= this.HighResolutionWidthThreshold)
        {
            // For example, a 2048-pixel-wide screen with the default threshold 1024 gives "@2x",
            // so LoadBackgrounds("gym") loads "Textures/Backgrounds@2x/gym1@2x".
            this.resolutionAppend = "@2x";
            UseHighResolution = true;
        }
        else
        {
            // Below the threshold the suffix is empty, so the same call loads
            // "Textures/Backgrounds/gym1".
            this.resolutionAppend = string.Empty;
            UseHighResolution = false;
        }

        // Pack images
        this.packImageMap = new Dictionary<string, string>();
        // Dictionary.Add throws ArgumentException on a key already present, so every entry here
        // needs a distinct location string; values pair a plain path or an "@2x" path with each
        // key.
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/12/07/66582", "Textures/Packs/default");
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/12/07/66589", "Textures/Packs@2x/default@2x");
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/12/07/66382", "Textures/Packs/schoolyard");
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/12/07/66383", "Textures/Packs@2x/schoolyard@2x");
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/12/07/66384", "Textures/Packs/hallway");
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/12/07/66391", "Textures/Packs@2x/hallway@2x");
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/12/07/66398", "Textures/Packs/cafeteria");
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/12/07/66399", "Textures/Packs@2x/cafeteria@2x");
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/12/07/66538", "Textures/Packs/gym");
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/12/07/66539", "Textures/Packs@2x/gym@2x");
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/12/07/66400", "Textures/Packs/lair");
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/12/07/66401", "Textures/Packs@2x/lair@2x");

        // This second group of keys points at the same twelve resource paths as the first group,
        // so either form of a pack's location string resolves to the same local art.
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/11/21/11893", "Textures/Packs/default");
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/11/21/11894", "Textures/Packs@2x/default@2x");
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/11/21/11895", "Textures/Packs/schoolyard");
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/11/21/11896", "Textures/Packs@2x/schoolyard@2x");
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/11/21/11897", "Textures/Packs/hallway");
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/11/21/11898", "Textures/Packs@2x/hallway@2x");
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/11/21/11899", "Textures/Packs/cafeteria");
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/11/21/11900", "Textures/Packs@2x/cafeteria@2x");
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/11/21/11901", "Textures/Packs/gym");
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/11/21/11902", "Textures/Packs@2x/gym@2x");
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/11/21/11903", "Textures/Packs/lair");
        this.packImageMap.Add("http://com.valtelor.stage.s3.amazonaws.com/media/2012/11/21/11904", "Textures/Packs@2x/lair@2x");

        // STORY has no case and falls through, so only GAME loads anything here; the story and
        // menu screens call their Load methods themselves.
        switch (sceneType)
        {
            case SceneType.MENU:
                break;
            case SceneType.GAME:
                // Runs after resolutionAppend is set above, so the parts load at the resolution
                // just chosen.
                LoadActiveParts();
                break;
        }
    }

    void Start()
    {

    }

    /// <summary>
    /// Releases what a GAME scene loaded in Awake plus LoadBackgrounds; the other scene types only
    /// get the unused-asset sweep below.
    /// </summary>
    void Destroy()
    {
        switch (sceneType)
        {
            case SceneType.MENU:
                break;
            case SceneType.GAME:
                // Passed by ref so UnloadTextures can replace the field with a fresh array of
                // three nulls after unloading the old textures.
                UnloadTextures(ref backgrounds);
                UnloadCharacters();
                break;
        }

        // Runs for every scene type, after the explicit unloads, so textures whose fields were
        // just cleared can also be freed.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Loads the packs.
    /// </summary>
    public void LoadPacks()
    {
        // Reads the pack list from MenuManager's current profile, so MenuManager.Instance and its
        // current profile must exist before this is called.
        int packCount = MenuManager.Instance.profiles.currentProfile.packs.Count;

        // Clear only drops the references without unloading; call UnloadPacks first to release the
        // textures held from an earlier load.
        this.packTextures.Clear();

        for (int i = 0; i < packCount; i++)
        {
            DefaultGamePack pack = MenuManager.Instance.profiles.currentProfile.packs[i];

            // Only indices 0 to 5 pass, so at most the first six packs get art; for a profile with
            // eight packs, packs 6 and 7 are skipped.
            if (i <= 5)
            {
                // High resolution keys by iconLocation and plain resolution by backgroundLocation;
                // the texture loaded is whatever path the map stores for that string, which
                // carries its own "@2x" or plain folder.
                if (UseHighResolution)
                {
                    if (pack.iconLocation != null && this.packImageMap.ContainsKey(pack.iconLocation))
                    {
                        // A location missing from packImageMap is skipped, and two of the first
                        // six packs with the same location string would make Add throw
                        // ArgumentException; Resources.Load gives null when no asset exists at the
                        // mapped path.
                        this.packTextures.Add(pack.iconLocation, Resources.Load(this.packImageMap[pack.iconLocation]) as Texture2D);
                    }
                }
                else
                {
                    if (pack.backgroundLocation != null && this.packImageMap.ContainsKey(pack.backgroundLocation))
                    {
                        this.packTextures.Add(pack.backgroundLocation, Resources.Load(this.packImageMap[pack.backgroundLocation]) as Texture2D);
                    }
                }
            }
        }

        // Loaded for every call, even with zero packs; for example "@2x" gives
        // "Textures/Packs@2x/default@2x" and an empty suffix gives "Textures/Packs/default".
        this.defaultPackTexture = Resources.Load(string.Format("Textures/Packs{0}/default{0}", resolutionAppend)) as Texture2D;
    }

    public void LoadStory(string name)
    {
        // Matches the story name exactly and case-sensitively; a name matching no branch loads
        // nothing, and a null name throws NullReferenceException. UnloadStory has one branch for
        // each name here that releases the same fields.
        if (name.Equals("Intro1Story"))
        {
            // Intro story objects
            this.book[0] = Resources.Load(string.Format("Textures/Stories{0}/book1{0}", resolutionAppend)) as Texture2D;
            this.book[1] = Resources.Load(string.Format("Textures/Stories{0}/book2{0}", resolutionAppend)) as Texture2D;
            this.book[2] = Resources.Load(string.Format("Textures/Stories{0}/book3{0}", resolutionAppend)) as Texture2D;
            this.book[3] = Resources.Load(string.Format("Textures/Stories{0}/book4{0}", resolutionAppend)) as Texture2D;

            this.evilScientist[0] = Resources.Load(string.Format("Textures/Stories{0}/est1{0}", resolutionAppend)) as Texture2D;
            this.evilScientist[1] = Resources.Load(string.Format("Textures/Stories{0}/est2{0}", resolutionAppend)) as Texture2D;
            this.evilScientist[2] = Resources.Load(string.Format("Textures/Stories{0}/est3{0}", resolutionAppend)) as Texture2D;
            this.evilScientist[3] = Resources.Load(string.Format("Textures/Stories{0}/est4{0}", resolutionAppend)) as Texture2D;
        }
        else if (name.Equals("Intro2Story"))
        {
            // Intro story objects
            this.bundiTextures[0] = Resources.Load(string.Format("Textures/Stories{0}/bundi{0}", resolutionAppend)) as Texture2D;
            // Same path pattern as the other story images: with "@2x", "bundi_p" becomes
            // "Textures/Stories@2x/bundi_p@2x".
            this.bundiTextures[1] = Resources.Load(string.Format("Textures/Stories{0}/bundi_p{0}", resolutionAppend)) as Texture2D;

            this.deevahTextures[0] = Resources.Load(string.Format("Textures/Stories{0}/deevah{0}", resolutionAppend)) as Texture2D;
            this.deevahTextures[1] = Resources.Load(string.Format("Textures/Stories{0}/deevah_p{0}", resolutionAppend)) as Texture2D;

            this.djaneTextures[0] = Resources.Load(string.Format("Textures/Stories{0}/djane{0}", resolutionAppend)) as Texture2D;
            this.djaneTextures[1] = Resources.Load(string.Format("Textures/Stories{0}/djane_p{0}", resolutionAppend)) as Texture2D;

            this.martiaTextures[0] = Resources.Load(string.Format("Textures/Stories{0}/martia{0}", resolutionAppend)) as Texture2D;
            this.martiaTextures[1] = Resources.Load(string.Format("Textures/Stories{0}/martia_p{0}", resolutionAppend)) as Texture2D;

            this.meanaTextures[0] = Resources.Load(string.Format("Textures/Stories{0}/meana{0}", resolutionAppend)) as Texture2D;
            this.meanaTextures[1] = Resources.Load(string.Format("Textures/Stories{0}/meana_p{0}", resolutionAppend)) as Texture2D;

            this.cloudTexture = Resources.Load(string.Format("Textures/Stories{0}/cloud{0}", resolutionAppend)) as Texture2D;
        }
        else if (name.Equals("CharacterSelection"))
        {
            this.bundiTexture = Resources.Load(string.Format("Textures/Stories{0}/bundi_p{0}", resolutionAppend)) as Texture2D;
            this.deevahTexture = Resources.Load(string.Format("Textures/Stories{0}/deevah_p{0}", resolutionAppend)) as Texture2D;
            this.djaneTexture = Resources.Load(string.Format("Textures/Stories{0}/djane_p{0}", resolutionAppend)) as Texture2D;
            this.martiaTexture = Resources.Load(string.Format("Textures/Stories{0}/martia_p{0}", resolutionAppend)) as Texture2D;
            this.meanaTexture = Resources.Load(string.Format("Textures/Stories{0}/meana_p{0}", resolutionAppend)) as Texture2D;
            // These two format strings contain no {0}, so resolutionAppend is ignored and the
            // frame textures load from the same path at every resolution; the flip texture in the
            // details branch below works the same way.
            this.faceFrameTexture = Resources.Load(string.Format("Textures/GUI/menus/btnbg", resolutionAppend)) as Texture2D;
            this.nameFrameTexture = Resources.Load(string.Format("Textures/GUI/menus/btnbgwide", resolutionAppend)) as Texture2D;
        }
        else if (name.Equals("CharacterSelectionDetails"))
        {
            // Intro story objects
            this.bundiTextures[0] = Resources.Load(string.Format("Textures/Stories{0}/bundi{0}", resolutionAppend)) as Texture2D;
            this.bundiTextures[1] = Resources.Load(string.Format("Textures/Stories{0}/bundi_p{0}", resolutionAppend)) as Texture2D;

            this.deevahTextures[0] = Resources.Load(string.Format("Textures/Stories{0}/deevah{0}", resolutionAppend)) as Texture2D;
            this.deevahTextures[1] = Resources.Load(string.Format("Textures/Stories{0}/deevah_p{0}", resolutionAppend)) as Texture2D;

            this.djaneTextures[0] = Resources.Load(string.Format("Textures/Stories{0}/djane{0}", resolutionAppend)) as Texture2D;
            this.djaneTextures[1] = Resources.Load(string.Format("Textures/Stories{0}/djane_p{0}", resolutionAppend)) as Texture2D;

            this.martiaTextures[0] = Resources.Load(string.Format("Textures/Stories{0}/martia{0}", resolutionAppend)) as Texture2D;
            this.martiaTextures[1] = Resources.Load(string.Format("Textures/Stories{0}/martia_p{0}", resolutionAppend)) as Texture2D;

            this.meanaTextures[0] = Resources.Load(string.Format("Textures/Stories{0}/meana{0}", resolutionAppend)) as Texture2D;
            this.meanaTextures[1] = Resources.Load(string.Format("Textures/Stories{0}/meana_p{0}", resolutionAppend)) as Texture2D;

            this.faceFrameTexture1 = Resources.Load(string.Format("Textures/GUI/menus/btnbg", resolutionAppend)) as Texture2D;
            this.nameFrameTexture1 = Resources.Load(string.Format("Textures/GUI/menus/btnbgwide", resolutionAppend)) as Texture2D;
            this.swapTexture = Resources.Load(string.Format("Textures/GUI/menus/flip", resolutionAppend)) as Texture2D;
        }
        else if (name.Equals("Intro3Story"))
        {
            // Intro story objects
            this.bundiTexture = Resources.Load(string.Format("Textures/Stories{0}/bundi_p{0}", resolutionAppend)) as Texture2D;
            this.deevahTexture = Resources.Load(string.Format("Textures/Stories{0}/deevah_p{0}", resolutionAppend)) as Texture2D;
            this.djaneTexture = Resources.Load(string.Format("Textures/Stories{0}/djane_p{0}", resolutionAppend)) as Texture2D;
            this.martiaTexture = Resources.Load(string.Format("Textures/Stories{0}/martia_p{0}", resolutionAppend)) as Texture2D;
            this.meanaTexture = Resources.Load(string.Format("Textures/Stories{0}/meana_p{0}", resolutionAppend)) as Texture2D;
            this.heliTexture = Resources.Load(string.Format("Textures/Stories{0}/heli{0}", resolutionAppend)) as Texture2D;
        }
        else if (name.Equals("Intro4Story"))
        {
            // Intro story objects
            this.bundiTexture1 = Resources.Load(string.Format("Textures/Stories{0}/bundi_p{0}", resolutionAppend)) as Texture2D;
            this.deevahTexture1 = Resources.Load(string.Format("Textures/Stories{0}/deevah_p{0}", resolutionAppend)) as Texture2D;
            this.djaneTexture1 = Resources.Load(string.Format("Textures/Stories{0}/djane_p{0}", resolutionAppend)) as Texture2D;
            this.martiaTexture1 = Resources.Load(string.Format("Textures/Stories{0}/martia_p{0}", resolutionAppend)) as Texture2D;
            this.meanaTexture1 = Resources.Load(string.Format("Textures/Stories{0}/meana_p{0}", resolutionAppend)) as Texture2D;

            this.evilScientist[0] = Resources.Load(string.Format("Textures/Stories{0}/est1{0}", resolutionAppend)) as Texture2D;
            this.evilScientist[1] = Resources.Load(string.Format("Textures/Stories{0}/est2{0}", resolutionAppend)) as Texture2D;
            this.evilScientist[2] = Resources.Load(string.Format("Textures/Stories{0}/est3{0}", resolutionAppend)) as Texture2D;
            this.evilScientist[3] = Resources.Load(string.Format("Textures/Stories{0}/est4{0}", resolutionAppend)) as Texture2D;

            // One combined henchmen image, released only by UnloadStory("Intro4Story").
            this.henchmenTexture = Resources.Load(string.Format("Textures/Stories{0}/enemies{0}", resolutionAppend)) as Texture2D;
        }
    }

    /// <summary>
    /// Loads the backgrounds.
    /// </summary>
    /// <param name="name">Name.</param>
    public void LoadBackgrounds(string name)
    {
        // {1} is the location name and {0} the suffix, so with an empty suffix name "hallway"
        // loads hallway1, hallway2 and hallway3 from Textures/Backgrounds; existing textures in
        // the array are overwritten, not unloaded.
        this.backgrounds[0] = Resources.Load(string.Format("Textures/Backgrounds{0}/{1}1{0}", resolutionAppend, name)) as Texture2D;
        this.backgrounds[1] = Resources.Load(string.Format("Textures/Backgrounds{0}/{1}2{0}", resolutionAppend, name)) as Texture2D;
        this.backgrounds[2] = Resources.Load(string.Format("Textures/Backgrounds{0}/{1}3{0}", resolutionAppend, name)) as Texture2D;
    }

    /// <summary>
    /// Loads the characters.
    /// </summary>
    private void LoadCharacters()
    {
        // front
        LoadParts(ref this.frontHead, "head1");
        // Together with the head1 call above, each LoadParts call fills one pose array for all
        // five characters, so this method loads every pose of every character plus every ability
        // head, 29 arrays in all, where LoadActiveParts loads only the chosen characters' slots.
        LoadParts(ref this.frontBody, "body1");
        LoadParts(ref this.frontFeet, "legs1");

        // jumping
        LoadParts(ref this.jumpHead, "head3");
        LoadParts(ref this.jumpBody, "body3");
        LoadParts(ref this.jumpFeet, "legs3");

        // ascending
        LoadParts(ref this.ascendingHead, "head4");
        LoadParts(ref this.ascendingBody, "body4");
        LoadParts(ref this.ascendingFeet, "legs4");

        // apex
        LoadParts(ref this.apexHead, "head5");
        LoadParts(ref this.apexBody, "body5");
        LoadParts(ref this.apexFeet, "legs5");

        // descending
        LoadParts(ref this.descendingHead, "head6");
        LoadParts(ref this.descendingBody, "body6");
        LoadParts(ref this.descendingFeet, "legs6");

        // impact
        LoadParts(ref this.impactHead, "head7");
        LoadParts(ref this.impactBody, "body7");
        LoadParts(ref this.impactFeet, "legs7");

        // recovery
        LoadParts(ref this.recoveryHead, "head9");
        LoadParts(ref this.recoveryBody, "body9");
        LoadParts(ref this.recoveryFeet, "legs9");

        // cheer
        LoadParts(ref this.cheerHead, "head10");
        LoadParts(ref this.cheerBody, "body10");
        LoadParts(ref this.cheerFeet, "legs10");

        // The second argument must equal the lowercase Character name, because LoadAbilities uses
        // it as the file prefix.
        LoadAbilities(ref abilityBundiHead, "bundi");
        LoadAbilities(ref abilityDeevahHead, "deevah");
        LoadAbilities(ref abilityDjaneHead, "djane");
        LoadAbilities(ref abilityMartiaHead, "martia");
        LoadAbilities(ref abilityMeanaHead, "meana");
    }

    /// <summary>
    /// Loads the active parts.
    /// </summary>
    public void LoadActiveParts()
    {
        // Unloading first replaces every pose and ability array with fresh null arrays, so after
        // this method only the chosen characters' slots hold textures and every other slot is
        // null.
        UnloadCharacters();

        // Head, body and feet each read their own PlayerPrefs key, so the three can belong to
        // different characters; for example a Deevah head fills slot 1 of the head arrays while a
        // Meana body fills slot 4 of the body arrays.
        ZalvaZo.Character headPart = GetCurrentCharacter("CurrentHead");
        LoadHeadParts(headPart);

        ZalvaZo.Character bodyPart = GetCurrentCharacter("CurrentBody");
        LoadBodyParts(bodyPart);

        ZalvaZo.Character feetpart = GetCurrentCharacter("CurrentFoot");
        LoadFeetParts(feetpart);
    }

    /// <summary>
    /// Loads the head parts.
    /// </summary>
    /// <param name="character">Character.</param>
    private void LoadHeadParts(ZalvaZo.Character character)
    {
        // Stays 0 for any Character value outside the five cases, so such a value would write into
        // Bundi's slot.
        int index = 0;
        // The enum name lowered gives the file prefix, for example Djane becomes "djane" and the
        // jump head path becomes "Textures/Parts@2x/djane_head3@2x" at high resolution.
        string partCharacter = character.ToString().ToLower();

        // Only the head loader also loads the character's five ability heads, so ability art
        // follows the chosen head, not the body or feet.
        switch (character)
        {
            case ZalvaZo.Character.Bundi:
                LoadAbilities(ref abilityBundiHead, partCharacter);
                index = 0;
                break;
            case ZalvaZo.Character.Deevah:
                LoadAbilities(ref abilityDeevahHead, partCharacter);
                index = 1;
                break;
            case ZalvaZo.Character.Djane:
                LoadAbilities(ref abilityDjaneHead, partCharacter);
                index = 2;
                break;
            case ZalvaZo.Character.Martia:
                LoadAbilities(ref abilityMartiaHead, partCharacter);
                index = 3;
                break;
            case ZalvaZo.Character.Meana:
                LoadAbilities(ref abilityMeanaHead, partCharacter);
                index = 4;
                break;
        }

        // front
        this.frontHead[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_head1{1}", partCharacter, resolutionAppend)) as Texture2D;

        // jumping
        this.jumpHead[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_head3{1}", partCharacter, resolutionAppend)) as Texture2D;

        // ascending
        this.ascendingHead[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_head4{1}", partCharacter, resolutionAppend)) as Texture2D;

        // apex
        this.apexHead[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_head5{1}", partCharacter, resolutionAppend)) as Texture2D;

        // descending
        this.descendingHead[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_head6{1}", partCharacter, resolutionAppend)) as Texture2D;

        // impact
        this.impactHead[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_head7{1}", partCharacter, resolutionAppend)) as Texture2D;

        // recovery
        this.recoveryHead[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_head9{1}", partCharacter, resolutionAppend)) as Texture2D;

        // cheer
        this.cheerHead[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_head10{1}", partCharacter, resolutionAppend)) as Texture2D;
    }

    /// <summary>
    /// Loads the body parts.
    /// </summary>
    /// <param name="character">Character.</param>
    private void LoadBodyParts(ZalvaZo.Character character)
    {
        // Uses the same character-to-slot order as LoadHeadParts so a character's head, body and
        // feet land at the same index.
        int index = 0;
        // Builds the file prefix the same way as the head loader, for example Martia gives
        // "martia_body1" for the front pose.
        string partCharacter = character.ToString().ToLower();

        switch (character)
        {
            case ZalvaZo.Character.Bundi:
                index = 0;
                break;
            case ZalvaZo.Character.Deevah:
                index = 1;
                break;
            case ZalvaZo.Character.Djane:
                index = 2;
                break;
            case ZalvaZo.Character.Martia:
                index = 3;
                break;
            case ZalvaZo.Character.Meana:
                index = 4;
                break;
        }

        // front
        this.frontBody[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_body1{1}", partCharacter, resolutionAppend)) as Texture2D;

        // jumping
        this.jumpBody[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_body3{1}", partCharacter, resolutionAppend)) as Texture2D;

        // ascending
        this.ascendingBody[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_body4{1}", partCharacter, resolutionAppend)) as Texture2D;

        // apex
        this.apexBody[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_body5{1}", partCharacter, resolutionAppend)) as Texture2D;

        // descending
        this.descendingBody[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_body6{1}", partCharacter, resolutionAppend)) as Texture2D;

        // impact
        this.impactBody[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_body7{1}", partCharacter, resolutionAppend)) as Texture2D;

        // recovery
        this.recoveryBody[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_body9{1}", partCharacter, resolutionAppend)) as Texture2D;

        // cheer
        this.cheerBody[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_body10{1}", partCharacter, resolutionAppend)) as Texture2D;
    }

    /// <summary>
    /// Loads the feet parts.
    /// </summary>
    /// <param name="character">Character.</param>
    private void LoadFeetParts(ZalvaZo.Character character)
    {
        // Feet textures use "legs" in their file names, for example "meana_legs10" for Meana's
        // cheer pose in slot 4.
        int index = 0;
        string partCharacter = character.ToString().ToLower();

        switch (character)
        {
            case ZalvaZo.Character.Bundi:
                index = 0;
                break;
            case ZalvaZo.Character.Deevah:
                index = 1;
                break;
            case ZalvaZo.Character.Djane:
                index = 2;
                break;
            case ZalvaZo.Character.Martia:
                index = 3;
                break;
            case ZalvaZo.Character.Meana:
                index = 4;
                break;
        }

        // front
        this.frontFeet[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_legs1{1}", partCharacter, resolutionAppend)) as Texture2D;

        // jumping
        this.jumpFeet[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_legs3{1}", partCharacter, resolutionAppend)) as Texture2D;

        // ascending
        this.ascendingFeet[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_legs4{1}", partCharacter, resolutionAppend)) as Texture2D;

        // apex
        this.apexFeet[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_legs5{1}", partCharacter, resolutionAppend)) as Texture2D;

        // descending
        this.descendingFeet[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_legs6{1}", partCharacter, resolutionAppend)) as Texture2D;

        // impact
        this.impactFeet[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_legs7{1}", partCharacter, resolutionAppend)) as Texture2D;

        // recovery
        this.recoveryFeet[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_legs9{1}", partCharacter, resolutionAppend)) as Texture2D;

        // cheer
        this.cheerFeet[index] = Resources.Load(string.Format("Textures/Parts{1}/{0}_legs10{1}", partCharacter, resolutionAppend)) as Texture2D;
    }

    /// <summary>
    /// Loads the parts.
    /// </summary>
    /// <param name="textures">Textures.</param>
    /// <param name="part">Part.</param>
    private void LoadParts(ref Texture2D[] textures, string part)
    {
        // The five writes follow the slot order Bundi to Meana; for example part "head3" with
        // "@2x" loads "Textures/Parts@2x/bundi_head3@2x" into slot 0.
        textures[0] = Resources.Load(string.Format("Textures/Parts{1}/bundi_{0}{1}", part, resolutionAppend)) as Texture2D;
        textures[1] = Resources.Load(string.Format("Textures/Parts{1}/deevah_{0}{1}", part, resolutionAppend)) as Texture2D;
        textures[2] = Resources.Load(string.Format("Textures/Parts{1}/djane_{0}{1}", part, resolutionAppend)) as Texture2D;
        textures[3] = Resources.Load(string.Format("Textures/Parts{1}/martia_{0}{1}", part, resolutionAppend)) as Texture2D;
        textures[4] = Resources.Load(string.Format("Textures/Parts{1}/meana_{0}{1}", part, resolutionAppend)) as Texture2D;
    }

    /// <summary>
    /// Loads the abilities.
    /// </summary>
    /// <param name="textures">Textures.</param>
    /// <param name="character">Character.</param>
    private void LoadAbilities(ref Texture2D[] textures, string character)
    {
        // {0} is the lowercase character name, so "bundi" with an empty suffix loads
        // "Textures/Abilities/bundi_head1" through "bundi_head5" into slots 0 to 4; the array must
        // hold at least five elements.
        textures[0] = Resources.Load(string.Format("Textures/Abilities{1}/{0}_head1{1}", character, resolutionAppend)) as Texture2D;
        textures[1] = Resources.Load(string.Format("Textures/Abilities{1}/{0}_head2{1}", character, resolutionAppend)) as Texture2D;
        textures[2] = Resources.Load(string.Format("Textures/Abilities{1}/{0}_head3{1}", character, resolutionAppend)) as Texture2D;
        textures[3] = Resources.Load(string.Format("Textures/Abilities{1}/{0}_head4{1}", character, resolutionAppend)) as Texture2D;
        textures[4] = Resources.Load(string.Format("Textures/Abilities{1}/{0}_head5{1}", character, resolutionAppend)) as Texture2D;
    }

    /// <summary>
    /// Loads the level preview.
    /// </summary>
    /// <param name="level">Level.</param>
    /// <param name="isFromPacks">If set to <c>true</c> is from packs.</param>
    public void LoadLevelPreview(DefaultGameLevel level, bool isFromPacks)
    {
        // The location name decides which enemy frames and background load; a location matching
        // none of the five branches loads only the next-unlock portrait when isFromPacks is true.
        string location = LoadGame.GetGameLocation(level);

        if (location.Equals("hallway"))
        {
            // Outside packs each location loads one fixed character portrait: hallway Bundi,
            // outdoor Martia, gym Deevah, cafeteria Djane and lair Meana.
            if (!isFromPacks)
            {
                this.bundiTexture1 = Resources.Load(string.Format("Textures/Stories{0}/bundi_p{0}", resolutionAppend)) as Texture2D;
            }

            // Three hallboy and three hallgirl frames fill their arrays exactly; both sets load so
            // the screen can show either.
            this.hallboy[0] = Resources.Load(string.Format("Textures/Enemies{0}/hallboy1{0}", resolutionAppend)) as Texture2D;
            this.hallboy[1] = Resources.Load(string.Format("Textures/Enemies{0}/hallboy2{0}", resolutionAppend)) as Texture2D;
            this.hallboy[2] = Resources.Load(string.Format("Textures/Enemies{0}/hallboy3{0}", resolutionAppend)) as Texture2D;

            this.hallgirl[0] = Resources.Load(string.Format("Textures/Enemies{0}/hallgirl1{0}", resolutionAppend)) as Texture2D;
            this.hallgirl[1] = Resources.Load(string.Format("Textures/Enemies{0}/hallgirl2{0}", resolutionAppend)) as Texture2D;
            this.hallgirl[2] = Resources.Load(string.Format("Textures/Enemies{0}/hallgirl3{0}", resolutionAppend)) as Texture2D;

            this.hallway = Resources.Load(string.Format("Textures/Backgrounds{0}/hallway1{0}", resolutionAppend)) as Texture2D;
        }
        else if (location.Equals("outdoor"))
        {
            if (!isFromPacks)
            {
                this.martiaTexture1 = Resources.Load(string.Format("Textures/Stories{0}/martia_p{0}", resolutionAppend)) as Texture2D;
            }

            this.janitor[0] = Resources.Load(string.Format("Textures/Enemies{0}/janitor1{0}", resolutionAppend)) as Texture2D;
            this.janitor[1] = Resources.Load(string.Format("Textures/Enemies{0}/janitor2{0}", resolutionAppend)) as Texture2D;
            this.janitor[2] = Resources.Load(string.Format("Textures/Enemies{0}/janitor3{0}", resolutionAppend)) as Texture2D;

            this.outdoor = Resources.Load(string.Format("Textures/Backgrounds{0}/outdoor1{0}", resolutionAppend)) as Texture2D;
        }
        else if (location.Equals("gym"))
        {
            if (!isFromPacks)
            {
                this.deevahTexture1 = Resources.Load(string.Format("Textures/Stories{0}/deevah_p{0}", resolutionAppend)) as Texture2D;
            }

            this.coach[0] = Resources.Load(string.Format("Textures/Enemies{0}/coach1{0}", resolutionAppend)) as Texture2D;
            this.coach[1] = Resources.Load(string.Format("Textures/Enemies{0}/coach2{0}", resolutionAppend)) as Texture2D;
            this.coach[2] = Resources.Load(string.Format("Textures/Enemies{0}/coach3{0}", resolutionAppend)) as Texture2D;
            this.coach[3] = Resources.Load(string.Format("Textures/Enemies{0}/coach4{0}", resolutionAppend)) as Texture2D;
            this.coach[4] = Resources.Load(string.Format("Textures/Enemies{0}/coach5{0}", resolutionAppend)) as Texture2D;

            this.gym = Resources.Load(string.Format("Textures/Backgrounds{0}/gym1{0}", resolutionAppend)) as Texture2D;
        }
        else if (location.Equals("cafeteria"))
        {
            if (!isFromPacks)
            {
                this.djaneTexture1 = Resources.Load(string.Format("Textures/Stories{0}/djane_p{0}", resolutionAppend)) as Texture2D;
            }

            this.lunchlady[0] = Resources.Load(string.Format("Textures/Enemies{0}/lunchlady1{0}", resolutionAppend)) as Texture2D;
            this.lunchlady[1] = Resources.Load(string.Format("Textures/Enemies{0}/lunchlady2{0}", resolutionAppend)) as Texture2D;
            this.lunchlady[2] = Resources.Load(string.Format("Textures/Enemies{0}/lunchlady3{0}", resolutionAppend)) as Texture2D;
            this.lunchlady[3] = Resources.Load(string.Format("Textures/Enemies{0}/lunchlady4{0}", resolutionAppend)) as Texture2D;
            this.lunchlady[4] = Resources.Load(string.Format("Textures/Enemies{0}/lunchlady5{0}", resolutionAppend)) as Texture2D;

            this.cafeteria = Resources.Load(string.Format("Textures/Backgrounds{0}/cafeteria1{0}", resolutionAppend)) as Texture2D;
        }
        else if (location.Equals("lair"))
        {
            if (!isFromPacks)
            {
                this.meanaTexture1 = Resources.Load(string.Format("Textures/Stories{0}/meana_p{0}", resolutionAppend)) as Texture2D;
            }

            this.evilScientist[0] = Resources.Load(string.Format("Textures/Stories{0}/est1{0}", resolutionAppend)) as Texture2D;
            this.evilScientist[1] = Resources.Load(string.Format("Textures/Stories{0}/est2{0}", resolutionAppend)) as Texture2D;
            this.evilScientist[2] = Resources.Load(string.Format("Textures/Stories{0}/est3{0}", resolutionAppend)) as Texture2D;
            this.evilScientist[3] = Resources.Load(string.Format("Textures/Stories{0}/est4{0}", resolutionAppend)) as Texture2D;

            this.lair = Resources.Load(string.Format("Textures/Backgrounds{0}/lair1{0}", resolutionAppend)) as Texture2D;

            // Only the pack preview of the lair loads the two book images; UnloadLevelPreview
            // releases both fields either way.
            if (isFromPacks)
            {
                this.bookTexture = Resources.Load(string.Format("Textures/Stories{0}/book{0}", resolutionAppend)) as Texture2D;
                this.bookTexture1 = Resources.Load(string.Format("Textures/Stories{0}/book4{0}", resolutionAppend)) as Texture2D;
            }
        }

        // In packs the portrait comes from the next character to unlock for the active pack rather
        // than from the location, and it runs after the location branch so both sets of textures
        // are loaded.
        if (isFromPacks)
        {
            // The result's name is read right away, so this method relies on
            // GetNextCharacterToUnlock returning an item for the active pack.
            PurchaseItemData next = InitWin.GetNextCharacterToUnlock(MenuManager.Instance.ActivePack);

            string nextName = next.name;

            // The name must equal a Character enum name exactly, for example "Djane"; a name
            // matching none of the five loads no portrait.
            if (nextName.Equals(ZalvaZo.Character.Bundi.ToString()))
            {
                this.bundiTexture1 = Resources.Load(string.Format("Textures/Stories{0}/bundi_p{0}", resolutionAppend)) as Texture2D;
            }
            else if (nextName.Equals(ZalvaZo.Character.Deevah.ToString()))
            {
                this.deevahTexture1 = Resources.Load(string.Format("Textures/Stories{0}/deevah_p{0}", resolutionAppend)) as Texture2D;
            }
            else if (nextName.Equals(ZalvaZo.Character.Djane.ToString()))
            {
                this.djaneTexture1 = Resources.Load(string.Format("Textures/Stories{0}/djane_p{0}", resolutionAppend)) as Texture2D;
            }
            else if (nextName.Equals(ZalvaZo.Character.Martia.ToString()))
            {
                this.martiaTexture1 = Resources.Load(string.Format("Textures/Stories{0}/martia_p{0}", resolutionAppend)) as Texture2D;
            }
            else if (nextName.Equals(ZalvaZo.Character.Meana.ToString()))
            {
                this.meanaTexture1 = Resources.Load(string.Format("Textures/Stories{0}/meana_p{0}", resolutionAppend)) as Texture2D;
            }
        }
    }

    /// <summary>
    /// Loads the level winner.
    /// </summary>
    /// <param name="level">Level.</param>
    public void LoadLevelWinner(DefaultGameLevel level)
    {
        // Sets enemy from the location and hero from the current head character; UnloadLevelWinner
        // releases exactly these two fields.
        string location = LoadGame.GetGameLocation(level);

        if (location.Equals("hallway"))
        {
            // Random.Range with int bounds excludes the upper bound, so it returns 0 or 1 and each
            // image has an even chance: 1 gives hallboy, 0 gives hallgirl.
            this.enemy = UnityEngine.Random.Range(0, 2) == 1 ? Resources.Load(string.Format("Textures/Stories{0}/hallboy{0}", resolutionAppend)) as Texture2D : Resources.Load(string.Format("Textures/Stories{0}/hallgirl{0}", resolutionAppend)) as Texture2D;
        }
        else if (location.Equals("outdoor"))
        {
            this.enemy = Resources.Load(string.Format("Textures/Stories{0}/janitor{0}", resolutionAppend)) as Texture2D;
        }
        else if (location.Equals("gym"))
        {
            this.enemy = Resources.Load(string.Format("Textures/Stories{0}/coach{0}", resolutionAppend)) as Texture2D;
        }
        else if (location.Equals("cafeteria"))
        {
            this.enemy = Resources.Load(string.Format("Textures/Stories{0}/lunchlady{0}", resolutionAppend)) as Texture2D;
        }
        else if (location.Equals("lair"))
        {
            // The lair's enemy image comes from the est4 story texture rather than the Enemies
            // folder.
            this.enemy = Resources.Load(string.Format("Textures/Stories{0}/est4{0}", resolutionAppend)) as Texture2D;
        }

        // The hero portrait follows the head choice only, so a player with a Deevah head and Bundi
        // body and feet sees Deevah's portrait.
        ZalvaZo.Character headCharacter = GetCurrentCharacter("CurrentHead");

        switch (headCharacter)
        {
            case ZalvaZo.Character.Bundi:
                this.hero = Resources.Load(string.Format("Textures/Stories{0}/bundi_p{0}", resolutionAppend)) as Texture2D;
                break;
            case ZalvaZo.Character.Deevah:
                this.hero = Resources.Load(string.Format("Textures/Stories{0}/deevah_p{0}", resolutionAppend)) as Texture2D;
                break;
            case ZalvaZo.Character.Djane:
                this.hero = Resources.Load(string.Format("Textures/Stories{0}/djane_p{0}", resolutionAppend)) as Texture2D;
                break;
            case ZalvaZo.Character.Martia:
                this.hero = Resources.Load(string.Format("Textures/Stories{0}/martia_p{0}", resolutionAppend)) as Texture2D;
                break;
            case ZalvaZo.Character.Meana:
                this.hero = Resources.Load(string.Format("Textures/Stories{0}/meana_p{0}", resolutionAppend)) as Texture2D;
                break;
        }
    }

    /// <summary>
    /// Loads the completed pack story.
    /// </summary>
    /// <param name="level">Level.</param>
    /// <param name="selectedCharacter">Selected character.</param>
    /// <param name="rescueCharacter">Rescue character.</param>
    /// <param name="nextRescueCharacter">Next rescue character.</param>
    public void LoadCompletedPackStory(DefaultGameLevel level, int selectedCharacter, int rescueCharacter, int nextRescueCharacter)
    {
        // Loads the capsule, burst and smoke textures shared with LoadCompletedGameStory before
        // the location-specific ones.
        this.LoadCompletedDefaults();
        // Replacing the array drops the old references without unloading them, and only slots 0
        // and 1 are filled below, so slot 2 stays null.
        this.backgrounds = new Texture2D[3];

        string location = LoadGame.GetGameLocation(level);

        // Each branch puts the current location in background slot 0 and the next one in slot 1:
        // outdoor then hallway, hallway then cafeteria, cafeteria then gym, gym then lair; a
        // location matching none leaves both slots null and the enemy fields as they were.
        if (location.Equals("outdoor"))
        {
            this.backgrounds[0] = Resources.Load(string.Format("Textures/Backgrounds{0}/outdoor1{0}", resolutionAppend)) as Texture2D;
            this.backgrounds[1] = Resources.Load(string.Format("Textures/Backgrounds{0}/hallway1{0}", resolutionAppend)) as Texture2D;

            // enemyName and enemy to enemy2 describe the current location's enemy, while
            // enemyName1, enemyText, enemy3 and enemy4 belong to the next location's enemy.
            this.enemyName = "Foul Janitor";
            this.enemyName1 = "Malicious Little Hall Monitors";
            this.enemyText = "Without a hall pass, your trip here will be your last!";

            this.enemy = Resources.Load(string.Format("Textures/Enemies{0}/janitor1{0}", resolutionAppend)) as Texture2D;
            this.enemy1 = Resources.Load(string.Format("Textures/Enemies{0}/janitor2{0}", resolutionAppend)) as Texture2D;
            this.enemy2 = Resources.Load(string.Format("Textures/Enemies{0}/janitor4{0}", resolutionAppend)) as Texture2D;

            // Returns 0 or 1; 0 shows the hallboy frames as the next enemy and 1 the hallgirl
            // frames.
            int randomIndex = UnityEngine.Random.Range(0, 2);

            if (randomIndex == 0)
            {
                this.enemy3 = Resources.Load(string.Format("Textures/Enemies{0}/hallboy2{0}", resolutionAppend)) as Texture2D;
                this.enemy4 = Resources.Load(string.Format("Textures/Enemies{0}/hallboy3{0}", resolutionAppend)) as Texture2D;
            }
            else
            {
                this.enemy3 = Resources.Load(string.Format("Textures/Enemies{0}/hallgirl2{0}", resolutionAppend)) as Texture2D;
                this.enemy4 = Resources.Load(string.Format("Textures/Enemies{0}/hallgirl3{0}", resolutionAppend)) as Texture2D;
            }
        }
        else if (location.Equals("hallway"))
        {
            this.backgrounds[0] = Resources.Load(string.Format("Textures/Backgrounds{0}/hallway1{0}", resolutionAppend)) as Texture2D;
            this.backgrounds[1] = Resources.Load(string.Format("Textures/Backgrounds{0}/cafeteria1{0}", resolutionAppend)) as Texture2D;

            this.enemyName = "Malicious Little Hall Monitors";
            this.enemyName1 = "Wicked Lunch Lady";
            this.enemyText = "Don't push it, my vile food is explosive in more ways than one!";

            // The same coin flip picks which hall monitor set is the current enemy here, since the
            // hallway is the current location in this branch.
            int randomIndex = UnityEngine.Random.Range(0, 2);

            if (randomIndex == 0)
            {
                this.enemy = Resources.Load(string.Format("Textures/Enemies{0}/hallboy1{0}", resolutionAppend)) as Texture2D;
                this.enemy1 = Resources.Load(string.Format("Textures/Enemies{0}/hallboy2{0}", resolutionAppend)) as Texture2D;
                this.enemy2 = Resources.Load(string.Format("Textures/Enemies{0}/hallboy4{0}", resolutionAppend)) as Texture2D;
            }
            else
            {
                this.enemy = Resources.Load(string.Format("Textures/Enemies{0}/hallgirl1{0}", resolutionAppend)) as Texture2D;
                this.enemy1 = Resources.Load(string.Format("Textures/Enemies{0}/hallgirl2{0}", resolutionAppend)) as Texture2D;
                this.enemy2 = Resources.Load(string.Format("Textures/Enemies{0}/hallgirl4{0}", resolutionAppend)) as Texture2D;
            }

            this.enemy3 = Resources.Load(string.Format("Textures/Enemies{0}/lunchlady2{0}", resolutionAppend)) as Texture2D;
            this.enemy4 = Resources.Load(string.Format("Textures/Enemies{0}/lunchlady3{0}", resolutionAppend)) as Texture2D;
        }
        else if (location.Equals("cafeteria"))
        {
            this.backgrounds[0] = Resources.Load(string.Format("Textures/Backgrounds{0}/cafeteria1{0}", resolutionAppend)) as Texture2D;
            this.backgrounds[1] = Resources.Load(string.Format("Textures/Backgrounds{0}/gym1{0}", resolutionAppend)) as Texture2D;

            this.enemyName = "Wicked Lunch Lady";
            this.enemyName1 = "Criminal Coach";
            this.enemyText = "Getting your friend back will be tougher than running laps after lunch!";

            this.enemy = Resources.Load(string.Format("Textures/Enemies{0}/lunchlady1{0}", resolutionAppend)) as Texture2D;
            this.enemy1 = Resources.Load(string.Format("Textures/Enemies{0}/lunchlady2{0}", resolutionAppend)) as Texture2D;
            this.enemy2 = Resources.Load(string.Format("Textures/Enemies{0}/lunchlady6{0}", resolutionAppend)) as Texture2D;

            this.enemy3 = Resources.Load(string.Format("Textures/Enemies{0}/coach2{0}", resolutionAppend)) as Texture2D;
            this.enemy4 = Resources.Load(string.Format("Textures/Enemies{0}/coach3{0}", resolutionAppend)) as Texture2D;
        }
        else if (location.Equals("gym"))
        {
            // Both book fields load the same "book" image in this branch.
            this.bookTexture = Resources.Load(string.Format("Textures/Stories{0}/book{0}", resolutionAppend)) as Texture2D;
            this.bookTexture1 = Resources.Load(string.Format("Textures/Stories{0}/book{0}", resolutionAppend)) as Texture2D;

            this.backgrounds[0] = Resources.Load(string.Format("Textures/Backgrounds{0}/gym1{0}", resolutionAppend)) as Texture2D;
            this.backgrounds[1] = Resources.Load(string.Format("Textures/Backgrounds{0}/lair1{0}", resolutionAppend)) as Texture2D;

            this.enemyName = "Criminal Coach";
            this.enemyName1 = "Evil Scientist";
            this.enemyText = "You've come a long way, but evil always triumphs. Especially if evil is me. Muuaah!";

            this.enemy = Resources.Load(string.Format("Textures/Enemies{0}/coach1{0}", resolutionAppend)) as Texture2D;
            this.enemy1 = Resources.Load(string.Format("Textures/Enemies{0}/coach2{0}", resolutionAppend)) as Texture2D;
            this.enemy2 = Resources.Load(string.Format("Textures/Enemies{0}/coach6{0}", resolutionAppend)) as Texture2D;

            this.enemy3 = Resources.Load(string.Format("Textures/Enemies{0}/est2{0}", resolutionAppend)) as Texture2D;
            this.enemy4 = Resources.Load(string.Format("Textures/Enemies{0}/est3{0}", resolutionAppend)) as Texture2D;
        }

        // Loads every pose for the player's character; values outside 0 to 4 load nothing here but
        // still reach the rescue loaders below.
        switch (selectedCharacter)
        {
            case 0:
                this.LoadHeadParts(ZalvaZo.Character.Bundi);
                this.LoadBodyParts(ZalvaZo.Character.Bundi);
                this.LoadFeetParts(ZalvaZo.Character.Bundi);
                break;
            case 1:
                this.LoadHeadParts(ZalvaZo.Character.Deevah);
                this.LoadBodyParts(ZalvaZo.Character.Deevah);
                this.LoadFeetParts(ZalvaZo.Character.Deevah);
                break;
            case 2:
                this.LoadHeadParts(ZalvaZo.Character.Djane);
                this.LoadBodyParts(ZalvaZo.Character.Djane);
                this.LoadFeetParts(ZalvaZo.Character.Djane);
                break;
            case 3:
                this.LoadHeadParts(ZalvaZo.Character.Martia);
                this.LoadBodyParts(ZalvaZo.Character.Martia);
                this.LoadFeetParts(ZalvaZo.Character.Martia);
                break;
            case 4:
                this.LoadHeadParts(ZalvaZo.Character.Meana);
                this.LoadBodyParts(ZalvaZo.Character.Meana);
                this.LoadFeetParts(ZalvaZo.Character.Meana);
                break;
        }

        // Runs after the selected character so a rescued character with the same index overwrites
        // that slot with the same files.
        this.LoadRescueParts(rescueCharacter);

        // A non-negative value loads only front poses for the next rescue; a negative value
        // instead loads apex, recovery, cheer and jump poses for all five characters.
        if (nextRescueCharacter >= 0)
        {
            this.LoadNextRescueParts(nextRescueCharacter);
        }
        else
        {
            this.LoadUnitedCharacters(true);
        }
    }

    /// <summary>
    /// Loads the rescue parts.
    /// </summary>
    /// <param name="rescue">Rescue.</param>
    private void LoadRescueParts(int rescue)
    {
        // Defaults to Bundi's name, but rescue also indexes the five-element arrays directly, so
        // any value outside 0 to 4 throws IndexOutOfRangeException at the first write rather than
        // falling back.
        string character = ZalvaZo.Character.Bundi.ToString().ToLower();

        switch (rescue)
        {
            case 0:
                character = ZalvaZo.Character.Bundi.ToString().ToLower();
                break;
            case 1:
                character = ZalvaZo.Character.Deevah.ToString().ToLower();
                break;
            case 2:
                character = ZalvaZo.Character.Djane.ToString().ToLower();
                break;
            case 3:
                character = ZalvaZo.Character.Martia.ToString().ToLower();
                break;
            case 4:
                character = ZalvaZo.Character.Meana.ToString().ToLower();
                break;
        }

        // front
        this.frontHead[rescue] = Resources.Load(string.Format("Textures/Parts{1}/{0}_head1{1}", character, resolutionAppend)) as Texture2D;

        // jumping
        this.jumpHead[rescue] = Resources.Load(string.Format("Textures/Parts{1}/{0}_head3{1}", character, resolutionAppend)) as Texture2D;

        // apex
        this.apexHead[rescue] = Resources.Load(string.Format("Textures/Parts{1}/{0}_head5{1}", character, resolutionAppend)) as Texture2D;

        // cheer
        this.cheerHead[rescue] = Resources.Load(string.Format("Textures/Parts{1}/{0}_head10{1}", character, resolutionAppend)) as Texture2D;

        // front
        this.frontBody[rescue] = Resources.Load(string.Format("Textures/Parts{1}/{0}_body1{1}", character, resolutionAppend)) as Texture2D;

        // jumping
        this.jumpBody[rescue] = Resources.Load(string.Format("Textures/Parts{1}/{0}_body3{1}", character, resolutionAppend)) as Texture2D;

        // apex
        this.apexBody[rescue] = Resources.Load(string.Format("Textures/Parts{1}/{0}_body5{1}", character, resolutionAppend)) as Texture2D;

        // cheer
        this.cheerBody[rescue] = Resources.Load(string.Format("Textures/Parts{1}/{0}_body10{1}", character, resolutionAppend)) as Texture2D;

        // front
        this.frontFeet[rescue] = Resources.Load(string.Format("Textures/Parts{1}/{0}_legs1{1}", character, resolutionAppend)) as Texture2D;

        // jumping
        this.jumpFeet[rescue] = Resources.Load(string.Format("Textures/Parts{1}/{0}_legs3{1}", character, resolutionAppend)) as Texture2D;

        // apex
        this.apexFeet[rescue] = Resources.Load(string.Format("Textures/Parts{1}/{0}_legs5{1}", character, resolutionAppend)) as Texture2D;

        // cheer
        this.cheerFeet[rescue] = Resources.Load(string.Format("Textures/Parts{1}/{0}_legs10{1}", character, resolutionAppend)) as Texture2D;
    }

    /// <summary>
    /// Loads the next rescue parts.
    /// </summary>
    /// <param name="rescue">Rescue.</param>
    private void LoadNextRescueParts(int rescue)
    {
        // Loads only the three front images, and like LoadRescueParts a value outside 0 to 4
        // throws IndexOutOfRangeException when used as the index.
        string character = ZalvaZo.Character.Bundi.ToString().ToLower();

        switch (rescue)
        {
            case 0:
                character = ZalvaZo.Character.Bundi.ToString().ToLower();
                break;
            case 1:
                character = ZalvaZo.Character.Deevah.ToString().ToLower();
                break;
            case 2:
                character = ZalvaZo.Character.Djane.ToString().ToLower();
                break;
            case 3:
                character = ZalvaZo.Character.Martia.ToString().ToLower();
                break;
            case 4:
                character = ZalvaZo.Character.Meana.ToString().ToLower();
                break;
        }

        // front
        this.frontHead[rescue] = Resources.Load(string.Format("Textures/Parts{1}/{0}_head1{1}", character, resolutionAppend)) as Texture2D;
        // front
        this.frontBody[rescue] = Resources.Load(string.Format("Textures/Parts{1}/{0}_body1{1}", character, resolutionAppend)) as Texture2D;
        // front
        this.frontFeet[rescue] = Resources.Load(string.Format("Textures/Parts{1}/{0}_legs1{1}", character, resolutionAppend)) as Texture2D;
    }

    /// <summary>
    /// Loads the completed defaults.
    /// </summary>
    private void LoadCompletedDefaults()
    {
        // The capsule path has no resolutionAppend, so it always loads the "@2x" goal texture; the
        // burst and smoke images follow the chosen resolution.
        this.capsuleTexture = Resources.Load("Textures/Game@2x/goal@2x") as Texture2D;
        this.redBurstTexture = Resources.Load(string.Format("Textures/Stories{0}/burst_r{0}", resolutionAppend)) as Texture2D;
        this.yellowBurstTexture = Resources.Load(string.Format("Textures/Stories{0}/burst_y{0}", resolutionAppend)) as Texture2D;
        this.smokeTexture = Resources.Load(string.Format("Textures/Stories{0}/smoke{0}", resolutionAppend)) as Texture2D;
    }

    /// <summary>
    /// Loads the completed game story.
    /// </summary>
    /// <param name="level">Level.</param>
    /// <param name="selectedCharacter">Selected character.</param>
    public void LoadCompletedGameStory(DefaultGameLevel level, int selectedCharacter)
    {
        // Shares the effect textures with the pack story, then sets up a fixed lair-and-library
        // scene that does not depend on the level's location.
        this.LoadCompletedDefaults();
        this.backgrounds = new Texture2D[3];

        this.backgrounds[0] = Resources.Load(string.Format("Textures/Backgrounds{0}/lair1{0}", resolutionAppend)) as Texture2D;
        // Slot 1 comes from the Stories folder, unlike the location backgrounds; slot 2 stays null
        // in the new array.
        this.backgrounds[1] = Resources.Load(string.Format("Textures/Stories{0}/intro_library{0}", resolutionAppend)) as Texture2D;

        // Only enemyName is set, so enemyName1 and enemyText keep whatever an earlier load left in
        // them.
        this.enemyName = "Evil Scientist";

        this.enemy = Resources.Load(string.Format("Textures/Enemies{0}/est1{0}", resolutionAppend)) as Texture2D;
        this.enemy1 = Resources.Load(string.Format("Textures/Enemies{0}/est2{0}", resolutionAppend)) as Texture2D;
        this.enemy2 = Resources.Load(string.Format("Textures/Enemies{0}/est3{0}", resolutionAppend)) as Texture2D;
        // Four scientist frames go into enemy to enemy3; enemy4 is not written here.
        this.enemy3 = Resources.Load(string.Format("Textures/Enemies{0}/est4{0}", resolutionAppend)) as Texture2D;

        this.bookTexture = Resources.Load(string.Format("Textures/Stories{0}/book{0}", resolutionAppend)) as Texture2D;
        this.bookTexture1 = Resources.Load(string.Format("Textures/Stories{0}/book1{0}", resolutionAppend)) as Texture2D;

        // These are the plain story images, not the "_p" ones, so after this call these fields
        // differ from what the character selection screens load.
        this.bundiTexture = Resources.Load(string.Format("Textures/Stories{0}/bundi{0}", resolutionAppend)) as Texture2D;
        this.deevahTexture = Resources.Load(string.Format("Textures/Stories{0}/deevah{0}", resolutionAppend)) as Texture2D;
        this.djaneTexture = Resources.Load(string.Format("Textures/Stories{0}/djane{0}", resolutionAppend)) as Texture2D;
        this.martiaTexture = Resources.Load(string.Format("Textures/Stories{0}/martia{0}", resolutionAppend)) as Texture2D;
        this.meanaTexture = Resources.Load(string.Format("Textures/Stories{0}/meana{0}", resolutionAppend)) as Texture2D;

        // The name maps from selectedCharacter by the usual slot order, and selectedCharacter is
        // then used directly as the array index, so a value outside 0 to 4 throws
        // IndexOutOfRangeException.
        string character = ZalvaZo.Character.Bundi.ToString().ToLower();

        switch (selectedCharacter)
        {
            case 0:
                character = ZalvaZo.Character.Bundi.ToString().ToLower();
                break;
            case 1:
                character = ZalvaZo.Character.Deevah.ToString().ToLower();
                break;
            case 2:
                character = ZalvaZo.Character.Djane.ToString().ToLower();
                break;
            case 3:
                character = ZalvaZo.Character.Martia.ToString().ToLower();
                break;
            case 4:
                character = ZalvaZo.Character.Meana.ToString().ToLower();
                break;
        }

        // jumping
        this.jumpHead[selectedCharacter] = Resources.Load(string.Format("Textures/Parts{1}/{0}_head3{1}", character, resolutionAppend)) as Texture2D;

        // descending
        this.descendingHead[selectedCharacter] = Resources.Load(string.Format("Textures/Parts{1}/{0}_head6{1}", character, resolutionAppend)) as Texture2D;

        // jumping
        this.jumpBody[selectedCharacter] = Resources.Load(string.Format("Textures/Parts{1}/{0}_body3{1}", character, resolutionAppend)) as Texture2D;

        // descending
        this.descendingBody[selectedCharacter] = Resources.Load(string.Format("Textures/Parts{1}/{0}_body6{1}", character, resolutionAppend)) as Texture2D;

        // jumping
        this.jumpFeet[selectedCharacter] = Resources.Load(string.Format("Textures/Parts{1}/{0}_legs3{1}", character, resolutionAppend)) as Texture2D;

        // descending
        this.descendingFeet[selectedCharacter] = Resources.Load(string.Format("Textures/Parts{1}/{0}_legs6{1}", character, resolutionAppend)) as Texture2D;

        // Jump poses are skipped because only the selected character's jump is loaded above, while
        // the other poses load for all five.
        this.LoadUnitedCharacters(false);
    }

    /// <summary>
    /// Loads the united characters.
    /// </summary>
    /// <param name="loadJump">If set to <c>true</c> load jump.</param>
    private void LoadUnitedCharacters(bool loadJump)
    {
        // Walks all five slots in the fixed order, so the character name always matches the index
        // it is written to.
        for (int i = 0; i < 5; i++)
        {
            string character = ZalvaZo.Character.Bundi.ToString().ToLower();

            switch (i)
            {
                case 0:
                    character = ZalvaZo.Character.Bundi.ToString().ToLower();
                    break;
                case 1:
                    character = ZalvaZo.Character.Deevah.ToString().ToLower();
                    break;
                case 2:
                    character = ZalvaZo.Character.Djane.ToString().ToLower();
                    break;
                case 3:
                    character = ZalvaZo.Character.Martia.ToString().ToLower();
                    break;
                case 4:
                    character = ZalvaZo.Character.Meana.ToString().ToLower();
                    break;
            }

            // apex
            this.apexHead[i] = Resources.Load(string.Format("Textures/Parts{1}/{0}_head5{1}", character, resolutionAppend)) as Texture2D;
            // recovery
            this.recoveryHead[i] = Resources.Load(string.Format("Textures/Parts{1}/{0}_head9{1}", character, resolutionAppend)) as Texture2D;
            // cheer
            this.cheerHead[i] = Resources.Load(string.Format("Textures/Parts{1}/{0}_head10{1}", character, resolutionAppend)) as Texture2D;

            // apex
            this.apexBody[i] = Resources.Load(string.Format("Textures/Parts{1}/{0}_body5{1}", character, resolutionAppend)) as Texture2D;
            // recovery
            this.recoveryBody[i] = Resources.Load(string.Format("Textures/Parts{1}/{0}_body9{1}", character, resolutionAppend)) as Texture2D;
            // cheer
            this.cheerBody[i] = Resources.Load(string.Format("Textures/Parts{1}/{0}_body10{1}", character, resolutionAppend)) as Texture2D;

            // apex
            this.apexFeet[i] = Resources.Load(string.Format("Textures/Parts{1}/{0}_legs5{1}", character, resolutionAppend)) as Texture2D;
            // recovery
            this.recoveryFeet[i] = Resources.Load(string.Format("Textures/Parts{1}/{0}_legs9{1}", character, resolutionAppend)) as Texture2D;
            // cheer
            this.cheerFeet[i] = Resources.Load(string.Format("Textures/Parts{1}/{0}_legs10{1}", character, resolutionAppend)) as Texture2D;

            // Only the pack story passes true, loading jump poses for all five; the game story
            // passes false and keeps only the selected character's jump poses.
            if(loadJump)
            {
                // jumping
                this.jumpHead[i] = Resources.Load(string.Format("Textures/Parts{1}/{0}_head3{1}", character, resolutionAppend)) as Texture2D;
                // jumping
                this.jumpBody[i] = Resources.Load(string.Format("Textures/Parts{1}/{0}_body3{1}", character, resolutionAppend)) as Texture2D;
                // jumping
                this.jumpFeet[i] = Resources.Load(string.Format("Textures/Parts{1}/{0}_legs3{1}", character, resolutionAppend)) as Texture2D;
            }
        }
    }

    /// <summary>
    /// Gets the character currently chosen for a part.
    /// </summary>
    /// <param name="part">Part.</param>
    private ZalvaZo.Character GetCurrentCharacter(string part)
    {
        // Keys are per account, so two profiles on one device keep separate choices; MenuManager's
        // current profile must exist here.
        int accountId = MenuManager.Instance.profiles.currentProfile.accountId;
        ZalvaZo.Character current = ZalvaZo.Character.Bundi;

        // For example part "CurrentHead" and account 42 read the key "CurrentHead42"; a missing
        // key yields "Martia", so a new account starts with Martia parts.
        string character = PlayerPrefs.GetString(part + accountId, ZalvaZo.Character.Martia.ToString());

        try
        {
            // Enum.Parse is case-sensitive by default, so a stored "martia" fails to parse while
            // "Martia" succeeds.
            current = (ZalvaZo.Character)Enum.Parse(typeof(ZalvaZo.Character), character);
        }
        catch (ArgumentException)
        {
            // On a failed parse the method logs and returns Bundi, the value set before the try.
            Debug.Log(character + " is not a member of the Character enumeration.");
        }

        return current;
    }

    /// <summary>
    /// Unloads the packs.
    /// </summary>
    public void UnloadPacks()
    {
        // Unloads every texture LoadPacks stored before clearing the dictionary, so the keys can
        // be added again by the next LoadPacks.
        foreach (KeyValuePair<string, Texture2D> pair in this.packTextures)
        {
            Resources.UnloadAsset(pair.Value);
        }

        this.packTextures.Clear();
        // The default pack texture is only dereferenced here, not passed to UnloadAsset.
        this.defaultPackTexture = null;
    }

    public void UnloadStory(string name)
    {
        // Each name releases the fields its LoadStory branch filled; because some fields are
        // shared, for example evilScientist is also used by Intro4Story and LoadLevelPreview,
        // unloading one screen clears textures another screen may still show.
        if (name.Equals("Intro1Story"))
        {
            UnloadTextures(ref this.book);
            UnloadTextures(ref this.evilScientist);
        }
        else if (name.Equals("Intro2Story"))
        {
            UnloadTextures(ref this.bundiTextures);
            UnloadTextures(ref this.deevahTextures);
            UnloadTextures(ref this.djaneTextures);
            UnloadTextures(ref this.martiaTextures);
            UnloadTextures(ref this.meanaTextures);
            // Single textures are unloaded and then nulled by hand here, doing the same as
            // UnloadTexture.
            Resources.UnloadAsset(this.cloudTexture);
            this.cloudTexture = null;
        }
        else if (name.Equals("CharacterSelection"))
        {
            // CharacterSelection and Intro3Story fill the same five portrait fields, so unloading
            // either one clears them for both.
            Resources.UnloadAsset(this.bundiTexture);
            this.bundiTexture = null;
            Resources.UnloadAsset(this.deevahTexture);
            this.deevahTexture = null;
            Resources.UnloadAsset(this.djaneTexture);
            this.djaneTexture = null;
            Resources.UnloadAsset(this.martiaTexture);
            this.martiaTexture = null;
            Resources.UnloadAsset(this.meanaTexture);
            this.meanaTexture = null;
            Resources.UnloadAsset(this.faceFrameTexture);
            this.faceFrameTexture = null;
            Resources.UnloadAsset(this.nameFrameTexture);
            this.nameFrameTexture = null;
        }
        else if (name.Equals("CharacterSelectionDetails"))
        {
            UnloadTextures(ref this.bundiTextures);
            UnloadTextures(ref this.deevahTextures);
            UnloadTextures(ref this.djaneTextures);
            UnloadTextures(ref this.martiaTextures);
            UnloadTextures(ref this.meanaTextures);
            Resources.UnloadAsset(this.faceFrameTexture1);
            this.faceFrameTexture1 = null;
            Resources.UnloadAsset(this.nameFrameTexture1);
            this.nameFrameTexture1 = null;
            Resources.UnloadAsset(this.swapTexture);
            this.swapTexture = null;
        }
        else if (name.Equals("Intro3Story"))
        {
            Resources.UnloadAsset(this.bundiTexture);
            this.bundiTexture = null;
            Resources.UnloadAsset(this.deevahTexture);
            this.deevahTexture = null;
            Resources.UnloadAsset(this.djaneTexture);
            this.djaneTexture = null;
            Resources.UnloadAsset(this.martiaTexture);
            this.martiaTexture = null;
            Resources.UnloadAsset(this.meanaTexture);
            this.meanaTexture = null;
            Resources.UnloadAsset(this.heliTexture);
            this.heliTexture = null;
        }
        else if (name.Equals("Intro4Story"))
        {
            // These "1" portrait fields are also filled by LoadLevelPreview, so this branch also
            // clears a preview's portrait.
            Resources.UnloadAsset(this.bundiTexture1);
            this.bundiTexture1 = null;
            Resources.UnloadAsset(this.deevahTexture1);
            this.deevahTexture1 = null;
            Resources.UnloadAsset(this.djaneTexture1);
            this.djaneTexture1 = null;
            Resources.UnloadAsset(this.martiaTexture1);
            this.martiaTexture1 = null;
            Resources.UnloadAsset(this.meanaTexture1);
            this.meanaTexture1 = null;
            UnloadTextures(ref this.evilScientist);
            Resources.UnloadAsset(this.henchmenTexture);
            this.henchmenTexture = null;
        }
    }

    /// <summary>
    /// Unloads the characters.
    /// </summary>
    private void UnloadCharacters()
    {
        // Every array is replaced by a new null array of the same length, so later loaders can
        // still write slots 0 to 4 without resizing.
        UnloadTextures(ref this.frontHead);
        UnloadTextures(ref this.frontBody);
        UnloadTextures(ref this.frontFeet);

        UnloadTextures(ref this.jumpHead);
        UnloadTextures(ref this.jumpBody);
        UnloadTextures(ref this.jumpFeet);

        UnloadTextures(ref this.ascendingHead);
        UnloadTextures(ref this.ascendingBody);
        UnloadTextures(ref this.ascendingFeet);

        UnloadTextures(ref this.apexHead);
        UnloadTextures(ref this.apexBody);
        UnloadTextures(ref this.apexFeet);

        UnloadTextures(ref this.descendingHead);
        UnloadTextures(ref this.descendingBody);
        UnloadTextures(ref this.descendingFeet);

        UnloadTextures(ref this.impactHead);
        UnloadTextures(ref this.impactBody);
        UnloadTextures(ref this.impactFeet);

        UnloadTextures(ref this.recoveryHead);
        UnloadTextures(ref this.recoveryBody);
        UnloadTextures(ref this.recoveryFeet);

        UnloadTextures(ref this.cheerHead);
        UnloadTextures(ref this.cheerBody);
        UnloadTextures(ref this.cheerFeet);

        // Ability arrays are cleared here too, so LoadActiveParts reloads ability heads only for
        // the chosen head character.
        UnloadTextures(ref this.abilityBundiHead);
        UnloadTextures(ref this.abilityDeevahHead);
        UnloadTextures(ref this.abilityDjaneHead);
        UnloadTextures(ref this.abilityMartiaHead);
        UnloadTextures(ref this.abilityMeanaHead);
    }

    /// <summary>
    /// Unloads the level preview.
    /// </summary>
    public void UnloadLevelPreview()
    {
        // Releases every field LoadLevelPreview can set for any location, whichever location was
        // actually loaded, so one call is enough after any preview.
        UnloadTexture(ref this.bundiTexture1);
        UnloadTexture(ref this.deevahTexture1);
        UnloadTexture(ref this.djaneTexture1);
        UnloadTexture(ref this.martiaTexture1);
        UnloadTexture(ref this.meanaTexture1);

        // evilScientist is shared with the intro story screens, so this also clears their
        // scientist frames.
        UnloadTextures(ref this.evilScientist);
        UnloadTextures(ref this.coach);
        UnloadTextures(ref this.hallboy);
        UnloadTextures(ref this.hallgirl);
        UnloadTextures(ref this.janitor);
        UnloadTextures(ref this.lunchlady);

        UnloadTexture(ref this.cafeteria);
        UnloadTexture(ref this.gym);
        UnloadTexture(ref this.hallway);
        UnloadTexture(ref this.lair);
        UnloadTexture(ref this.outdoor);

        UnloadTexture(ref this.bookTexture);
        UnloadTexture(ref this.bookTexture1);
    }

    /// <summary>
    /// Unloads the level winner.
    /// </summary>
    public void UnloadLevelWinner()
    {
        // Exactly the two fields LoadLevelWinner sets.
        UnloadTexture(ref this.hero);
        UnloadTexture(ref this.enemy);
    }

    /// <summary>
    /// Unloads the completed pack story.
    /// </summary>
    public void UnloadCompletedPackStory()
    {
        // Releases the enemies, the first book image and the effect textures, then the backgrounds
        // and every character array.
        UnloadTexture(ref this.enemy);
        UnloadTexture(ref this.enemy1);
        UnloadTexture(ref this.enemy2);
        UnloadTexture(ref this.enemy3);
        UnloadTexture(ref this.enemy4);
        UnloadTexture(ref this.bookTexture);
        UnloadTexture(ref this.capsuleTexture);
        UnloadTexture(ref this.redBurstTexture);
        UnloadTexture(ref this.yellowBurstTexture);
        UnloadTexture(ref this.smokeTexture);
        UnloadTextures(ref this.backgrounds);
        // Clears all pose and ability arrays, including slots filled by the selected, rescued and
        // united characters.
        UnloadCharacters();
    }

    /// <summary>
    /// Unloads the textures.
    /// </summary>
    /// <param name="textures">Textures.</param>
    public void UnloadTextures(ref Texture2D[] textures)
    {
        // Each element, including null slots left by partial loads, is passed to
        // Resources.UnloadAsset.
        foreach (Texture2D texture in textures)
        {
            Resources.UnloadAsset(texture);
        }

        // Assigning through ref replaces the caller's field with a new array of the same length
        // filled with nulls, so the field never becomes null and later index writes stay in range;
        // for example backgrounds stays three long.
        textures = new Texture2D[textures.Length];
    }

    /// <summary>
    /// Unloads the texture.
    /// </summary>
    /// <param name="texture">Texture.</param>
    public void UnloadTexture(ref Texture2D texture)
    {
        // Works through ref so the caller's field itself becomes null after the texture is
        // released, not just this local copy.
        Resources.UnloadAsset(texture);
        texture = null;
    }
}
