/*
 * Builds a POST analytics event for the usage endpoint. A constructor fixes the event tag.
 * Initialize() then fills the other reported values from the app settings singleton, the last
 * known location and Unity's SystemInfo, and stamps the client time. Each property carries
 * attributes that give its request key, a default, and the values listed for validation or for
 * skipping. Initialize() has to run before the endpoint, device and location fields hold anything.
 */
using Valtelor;

using UnityEngine;
using System;

namespace Valtelor
{
 public class AnalyticRequest : APIRequest 
 {

		/// <summary>
		/// The parameterless form records App_Started, so an event built with no arguments reports
		/// an app start.
		/// </summary>
		public AnalyticRequest() : this(AnalyticDefinedTags.App_Started) {}

		public AnalyticRequest(AnalyticDefinedTags tag) : base(RequestType.ANALYTICS) 
		{
			Tag = tag;
		}

		public override void Initialize()
		{
			// The base runs first, so the endpoint, flags and field values assigned below take
			// precedence over anything it sets.
			base.Initialize();

			API = string.Format("/api/{0}/analytics/usage", APIRequest.API_VERSION);

			AppVersion = MenuManager.Instance.AppSettings.AppVersion;
			// AppID is cast through int before it is stored in the Int64 property.
			AppID = (int) MenuManager.Instance.AppSettings.AppID;
			AppName = MenuManager.Instance.AppSettings.AppName;
			// The coordinates are copied from LocationContainer's last values at this moment;
			// later location changes do not update this request.
			Latitude = LocationContainer.Instance.LastLatitude;
			Longitude = LocationContainer.Instance.LastLongitude;

			// ClientTime is taken once here, so it marks when the request was initialized, not
			// when it is sent.
			ClientTime = GetTimestamp();
			
			String deviceModel = String.Empty;

			deviceModel = SystemInfo.deviceModel;

			// With a count of 1, Split returns at most one element. A model string such as "Brand
			// Model 5" therefore lands in Device whole rather than being cut at its first space.
			String[] deviceModelAndBrand = deviceModel.Split(new string[] {" "}, 1, System.StringSplitOptions.RemoveEmptyEntries);
			Device = deviceModelAndBrand[0];

			DeviceType = SystemInfo.deviceType;
			DeviceOS = SystemInfo.operatingSystem;
		
			RequiresValidIdentifier = true;

			IsPost = true;
		}

		/// <summary>
		/// The secondary-validation attribute links a CustomID field and the value Int64.MinValue
		/// to the listed tags, which cover level, mission, pack, purchase, flag, comment and
		/// profile events. App_Started, the default tag, is not in that list.
		/// </summary>
		[FieldData("tag")]
		[Required]
		[RequiresSecondarValidation("CustomID", new object [] {(Int64.MinValue)}, new object[]{ AnalyticDefinedTags.Comments_Viewed,
AnalyticDefinedTags.Delete_Level_Flag,
AnalyticDefinedTags.Delete_Level_Flag_Success,
AnalyticDefinedTags.Delete_Level_Flag_Failed,
AnalyticDefinedTags.Download_Pack,
AnalyticDefinedTags.Download_Pack_Success,
AnalyticDefinedTags.Download_Pack_Failed,
AnalyticDefinedTags.Flag_Level,
AnalyticDefinedTags.Flag_Level_Success,
AnalyticDefinedTags.Flag_Level_Failed,
AnalyticDefinedTags.Group_Previewed,
AnalyticDefinedTags.Level_Played,
AnalyticDefinedTags.Level_Quit,
AnalyticDefinedTags.Level_Published,
AnalyticDefinedTags.Level_Saved,
AnalyticDefinedTags.Level_Liked,
AnalyticDefinedTags.Level_Disliked,
AnalyticDefinedTags.Level_Completed,
AnalyticDefinedTags.Level_Previewed,
AnalyticDefinedTags.Level_Shared_FB,
AnalyticDefinedTags.Mission_Accepted,
AnalyticDefinedTags.Mission_Played,
AnalyticDefinedTags.Mission_Resumed,
AnalyticDefinedTags.Mission_Quit,
AnalyticDefinedTags.Mission_Liked,
AnalyticDefinedTags.Mission_Disliked,
AnalyticDefinedTags.Mission_Completed,
AnalyticDefinedTags.Mission_Previewed,
AnalyticDefinedTags.Mission_Comments_Viewed,
AnalyticDefinedTags.Mission_Deactivated,
AnalyticDefinedTags.Pack_Chosen,
AnalyticDefinedTags.Purchase_Item,
AnalyticDefinedTags.Purchase_Item_Success,
AnalyticDefinedTags.Purchase_Item_Failed,
AnalyticDefinedTags.Purchase_Tickets,
AnalyticDefinedTags.Purchase_Tickets_Success,
AnalyticDefinedTags.Purchase_Tickets_Failed,
AnalyticDefinedTags.Purchase_Pack,
AnalyticDefinedTags.Purchase_Pack_Success,
AnalyticDefinedTags.Purchase_Pack_Failed,
AnalyticDefinedTags.TheirProfile_Friends_Viewed,
AnalyticDefinedTags.TheirProfile_Friends_Searched,
AnalyticDefinedTags.TheirProfile_Levels_Viewed,
AnalyticDefinedTags.TheirProfile_Levels_Searched,
AnalyticDefinedTags.TheirProfile_Viewed})]
		public AnalyticDefinedTags Tag { get; set; }

