/*
 * Builds a paged POST to the app get endpoint with optional search text, sorting, paging, an
 * ownership filter and id lists, but no data payload. The Add methods collect values into private
 * string lists, and Validate() rebuilds the matching string properties from those lists before
 * handing off to the base check. Initialize() fixes the endpoint, a first page of 25 results, the
 * build version and the purchase types for the current store build.
 */
using Valtelor;

using System;
using UnityEngine;
using System.Collections.Generic;

namespace Valtelor
{
 public class AppDataRequest : APIRequest 
 {

		public AppDataRequest() : base(RequestType.None) {}

		public override void Initialize()
		{
			// The base runs first; the assignments that follow take precedence.
			base.Initialize();

			API = string.Format("/api/{0}/app/get", APIRequest.API_VERSION);

			RequiresValidIdentifier = true;

			IsPost = true;

			// Paging starts at page 0 with 25 results, whereas the attribute defaults give 0 for
			// both.
			Page = 0;
			PageSize = 25;

			// appVersion comes from BuildVersion here.
			AppVersion = MenuManager.Instance.AppSettings.BuildVersion;

			// Seeds PurchaseTypeList with the store type and VALTELOR before any caller additions.
			AddPurchaseTypeByOS();
		}

								
		/// <summary>
		/// Default and IgnoreOnValues both name true, so only false departs from the default.
		/// </summary>
		[IgnoreOnValues(true)]
                [DefaultValue(true), Optional]
                [FieldData("includeGameData")]
                public Boolean IncludeGameData { get; set; }

								
		[FieldRequiresValidation(null)]
                [DefaultValue(""), Optional]
                [FieldData("q")]
                public String SearchString { get; set; }

								
		[DefaultValue(SortFields.LEVEL_UPDATED), Optional]
                [FieldData("sortField")]
                public SortFields SortField { get; set; }

								
		[DefaultValue((Boolean)false), Optional]
                [FieldData("_descending")]
                public Boolean ResultsInDescendingOrder { get; set; }

								
		/// <summary>
		/// Page and PageSize are sent under the short keys _i and _l.
		/// </summary>
		[DefaultValue(((Int32)0)), Optional]
                [FieldData("_i")]
                public Int32 Page { get; set; }

								
		[DefaultValue(((Int32)0)), Optional]
                [FieldData("_l")]
                public Int32 PageSize { get; set; }

								
		[DefaultValue((Boolean)false), Optional]
                [FieldData("scores")]
                public Boolean ReturnScores { get; set; }

								
		[DefaultValue((Boolean)true), Optional]
                [FieldData("gameObjectCount")]
                public Boolean ReturnGameObjectCount { get; set; }

								
		[IgnoreOnValues(((Int64)0))]
                [DefaultValue(((Int64)0)), Optional]
                [FieldData("dateCreated")]
                public Int64 DateCreated { get; set; }

								
		[IgnoreOnValues(new object [] {null, ""})]
                [DefaultValue(""), Optional]
                [FieldData("filter")]
                public String Filter { get; set; }

								
		[IgnoreOnValues(((Int64)0))]
                [DefaultValue(((Int64)0)), Optional]
                [FieldData("ownerId")]
                public Int64 OwnerId { get; set; }

								
		[IgnoreOnValues(new object [] {null, ""})]
                [DefaultValue(""), Optional]
                [FieldData("missionIds")]
                public String MissionIds { get; set; }

								
		[IgnoreOnValues(new object [] {null, ""})]
                [DefaultValue(""), Optional]
                [FieldData("challengeIds")]
                public String ChallengeIds { get; set; }

								
		[IgnoreOnValues(new object [] {null, ""})]
                [DefaultValue(""), Optional]
                [FieldData("gameIds")]
                public String GameIds { get; set; }

								
		[IgnoreOnValues(new object [] {null, ""})]
                [DefaultValue(""), Optional]
                [FieldData("packIds")]
                public String PackIds { get; set; }

								
		[IgnoreOnValues(new object [] {null, ""})]
                [DefaultValue(""), Optional]
                [FieldData("gameLevelIds")]
                public String GameLevelIds { get; set; }

								
		/// <summary>
		/// Here ResponseGroups lists both null and "" for skipping, whereas AppDataPostRequest
		/// lists only null.
		/// </summary>
		[IgnoreOnValues(new object [] {null, ""})]
                [DefaultValue(""), Optional]
                [FieldData("responseGroups")]
                public String ResponseGroups { get; set; }

								
		/// <summary>
		/// AppVersion has no DefaultValue; Initialize() fills it from BuildVersion.
		/// </summary>
		[IgnoreOnValues(new object [] {null, ""})]
                [Optional]
                [FieldData("appVersion")]
                public String AppVersion { get; set; }

								
		/// <summary>
		/// Set only through Validate() from PurchaseTypeList unless a caller assigns it directly.
		/// </summary>
		[DefaultValue(""), Optional]
                [FieldData("purchaseType")]
                public String PurchaseTypes { get; set; }

								
		[DefaultValue((Boolean)true), Optional]
                [FieldData("cache")]
                public Boolean UseCachedData { get; set; }

