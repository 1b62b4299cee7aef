/*
 * Represents a user's profile as an XML-serializable response object: identity, contact,
 * interests, preferences, location, account type and settings. It can be built from a
 * ProfileInfoData and converted back to one through the explicit operator. It is saved and loaded
 * through the generic helpers of its base classes. The string getters and the interests getter
 * substitute empty values for null, and the GameExperience property maps the stored text onto
 * GameExperienceLevel.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using Valtelor;

[XmlRootAttribute("ProfileInfo")]
[Serializable]
public class ProfileInfo : DefaultGSONResponse{

    /// <summary>
    /// These two fields have no XmlElement attribute, but XmlSerializer still writes public fields
    /// and uses the field names as element names.
    /// </summary>
    public int accountId;
    public string locationDisplay;

    [XmlElement("locale", typeof(string))]
    public string locale;

    [XmlArray("interests"), XmlArrayItem("interest", typeof(string))]
    public List<string> interests;

    [XmlElement("gameExperience", typeof(string))]
    public string gameExperience;

    [XmlElement("gender", typeof(string))]
    public string gender;

    [XmlElement("age", typeof(string))]
    public string age;

    [XmlElement("username", typeof(string))]
    public string username;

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

    [XmlElement("lookingFor", typeof(string))]
    public string lookingFor;

    [XmlElement("preferredMinAge", typeof(int))]
    public int preferredMinAge;

    /// <summary>
    /// Defaults to 100 when the XML omits it, while preferredMinAge defaults to 0, giving a range
    /// of 0 to 100.
    /// </summary>
    [XmlElement("preferredMaxAge", typeof(int))]
    public int preferredMaxAge = 100;

    [XmlElement("height", typeof(string))]
    public string height;

    [XmlElement("ethnicity", typeof(string))]
    public string ethnicity;

    [XmlElement("bodyType", typeof(string))]
    public string bodyType;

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

    public ProfileInfo() : base()
    {

    }
    /// <summary>
    /// Copies matching fields from obj one by one. lookingFor, height, ethnicity, bodyType and both
    /// preferred ages are not copied, so they keep their defaults (for example, preferredMaxAge
    /// stays 100). A null obj throws NullReferenceException.
    /// </summary>
    public ProfileInfo(ProfileInfoData obj) : base()
    {
        aboutUs = obj.aboutUs;
        accountId = obj.accountId;
        age = obj.age;
        contact = obj.contact;
        display = obj.display;
        gameExperience = obj.gameExperience;
        gender = obj.gender;
        interests = obj.interests;
        locale = obj.locale;
        locationDisplay = obj.locationDisplay;
        profileImage = obj.profileImage;
        profileAvatar = obj.profileAvatar;
        summaryTitle = obj.summaryTitle;
        username = obj.username;
        personalProfile = obj.personalProfile;
        userSettings = obj.userSettings;
        latitude = obj.latitude;
        longitude = obj.longitude;
        currentPostalCode = obj.currentPostalCode;
        accountType = obj.accountType;
        premiumExpiration = obj.premiumExpiration;
        matchIndex = obj.matchIndex;
    }

    public string getLocale()  {   return returnEmptyStringIfNull(locale);  }

    /// <summary>
    /// When interests is null, this returns a new empty list that is not stored, so adding to it
    /// does not change the profile.
    /// </summary>
    public List<string> getInterests()  {   return returnEmptyStringArrayIfNull(interests);  }

    public int getInterestsCount()
    {
        if (interests == null)
            return 0;
        else
            return interests.Count;
    }

    /// <summary>
    /// Indexes directly with no checks, so it throws when interests is null or the index is outside
    /// 0 to getInterestsCount() - 1.
    /// </summary>
    public string getInterest(int interestIndex)
    {
        return interests[interestIndex];
    }

    public string getGameExperience()    {   return returnEmptyStringIfNull(gameExperience);   }

    /// <summary>
    /// Excluded from XML; only the gameExperience string is written, and this property converts it
    /// in both directions.
    /// </summary>
    [XmlIgnore]
    public GameExperienceLevel GameExperience
    {
        get
        {
            // A null or empty value counts as ANY. Otherwise the text is parsed ignoring case, so
            // a lower-case member name still matches, and text that names no member throws
            // ArgumentException.
            if (String.IsNullOrEmpty(gameExperience))
                return GameExperienceLevel.ANY;
            else
                return (GameExperienceLevel)Enum.Parse(typeof(GameExperienceLevel), gameExperience, true);
        }
        set
        {
            // Stores the member name, which the getter parses back to the same value.
            gameExperience = value.ToString();
        }
    }

    public string getGender()    {   return returnEmptyStringIfNull(gender);   }

    public string getAge() {   return returnEmptyStringIfNull(age);  }

    public string getUsername() {   return returnEmptyStringIfNull(username);  }

    public string getDisplay()  {   return returnEmptyStringIfNull(display);  }

    public string getSummaryTitle()  {   return returnEmptyStringIfNull(summaryTitle);  }

    public string getProfileImage()    {   return returnEmptyStringIfNull(profileImage);   }

    public string getAboutUs()  {   return returnEmptyStringIfNull(aboutUs);  }

    public string getLookingFor()  {   return returnEmptyStringIfNull(lookingFor);  }

    public string getHeight()  {   return returnEmptyStringIfNull(height);  }

    public string getEthnicity()    {   return returnEmptyStringIfNull(ethnicity);   }

    public string getBodyType()    {   return returnEmptyStringIfNull(bodyType);   }

    public string getAccountType()    {   return returnEmptyStringIfNull(accountType);   }

    public override void Save(string path)
    {
        Save<ProfileInfo> (path);
    }

    /// <summary>
    /// The new modifier hides the base static Load and returns a typed ProfileInfo.
    /// </summary>
    public static new ProfileInfo Load (string path)
    {
        return BaseGSONResponse.Load<ProfileInfo>(path);
    }


    private List<string> returnEmptyStringArrayIfNull(List<string> toCheck)
    {
        if (toCheck == null)
            return new List<string>();
        else
            return toCheck;
    }

    /// <summary>
    /// Lets a ProfileInfo be cast back to ProfileInfoData, the reverse of the copying constructor.
    /// </summary>
    public static explicit operator ProfileInfoData(ProfileInfo obj)
    {
        return new ProfileInfoData (obj);
    }
}
