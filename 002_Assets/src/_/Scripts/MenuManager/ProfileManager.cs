using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Valtelor;

/// <summary>
/// The profiles known to the app, one per account: the current one, the guest (account 0) and those viewed.
/// Each saves itself as XML under Application.persistentDataPath.
/// </summary>
public class ProfileManager
{
	private const int GUEST_ACCOUNT_ID = 0;

	public List<MessageData> messageList = new List<MessageData>();

	private UserProfile current;
	private Dictionary<int, UserProfile> profileTable = new Dictionary<int, UserProfile>();

	public UserProfile currentProfile
	{
		get { return current; }
		set
		{
			current = value;
			if (current != null)
			{
				profileTable[current.accountId] = current;
				PlayerPrefs.SetString("LoggedInUsername", current.username ?? string.Empty);
			}
		}
	}

	// the kept profile of the account; an account not seen yet gets an empty profile to fill
	public UserProfile getProfile(string accountId)
	{
		int id;
		if (!int.TryParse(accountId, out id))
		{
			return null;
		}

		UserProfile profile;
		if (!profileTable.TryGetValue(id, out profile))
		{
			profile = new UserProfile();
			profile.accountId = id;
			profileTable[id] = profile;
		}
		return profile;
	}

	/// <summary>
	/// Keeps the profile. If the current profile is kept for its account, that one stays (menus hold it, and it holds
	/// the packs and missions played) and takes the account's info sent from the server. Another account's profile
	/// is taken fresh (its callers get it again).
	/// </summary>
	public void UpdateProfile(UserProfile profile, bool save = false)
	{
		UserProfile kept;
		if (profileTable.TryGetValue(profile.accountId, out kept) && kept != profile && current != null && kept.accountId == current.accountId)
		{
			if (profile.profileInfo != null)
			{
				kept.profileInfo = profile.profileInfo;
			}
			if (profile.appInfo != null)
			{
				// the store list comes from its own request: keep it when the new info carries none
				if (profile.appInfo.purchaseItems.Count == 0 && kept.appInfo != null)
				{
					profile.appInfo.purchaseItems = kept.appInfo.purchaseItems;
				}
				kept.appInfo = profile.appInfo;
			}
			if (profile.friendInfo != null)
			{
				kept.friendInfo = profile.friendInfo;
			}
		}
		else
		{
			profileTable[profile.accountId] = profile;
		}

		if (save)
		{
			SaveProfileToDisk(profile.accountId);
		}
	}

	// a copy of the guest's profile, as last kept
	public bool LoadGuestProfile(out UserProfile profile)
	{
		if (profileTable.ContainsKey(GUEST_ACCOUNT_ID))
		{
			SaveProfileToDisk(GUEST_ACCOUNT_ID);
		}
		return LoadProfileFromDisk(GUEST_ACCOUNT_ID, out profile);
	}

	public bool LoadProfileFromDisk(int accountId, out UserProfile profile)
	{
		profile = null;
		string path = GetProfilePath(accountId);
		if (!File.Exists(path))
		{
			return false;
		}

		try
		{
			var serializer = new XmlSerializer(typeof(UserProfile));
			using (var stream = new FileStream(path, FileMode.Open))
			{
				profile = serializer.Deserialize(stream) as UserProfile;
			}
		}
		catch (Exception e)
		{
			Debug.LogError("Couldn't load profile " + accountId + ": " + e.Message);
			profile = null;
		}
		return profile != null;
	}

	public void SaveProfileToDisk(int accountId)
	{
		UserProfile profile;
		if (!profileTable.TryGetValue(accountId, out profile))
		{
			Debug.LogWarning("No profile kept for account " + accountId);
			return;
		}

		try
		{
			var serializer = new XmlSerializer(typeof(UserProfile));
			using (var stream = new FileStream(GetProfilePath(accountId), FileMode.Create))
			{
				serializer.Serialize(stream, profile);
			}
		}
		catch (Exception e)
		{
			Debug.LogError("Couldn't save profile " + accountId + ": " + e.Message);
		}
	}

	private string GetProfilePath(int accountId)
	{
		return Path.Combine(Application.persistentDataPath, "profile" + accountId + ".xml");
	}
}
