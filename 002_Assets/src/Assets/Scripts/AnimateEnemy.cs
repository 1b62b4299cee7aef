/*
 * Cycles an enemy's texture frames on its renderer at a fixed rate, and can run registered
 * callbacks when a given frame comes up. Start picks a frame set by enemyName, using the @2x
 * folder and suffix when TextureManager asks for high resolution, then shows the first frame.
 * Update advances one frame every animateRate seconds, then runs any action registered for the new
 * index through AddFrameNotification. Awake builds the notification table, so other scripts can
 * register from their own Start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AnimateEnemy : MonoBehaviour
{
    public enum EnemyName
    {
        COACH,
        JANITOR,
        LUNCHLADY,
        SCIENTIST,
        BOYHALLMONITOR,
		GIRLHALLMONITOR
    }

    public float animateRate = 1.0f;
    public EnemyName enemyName;

    private float lastUpdated = 0.0f;
    /// <summary>
    /// -1 means no frame is shown yet; ChangeFrames increments before indexing, so the first call
    /// lands on frame 0.
    /// </summary>
    private int currentIndex = -1;
    private Texture2D[] animationFrames;
    private bool animiate = false;
    private string resolutionAppend = string.Empty;
    private Dictionary<int, Action> frameNotifications;

    void Awake()
    {
        frameNotifications = new Dictionary<int, Action>();
    }

    // Use this for initialization
    void Start()
    {
        currentIndex = -1;
        resolutionAppend = string.Empty;

        if (TextureManager.Instance.UseHighResolution)
            resolutionAppend = "@2x";
        
        switch (enemyName)
        {
        case EnemyName.COACH:
            animationFrames = new Texture2D[5];
            animationFrames[0] = Resources.Load("Textures/Enemies" + resolutionAppend + "/coach1" + resolutionAppend) as Texture2D;
            animationFrames[1] = Resources.Load("Textures/Enemies" + resolutionAppend + "/coach2" + resolutionAppend) as Texture2D;
            animationFrames[2] = Resources.Load("Textures/Enemies" + resolutionAppend + "/coach3" + resolutionAppend) as Texture2D;
            animationFrames[3] = Resources.Load("Textures/Enemies" + resolutionAppend + "/coach4" + resolutionAppend) as Texture2D;
            animationFrames[4] = Resources.Load("Textures/Enemies" + resolutionAppend + "/coach5" + resolutionAppend) as Texture2D;
            break;
        case EnemyName.JANITOR:
            animationFrames = new Texture2D[3];
            animationFrames[0] = Resources.Load("Textures/Enemies" + resolutionAppend + "/janitor1" + resolutionAppend) as Texture2D;
            animationFrames[1] = Resources.Load("Textures/Enemies" + resolutionAppend + "/janitor2" + resolutionAppend) as Texture2D;
            animationFrames[2] = Resources.Load("Textures/Enemies" + resolutionAppend + "/janitor3" + resolutionAppend) as Texture2D;
            break;
        case EnemyName.LUNCHLADY:
            animationFrames = new Texture2D[5];
            animationFrames[0] = Resources.Load("Textures/Enemies" + resolutionAppend + "/lunchlady1" + resolutionAppend) as Texture2D;
            animationFrames[1] = Resources.Load("Textures/Enemies" + resolutionAppend + "/lunchlady2" + resolutionAppend) as Texture2D;
            animationFrames[2] = Resources.Load("Textures/Enemies" + resolutionAppend + "/lunchlady3" + resolutionAppend) as Texture2D;
            animationFrames[3] = Resources.Load("Textures/Enemies" + resolutionAppend + "/lunchlady4" + resolutionAppend) as Texture2D;
            animationFrames[4] = Resources.Load("Textures/Enemies" + resolutionAppend + "/lunchlady5" + resolutionAppend) as Texture2D;
            break;
        case EnemyName.SCIENTIST:
            animationFrames = new Texture2D[3];
            animationFrames[0] = Resources.Load("Textures/Enemies" + resolutionAppend + "/est1" + resolutionAppend) as Texture2D;
            animationFrames[1] = Resources.Load("Textures/Enemies" + resolutionAppend + "/est2" + resolutionAppend) as Texture2D;
            animationFrames[2] = Resources.Load("Textures/Enemies" + resolutionAppend + "/est3" + resolutionAppend) as Texture2D;
            break;
        case EnemyName.BOYHALLMONITOR:
            animationFrames = new Texture2D[3];
            animationFrames[0] = Resources.Load("Textures/Enemies" + resolutionAppend + "/hallboy1" + resolutionAppend) as Texture2D;
            animationFrames[1] = Resources.Load("Textures/Enemies" + resolutionAppend + "/hallboy2" + resolutionAppend) as Texture2D;
            animationFrames[2] = Resources.Load("Textures/Enemies" + resolutionAppend + "/hallboy3" + resolutionAppend) as Texture2D;
            break;
        case EnemyName.GIRLHALLMONITOR:
            animationFrames = new Texture2D[3];
            animationFrames[0] = Resources.Load("Textures/Enemies" + resolutionAppend + "/hallgirl1" + resolutionAppend) as Texture2D;
            animationFrames[1] = Resources.Load("Textures/Enemies" + resolutionAppend + "/hallgirl2" + resolutionAppend) as Texture2D;
            animationFrames[2] = Resources.Load("Textures/Enemies" + resolutionAppend + "/hallgirl3" + resolutionAppend) as Texture2D;
            break;
        default:
            break;
        }

        // The flag must be set for Update to animate. ChangeFrames then shows frame 0 straight
        // away instead of waiting a full animateRate.
        animiate = true;
        ChangeFrames();
    }

    /// <summary>
    /// Stops Update from animating, then hands the frames to TextureManager to unload and drops the
    /// array.
    /// </summary>
    void Destroy()
    {
        animiate = false;
        TextureManager.Instance.UnloadTextures(ref animationFrames);
        animationFrames = null;
    }

    // Update is called once per frame
    void Update()
    {
        // With animateRate 1 and lastUpdated 3.0, the next frame changes at the first Update with
        // time at or above 4.0. lastUpdated takes the actual time, so a late tick pushes later
        // frames back rather than catching up.
        if (animiate && Time.time >= (lastUpdated + animateRate))
        {
            lastUpdated = Time.time;
            ChangeFrames();
            // The lookup uses the index after advancing, so a callback for frame 2 runs on the
            // tick that shows frame 2. The frame shown by Start or ResetAnimation fires no
            // callback.
            if (frameNotifications.ContainsKey(currentIndex))
            {
                frameNotifications[currentIndex]();
            }
        }
    }

    /// <summary>
    /// Logs an error when the renderer's texture is missing or differs from the frame at
    /// currentIndex.
    /// </summary>
    private void CheckMaterialIsBad()
    {
        if (renderer.material.mainTexture != null)
        {
            if (renderer.material.mainTexture != animationFrames[currentIndex])
            {
                Debug.LogError(string.Format("{0}'s materials' main texture was {1} when it should have been {2}!", 
                    this.gameObject.name, renderer.material.mainTexture.name, animationFrames[currentIndex].name));
            }
        }
        else
        {
            Debug.LogError(string.Format("{0}'s materials' main texture was null!", 
                    this.gameObject.name));
        }
    }

    void ChangeFrames()
    {
        currentIndex++;

        // With 3 frames, index 2 becomes 3 here and wraps back to 0, so the frames loop.
        if (currentIndex >= animationFrames.Length)
        {
            currentIndex = 0;
        }

        renderer.material.mainTexture = animationFrames[currentIndex];
    }

    public void AddFrameNotification(int frame, Action action)
    {
        if (frameNotifications.ContainsKey(frame))
        {
            // A second action for the same frame is combined with the first, and both run in the
            // order they were added.
            frameNotifications[frame] += action;
        }
        else
        {
            frameNotifications[frame] = action;
        }
    }

    /// <summary>
    /// Restarts at frame 0 and resets the timer, so the next change waits a full animateRate.
    /// DestructableObject calls this by name through SendMessage when an object is undestructed.
    /// </summary>
    void ResetAnimation()
    {
        currentIndex = -1;
        lastUpdated = Time.time;
        ChangeFrames();
    }
}
