using System.Collections.Generic;
using System.Xml.Serialization;
using Valtelor;

/// <summary>A tutorial shown by the TutorialDialog, page by page.</summary>
[System.Serializable]
[XmlRoot("Tutorial")]
public class Tutorial
{
	public int tutorialId;
	public string name = string.Empty;
	public TicketObjectType ObjectType;
	public List<Page> pages = new List<Page>();

	// a level names its tutorial: it is the app's tutorial of that name, else one of the level's own
	public static explicit operator Tutorial(TutorialResponse response)
	{
		Tutorial tutorial = null;
		if (MenuManager.Instance != null)
		{
			tutorial = MenuManager.Instance.tutorials.GetTutorial(response.name);
		}
		if (tutorial == null)
		{
			tutorial = new Tutorial();
			tutorial.name = response.name;
			tutorial.ObjectType = TicketObjectType.GAME_LEVEL;
		}
		return tutorial;
	}
}
