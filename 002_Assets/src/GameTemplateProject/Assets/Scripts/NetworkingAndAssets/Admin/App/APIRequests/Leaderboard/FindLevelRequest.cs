using System.Collections.Generic;

/**
 * Required Params
 *- None
 * Optional Params
 *- ResponseGroup(int): values (1,2,4,8,10)
 *- missionIds (int): collection of game package IDs
 *- challengeIds (int): collection of game package IDs
 *- gameIds (int): collection of game IDs
 *- packIds (int): collection of game pack IDs
 *- gameLevelIds (int): collection of game level IDs
 *- q (int): a collection of parsers
 *- filter (int): values (ALL, MY_GAMES, AUDIENCE, PUBLIC, RECOMMENDED)
 *- _i (int): starting page number. First page is 0, then 1,2,3,etc. Default is 0.
 *- _l (int): page size. Default is 10.
 *- _descending (boolean): ascending or descending order, default is false (ascending)
 *
 * Return Value
 * - results (array of JSON Objects): games to return
 * - moreResults (boolean): whether there are more games to return
 *
**/
namespace Valtelor
{
	/// <summary>
	/// Searches game levels with paging, sorting and optional id, ownership and purchase-type
	/// filters. Ids and filters gather in the lists below through the Add methods and reach the
	/// string fields only in Validate.
	/// </summary>
	public class FindLevelRequest : APIRequest 
	{
		/// <summary>
		/// Each list backs the string property of the same meaning; Validate writes it into that
		/// field through ListToString.
		/// </summary>
		List<string> FilterList = new List<string>();
		List<string> MissionIdList = new List<string>();
		List<string> ChallengeIdList = new List<string>();
		List<string> GameIdList = new List<string>();
		List<string> PackIdList = new List<string>();
		List<string> GameLevelIdList = new List<string>();
		List<string> ResponseGroupList = new List<string>();
		List<string> PurchaseTypeList = new List<string>();
		
		public FindLevelRequest () : base(RequestType.None) { }

		public override void Initialize ()
		{
            base.Initialize();
            // Built from API_VERSION, unlike the hard-coded paths in several sibling requests.
            API = string.Format("/api/{0}/app/get",API_VERSION);

            // Version and AppVersion both take the build version here, replacing anything set
            // before Initialize.
            Version = MenuManager.Instance.AppSettings.BuildVersion;
            AppVersion = MenuManager.Instance.AppSettings.BuildVersion;

			RequiresValidIdentifier = true;
			IsPost = true;
			// "q" is the FieldData key of SearchString; renaming that key means changing this call
			// as well.
			URLEncode("q");

            // Seeds PurchaseTypeList with this build's store types, so AddPurchaseTypes calls from
            // callers add to that pair.
            AddPurchaseTypeByOS();
		}

        /// <summary>
        /// levels include game data
        /// </summary>
        [DefaultValue(true)]
        [IgnoreOnValues(true)]
        [FieldData("includeGameData")]
        [Optional]
        public bool IncludeGameData { get; set; }

        /// <summary>
        /// query string (optional)
        /// Searches name and description
        /// </summary>
        [DefaultValue("")]
        [Optional]
        [FieldData("q")]
        [FieldRequiresValidation(null)]
        public string SearchString { get; set; }

        /// <summary>
        /// field to sort results by
        /// default: LEVEL_CREATED
        /// </summary>
        [FieldData("sortField")]
        [Optional(SortFields.LEVEL_CREATED)]
        public SortFields SortField { get; set; }

        [Optional]
        [DefaultValue(false)]
        [FieldData("_descending")]
        public bool ResultsInDescendingOrder { get; set; }

        /// <summary>
        /// _i and _l are the server's paging keys; per the header, page 0 is the first page.
        /// </summary>
        [DefaultValue(0)]
        [Optional]
        [FieldData("_i")]
        public int Page { get; set; }

        [DefaultValue(0)]
        [Optional]
        [FieldData("_l")]
        public int PageSize { get; set; }

        [DefaultValue(false)]
        [Optional]
        [FieldData("scores")]
        public bool ReturnScores { get; set; }

        [DefaultValue(true)]
        [Optional]
        [FieldData("gameObjectCount")]
        public bool ReturnGameObjectCount { get; set; }

        /// <summary>
        /// sets the starting date for the query
        /// </summary>
        [DefaultValue(0L)]
        [Optional]
        [FieldData("dateCreated")]
        [IgnoreOnValues(0L)]
        public long DateCreated { get; set; }

        /// <summary>
        /// return games with given ownership types
        /// </summary>
        [DefaultValue("")]
        [Optional]
        [FieldData("filter")]
        [IgnoreOnValues(null, "")]
        public string Filter { get; set; }

        [DefaultValue(0L)]
        [Optional]
        [FieldData("ownerId")]
        [IgnoreOnValues(0L)]
        public long OwnerId { get; set; }

