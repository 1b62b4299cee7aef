/*
 * Plays the opening story scene. Each enable loads this scene's textures and schedules four
 * captions at 0, 2.5, 7.5 and 12 seconds. It also starts frame animations for the scientist, from
 * 4.5 seconds, and the book, from 5.5 seconds, and hands over to Intro2Story at 16.5 seconds.
 * While the scene runs, ContainerWindow slides the scientist toward scientistEndPos on every GUI
 * call and draws the current frames. The skip button stops all pending coroutines and activates
 * Intro2Story at once.
 */
using UnityEngine;
using System.Collections;

using Valtelor;

public class Intro1Story : IntroStory
{
	public ARRect scientistARRect;
	public ARRect bookARRect;

	public Texture2D toMainMenuTexture;

	public Vector2 scientistStartPos;
	Vector2 scientistPos;
	public Vector2 scientistEndPos;

	public float scientistRate = 0.05f;

	Texture2D scientistTexture;
	Texture2D bookTexture;

	Texture2D[] scientistTextures;

	private	bool showStory = true;

	// Use this for initialization
	void Start ()
	{
		containerWindowStyle = MenuManager.Instance.menuSkin.FindStyle("ContainerWindow");
		navButtonStyle = MenuManager.Instance.menuSkin.FindStyle("NavButton");
		bannerWindowStyle = MenuManager.Instance.menuSkin.FindStyle("BannerWindow");
	}

	// This function is called when the object becomes enabled and active
	void OnEnable()
	{
		InitStory();
	}

	// This function is called when the behaviour becomes disabled or inactive
	void OnDisable()
	{
		// Drops the texture references and unloads the scene's textures, with the same guard
		// against a missing TextureManager.
		scientistTextures = null;
		scientistTexture = null;
		bookTexture = null;

		if (TextureManager.Instance != null)
		{
			TextureManager.Instance.UnloadStory("Intro1Story");
		}
	}

	// Called when object loads
	private void InitStory()
	{
		TextureManager.Instance.LoadStory("Intro1Story");

		// Scientist is an array of textures
		scientistTextures = new Texture2D[13];
		// Thirteen frames built from four poses, so evilScientist needs at least four entries.
		// Repeated entries hold a pose longer; for example, frames 1 to 3 keep pose 1 on screen
		// for three seconds.
		scientistTextures[0] = TextureManager.Instance.evilScientist[0];
		scientistTextures[1] = TextureManager.Instance.evilScientist[1];
		scientistTextures[2] = TextureManager.Instance.evilScientist[1];
		scientistTextures[3] = TextureManager.Instance.evilScientist[1];
		scientistTextures[4] = TextureManager.Instance.evilScientist[2];
		scientistTextures[5] = TextureManager.Instance.evilScientist[2];
		scientistTextures[6] = TextureManager.Instance.evilScientist[3];
		scientistTextures[7] = TextureManager.Instance.evilScientist[0];
		scientistTextures[8] = TextureManager.Instance.evilScientist[3];
		scientistTextures[9] = TextureManager.Instance.evilScientist[0];
		scientistTextures[10] = TextureManager.Instance.evilScientist[3];
		scientistTextures[11] = TextureManager.Instance.evilScientist[0];
		scientistTextures[12] = TextureManager.Instance.evilScientist[3];
		
		// Scientist properties
		scientistPos = scientistStartPos;
		// Frame 0 is shown from the start. The animation coroutine begins at frame 1.
		scientistTexture = scientistTextures[0];

		// Book properties
		bookTexture = TextureManager.Instance.book[0];

		// Start coroutine to SAY stuff
		string message = string.Format("The legendary Book of Dreams.");
		StartCoroutine(TimerCoroutine(0f, message, 0f));

		message = string.Format("Evil Scientist: \"Muuaahh... Once I steal it, I will hold the power of every child in the universe!\"");
		StartCoroutine(TimerCoroutine(2.5f, message, 0f));

		message = string.Format("Evil Scientist: \"Dratz! The book must be open to use its magical powers.\"");
		StartCoroutine(TimerCoroutine(7.5f, message, 0f));

		message = string.Format("Evil Scientist: \"Now I need to capture those vexatious ZalvaZo.\"");
		StartCoroutine(TimerCoroutine(12f, message, 0f));

		// Start coroutine to MOVE things
		StartCoroutine(AnimateScientistCoroutine(4.5f, 1.0f));
		// Each frame lasts 1 second. The scientist's frame 12 appears at 4.5 + 11 = 15.5 seconds,
		// and the loop ends at 16.5, the same moment NextCoroutine fires.
		StartCoroutine(AnimateBookCoroutine(5.5f, 1.0f));

		// Brings up the next window after a certain period of time
		StartCoroutine(NextCoroutine(16.5f, "Intro2Story"));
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
		
		if ( showStory )
		{
			GUI.Window(1, bannerARRect.GetRectAR(), BannerWindow, string.Empty, bannerWindowStyle);
			GUI.Window(2, containerARRect.GetRectAR(), ContainerWindow, string.Empty, containerWindowStyle);

			// Master Container Window
			GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, containerWindowStyle);
		}
		else
		{
			GUI.DrawTexture(windowRect.GetRectAR(), toMainMenuTexture);
		}
	}

	// Draw the Banner Window
	private void BannerWindow(int id)
	{
		if (GUI.Button(skipButtonARRect.GetRectAR(), "skip", navButtonStyle))
		{
			// Stopping all coroutines first keeps the scheduled captions and the timed switch to
			// Intro2Story from firing after the skip.
			StopAllCoroutines();

			SendMessage("SkippedIntroSequence", name, SendMessageOptions.DontRequireReceiver);
			MenuManager.Instance.ActivateMenu("Intro2Story", true, null);
		}
	}

	// Draw the Container Window
	private void ContainerWindow(int id)
	{
		// Moves at most scientistRate × deltaTime toward the end point on each call, then stays at
		// the end point.
		scientistPos = Vector2.MoveTowards(scientistPos, scientistEndPos, scientistRate * Time.deltaTime);
		Rect rect1 = scientistARRect.GetRectAR(scientistPos);
		GUI.DrawTexture(rect1, scientistTexture);

		rect1 = bookARRect.GetRectAR();
		GUI.DrawTexture(rect1, bookTexture);
	}

	// Animate book
	private IEnumerator AnimateBookCoroutine(float delay, float timer)
	{
		yield return new WaitForSeconds(delay);
		// Starts at 1 because book[0] is already shown. It steps once per second through to the
		// last book texture.
		int i = 1;
		while (i < TextureManager.Instance.book.Length)
		{
			bookTexture = TextureManager.Instance.book[i];
		
			i++;
			yield return new WaitForSeconds(timer);
		}
	}

	// Animate scientist
	private IEnumerator AnimateScientistCoroutine(float delay, float timer)
	{
		yield return new WaitForSeconds(delay);

		int i = 1;
		while (i < scientistTextures.Length)
		{
			scientistTexture = scientistTextures[i];

			i++;
			yield return new WaitForSeconds(timer);
		}
	}
}
