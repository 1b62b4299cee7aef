using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the story sequences (Intro1-4, pack and game stories). Each story is a menu of the story scene:
/// it stays disabled until MenuManager activates it, says its lines through the FadeStoryMessage on the same
/// object and moves on to the next story or menu.
/// </summary>
public class IntroStory : MonoBehaviour
{
	public ARRect windowRect;
	public ARRect containerARRect;
	public ARRect bannerARRect;
	public ARRect skipButtonARRect;
	public ARRect backButtonARRect;

	public Texture2D backgroundTexture;

	protected GUIStyle containerWindowStyle;
	protected GUIStyle navButtonStyle;
	protected GUIStyle bannerWindowStyle;
	protected AudioSource source;

	// Says the message after the delay; speed is how fast it fades (0 keeps it up)
	protected IEnumerator TimerCoroutine(float delay, string message, float speed)
	{
		yield return new WaitForSeconds(delay);
		gameObject.SendMessage("ShowMessage", new FadeData(message, speed), SendMessageOptions.DontRequireReceiver);
	}

	// Activates the next story or menu after the delay
	protected IEnumerator NextCoroutine(float delay, string next)
	{
		yield return new WaitForSeconds(delay);
		DisplayMessage(string.Empty);
		MenuManager.Instance.ActivateMenu(next);
	}

	protected IEnumerator HideMessage(float delay)
	{
		yield return new WaitForSeconds(delay);
		DisplayMessage(string.Empty);
	}

	protected void DisplayMessage(string message)
	{
		gameObject.SendMessage("ShowMessage", new FadeData(message, 0f), SendMessageOptions.DontRequireReceiver);
	}

	protected void PlaySound()
	{
		if (source != null)
		{
			source.Play();
		}
	}

	protected ZalvaZo.Character GetCurrentCharacter(string part)
	{
		int accountId = MenuManager.Instance.profiles.currentProfile.accountId;
		ZalvaZo.Character current = ZalvaZo.Character.Bundi;

		string character = PlayerPrefs.GetString(part + accountId, ZalvaZo.Character.Bundi.ToString());
		try
		{
			current = (ZalvaZo.Character)Enum.Parse(typeof(ZalvaZo.Character), character);
		}
		catch (ArgumentException)
		{
			Debug.Log(character + " is not a member of the Character enumeration.");
		}

		return current;
	}

	// Master container window: draws the story background behind the other windows
	protected void BackgroundWindow(int id)
	{
		if (backgroundTexture != null)
		{
			Rect r = windowRect.GetRectAR();
			GUI.DrawTexture(new Rect(0, 0, r.width, r.height), backgroundTexture);
		}
		GUI.depth--;
		GUI.BringWindowToBack(id);
	}
}