		/// <summary>
		/// Lists start empty per instance. The Add methods append to them, and Validate() reads
		/// each into its string property.
		/// </summary>
		List<string> FilterList = new List<string>();
		List<string> MissionIdList = new List<string>();
		List<string> ChallengeIdList = new List<string>();
		List<string> GameIdList = new List<string>();
		List<string> PackIdList = new List<string>();
		List<string> GameLevelIdList = new List<string>();
		List<string> ResponseGroupList = new List<string>();
		List<string> PurchaseTypeList = new List<string>();

		/// <summary>
		/// Order matters: the eight conversions run first so that base.Validate() checks the
		/// rebuilt strings. ListToString also receives the property's current value, so a string
		/// assigned directly is passed in together with its list.
		/// </summary>
		public override bool Validate()
		{
			Filter = ListToString(Filter, ref FilterList);
			MissionIds = ListToString(MissionIds, ref MissionIdList);
			ChallengeIds = ListToString(ChallengeIds, ref ChallengeIdList);
			GameIds = ListToString(GameIds, ref GameIdList);
			PackIds = ListToString(PackIds, ref PackIdList);
			GameLevelIds = ListToString(GameLevelIds, ref GameLevelIdList);
			ResponseGroups = ListToString(ResponseGroups, ref ResponseGroupList);
			PurchaseTypes = ListToString(PurchaseTypes, ref PurchaseTypeList);

			return base.Validate();
		}

		/// <summary>
		/// Picks by the AmazonBuild flag. For example, a non-Amazon build yields GOOGLE then
		/// VALTELOR, passed together in one AddPurchaseTypes call.
		/// </summary>
		public void AddPurchaseTypeByOS()
		{
			List<PurchaseType> purchase_types = new List<PurchaseType>();

			if(MenuManager.Instance.AppSettings.AmazonBuild)
			{
				purchase_types.Add(PurchaseType.AMAZON);
			}
			else
			{
				purchase_types.Add(PurchaseType.GOOGLE);
			}
			purchase_types.Add(PurchaseType.VALTELOR);

			AddPurchaseTypes(purchase_types.ToArray());

		}

		///Parameter modifiers
		public void AddOwnershipFilters(params Ownership [] filters)
		{
			// Ownership filters feed FilterList, which becomes the filter key after Validate().
			AddParamsToList(ref FilterList, filters);
		}

		public void AddResponseGroups(params ResponseGroup [] filters)
		{
			AddParamsToList(ref ResponseGroupList, filters);
		}

		public void AddMissionIds(params int [] ids)
		{
			// Ids of each kind go to their own list; Validate() converts each list separately.
			AddParamsToList(ref MissionIdList, ids);
		}

		public void AddChallengeIds(params int [] ids)
		{
			AddParamsToList(ref ChallengeIdList, ids);
		}

		public void AddGameIds(params int [] ids)
		{
			AddParamsToList(ref GameIdList, ids);
		}

		public void AddPackIds(params int [] ids)
		{
			AddParamsToList(ref PackIdList, ids);
		}

		public void AddGameLevelIds(params int [] ids)
		{
			AddParamsToList(ref GameLevelIdList, ids);
		}

		public void AddPurchaseTypes(params PurchaseType [] types)
		{
			// Shared by callers and by AddPurchaseTypeByOS, so both sets of types end up in the
			// same list.
			AddParamsToList(ref PurchaseTypeList, types);
		}
	}
}
