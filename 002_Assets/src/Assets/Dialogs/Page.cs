using System.Collections.Generic;

/// <summary>A page of a Tutorial: a title and its items.</summary>
[System.Serializable]
public class Page
{
	public string title = string.Empty;
	public List<PageItem> messages = new List<PageItem>();
}