		/// <summary>
		/// 0 and 1 are the values listed for validation of the application id.
		/// </summary>
		[FieldRequiresValidation(new object [] {0,1})]
                [DefaultValue(0), Required]
                [FieldData("applicationId")]
                public Int64 AppID { get; set; }

								
		[FieldData("appVersion")]
		[FieldRequiresValidation(new object [] {null, ""})]
                [DefaultValue(""), Required]
                public String AppVersion { get; set; }

								
		[FieldRequiresValidation(new object [] {null, ""})]
                [DefaultValue(""), Required]
                [FieldData("appName")]
                public String AppName { get; set; }

								
		/// <summary>
		/// 0 is DeviceType.Unknown in Unity, the value listed for skipping this field.
		/// </summary>
		[IgnoreOnValues(new object [] {(DeviceType)0})]
                [DefaultValue((DeviceType)0), Optional]
                [FieldData("deviceType")]
                public DeviceType DeviceType { get; set; }

								
		[FieldRequiresValidation(new object [] {null, ""})]
                [DefaultValue(""), Required]
                [FieldData("device")]
                public String Device { get; set; }

								
		[FieldRequiresValidation(new object [] {null, ""})]
                [DefaultValue(""), Required]
                [FieldData("deviceOS")]
                public String DeviceOS { get; set; }

								
		[DefaultValue(0), Required]
                [FieldData("latitude")]
                public Double Latitude { get; set; }

								
		[DefaultValue(0), Required]
                [FieldData("longitude")]
                public Double Longitude { get; set; }

								
		/// <summary>
		/// City, State, Country, zip and LocationDescription are not filled by Initialize(); they
		/// keep whatever a caller assigns.
		/// </summary>
		[IgnoreOnValues(new object [] {null, ""})]
                [DefaultValue(""), Optional]
                [FieldData("city")]
                public String City { get; set; }

								
		[IgnoreOnValues(new object [] {null, ""})]
                [DefaultValue(""), Optional]
                [FieldData("state")]
                public String State { get; set; }

								
		[IgnoreOnValues(new object [] {null, ""})]
                [DefaultValue(""), Optional]
                [FieldData("country")]
                public String Country { get; set; }

								
		[IgnoreOnValues(new object [] {null, ""})]
                [DefaultValue(""), Optional]
                [FieldData("zip")]
                public String zip { get; set; }

								
		[IgnoreOnValues(new object [] {null, ""})]
                [DefaultValue(""), Optional]
                [FieldData("locationDescription")]
                public String LocationDescription { get; set; }

								
		/// <summary>
		/// 0 is the listed skip value; Initialize() replaces it with the current timestamp.
		/// </summary>
		[IgnoreOnValues(new object [] {0})]
                [DefaultValue(0), Optional]
                [FieldData("clientTime")]
                public Int64 ClientTime { get; set; }

        /// <summary>
        /// Returns whole milliseconds since the Unix epoch in UTC, truncated by the long cast; a
        /// UtcNow 2.5 seconds past the epoch gives 2500. DateTime subtraction ignores Kind, so the
        /// unspecified-kind epoch value still lines up with UtcNow.
        /// </summary>
        public static long GetTimestamp()
        {
            DateTime d1 = DateTime.UtcNow;
            DateTime d2 = new DateTime(1970, 1, 1, 0, 0, 0, 0);

            double milliseconds = (d1 - d2).TotalMilliseconds;
            return (long)milliseconds;
        }
	}
}
