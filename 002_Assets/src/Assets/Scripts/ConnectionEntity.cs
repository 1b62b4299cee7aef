/*
 * Describes one connection entry: its id, type, label, the connection or group data it wraps, and
 * nested child entries.
 */
using Valtelor;
using System;
using System.CodeDom;
using System.Collections.Generic;

public class ConnectionEntity
{
	public int id;
	public ConnectionType type;
	public string display = String.Empty;
	
	public ConnectionData connection;
	public ConnectionGroupData connectionGroup;
	
	public List<ConnectionEntity> connectionsList = new List<ConnectionEntity>();

	public ConnectionEntity ()
	{
	}
}
