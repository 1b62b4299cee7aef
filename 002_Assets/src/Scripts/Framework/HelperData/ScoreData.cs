/*
 * Serializable score record copied from a ScoreResponse, with its action always marked as DATA by
 * the response constructor.
 */
using System;
using Valtelor;
using System.Xml.Serialization;

[Serializable]
[XmlRootAttribute("ScoreData")]
public class ScoreData{
	[XmlElement("scoreId", typeof(int))]
	public int scoreId;
	[XmlElement("gameType", typeof(string))]
	public string gameType;
	[XmlElement("status", typeof(string))]
	public string status;
	[XmlElement("points", typeof(int))]
	public int points;
	[XmlElement("timeTaken", typeof(int))]
	public int timeTaken;
	[XmlElement("ticketsEarned", typeof(int))]
	public int ticketsEarned;
	[XmlElement("action", typeof(string))]
	public string action;
	
	public ScoreData(){
	}
	
	public ScoreData(ScoreResponse response){
		if(response != null)
		{
			this.scoreId = response.scoreId;
			this.gameType = response.gameType;
			this.status = response.status;
			this.points = response.points;
			this.timeTaken = response.timeTaken;
			this.ticketsEarned = response.ticketsEarned;
		}
		// Set outside the null check, so even a null response yields a score whose action is DATA
		// while every other field keeps its default.
		action = Valtelor.ActionType.DATA.ToString();
	}
	
	public static explicit operator ScoreData(ScoreResponse response)
	{
		ScoreData scoreData = new ScoreData(response);
		return scoreData;
	}
}
