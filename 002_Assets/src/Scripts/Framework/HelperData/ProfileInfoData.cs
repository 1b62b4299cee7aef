/*
 * Serializable copy of a user profile that converts to and from ProfileInfo. One constructor
 * copies every field from a ProfileInfo, and the explicit operator builds a ProfileInfo back from
 * this object. The string getters map null to string.Empty and getInterests maps null to an empty
 * list, so callers can skip null checks. GameExperience exposes the stored string as a
 * GameExperienceLevel and is excluded from XML, so only the string is written.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System;
using Valtelor;

// NOTE: When adding a member, please *also* update the constructor which takes a
//  'ProfileInfo' as a parameter.
[Serializable]
[XmlRootAttribute("ProfileInfo")]
public class ProfileInfoData 
{
	[XmlElement("accountId", typeof(int))]
	public int accountId;
	[XmlElement("username", typeof(string))]
	public string username = "guest@app.example";
	[XmlElement("locationDisplay", typeof(string))]
	public string locationDisplay;
	[XmlElement("locale", typeof(string))]
	public string locale;
	[XmlArray("interests")]
	public List<string> interests;
	[XmlElement("gameExperience", typeof(string))]
	public string gameExperience;
	[XmlElement("gender", typeof(string))]
	public string gender;
	[XmlElement("age", typeof(string))]
	public string age;
	[XmlElement("display", typeof(string))]
	public string display;
	[XmlElement("contact", typeof(Contact))]
	public Contact contact;
	[XmlElement("summaryTitle", typeof(string))]
	public string summaryTitle;
	[XmlElement("profileImage", typeof(string))]
	public string profileImage;
	[XmlElement("profileAvatar", typeof(AssetShortResponse))]
	public AssetShortResponse profileAvatar;
	[XmlElement("aboutUs", typeof(string))]
	public string aboutUs;
	[XmlElement("personalProfile", typeof(PersonalProfileResponse))]
	public PersonalProfileResponse personalProfile;
	[XmlElement("userSettings", typeof(UserSettingsResponse))]
	public UserSettingsResponse userSettings;
	[XmlElement("latitude", typeof(double))]
	public double latitude;
	[XmlElement("longitude", typeof(double))]
	public double longitude;
	[XmlElement("currentPostalCode", typeof(PostalCodeResponse))]
	public PostalCodeResponse currentPostalCode;
	[XmlElement("accountType", typeof(string))]
	public string accountType;
	[XmlElement("premiumExpiration", typeof(long))]
	public long premiumExpiration;
	[XmlElement("matchIndex", typeof(int))]
	public int matchIndex;

	public ProfileInfoData ()
	{
	}

	/// <summary>
	/// obj must not be null; there is no check before its members are read.
	/// </summary>
	public ProfileInfoData(ProfileInfo obj){
		//Added a new member? Update this!
		this.aboutUs			= obj.aboutUs;
		this.accountId			= obj.accountId;
		this.age				= obj.age;
		this.contact			= obj.contact;
		this.display			= obj.display;
		this.gameExperience		= obj.gameExperience;
		this.gender				= obj.gender;
		this.interests			= obj.interests;
		this.locale				= obj.locale;
		this.locationDisplay	= obj.locationDisplay;
		this.profileImage		= obj.profileImage;
		this.profileAvatar		= obj.profileAvatar;
		this.summaryTitle		= obj.summaryTitle;
		this.username			= obj.username;
		// Checked after the copy so a null or empty source name falls back to the default instead
		// of leaving the profile without a username.
		if(string.IsNullOrEmpty(username)){
			this.username		= "guest@app.example";
		}
		this.personalProfile	= obj.personalProfile;
		this.userSettings		= obj.userSettings;
		this.latitude			= obj.latitude;
		this.longitude			= obj.longitude;
		this.currentPostalCode	= obj.currentPostalCode;
		this.accountType		= obj.accountType;
		this.premiumExpiration  = obj.premiumExpiration;
		this.matchIndex			= obj.matchIndex;
	}

	public string getLocale ()
	{
		return returnEmptyStringIfNull(locale);
	}

	/// <summary>
	/// When interests is null, a new empty list is returned but not stored, so adding to it does
	/// not change the profile.
	/// </summary>
	public List<string> getInterests ()
	{
		return returnEmptyStringArrayIfNull(interests);
	}

	/// <summary>
	/// Reports 0 for a null list, so callers can loop up to this count before calling getInterest.
	/// </summary>
	public int getInterestsCount ()
	{
		if (interests == null)
			return 0;

		return interests.Count;
	}

	/// <summary>
	/// Has no range or null check. An index outside 0 to getInterestsCount() minus 1 throws
	/// ArgumentOutOfRangeException, and a null list throws NullReferenceException.
	/// </summary>
	public string getInterest (int interestIndex)
	{
		return interests[interestIndex];
	}

	[XmlIgnore]
	public GameExperienceLevel GameExperience
	{
		get
		{
			//If the gameExperience string is empty or null, default to ANY
			if ( string.IsNullOrEmpty (gameExperience) )
			{
				return GameExperienceLevel.ANY;
			}

			// The parse ignores case, so a string differing from a member name only in case still
			// maps to that member. A string naming no member throws ArgumentException.
			return (GameExperienceLevel)Enum.Parse(typeof(GameExperienceLevel), gameExperience, true);
		}
		set
		{
			// Stores the member name, which the getter parses back.
			this.gameExperience = value.ToString();
		}
	}

	public string getGameExperience ()
	{
		return returnEmptyStringIfNull(gameExperience);
	}

	public string getGender ()
	{
		return returnEmptyStringIfNull(gender);
	}

	public string getAge ()
	{
		return returnEmptyStringIfNull(age);
	}
	
	public string getUsername ()
	{
		return returnEmptyStringIfNull(username);
	}

	public string getDisplay ()
	{
		return returnEmptyStringIfNull(display);
	}

	public string getSummaryTitle ()
	{
		return returnEmptyStringIfNull(summaryTitle);
	}

	public string getProfileImage ()
	{
		return returnEmptyStringIfNull(profileImage);
	}

	public string getAboutUs ()
	{
		return returnEmptyStringIfNull(aboutUs);
	}

	public string getAccountType ()
	{
		return returnEmptyStringIfNull(accountType);
	}

	protected string returnEmptyStringIfNull (string toCheck)
	{
		if (toCheck == null)
		{
			return string.Empty;
		}
		return toCheck;
	}

	private List<string> returnEmptyStringArrayIfNull(List<string> toCheck)
	{
		if ( toCheck == null )
		{
			return (new List<string>());
		}
		return toCheck;
	}

	public static explicit operator ProfileInfo(ProfileInfoData obj)
	{
		return new ProfileInfo(obj);
	}
}
