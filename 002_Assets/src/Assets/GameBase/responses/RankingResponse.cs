/*
 * Holds an array of leaderboard lists. Its XML root element is named ResultsResponse, and Load
 * returns it already typed.
 */
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("ResultsResponse")]
public class RankingResponse : DefaultGSONResponse
{
    public LeaderboardListResponse [] rankings;

    public RankingResponse() : base()
    {
       
    }

    public override void Save(string path)
    {
        Save<RankingResponse>(path);
    }

    public static new RankingResponse Load(string path)
    {
        return BaseGSONResponse.Load<RankingResponse>(path);
    }
}
