using UnityEngine;

/// <summary>Whether each tutorial is still to be shown; kept in PlayerPrefs by tutorial id.</summary>
public static class TutorialContainer
{
	private const string TUTORIAL_ENABLED = "TutorialEnabled";

	public static bool IsTutorialEnabled(int tutorialId)
	{
		return PlayerPrefs.GetInt(TUTORIAL_ENABLED + tutorialId, 1) == 1;
	}

	public static void EnableTutorial(int tutorialId)
	{
		PlayerPrefs.SetInt(TUTORIAL_ENABLED + tutorialId, 1);
	}

	public static void DisableTutorial(int tutorialId)
	{
		PlayerPrefs.SetInt(TUTORIAL_ENABLED + tutorialId, 0);
	}
}