        /// <summary>
        /// limit results to game levels within missions
        /// </summary>
        [DefaultValue("")]
        [Optional]
        [FieldData("missionIds")]
        [IgnoreOnValues(null, "")]
        public string MissionIds { get; set; }

        /// <summary>
        /// limit results to game levels within challenges
        /// </summary>
        [Optional]
        [DefaultValue("")]
        [FieldData("challengeIds")]
        [IgnoreOnValues(null, "")]
        public string ChallengeIds { get; set; }

        /// <summary>
        /// limit results to game levels within games
        /// </summary>
        [DefaultValue("")]
        [Optional]
        [FieldData("gameIds")]
        [IgnoreOnValues(null, "")]
        public string GameIds { get; set; }

        [Optional]
        [DefaultValue("")]
        [FieldData("packIds")]
        [IgnoreOnValues(null, "")]
        public string PackIds { get; set; }

        /// <summary>
        /// limit results to games
        /// </summary>
        [Optional]
        [DefaultValue("")]
        [FieldData("gameLevelIds")]
        [IgnoreOnValues(null, "")]
        public string GameLevelIds { get; set; }

        /// <summary>
        /// response groups
        /// Use ResponseGroup helpers
        /// </summary>
        [DefaultValue("")]
        [Optional]
        [FieldData("responseGroups")]
        [IgnoreOnValues(null, "")]
        public string ResponseGroups { get; set; }

        [Optional]
        [IgnoreOnValues(null, "")]
        [FieldData("appVersion")]
        public string AppVersion { get; set; }

        /// <summary>
        /// limit results to purchase types
        /// </summary>
        [DefaultValue("")]
        [Optional]
        [FieldData("purchaseType")]
        public string PurchaseTypes { get; set; }

        [Optional, DefaultValue(false)]
        [FieldData("cache")]
        public bool UseCachedData { get; set; }

        /// <summary>
        /// Every list is folded into its string field before base.Validate, so the checks see the
        /// values added through the Add methods; calling base.Validate first would check the fields
        /// without them.
        /// </summary>
        public override bool Validate ()
        {
			Filter = ListToString(Filter,ref FilterList);
			MissionIds = ListToString(MissionIds,ref MissionIdList);
			ChallengeIds = ListToString(ChallengeIds,ref ChallengeIdList);
			GameIds = ListToString(GameIds,ref GameIdList);
			PackIds = ListToString(PackIds,ref PackIdList);
			GameLevelIds = ListToString(GameLevelIds,ref GameLevelIdList);
			ResponseGroups = ListToString(ResponseGroups,ref ResponseGroupList);
			PurchaseTypes = ListToString(PurchaseTypes,ref PurchaseTypeList);
			return base.Validate();
        }

        /// <summary>
        /// Amazon builds ask for AMAZON and VALTELOR; every other build, whatever its platform,
        /// takes the GOOGLE branch.
        /// </summary>
        public void AddPurchaseTypeByOS()
        {
            if (MenuManager.Instance.AppSettings.AmazonBuild)
            {
                AddPurchaseTypes(PurchaseType.AMAZON, PurchaseType.VALTELOR);
            }
            else
            {
                AddPurchaseTypes(PurchaseType.GOOGLE, PurchaseType.VALTELOR);
            }
        }

		/// <summary>
		/// Each Add method appends to a list only; the string fields change when Validate runs, so
		/// reading them earlier shows the old value.
		/// </summary>
		public void AddOwnershipFilters(params Ownership[] filters)
		{
			AddParamsToList<Ownership>(ref FilterList,filters);
		}
			
		public void AddResponseGroups(params ResponseGroup[] filters)
		{
			AddParamsToList<ResponseGroup>(ref ResponseGroupList,filters);
		}
			
		/// <summary>
		/// The id adders take int, so ids above int.MaxValue cannot pass through them;
		/// LeaderboardRequest's AddAccountIds takes long.
		/// </summary>
		public void AddMissionIds(params int[] ids)
		{
			AddParamsToList<int>(ref MissionIdList,ids);
		}
			
		public void AddChallengeIds(params int[] ids)
		{
			AddParamsToList<int>(ref ChallengeIdList,ids);
		}
			
		public void AddGameIds(params int[] ids)
		{
			AddParamsToList<int>(ref GameIdList,ids);
		}
			
		public void AddPackIds(params int[] ids)
		{
			AddParamsToList<int>(ref PackIdList,ids);
		}
			
		public void AddGameLevelIds(params int[] ids)
		{
			AddParamsToList<int>(ref GameLevelIdList,ids);
		}
			
		public void AddPurchaseTypes(params PurchaseType[] types)
		{
			AddParamsToList<PurchaseType>(ref PurchaseTypeList,types);
		}
    }
}
