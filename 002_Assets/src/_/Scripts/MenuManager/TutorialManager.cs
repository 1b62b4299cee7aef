using System.Collections.Generic;

/// <summary>The tutorials of the app, set in the scene, looked up by name.</summary>
[System.Serializable]
public class TutorialManager
{
	public List<Tutorial> tutorials = new List<Tutorial>();

	public Tutorial GetTutorial(string tutorialName)
	{
		foreach (Tutorial tutorial in tutorials)
		{
			if (tutorial.name == tutorialName)
			{
				return tutorial;
			}
		}
		return null;
	}
}
