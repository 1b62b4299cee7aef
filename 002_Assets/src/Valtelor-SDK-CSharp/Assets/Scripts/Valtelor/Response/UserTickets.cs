/*
 * Plain serializable ticket totals held as doubles, with points kept as a string that starts at
 * "0".
 */
using UnityEngine;
using System.Xml.Serialization;

namespace Valtelor{
	[System.Serializable]
	public class UserTickets{
		public double ticketsEarned;
		public double ticketsPurchased;
		public double ticketsUsed;
		public double ticketsAvailable;
		public string points = "0";
		public UserTickets(){}
	}
}
