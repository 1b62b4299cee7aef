/*
 * Holds a list of connections with item, friend and following counts and a hasMoreResults flag, on
 * top of DefaultGSONResponse. The connections are wrapped in a connections element, with one
 * connection child each.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

[XmlRoot ("ConnectionGetResponse")]
public class ConnectionGetResponse : Valtelor.DefaultGSONResponse {

	[XmlArray ("connections"), XmlArrayItem ("connection", typeof(Connection))]
	public List<Connection> connections = null;

	[XmlElement ("itemCount", typeof(int))] 
	public int itemCount;

	[XmlElement ("friendCount", typeof(int))] 
	public int friendCount;

	[XmlElement ("followingCount", typeof(int))] 
	public int followingCount;

	[XmlElement ("hasMoreResults", typeof(bool))]
	public bool hasMoreResults;

	public ConnectionGetResponse () { }

	//GETTERS---------------------------------------
	public List<Connection> getConnections() {
		return this.returnEmptyConnectionArrayIfNull (connections);
	}
	
	public int getConnectionsCount() {
		if(connections == null){ return 0; }
		return connections.Count;
	}
	
	public Connection getConnection(int ConnectionIndex) {
		// Indexes directly: a null list throws NullReferenceException, so check
		// getConnectionsCount first.
		return connections [ConnectionIndex];
	}
	
	//HELPER FUNCTIONS--------------------------------------
	private List<Connection> returnEmptyConnectionArrayIfNull(List<Connection> toCheck){
		if(toCheck == null){
			// A fresh empty list is returned each time and not stored, so changes to it are lost.
			return new List<Connection>();
		}
		
		return toCheck;
	}
}
