using System;
using UnityEngine;

/// <summary>
/// The Facebook session of the app (sign in, sign out, share a level to the wall).
/// No Facebook sign-in is available on this device, so the session stays closed: log in reports failure,
/// AccessToken is empty and nothing is shared.
/// </summary>
public class FacebookContainer : MonoBehaviour {
	private static FacebookContainer instance = null;

	public static FacebookContainer Instance
	{
		get { return instance; }
	}

	// put before a level's description when it is shared
	public string prependDescription = string.Empty;

	// set when the web page hands the Facebook token over (standalone build)
	public bool webTokenSet = false;

	private string accessToken = string.Empty;

	public string AccessToken
	{
		get { return accessToken; }
	}

	public bool IsSessionValid
	{
		get { return !string.IsNullOrEmpty(accessToken); }
	}

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(this.gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(this.gameObject);
	}

	public void performFacebookLogIn(Action onLoggedIn, Action onFailed)
	{
		if (IsSessionValid)
		{
			if (onLoggedIn != null)
			{
				onLoggedIn();
			}
			return;
		}

		Debug.Log("Facebook log in failed: no Facebook account on this device.");
		if (onFailed != null)
		{
			onFailed();
		}
	}

	public void performFacebookLogout(Action onLoggedOut)
	{
		accessToken = string.Empty;
		webTokenSet = false;
		if (onLoggedOut != null)
		{
			onLoggedOut();
		}
	}

	public void performShareLevelToWall(long levelId, AssetData image, string title, string author, string description)
	{
		performShareLevelToWall(levelId, image != null ? image.thumbnailURL : string.Empty, title, author, description);
	}

	public void performShareLevelToWall(long levelId, string thumbURL, string title, string author, string description)
	{
		// sharing needs a session: log in first, then share
		if (!IsSessionValid)
		{
			performFacebookLogIn(delegate() {
				performShareLevelToWall(levelId, thumbURL, title, author, description);
			}, null);
			return;
		}

		Debug.Log(string.Format("Sharing level {0} \"{1}\" by {2} to Facebook: {3} ({4})", levelId, title, author, description, thumbURL));
	}
}
