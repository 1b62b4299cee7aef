/*
 * Holds one image: an empty url is INVALID, Fetch starts a single WWW download only from
 * UNFETCHED, and GetImage polls it, storing the texture as COMPLETE or logging FAILED.
 */
using UnityEngine;

namespace Valtelor
{
	/// <summary>An image of the AssetCache: downloaded with WWW, or predefined.</summary>
	public class ImageAsset
	{
		private string url;
		public AssetStatus assetStatus = AssetStatus.UNFETCHED;

		private Texture2D image;
		private WWW www;

		public ImageAsset(string url)
		{
			this.url = url;
			if (string.IsNullOrEmpty(url))
			{
				assetStatus = AssetStatus.INVALID;
			}
		}

		public ImageAsset(string url, Texture2D image)
		{
			this.url = url;
			this.image = image;
			// A given texture needs no download; a null one is INVALID, so Fetch never starts.
			assetStatus = (image != null) ? AssetStatus.COMPLETE : AssetStatus.INVALID;
		}

		public void Fetch()
		{
			if (assetStatus == AssetStatus.UNFETCHED)
			{
				www = new WWW(url);
				assetStatus = AssetStatus.IN_PROGRESS;
			}
		}

		// the image, or null until it is downloaded
		public Texture2D GetImage()
		{
			if (www != null && www.isDone)
			{
				if (string.IsNullOrEmpty(www.error))
				{
					image = www.texture;
					assetStatus = AssetStatus.COMPLETE;
				}
				else
				{
					Debug.LogWarning("Couldn't download image " + url + ": " + www.error);
					assetStatus = AssetStatus.FAILED;
				}
				// Clearing www means the download's outcome is read only once.
				www = null;
			}
			return image;
		}
	}
}
