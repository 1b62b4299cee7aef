/*
 * Caches leaderboard rankings and the current user's own rank for every combination of mode, sort
 * field and rank type. The constructor pre-creates an empty list and a null user entry for each
 * combination. Populate overwrites the entries named in a server response, and the getters read
 * them back by a Key whose equality compares all three enum values.
 */
using System;
using System.Collections.Generic;
using Valtelor;

public class LeaderboardObject
{
	/// <summary>
	/// Dictionary key. Its fields are public and mutable, so changing one after the key is stored
	/// makes that entry unreachable.
	/// </summary>
	public class Key
	{
		public LeaderboardSortFields sort;
		public LeaderboardMode mode;
		public RankType type;

		public Key()
		{
		}

		public Key (LeaderboardMode mode, LeaderboardSortFields sort, RankType type)
		{
			this.sort = sort;
			this.mode = mode;
			this.type = type;
		}

		public override bool Equals (object obj)
		{
			if(!(obj is Key)){
				return false;
			}
			Key k = (Key)obj;
			return ((this.mode == k.mode) && (this.sort == k.sort) && (this.type == k.type));
		}
		
		public override int GetHashCode ()
		{
			// Equal keys give equal hashes. XOR collisions, such as hashes 1, 2 and 3 giving 0
			// just like 0, 0 and 0, are settled by Equals.
			return (this.mode.GetHashCode() ^ this.sort.GetHashCode() ^ this.type.GetHashCode());
		}
	}

	private Dictionary<Key, List<RankItem>> leaderboardLists = new Dictionary<Key, List<RankItem>>();
	private Dictionary<Key, RankItem> leaderboardUser = new Dictionary<Key, RankItem>();

	public LeaderboardObject()
	{
		Array modes = Enum.GetValues(typeof(LeaderboardMode));
		Array sortFields = Enum.GetValues(typeof(LeaderboardSortFields));
		Array rankTypes = Enum.GetValues(typeof(RankType));

		// Filling every combination up front means a lookup for a defined enum value finds an
		// entry even before Populate runs. A value outside the enums throws KeyNotFoundException.
		foreach(LeaderboardMode mode in modes){
			foreach(LeaderboardSortFields field in sortFields){
				foreach(RankType type in rankTypes){
					Key key = new Key(mode, field, type);
					leaderboardLists.Add(key, new List<RankItem>());
					leaderboardUser.Add(key, null);
				}
			}
		}
	}

	public void Populate (RankingResponse response)
	{
		foreach(LeaderboardListResponse i in response.rankings){
			Key key = new Key(i.LeaderboardMode, i.SortField, i.RankType);
			// The items are copied into a new list, so later changes to the response's collection
			// don't reach the cache. Combinations absent from the response keep their earlier
			// values.
			this.leaderboardLists[key] = new List<RankItem>(i.items);
			this.leaderboardUser[key] = i.userRank;
		}
	}

	public List<RankItem> GetLeaderboardList (Key key)
	{
		return this.leaderboardLists[key];
	}

	public List<RankItem> GetLeaderboardList (Valtelor.LeaderboardMode mode, Valtelor.LeaderboardSortFields sort, Valtelor.RankType type)
	{
		return GetLeaderboardList (new Key(mode, sort, type));
	}

	public RankItem GetLeaderboardForUser (Key key)
	{
		return this.leaderboardUser [key];
	}

	public RankItem GetLeaderboardForUser (Valtelor.LeaderboardMode mode, Valtelor.LeaderboardSortFields sort, Valtelor.RankType type)
	{
		return GetLeaderboardForUser (new Key(mode, sort, type));
	}
}
