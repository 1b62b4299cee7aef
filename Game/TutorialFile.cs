// The app's tutorials as data (in Unity they were set on MenuManager in the scene): Tutorials.txt holds one a line,
// "ID | NAME | TEXT" (blank lines and lines starting with # are skipped); each is one page titled by its name.
using System;
using System.IO;

namespace Game
{
	public static class TutorialFile
	{
		public static TutorialManager Load()
		{
			TutorialManager tutorials = new TutorialManager();
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Tutorials.txt")))
			{
				string[] parts = line.Split('|', 3);
				if (line.Trim().Length == 0 || line.StartsWith("#") || parts.Length < 3)
					continue;
				Tutorial tutorial = new Tutorial();
				tutorial.tutorialId = int.Parse(parts[0].Trim());
				tutorial.name = parts[1].Trim();
				Page page = new Page();
				page.title = tutorial.name;
				PageItem item = new PageItem();
				item.text = parts[2].Trim();
				page.messages.Add(item);
				tutorial.pages.Add(page);
				tutorials.tutorials.Add(tutorial);
			}
			return tutorials;
		}
	}
}
