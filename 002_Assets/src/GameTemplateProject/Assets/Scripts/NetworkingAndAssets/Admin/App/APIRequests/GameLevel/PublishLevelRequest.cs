/* used to publish a level
 * Required Parameters
 * - gameSuffix (string): format of the game data, default xml
 * - title (string): title of the game
 *
 * Optional Parameters
 * - gameLevelId, gameMode, gameData, description, gameLevelAssetId, difficulty,
 *   publish, publicRead, publicWrite, gameObjectIds, randomizeGameObjects
 *
 * Return Value:
 *- success/fail/exception message
*/
namespace Valtelor
{
	/// <summary>
	/// Sends a level's data and publish settings; Title and GameSuffix are the only fields marked
	/// Required.
	/// </summary>
	public class PublishLevelRequest : APIRequest 
	{
        public PublishLevelRequest() { }

        public override void Initialize()
        {
            base.Initialize();
            API = "/api/1-1-0/gamelevel/publish";
            // Any Version set before Initialize is replaced here by the build version from app
            // settings.
            Version = MenuManager.Instance.AppSettings.BuildVersion;
            RequiresValidIdentifier = true;
            IsPost = true;
        }

        /// <summary>
        /// OPTIONAL
        /// </summary>
        [Optional, FieldData("gameLevelId")]
        public long GameLevelId { get; set; }

        [Optional]
        [FieldData("gameMode")]
        [IgnoreOnValues(GameMode.NONE), DefaultValue(GameMode.NONE)]
        public GameMode GameMode { get; set; }

        /// <summary>
        /// GameData lists both null and "" in IgnoreOnValues, while Description below lists only ""
        /// there and puts null under FieldRequiresValidation.
        /// </summary>
        [Optional("")]
        [DefaultValue("")]
        [IgnoreOnValues(null, "")]
        [FieldData("gameData")]
        public string GameData { get; set; }

        /// <summary>
        /// Defaults to "xml", the format of the game data; keep it matching whatever GameData
        /// holds.
        /// </summary>
        [Required, FieldRequiresValidation(null, "")]
        [DefaultValue("xml")]
        [FieldData("gameSuffix")]
        public string GameSuffix { get; set; }
    
        /// <summary>
        /// title of the game
        /// </summary>
        [FieldData("title")]
        [Required, FieldRequiresValidation(null, "")]
        public string Title { get; set; }

        [Optional("")]
        [IgnoreOnValues("")]
        [DefaultValue("")]
        [FieldRequiresValidation(null)]
        [FieldData("description")]
        public string Description { get; set; }

        /// <summary>
        /// asset for main page
        /// </summary>
        [Optional]
        [FieldData("gameLevelAssetId")]
        [IgnoreOnValues(0)]
        public long GameLevelAssetId { get; set; }

        /// <summary>
        /// difficulty level
        /// </summary>
        [Optional]
        [FieldData("difficulty")]
        [IgnoreOnValues(Difficulty.NONE), DefaultValue(Difficulty.NONE)]
        public Difficulty Difficulty { get; set; } 


        /// <summary>
        /// determines whether to add the level and publish it
        /// </summary>
        [Optional]
        [DefaultValue(true)]
        [FieldData("publish")]
        public bool Publish { get; set; }

        /// <summary>
        /// PublicRead defaults true and PublicWrite false, and neither lists IgnoreOnValues, unlike
        /// the per-audience flags in PublishAudienceRequest.
        /// </summary>
        [Optional, DefaultValue(true)]
        [FieldData("publicRead")]
        public bool PublicRead { get; set; }

        [Optional, DefaultValue(false)]
        [FieldData("publicWrite")]
        public bool PublicWrite { get; set; }

        [DefaultValue("")]
        [IgnoreOnValues("")]
        [Optional(""),FieldData("gameObjectIds")]
        public string GameObjectIds { get; set; }

        [Optional]
        [DefaultValue(false)]
        [IgnoreOnValues(false)]
        [FieldData("randomizeGameObjects")]
        public bool RandomizeGameObjects { get; set; }
    }
}
