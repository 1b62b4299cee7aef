/*
 * Tracks a player's score against a prior record and derives tickets from it. Tickets are either
 * set directly or computed from the current score and a points-to-tickets factor read from the app
 * settings.
 */
using System.Linq;
using ZalvaZo;

using UnityEngine;

public class GameObjectScore
{
	public GameObjectScore(ScoreData origScore, bool allocate)
	{
		if (origScore != null)
		{
			PreviousScore = origScore.points;
			PreviousTickets = origScore.ticketsEarned;
		}
		
		ScoreToTicketConversion = MenuManager.Instance.AppSettings.pointsToTicketModifier;
		allocateTickets = allocate;
	}
	
	private int PreviousScore { get; set; }
	private int PreviousTickets { get; set; }
	public int CurrentScore { get; set; }
	
	private int currentTickets;
	private bool ticketsSet = false;
	public int CurrentTickets
	{
		get
		{
			// Until a value is set, allocation recomputes tickets on every read, e.g. score 250
			// with factor 0.1 gives 25. Without allocation the stored value is returned.
			if(!ticketsSet)
			{
				if(allocateTickets)
				{
					currentTickets = (int)((double)CurrentScore *
					                       ScoreToTicketConversion);
				}
			}
			
		    return currentTickets; 
		}
		set
		{
			currentTickets = value;
			ticketsSet = true;
		}
	}
	
	public double ScoreToTicketConversion;
	public bool allocateTickets;
	
	public int TicketsEarned
	{
		// Clamped so a result below the previous record counts as zero earned.
		get { return Mathf.Max(0, CurrentTickets - PreviousTickets); }
	}
	
	public int Attempts { get; set; }
	
	public float TimeTaken { get; set; }
	
	public void UpdateScore(ScoreData newScore)
	{
		if (newScore != null)
		{
			CurrentScore = newScore.points;
			CurrentTickets = newScore.ticketsEarned;
		}
		else
		{
			CurrentScore = 0;
			CurrentTickets = 0;
			// The setter above marked tickets as set, so this clears the flag to let allocation
			// recompute from the score.
			ticketsSet = false;
		}
	}
}
