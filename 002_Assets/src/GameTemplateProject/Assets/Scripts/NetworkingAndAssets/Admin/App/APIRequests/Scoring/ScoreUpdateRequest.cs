/*
 * Sends the score of a level won.
 *
 * Required Parameters
 * - gameLevelId (int): the level won
 * - points (int): the points of the run
 *
 * Optional Parameters
 * - missionId, gameId, packId (int): where the level was played (0, 0 and the pack for the game's own packs)
 * - timeTaken (int): seconds the run took
 * - ticketsEarned (int): the tickets the run earned (GameObjectScore)
 *
 * Return Value:
 * - the app response: the profile and the messages 6001, 6002, 5002, 3002, ...
*/
namespace Valtelor
{
    public class ScoreUpdateRequest : APIRequest
    {
        public ScoreUpdateRequest() : base(RequestType.None) { }

        public override void Initialize()
        {
            base.Initialize();
            API = string.Format("/api/{0}/score/update", API_VERSION);
            RequiresValidIdentifier = true;
            IsPost = true;
        }

        [Optional, FieldData("missionId")]
        public int MissionId { get; set; }

        [Optional, FieldData("gameId")]
        public int GameId { get; set; }

        [Optional, FieldData("packId")]
        public int PackId { get; set; }

        [Required, FieldData("gameLevelId")]
        public int GameLevelId { get; set; }

        [Required, FieldData("points")]
        public int Points { get; set; }

        [Optional, FieldData("timeTaken")]
        public int TimeTaken { get; set; }

        [Optional, FieldData("ticketsEarned")]
        public int TicketsEarned { get; set; }
    }
}
