using UnityEngine;
using System.Collections.Generic;
using Valtelor;

/// <summary>
/// Image caches by name ("ProfileImages", "PackImages", ...): images downloaded from a URL,
/// and predefined images shipped with the app (Resources/{cache}/{name}).
/// </summary>
public class AssetCache
{
	/// <summary>
	/// One dictionary per cache name, created on first use. Entries are never removed.
	/// </summary>
	private Dictionary<string, Dictionary<string, ImageAsset>> caches = new Dictionary<string, Dictionary<string, ImageAsset>>();
	private Dictionary<string, ImageAsset> predefined = new Dictionary<string, ImageAsset>();

	// the asset of the URL in the cache; it is downloaded unless fetch is false
	public ImageAsset GetAsset(string cacheName, string url, bool fetch = true)
	{
		Dictionary<string, ImageAsset> cache;
		if (!caches.TryGetValue(cacheName, out cache))
		{
			cache = new Dictionary<string, ImageAsset>();
			caches[cacheName] = cache;
		}

		// A null URL is keyed as an empty string, so every null URL shares one asset.
		string key = url ?? string.Empty;
		ImageAsset asset;
		if (!cache.TryGetValue(key, out asset))
		{
			// The asset is added to the cache even when fetch is false, so a later call returns
			// this same instance.
			asset = new ImageAsset(key);
			cache[key] = asset;
		}

		if (fetch)
		{
			asset.Fetch();
		}
		return asset;
	}

	// the image shipped with the app under that name, INVALID when there is none
	public ImageAsset GetPredefinedAsset(string cacheName, string assetName)
	{
		string path = cacheName + "/" + assetName;
		ImageAsset asset;
		// Keyed by the full "cache/name" path, because all predefined images share one dictionary.
		if (!predefined.TryGetValue(path, out asset))
		{
			// Loaded once per path. A missing resource or a non-texture resource gives a null
			// texture, and that result is cached too.
			asset = new ImageAsset(path, Resources.Load(path) as Texture2D);
			predefined[path] = asset;
		}
		return asset;
	}
}
