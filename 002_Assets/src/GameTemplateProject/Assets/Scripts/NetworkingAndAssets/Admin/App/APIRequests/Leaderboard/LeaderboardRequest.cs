using System.Collections.Generic;

/*
 * Required Params
 *- query (string): a collection of parsers
 *- rankType (int): GLOBAL, TIMED, MISSION_STAFF, CONNECTION_GROUP
 *- sortField (string): TIME, SCORE, QUESTIONS_COLLECTED, GAME_OBJECTS_COLLECTED, 
 *                       CUSTOM_SCORE, SG_ITEMS_LEVEL, SG_ITEMS_EDUCATION, SG_ITEMS_SOCIAL_GOOD, 
 *                       SG_ITEMS_DESIGN, SG_ITEMS_SCIENCE, SG_ITEMS_ENERGY, SG_ITEMS_COMMUNITY, SG_ITEMS_FOOD
 *- withinAccountIds (long): collection of account IDs to limit leaderboard
 *- leaderboardMode (int): DEFAULT will limit leaderboard to top game results
 *								Properties above this do not exist when not in DEFAULT mode
 * Optional Params
 *- rankType (int): GLOBAL, TIMED, MISSION_STAFF, CONNECTION_GROUP
 *- sortField (string): TIME, SCORE, QUESTIONS_COLLECTED, GAME_OBJECTS_COLLECTED, 
 *                       CUSTOM_SCORE, SG_ITEMS_LEVEL, SG_ITEMS_EDUCATION, SG_ITEMS_SOCIAL_GOOD, 
 *                       SG_ITEMS_DESIGN, SG_ITEMS_SCIENCE, SG_ITEMS_ENERGY, SG_ITEMS_COMMUNITY, SG_ITEMS_FOOD
 * - withinAccountIds (long): collection of account IDs to limit leaderboard
 *
 * Return Value
 * - results (JSON Array): rank objects
 * - count (int): the count of the number of ranks in the leaderboard
*/
namespace Valtelor
{
	/// <summary>
	/// Requests leaderboard ranks; each enum field's DefaultValue and IgnoreOnValues both name
	/// NONE.
	/// </summary>
	public class LeaderboardRequest : APIRequest 
	{
		List<string> AccountIdList = new List<string>();
		public LeaderboardRequest () : base(RequestType.None) { }

		public override void Initialize ()
		{
			base.Initialize();
			// Hard-coded "1.0" path, not tied to API_VERSION.
			API = "/api/1.0/ranking";
			RequiresValidIdentifier = true;
			IsPost = true;
        }
        
        [DefaultValue("")]
        [Optional, FieldRequiresValidation(null)]
        [FieldData("q")]
        public string Query { get; set; }

        /// <summary>
        /// Rewritten in Validate by ListToString, which takes this value together with
        /// AccountIdList.
        /// </summary>
        [Optional]
        [IgnoreOnValues(null, "")]
        [DefaultValue("")]
        [FieldData("withinAccountIds")]
        public string WithinAccountIds { get; set; }

        [Optional, IgnoreOnValues(RankType.NONE), DefaultValue(RankType.NONE)]
        [FieldData("rankType")]
        public RankType RankType { get; set; }

        [Optional, IgnoreOnValues(LeaderboardSortFields.NONE), DefaultValue(LeaderboardSortFields.NONE)]
        [FieldData("sortField")]
        public LeaderboardSortFields SortField { get; set; }

        [Optional, IgnoreOnValues(LeaderboardMode.NONE), DefaultValue(LeaderboardMode.NONE)]
        [FieldData("leaderboardMode")]
        public LeaderboardMode LeaderboardMode { get; set; }
        
		/// <summary>
		/// The list is merged before base.Validate so the ids added through AddAccountIds are in
		/// place when the fields are checked.
		/// </summary>
		public override bool Validate ()
		{
			WithinAccountIds = ListToString(WithinAccountIds,ref AccountIdList);
			return base.Validate();
		}
		
		/// <summary>
		/// Takes long ids, unlike FindLevelRequest's int-based adders.
		/// </summary>
		public void AddAccountIds(params long[] ids)
		{
			AddParamsToList<long>(ref AccountIdList,ids);
		}
    }
}
