/*
 * Sends an analytics usage event whose tag is free text instead of an AnalyticDefinedTags member,
 * posting to the same usage endpoint as AnalyticRequest. Initialize() gathers app settings, the
 * last known location, device details from Unity's SystemInfo and a millisecond client timestamp.
 * The tag comes only from the string constructor or the Tag property.
 */
using Valtelor;

using UnityEngine;
using System;

namespace Valtelor
{
 public class CustomeAnalyticRequest : APIRequest 
 {

		/// <summary>
		/// Unlike the tag constructor, this calls base() with no RequestType and leaves Tag null, a
		/// value the Tag attribute lists for validation.
		/// </summary>
		public CustomeAnalyticRequest() : base()
		{
   			
		}

        	/// <summary>
        	/// Passes RequestType.ANALYTICS to the base, as AnalyticRequest does.
        	/// </summary>
        	public CustomeAnalyticRequest(string tag) : base(RequestType.ANALYTICS) 
		{
			Tag = tag;
		}

		public override void Initialize()
		{
			// The base runs first, so every assignment below takes precedence.
			base.Initialize();

			API = string.Format("/api/{0}/analytics/usage", APIRequest.API_VERSION);

			AppVersion = MenuManager.Instance.AppSettings.AppVersion;
			// AppID passes through an int cast before landing in the Int64 property.
			AppID = (int) MenuManager.Instance.AppSettings.AppID;
			AppName = MenuManager.Instance.AppSettings.AppName;
			Latitude = LocationContainer.Instance.LastLatitude;
			Longitude = LocationContainer.Instance.LastLongitude;

			// ClientTime records initialization time, not send time.
			ClientTime = GetTimestamp();
			
			String deviceModel = String.Empty;

			deviceModel = SystemInfo.deviceModel;

			// A count of 1 keeps the whole model string as the single element, so Device is not
			// split at spaces.
			String[] deviceModelAndBrand = deviceModel.Split(new string[] {" "}, 1, System.StringSplitOptions.RemoveEmptyEntries);
			Device = deviceModelAndBrand[0];

			DeviceType = SystemInfo.deviceType;
			DeviceOS = SystemInfo.operatingSystem;
			
			RequiresValidIdentifier = true;
			
			IsPost = true;
		}

		/// <summary>
		/// null and the empty string are the listed validation values. There is no
		/// secondary-validation rule here, unlike AnalyticRequest's enum tag.
		/// </summary>
		[FieldRequiresValidation(new object [] {null, ""})]
                [DefaultValue(""), Required]
                [FieldData("tag")]
                public String Tag { get; set; }

								
		[FieldRequiresValidation(new object [] {0,1})]
                [DefaultValue(0), Required]
                [FieldData("applicationId")]
                public Int64 AppID { get; set; }

								
		[FieldRequiresValidation(new object [] {null, ""})]
                [DefaultValue(""), Required]
                [FieldData("appVersion")]
                public String AppVersion { get; set; }

								
		[FieldRequiresValidation(new object [] {null, ""})]
                [DefaultValue(""), Required]
                [FieldData("appName")]
                public String AppName { get; set; }

								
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
		/// The location-name fields are left for callers; Initialize() never assigns them.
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

								
		[IgnoreOnValues(new object [] {0})]
                [DefaultValue(0), Optional]
                [FieldData("clientTime")]
                public Int64 ClientTime { get; set; }

        /// <summary>
        /// Same epoch-millisecond calculation as AnalyticRequest.GetTimestamp; a UtcNow one second
        /// past the epoch yields 1000.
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
