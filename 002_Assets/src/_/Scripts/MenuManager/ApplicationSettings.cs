using UnityEngine;
using Valtelor;

/// <summary>
/// The application's settings, set in the scene on MenuManager and APIHandler.
/// The sound volume and the push notification choice are the player's own and live in PlayerPrefs.
/// </summary>
[System.Serializable]
public class ApplicationSettings
{
	/// <summary>
	/// Identity values: AppName is sent with each login request. BuildVersion (major.minor) is
	/// compared with the server's highest app version after login.
	/// </summary>
	public string AppName = "Doodle Drops";
	public ApplicationIDs AppID = ApplicationIDs.DOODLE_DROPS;
	public string GameType = "DOODLE_DROPS";

	public int AppVersionMajor = 1;
	public int AppVersionMinor = 0;
	public int revision = 0;
	public string AppVersion = "1.0";
	public string BuildVersion = "1.0";

	public string HostMachine = "https://test.valtelor.example";
	public string apiVersion = "2.0";
	public bool debugMode = false;

	public string MainMenuScene = "MainMenuScene";
	public string GameScene = "GameScene";
	public string StoryScene = "StoryScene";

	public string TicketCurrencyString = "Tickets";
	public int maxTickets = 0;
	public double pointsToTicketModifier = 0;
	public ScoringType scoringType = ScoringType.GAME_LEVEL;

	public float BaseScrollViewSpeed = 0;

	public bool AmazonBuild = false;
	public string AndroidPublicKey = string.Empty;

	public float VolumeSFX
	{
		// Defaults to full volume (1.0) when the player has never set it.
		get { return PlayerPrefs.GetFloat("VolumeSFX", 1.0f); }
		set { PlayerPrefs.SetFloat("VolumeSFX", value); }
	}

	public bool EnablePushNotifications
	{
		// Stored as 1 or 0 and off by default. Any stored value other than 1 reads as false.
		get { return PlayerPrefs.GetInt("EnablePushNotifications", 0) == 1; }
		set { PlayerPrefs.SetInt("EnablePushNotifications", value ? 1 : 0); }
	}
}
