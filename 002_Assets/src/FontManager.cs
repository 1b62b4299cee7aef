using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
public class FontManager 
{
	public enum FontMatch
	{
		EXACT,
		CLOSEST,
		CLOSEST_NEXT
	}
	
	private static readonly FontManager m_Instance = new FontManager();
	
	private Dictionary<string, Font> m_FontList = new Dictionary<string, Font>();
	private Dictionary<string, Dictionary<int, Font>> m_FontMap = new Dictionary<string, Dictionary<int, Font>>();
	public static string m_Delimiter;
	private static Dictionary<string, byte> directoriesLoaded;
	
	public static Vector2 TargetResolution;
	
	static FontManager()
	{
		m_Delimiter = "_";
		TargetResolution = new Vector2(800, 480);
		directoriesLoaded = new Dictionary<string, byte>();
		Instance.Initialize();
	}
	
	private FontManager() {}
	
	
	public static FontManager Instance
	{
		get
		{
			return m_Instance;
		}
	}
	
	public static string FontSizeDelimeter
	{
		set { m_Delimiter = value; }
	}
	
	private void Initialize()
	{
		
	}
	
	public bool IsDirectoryLoaded(string pathOrFileName)
	{
		return directoriesLoaded.ContainsKey(pathOrFileName);
	}
	
	/// <summary>
	/// Load a set of Fonts into the FontManager to be accessed later.
	/// </summary>
	/// <param name='pathOrFileName'>
	/// file or directory to load. Path should not include the "./Resources" and should not contain a file extensions.
	/// Example: "textures/frames/frame1", "textures/frames"
	/// </param>
	public void LoadFonts(string pathOrFileName)
	{
		if(IsDirectoryLoaded(pathOrFileName))
		{
			Debug.LogWarning(pathOrFileName + "has already been loaded");
			return;
		}
		
		UnityEngine.Object[] loadedFonts = Resources.LoadAll(pathOrFileName, typeof(Font));
		
		foreach(UnityEngine.Object obj in loadedFonts)
		{
			Font font = obj as Font;
			
			if(font == null)
			{
				Debug.LogError("This asset is not a Font. Please move it to another folder or choose a different file.");
				throw new Exception(string.Format("{0} is not a Font. Please move it to another folder or choose a different file.",
					obj.name));
			}
			
			m_FontList[font.name] = font;
			
			string[] props = null;
			
			props = font.name.Split(new [] {m_Delimiter}, 2, StringSplitOptions.RemoveEmptyEntries);
			
			if(props.Length < 2)
			{
				Debug.LogError("The Font's name did not contain the string delimiter defined in the FontSizeDelimiter. Either change the FontSizeDelimiter property or change the name of the Font");
				throw new ArgumentException("The Font's name did not contain the string delimiter defined in the FontSizeDelimiter. Either change the FontSizeDelimiter property or change the name of the Font", obj.name);
			}
			if(props.Length > 2)
			{
				Debug.LogError("The Font's name contained multiple occurances of the string delimiter defined in the FontSizeDelimiter property.");
				throw new ArgumentException("The Font's name contained multiple occurances of the string delimiter defined in the FontSizeDelimiter property.", font.name);
			}
			
			string fontName = props[0];
			int fontSize;
			
			bool parsed = Int32.TryParse(props[1], out fontSize);
			
			if(!parsed)
			{
				Debug.LogError("The size of the Font should follow the string delimiter defined in the FontSizeDelimiter property and should contain only numbers.");
				throw new ArgumentException("The size of the Font should follow the string delimiter defined in the FontSizeDelimiter property and should contain only numbers.", obj.name);
			}
			
			if(!m_FontMap.ContainsKey(fontName))
			{
				m_FontMap.Add(fontName, new Dictionary<int, Font>());
			}
			
			m_FontMap[fontName][fontSize] = font;			
		}
		
		directoriesLoaded.Add(pathOrFileName, 0);
	}
	
	/// <summary>
	/// Returns an array of all of the available font sizes for a given font.
	/// </summary>
	/// <returns>
	/// Integer array.
	/// </returns>
	/// <param name='fontName'>
	/// Name of the font whose sizes to retrieve.
	/// </param>
	public int[] GetAvailableFontSizes(string fontName)
	{
		if(!m_FontMap.ContainsKey(fontName))
		{
			Debug.LogError(string.Format("The key {0} was not in the list of loaded fonts.", fontName));
			throw new Exception(string.Format("The key {0} was not in the list of loaded fonts.", fontName));
		}
		
		return m_FontMap[fontName].Keys.ToArray();
	}
	
