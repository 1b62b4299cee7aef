/*
 * Holds the result of adding a group to an album: permissions, album and album-group ids, and
 * lists of connections and connection groups. Each list is wrapped in its own XML element. The
 * connection getters tolerate a null list, except getConnection, which indexes directly.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot ("AddGroupToAlbumResponse")]
public class AddGroupToAlbumResponse : Valtelor.DefaultResponse {

	[XmlElement ("permissions", typeof(Permissions))] 
	public Permissions permissions;
	
	[XmlElement ("albumGroupId", typeof(int))] 
	public int albumGroupId;
	
	[XmlArray ("connections"), XmlArrayItem ("connection", typeof(Connection))] 
	public List<Connection> connections = null;
	
	[XmlArray ("connectionGroups"), XmlArrayItem ("group", typeof(ConnectionGroupResponse))] 
	public List<ConnectionGroupResponse> connectionGroups = null;
	
	[XmlElement ("albumId", typeof(int))] 
	public int albumId;

	public AddGroupToAlbumResponse() {
		
	}

	//+++++++++++++++GETTERS+++++++++++++++++++++++++
	public List<Connection> getConnections() {
		// Returns a new empty list when connections is null; that list is not assigned back.
		return this.returnEmptyConnectionArrayIfNull (connections);
	}
	
	public int getConnectionsCount() {
		if(connections == null){ return 0; }
		return connections.Count;
	}
	
	public Connection getConnection(int ConnectionIndex) {
		// Check getConnectionsCount first: a null list throws NullReferenceException and a bad
		// index throws ArgumentOutOfRangeException.
		return connections [ConnectionIndex];
	}

	public override void Save(string path){
		this.Save<AddGroupToAlbumResponse> (path);
	}

	public static new AddGroupToAlbumResponse Load(string path){
		return Valtelor.DefaultResponse.Load<AddGroupToAlbumResponse>(path);
	}

	//HELPER FUNCTIONS--------------------------------------
	private List<Connection> returnEmptyConnectionArrayIfNull(List<Connection> toCheck){
		if(toCheck == null){
			return new List<Connection>();
		}
		
		return toCheck;
	}
}
