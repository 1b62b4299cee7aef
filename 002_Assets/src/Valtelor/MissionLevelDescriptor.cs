/*
 * Bundles mission, game and pack ids with a DefaultGameLevel. The constructor leaves LevelId at 0.
 */
using UnityEngine;

public struct MissionLevelDescriptor
{
	/// <summary>
	/// A struct must call this() before it can assign its auto-properties.
	/// </summary>
	public MissionLevelDescriptor(int mId, int gId, int pId, DefaultGameLevel level) : this()
	{
		MissionId = mId;
		GameId = gId;
		PackId = pId;
		Level = level;
	}

	public int MissionId
	{
		get;
		set;
	}

	public int GameId
	{
		get;
		set;
		}
	
	public int PackId
	{
		get;
		set;
	}

	public int LevelId
	{
		get;
		set;
	}
	public DefaultGameLevel Level
	{
		get;
		set;
	}
}