	/// <summary>
	/// Returns the Font with the requested size. By default it will return Font with the matching size.
	/// </summary>
	/// <returns>
	/// Best matching Font.
	/// </returns>
	/// <param name='fontName'>
	/// Name of Font
	/// </param>
	/// <param name='fontSize'>
	/// Size of Font to return
	/// </param>
	/// <param name='match'>
	/// How strictly to match the requested text size.
	/// </param>
	private Font GetFont(string fontName, int fontSize, FontMatch match)
	{
		if(!m_FontMap.ContainsKey(fontName))
		{
			Debug.LogError(string.Format("The key {0} ({1}) was not in the list of loaded fonts.", fontName, fontSize));
			throw new Exception(string.Format("The key {0} ({1}) was not in the list of loaded fonts.", fontName, fontSize));
		}
		
		int[] availableFonts = GetAvailableFontSizes(fontName);
		Array.Sort(availableFonts);
		
		bool foundMatch = false;
		int fontKey = -1;
		int lastDiff = 0;
		
		int closestSoFar = Int32.MaxValue;
		
		foreach(int key in availableFonts)
		{
			int checkDiff = fontSize - key;
			int absCheckDiff = System.Math.Abs(checkDiff);
			
			switch(match)
			{
				case FontMatch.EXACT:
					// if this is an exact match then it's easy... just test for it
					if(key == fontSize)
					{
						fontKey = key;
						foundMatch = true;			
					}
				break;
					
				case FontMatch.CLOSEST:
					// if we're not looking for an exact match, then we need to test for which font is closest
					
					// if this difference is less than the closest so far, then replace it
					if(closestSoFar > absCheckDiff)
					{
						lastDiff = checkDiff;
						closestSoFar = absCheckDiff;
						fontKey = key;
					}
					// if this difference is equal to the closest so far, go for the smaller of the two
					// ie. there is a font size of 40 and 60; we choose a font size of 40
					else if(closestSoFar == absCheckDiff)
					{
						// if the difference is greater than the last difference, use the smaller font size
						if(lastDiff < checkDiff)
							fontKey = key;
						
						// since we found the closest result, the outer loop can quit now
						foundMatch = true;
					}
				break;
					
				case FontMatch.CLOSEST_NEXT:
					// if we're not looking for an exact match, then we need to test for which font is closest
					
					// if this difference is less than the closest so far, then replace it
					if(closestSoFar > absCheckDiff)
					{
						lastDiff = checkDiff;
						closestSoFar = absCheckDiff;
						fontKey = key;
					}
					// if this difference is equal to the closest so far, go for the larger of the two
					// ie. there is a font size of 40 and 60; we choose a font size of 60
					else if(closestSoFar == absCheckDiff)
					{
						// if the difference is less than the last difference, use the larger font size
						if(lastDiff > checkDiff)
							fontKey = key;
						
						// since we found the closest result, the outer loop can quit now
						foundMatch = true;
					}	
				break;
			}
			
			// if we found a match, quit
			if(foundMatch)
				break;
		}
		
		if(fontKey == -1)
		{
			Debug.LogError(string.Format("There was no matching font for size {0} for {1}.", fontSize, fontName));
			throw new Exception(string.Format("There was no matching font for size {0} for {1}.", fontSize, fontName));
		}
		return m_FontMap[fontName][fontKey];
	}
	
	/// <summary>
	/// Returns an EXACT match for the given font name and font size.
	/// </summary>
	/// <returns>
	/// Exact matching Font.
	/// </returns>
	/// <param name='fontName'>
	/// Name of Font.
	/// </param>
	/// <param name='fontSize'>
	/// Size of Font to return.
	/// </param>
	public Font GetFont(string fontName, int fontSize)
	{
		return GetFont(fontName, fontSize, FontMatch.EXACT);
	}
	
	/// <summary>
	/// Get the best size-matched font given the screen resolution.
	/// </summary>
	/// <returns>
	/// The screen matched font.
	/// </returns>
	/// <param name='fontName'>
	/// The name of the font.
	/// </param>
	/// <param name='fontSize'>
	/// Font size.
	/// </param>
	/// <param name='screenResolution'>
	/// Screen resolution of Current device.
	/// </param>
	public Font GetFontByResolution(string fontName, int fontSize, Vector2 screenResolution, FontMatch match)
	{
		Vector2 resolutionRatio = new Vector2((screenResolution.x / TargetResolution.x), (screenResolution.y / TargetResolution.y));
		int adjustedFontSize = (int)((float)fontSize * resolutionRatio.x);
		
		return GetFont(fontName, adjustedFontSize, match);
	}
	
	/// <summary>
	/// Get the best size-matched font given a screen resolution using the default font matching mode (CLOSEST)
	/// </summary>
	/// <returns>
	/// The font by resolution.
	/// </returns>
	/// <param name='fontName'>
	/// The name of the font.
	/// </param>
	/// <param name='fontSize'>
	/// Font size.
	/// </param>
	/// <param name='screenResolution'>
	/// Screen resolution.
	/// </param>
	public Font GetFontByResolution(string fontName, int fontSize, Vector2 screenResolution)
	{
		return GetFontByResolution(fontName, fontSize, screenResolution, FontMatch.CLOSEST);
	}
	
