using UnityEngine;
using System.Xml.Serialization;

/// <summary>A text and an image of a tutorial Page. The image is a resource (imagePath) or downloaded (imageData).</summary>
[System.Serializable]
public class PageItem
{
	public enum ImageLocation
	{
		IMAGE_ABOVE,
		IMAGE_BELOW,
		IMAGE_ONLY,
		TEXT_ONLY,
		IMAGE_LEFT,
		IMAGE_RIGHT
	}

	public string text = string.Empty;
	public ImageLocation imagePosition = ImageLocation.TEXT_ONLY;
	public string imagePath = string.Empty;
	public AssetShortResponse imageData;
	public ARRect imageRect = new ARRect();

	[XmlIgnore]
	public Texture2D image;
}
