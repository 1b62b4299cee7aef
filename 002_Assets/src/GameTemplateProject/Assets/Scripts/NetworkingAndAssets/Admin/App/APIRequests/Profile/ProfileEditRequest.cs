/*
 * Builds a POST that edits the caller's profile. String fields declare null and empty as ignore
 * values. Response filters can be set directly on ResponseFilters or queued with AddFilter;
 * PrepareRequest joins the queued filters into ResponseFilters before the base preparation runs.
 */
using System.Collections.Generic;

namespace Valtelor
{
	public class ProfileEditRequest : APIRequest 
	{
		/// <summary>
		/// Keeps filter names in the order they were added. Duplicates are kept and nothing clears
		/// the list, so every later PrepareRequest sends every filter added so far.
		/// </summary>
		List<string> FilterList = new List<string>();

		public ProfileEditRequest () : base(RequestType.None) { }

		public override void Initialize ()
		{
			base.Initialize ();
			API = string.Format("/api/{0}/consumer/profile/edit",API_VERSION);
            // Version is copied from the build version in the app settings each time Initialize
            // runs.
            Version = MenuManager.Instance.AppSettings.BuildVersion;
			RequiresValidIdentifier = true;
			IsPost = true;
		}

        [Optional, FieldData("assetId")]
        public long AssetId { get; set; }

        [Optional]
        [DefaultValue("")]
        [IgnoreOnValues(null, "")]
        [FieldData("name")]
        public string Name { get; set; }

        [Optional]
        [DefaultValue("")]
        [IgnoreOnValues(null, "")]
        [FieldData("prefixName")]
        public string PrefixName { get; set; }
        
        [Optional, DefaultValue("")]
        [IgnoreOnValues(null, "")]
        [FieldData("firstName")]
        public string FirstName { get; set; }

        [Optional, DefaultValue("")]
        [IgnoreOnValues(null, "")]
        [FieldData("middleName")]
        public string MiddleName { get; set; }
        
        [Optional, DefaultValue("")]
        [IgnoreOnValues(null, "")]
        [FieldData("lastName")]
        public string LastName { get; set; }
        
        [Optional, DefaultValue("")]
        [IgnoreOnValues(null, "")]
        [FieldData("suffixName")]
        public string SuffixName { get; set; }

        [Optional, FieldData("gender"), DefaultValue(""), IgnoreOnValues(null, "")]
        public string Gender { get; set; }

        /// <summary>
        /// Age, the make-public flags and the location flags below declare no ignore value or
        /// default, unlike the string fields above.
        /// </summary>
        [FieldData("age"), Optional]
        public int Age { get; set; }
        
        [FieldData("makeProfileInfoPublic"), Optional]
        public bool MakeProfileInfoPublic { get; set; }
        
        [FieldData("makeGameInfoPublic"), Optional]
        public bool MakeGameInfoPublic { get; set; }
        
        [FieldData("makeFriendsInfoPublic"), Optional]
        public bool MakeFriendsInfoPublic { get; set; }
        
        [Optional]
        [DefaultValue("")]
        [IgnoreOnValues(null, "")]
        [FieldData("streetAddress")]
        public string StreetAddress { get; set; }
        
        [Optional, DefaultValue("")]
        [IgnoreOnValues(null, "")]
        [FieldData("zipcode")]
        public string ZipCode { get; set; }

        [DefaultValue("")]
        [Optional, IgnoreOnValues(null, "")]
        [FieldData("responseFilters")]
        public string ResponseFilters { get; set; }

        [FieldData("showAsZipcode"), Optional]
        public bool ShowAsZipcode { get; set; }

        [Optional, FieldData("showExactLocation")]
        public bool ShowExactLocation { get; set; }
        
        [FieldData("showOthersExactLocation"), Optional]
        public bool ShowOthersExactLocation { get; set; }
        
        [FieldData("latitude"), Optional]
        public double latitude { get; set; }
        
        [FieldData("longitude"), Optional]
        public double longitude { get; set; }

        public override void PrepareRequest()
        {
            // ResponseFilters is overwritten only when the list is non-empty, so a value set
            // directly survives if AddFilter was never called. Example: AddFilter(A) then
            // AddFilter(B) gives "A,B".
            if (FilterList.Count > 0)
            {
                    ResponseFilters = string.Join(",", FilterList.ToArray());
            }

            // Runs after the join so the base preparation sees the final ResponseFilters.
            base.PrepareRequest();
        }

		public void AddFilter(ProfileFilters filter)
		{
			// Stores the enum's name from ToString. A filter added after PrepareRequest has run is
			// not in that request's ResponseFilters.
			FilterList.Add(filter.ToString());
		}
	}
}