	/// <summary>
	/// Gets the best size-matched font given the current screen resolution using the default font matching mode (CLOSEST).
	/// </summary>
	/// <returns>
	/// The font by resolution.
	/// </returns>
	/// <param name='fontName'>
	/// Font name.
	/// </param>
	/// <param name='fontSize'>
	/// Font size.
	/// </param>
	public Font GetFontByResolution(string fontName, int fontSize)
	{
		return GetFontByResolution(fontName, fontSize, new Vector2(Screen.width, Screen.height));
	}
	
	/// <summary>
	/// Gets the best size-matched font given the current screen resolution with a given match mode.
	/// </summary>
	/// <returns>
	/// The font by resolution.
	/// </returns>
	/// <param name='fontName'>
	/// Font name.
	/// </param>
	/// <param name='fontSize'>
	/// Font size.
	/// </param>
	/// <param name='match'>
	/// Match.
	/// </param>
	public Font GetFontByResolution(string fontName, int fontSize, FontMatch match)
	{
		return GetFontByResolution(fontName, fontSize, new Vector2(Screen.width, Screen.height), match);
	}
	
	/// <summary>
	/// Calculates the Necessary font sizes given a List of screen widths and a corresponding list of orginial font sizes.
	/// </summary>
	/// <returns>
	/// The necessary font sizes.
	/// </returns>
	/// <param name='screenWidths'>
	/// Screen widths.
	/// </param>
	/// <param name='fontSizes'>
	/// Font sizes.
	/// </param>
	public List<float> CalculateNecessaryFontSizes(List<float> screenWidths, List<int> fontSizes)
	{
		List<float> necessaryFontSizes = new List<float>();
		
		float newFontSize;
		
		foreach(int fSize in fontSizes)
		{
			foreach(float sWidth in screenWidths)
			{
				newFontSize = Mathf.Round((float)fSize * (sWidth / (float)TargetResolution.x));
				
				// check to make sure the calculated font size wasn't previously added
				if(necessaryFontSizes.Contains(newFontSize))
				{
					// we've already added the font size previously so ignore it
					continue;
				}
				else // otherwise make sure we add it!
				{
					necessaryFontSizes.Add(newFontSize);
				}
			}
		}
		
		necessaryFontSizes.Sort();
		
		return necessaryFontSizes;
	}
	
	/// <summary>
	/// Sets the actual style font to a new font.
	/// </summary>
	/// <param name='style'>
	/// The GUIStyle to set the Font.
	/// </param>
	/// <param name='font'>
	/// New font to use.
	/// </param>
	public void SetStyleFont(GUIStyle style, Font font)
	{
		style.font = font;
	}
	
	/// <summary>
	/// Sets the actual style font to a new font matched by name and size.
	/// </summary>
	/// <param name='style'>
	/// Style to Set.
	/// </param>
	/// <param name='fontName'>
	/// Font name.
	/// </param>
	/// <param name='fontSize'>
	/// Font size.
	/// </param>
	public void SetStyleFont(GUIStyle style, string fontName, int fontSize)
	{
		SetStyleFont(style, GetFontByResolution(fontName, fontSize));
	}
	
	/// <summary>
	/// Sets the skin style font.
	/// </summary>
	/// <param name='skin'>
	/// The GUISkin to set the Font.
	/// </param>
	/// <param name='styleName'>
	/// The name of the GUIStyle to set the font.
	/// </param>
	/// <param name='font'>
	/// Font to Set.
	/// </param>
	public void SetSkinStyleFont(GUISkin skin, string styleName, Font font)
	{
		GUIStyle style = skin.FindStyle(styleName);
		
		// if the style isn't available it'll return null; so check
		if(style == null)
		{
			// we need to create a new style to add the font and dynamically add the text to the skin
			style = new GUIStyle();
			style.name = styleName;
			
			// add the new style to the skin
			List<GUIStyle> cstyles = new List<GUIStyle>(skin.customStyles);
			cstyles.Add(style);
			skin.customStyles = cstyles.ToArray();
		}
		
		SetStyleFont(style, font);
	}
	
	/// <summary>
	/// Sets the skin style font and creates the style if one doesn't already exist.
	/// </summary>
	/// <param name='skin'>
	/// The GUISkin to set the font.
	/// </param>
	/// <param name='styleName'>
	/// The name fo the GUIStyle to set the font.
	/// </param>
	/// <param name='fontName'>
	/// The font family name.
	/// </param>
	/// <param name='fontSize'>
	/// The font size to set.
	/// </param>
	public void SetSkinStyleFont(GUISkin skin, string styleName, string fontName, int fontSize)
	{
		SetSkinStyleFont(skin, styleName, GetFontByResolution(fontName, fontSize));
	}
}
