using System;
using UnityEngine;

/// <summary>
/// The Facebook session of the app (sign in, sign out, share a level to the wall).
/// Handed on to the device's Facebook (the Platform.Facebook stand-in): log in succeeds only when the device has a
/// Facebook user (else it alerts, unless the caller handles the failure); AccessToken is the session's token (empty while signed out); shared levels go to that user's wall.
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

	public string AccessToken
	{
		get { return Platform.Facebook.AccessToken ?? string.Empty; }
	}

	public bool IsSessionValid
	{
		get { return !string.IsNullOrEmpty(AccessToken); }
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
		if (IsSessionValid || Platform.Facebook.LogIn())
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
		else
		{
			DialogManager.Instance.ShowAlert("Facebook login failed.");
		}
	}

	public void performFacebookLogout(Action onLoggedOut)
	{
		Platform.Facebook.LogOut();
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

		Platform.Facebook.Share(new Platform.FacebookPost { LevelId = levelId, Title = title, Author = author, Description = description, Picture = thumbURL });
	}
}
