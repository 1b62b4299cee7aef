/*
 * A leaderboard page: the mode, sort field and rank type it was built with, its ranked rows, and
 * the user's own row.
 */
using System;
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("LeaderboardListResponse")]
public class LeaderboardListResponse : DefaultListGSONResponse
{
    [XmlElement("mode", Type = typeof(LeaderboardMode))]
    public LeaderboardMode LeaderboardMode;
    
    [XmlElement("sortField", Type = typeof(LeaderboardSortFields))]
    public LeaderboardSortFields SortField;
    
    [XmlElement("rankType", Type = typeof(RankType))]
    public RankType RankType;
    
    /// <summary>
    /// items starts as an empty array, so a response without items can still be iterated; userRank
    /// stays null when the XML lacks it.
    /// </summary>
    [XmlArray("items")]
    public RankItem[] items = new RankItem[0];
    
    [XmlElement("userRank", Type = typeof(RankItem))]
    public RankItem userRank = null;
    
    public LeaderboardListResponse() : base()
    {
        
    }
}
