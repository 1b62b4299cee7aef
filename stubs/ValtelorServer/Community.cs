// Stand-in of the game's server: the community held in memory (links between accounts, groups, flags, comments) and its routes: users search, connections,
// friends, follow, block, flags, groups, leaderboards, comments. The community levels search is app data's pack -2 (Packs.cs). Not the real server.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValtelorServer
{
	// How one account sees another: friend, following, blocked, trusted, or asked to be friends. One per ordered pair; its id is the connectionId.
	public class Link
	{
		public int Id, OwnerId, AccountId;
		public bool Friend, Following, Blocked, Trusted;
		// The owner asked the account to be friends and it hasn't answered.
		public bool Requested;
	}

	// A private group of an account's connections.
	public class Group
	{
		public int Id, OwnerId;
		public string Name, Description = "";
		public bool CanViewProfileInfo = true, CanViewGameInfo = true, CanViewFriendInfo = true;
		public List<int> Members = new List<int>();
	}

	public class Flag
	{
		public int AccountId;
		public string Type, Description = "";
		public long ObjectId;
	}

	public class LevelComment
	{
		public int Id, AccountId;
		public long LevelId, Created;
		public string Text;
	}

	public partial class Server
	{
		public List<Link> Links = new List<Link>();
		public List<Group> Groups = new List<Group>();
		public List<Flag> Flags = new List<Flag>();
		public List<LevelComment> Comments = new List<LevelComment>();
		// Account id -> the friend requests it has sent (the INVITATIONS ranking).
		public Dictionary<int, int> Invitations = new Dictionary<int, int>();
		// Accounts this far apart (km) or closer are on each other's local leaderboard.
		const double LocalRadiusKm = 100;
		int nextLinkId = 1, nextGroupId = 1, nextCommentId = 1;

		void MapCommunity()
		{
			Map("/api/{v}/consumer/search", SearchUsers);
			Map("/api/1.0/consumer/connection/get", ConnectionGet);
			Map("/api/{v}/consumer/friend/request", FriendRequest);
			Map("/api/{v}/consumer/friend/accept", FriendAccept);
			Map("/api/{v}/consumer/friend/reject", FriendReject);
			Map("/api/{v}/consumer/friend/remove", FriendRemove);
			Map("/api/{v}/consumer/connection/add", ConnectionAdd);
			Map("/api/1.1/block/account", BlockAccount);
			Map("/api/{v}/flag", FlagObject);
			Map("/api/1.0/flag/delete", DeleteFlag);
			Map("/api/1-1-0/consumer/connection/group/get", GroupsGet);
			Map("/api/1-1-0/consumer/connection/group/add", GroupAdd);
			Map("/api/1.0/ranking", Ranking);
			Map("/api/{v}/comment", CommentPost);
		}

		// The link from owner to account; made (all flags off) when asked to.
		public Link FindLink(Account owner, Account account, bool make = false)
		{
			if (owner == null || account == null)
				return null;
			Link l = Links.Find(x => x.OwnerId == owner.Id && x.AccountId == account.Id);
			if (l == null && make)
			{
				l = new Link { Id = nextLinkId++, OwnerId = owner.Id, AccountId = account.Id };
				Links.Add(l);
			}
			return l;
		}

		public Link FindLink(int connectionId)
		{
			return Links.Find(x => x.Id == connectionId);
		}

		public bool AreFriends(Account a, Account b)
		{
			Link l = FindLink(a, b);
			return l != null && l.Friend;
		}

		public bool HasBlocked(Account a, Account b)
		{
			Link l = FindLink(a, b);
			return l != null && l.Blocked;
		}

		// The first account has asked the second to be friends.
		public bool HasAsked(int fromId, int toId)
		{
			return Links.Exists(l => l.OwnerId == fromId && l.AccountId == toId && l.Requested);
		}

		public bool HasFlagged(Account a, string type, long id)
		{
			return a != null && Flags.Exists(f => f.AccountId == a.Id && f.Type == type && f.ObjectId == id);
		}

		public IEnumerable<Account> Friends(Account a)
		{
			return Links.Where(l => l.OwnerId == a.Id && l.Friend).Select(l => FindAccount(l.AccountId)).Where(x => x != null);
		}

		// The accounts of a group (the group's id is a connectionGroupId).
		public IEnumerable<Account> GroupMembers(int groupId)
		{
			Group g = Groups.Find(x => x.Id == groupId);
			return g == null ? new Account[0] : g.Members.Select(id => FindAccount(id)).Where(x => x != null);
		}

		// ----- users and connections -----

		// Accounts whose name holds q (all when q is empty), the caller and those who blocked it left out; by name, paged by startIndex/resultsPerPage. Read as a ConnectionGetResponse.
		object SearchUsers(Call c)
		{
			Account me = Caller(c);
			if (me == null)
				return Fail("You are not logged in.");
			string q = c["q"].Trim();
			List<Account> found = Accounts.Where(a => a != me && !HasBlocked(a, me) && (q == "" || Matches(a, q))).OrderBy(a => a.Display, StringComparer.OrdinalIgnoreCase).ToList();
			return Connections(me, found.Select(a => ConnectionJson(me, a, FindLink(me, a))), (int)c.Long("startIndex"), (int)c.Long("resultsPerPage"));
		}

		static bool Matches(Account a, string q)
		{
			return new[] { a.Display, a.FirstName, a.LastName }.Any(s => s != null && s.IndexOf(q, StringComparison.OrdinalIgnoreCase) >= 0);
		}

		// The connections of the named account by filter: FRIENDS, FOLLOWING, PENDING (friend requests it has to answer), BLOCKED, TRUSTED; none: all it is linked to.
		// Another account's list: friends only. q narrows by name; sortField DISPLAY (the only sort), descending; paged by _i (first index) and _l.
		object ConnectionGet(Call c)
		{
			Account me = Caller(c);
			if (me == null)
				return Fail("You are not logged in.");
			Account owner = c.Long("connectionAccountId") != 0 ? FindAccount(c.Long("connectionAccountId")) : me;
			if (owner == null)
				return Fail("No such account.");
			string filter = c["filter"].ToUpperInvariant();
			if (owner != me && filter != "FRIENDS")
				return Fail("Only the friends of another account can be seen.");
			IEnumerable<Link> links;
			switch (filter)
			{
				case "FRIENDS": links = Links.Where(l => l.OwnerId == owner.Id && l.Friend); break;
				case "FOLLOWING": links = Links.Where(l => l.OwnerId == owner.Id && l.Following); break;
				case "BLOCKED": links = Links.Where(l => l.OwnerId == owner.Id && l.Blocked); break;
				case "TRUSTED": links = Links.Where(l => l.OwnerId == owner.Id && l.Trusted); break;
				case "PENDING": links = Links.Where(l => l.OwnerId == owner.Id && HasAsked(l.AccountId, owner.Id)); break;
				case "": links = Links.Where(l => l.OwnerId == owner.Id && (l.Friend || l.Following || l.Blocked || l.Trusted || l.Requested || HasAsked(l.AccountId, owner.Id))); break;
				default: return Fail("Unknown filter: " + c["filter"]);
			}
			string q = c["q"].Trim();
			List<Link> found = links.Where(l => FindAccount(l.AccountId) != null && (q == "" || Matches(FindAccount(l.AccountId), q))).OrderBy(l => FindAccount(l.AccountId).Display, StringComparer.OrdinalIgnoreCase).ToList();
			if (c.Bool("descending"))
				found.Reverse();
			return Connections(owner, found.Select(l => ConnectionJson(owner, FindAccount(l.AccountId), l)), (int)c.Long("_i"), (int)c.Long("_l"));
		}

		// ConnectionGetResponse: a page of connections (all from first when size is 0), the whole count, and the owner's friend and following counts.
		Dictionary<string, object> Connections(Account owner, IEnumerable<object> items, int first, int size)
		{
			List<object> all = items.ToList();
			first = Math.Max(0, first);
			List<object> page = all.Skip(first).Take(size > 0 ? size : int.MaxValue).ToList();
			return Ok("connections", page, "itemCount", all.Count, "friendCount", Friends(owner).Count(), "followingCount", Links.Count(l => l.OwnerId == owner.Id && l.Following),
				"hasMoreResults", first + page.Count < all.Count);
		}

		// Connection: the account as the owner sees it. A friend request either way is pending; connectionPendingId is the request's link when the account asked the owner.
		object ConnectionJson(Account owner, Account a, Link link)
		{
			Link back = FindLink(a, owner);
			bool requested = link != null && link.Requested, asked = back != null && back.Requested;
			return J("connectionId", link != null ? link.Id : 0, "connectionAccountId", a.Id.ToString(), "display", a.Display, "profileImage", a.ProfileImage,
				"connectionPendingId", asked ? back.Id.ToString() : null, "isFriend", link != null && link.Friend, "isFriendRequestPending", requested || asked);
		}

		// ----- friends -----

		// The caller and the account the field names, both there and not the same. Else the refusal.
		object Pair(Call c, string field, out Account me, out Account other)
		{
			me = Caller(c);
			other = null;
			if (me == null)
				return Fail("You are not logged in.");
			other = FindAccount(c.Long(field));
			if (other == null)
				return Fail("No such account.");
			if (other == me)
				return Fail("That is your own account.");
			return null;
		}

		object FriendRequest(Call c)
		{
			Account me, other;
			object refusal = Pair(c, "friendAccountId", out me, out other);
			if (refusal != null)
				return refusal;
			if (AreFriends(me, other))
				return Fail("You are already friends.");
			if (HasBlocked(me, other) || HasBlocked(other, me))
				return Fail("You can't ask this user to be your friend.");
			Link link = FindLink(me, other, true), back = FindLink(other, me, true);
			if (link.Requested)
				return Fail("You have already asked this user to be your friend.");
			if (back.Requested)
				return Fail("This user has already asked to be your friend: answer the request.");
			link.Requested = true;
			Invitations[me.Id] = Invitations.GetValueOrDefault(me.Id) + 1;
			return Ok("connectionId", link.Id);
		}

		object FriendAccept(Call c)
		{
			Account me, other;
			object refusal = Pair(c, "friendAccountId", out me, out other);
			if (refusal != null)
				return refusal;
			Link back = FindLink(other, me);
			if (back == null || !back.Requested)
				return Fail("This user hasn't asked to be your friend.");
			Link link = FindLink(me, other, true);
			back.Requested = link.Requested = false;
			back.Friend = link.Friend = true;
			return Ok("connectionId", link.Id);
		}

		object FriendReject(Call c)
		{
			Account me, other;
			object refusal = Pair(c, "friendAccountId", out me, out other);
			if (refusal != null)
				return refusal;
			Link back = FindLink(other, me);
			if (back == null || !back.Requested)
				return Fail("This user hasn't asked to be your friend.");
			back.Requested = false;
			return Ok();
		}

		// Ends a friendship, or withdraws a request either way; the friend leaves both accounts' groups.
		object FriendRemove(Call c)
		{
			Account me, other;
			object refusal = Pair(c, "friendAccountId", out me, out other);
			if (refusal != null)
				return refusal;
			Link link = FindLink(me, other), back = FindLink(other, me);
			if ((link == null || !link.Friend && !link.Requested) && (back == null || !back.Requested))
				return Fail("You are not friends with this user.");
			foreach (Link l in new[] { link, back }.Where(l => l != null))
				l.Friend = l.Requested = false;
			foreach (Group g in Groups.Where(g => g.OwnerId == me.Id || g.OwnerId == other.Id))
				g.Members.RemoveAll(id => id == me.Id || id == other.Id);
			return Ok();
		}

		// ----- follow, block, flags -----

		// Sets the caller's link to the account connectionAccountId names: the isFollowing, isBlocked, isTrusted fields it sends.
		object ConnectionAdd(Call c)
		{
			Account me, other;
			object refusal = Pair(c, "connectionAccountId", out me, out other);
			if (refusal != null)
				return refusal;
			if (c.Bool("isFollowing") && HasBlocked(other, me))
				return Fail("You can't follow this user.");
			Link link = FindLink(me, other, true);
			if (c.Has("isFollowing"))
				link.Following = c.Bool("isFollowing");
			if (c.Has("isBlocked"))
				link.Blocked = c.Bool("isBlocked");
			if (c.Has("isTrusted"))
				link.Trusted = c.Bool("isTrusted");
			return Ok("connectionId", link.Id);
		}

		// blockFlagValue true blocks, false unblocks; removeFromGroupsIfBlocked takes the account out of the caller's groups.
		object BlockAccount(Call c)
		{
			Account me, other;
			object refusal = Pair(c, "accountIdBeingBlocked", out me, out other);
			if (refusal != null)
				return refusal;
			bool block = !c.Has("blockFlagValue") || c.Bool("blockFlagValue");
			Link link = FindLink(me, other, true);
			if (link.Blocked == block)
				return Fail(block ? "This user is already blocked." : "This user is not blocked.");
			link.Blocked = block;
			if (block && c.Bool("removeFromGroupsIfBlocked"))
				foreach (Group g in Groups.Where(g => g.OwnerId == me.Id))
					g.Members.Remove(other.Id);
			return Ok();
		}

		// The object a flag names must exist: an account, or a level the caller may play.
		bool Flaggable(Account me, string type, long id)
		{
			switch (type)
			{
				case "ACCOUNT": return FindAccount(id) != null;
				case "GAME_LEVEL": return FindLevel(id) != null && CanPlay(me, FindLevel(id));
				default: return false;
			}
		}

		object FlagObject(Call c)
		{
			Account me = Caller(c);
			if (me == null)
				return Fail("You are not logged in.");
			string type = c["itemBeingFlaggedType"];
			long id = c.Long("itemBeingFlaggedId");
			if (!Flaggable(me, type, id))
				return Fail("There is nothing to flag as " + type + " " + c["itemBeingFlaggedId"] + ".");
			if (type == "ACCOUNT" && id == me.Id)
				return Fail("You can't flag yourself.");
			if (HasFlagged(me, type, id))
				return Fail("You have already flagged this.");
			Flags.Add(new Flag { AccountId = me.Id, Type = type, ObjectId = id, Description = c["flagDescription"] });
			return Ok();
		}

		object DeleteFlag(Call c)
		{
			Account me = Caller(c);
			if (me == null)
				return Fail("You are not logged in.");
			string type = c["itemBeingFlaggedType"];
			long id = c.Long("itemBeingFlaggedId");
			if (Flags.RemoveAll(f => f.AccountId == me.Id && f.Type == type && f.ObjectId == id) == 0)
				return Fail("You haven't flagged this.");
			return Ok();
		}

		// ----- profile seen from another account -----

		// FriendInfo: the counts (groupCount, itemCount: the FRIENDS group and the PRIVATE ones); the groups themselves (all friends as the FRIENDS group,
		// then the PRIVATE groups) only for its own account.
		object FriendInfoJson(Account a, bool own)
		{
			List<Group> mine = Groups.Where(g => g.OwnerId == a.Id).ToList();
			List<object> groups = new List<object>();
			if (own)
			{
				groups.Add(GroupJson(new Group { OwnerId = a.Id, Name = "Friends", Members = Friends(a).Select(f => f.Id).ToList() }));
				groups.AddRange(mine.Select(g => GroupJson(g)));
			}
			return J("groups", groups, "privateGroupCount", mine.Count, "itemCount", mine.Count + 1, "friendCount", Friends(a).Count(),
				"followingCount", Links.Count(l => l.OwnerId == a.Id && l.Following), "groupCount", mine.Count + 1);
		}

		// The flags of a ProfileResponse: how the asker sees the account.
		object[] SeenFrom(Account asker, Account a)
		{
			Link link = asker == a ? null : FindLink(asker, a), back = asker == a ? null : FindLink(a, asker);
			return new object[] { "isBlocked", link != null && link.Blocked, "isFlagged", HasFlagged(asker, "ACCOUNT", a.Id), "isFollowing", link != null && link.Following,
				"isFriend", link != null && link.Friend, "isFriendRequestPending", back != null && back.Requested, "isFriendRequested", link != null && link.Requested,
				"isTrusted", link != null && link.Trusted };
		}

		// ----- groups -----

		// ConnectionGroupResponse (a ConnectionGroupResponseJacked too): its members as connections of the owner. Group 0 is the owner's friends (FRIENDS).
		object GroupJson(Group g)
		{
			Account owner = FindAccount(g.OwnerId);
			IEnumerable<Account> members = g.Members.Select(id => FindAccount(id)).Where(m => m != null);
			return Ok("name", g.Name, "description", g.Description, "connections", members.Select(m => ConnectionJson(owner, m, FindLink(owner, m))).ToList(), "thumbnailURL", "",
				"groupPermissions", J("canViewProfileInfo", g.CanViewProfileInfo, "canViewGameInfo", g.CanViewGameInfo, "canViewFriendInfo", g.CanViewFriendInfo),
				"ownerId", g.OwnerId, "connectionGroupId", g.Id, "groupType", g.Id == 0 ? "FRIENDS" : "PRIVATE");
		}

		// GetGroupsResponse: the caller's private groups.
		object GroupsGet(Call c)
		{
			Account me = Caller(c);
			if (me == null)
				return Fail("You are not logged in.");
			List<object> groups = Groups.Where(g => g.OwnerId == me.Id).Select(g => GroupJson(g)).ToList();
			return Ok("listResponse", groups, "itemCount", groups.Count);
		}

		// A new group named name, of the caller's friends its connections field lists (connectionIds, comma or semicolon separated).
		object GroupAdd(Call c)
		{
			Account me = Caller(c);
			if (me == null)
				return Fail("You are not logged in.");
			string name = c["name"].Trim();
			if (name == "")
				return Fail("A group needs a name.");
			Group g = new Group { OwnerId = me.Id, Name = name, Description = c["description"] };
			if (c.Has("canViewProfileInfo"))
				g.CanViewProfileInfo = c.Bool("canViewProfileInfo");
			if (c.Has("canViewGameInfo"))
				g.CanViewGameInfo = c.Bool("canViewGameInfo");
			if (c.Has("canViewFriendInfo"))
				g.CanViewFriendInfo = c.Bool("canViewFriendInfo");
			foreach (string id in c["connections"].Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
			{
				int n;
				Link l = int.TryParse(id, out n) ? FindLink(n) : null;
				if (l == null || l.OwnerId != me.Id || !l.Friend)
					return Fail("Not one of your friends: connection " + id + ".");
				if (!g.Members.Contains(l.AccountId))
					g.Members.Add(l.AccountId);
			}
			g.Id = nextGroupId++;
			Groups.Add(g);
			Dictionary<string, object> reply = (Dictionary<string, object>)GroupJson(g);
			reply["groupId"] = g.Id;
			return reply;
		}

		// ----- leaderboards -----

		// RankingResponse: a LeaderboardListResponse per mode (GLOBAL: everyone; LOCAL: those within LocalRadiusKm of the caller; FRIENDS: the caller and
		// its friends) and rank type (POINTS: points; DOWNLOADS: the plays of the levels it made; INVITATIONS: the friend requests it sent), sort TOTAL;
		// leaderboardMode, rankType, sortField narrow them. q (in the name) and withinAccountIds narrow the items; userRank is the caller's place.
		object Ranking(Call c)
		{
			Account me = Caller(c);
			if (me == null)
				return Fail("You are not logged in.");
			string[] modes = c.Has("leaderboardMode") ? new[] { c["leaderboardMode"] } : new[] { "GLOBAL", "LOCAL" };
			string[] types = c.Has("rankType") ? new[] { c["rankType"] } : new[] { "POINTS", "DOWNLOADS", "INVITATIONS" };
			if (c.Has("sortField") && c["sortField"] != "TOTAL")
				return Fail("Only TOTAL leaderboards are kept.");
			if (modes.Any(m => m != "GLOBAL" && m != "LOCAL" && m != "FRIENDS"))
				return Fail("Unknown leaderboard mode: " + c["leaderboardMode"]);
			if (types.Any(t => t != "POINTS" && t != "DOWNLOADS" && t != "INVITATIONS"))
				return Fail("Unknown rank type: " + c["rankType"]);
			string q = c["q"].Trim();
			List<string> within = c.List("withinAccountIds");
			List<object> rankings = new List<object>();
			foreach (string mode in modes)
			{
				List<Account> board = Accounts.Where(a => a == me || mode == "GLOBAL" || mode == "FRIENDS" && AreFriends(me, a)
					|| mode == "LOCAL" && Distance(me.Latitude, me.Longitude, a.Latitude, a.Longitude) <= LocalRadiusKm).ToList();
				foreach (string type in types)
				{
					Dictionary<Account, long> score = board.ToDictionary(a => a, a => RankScore(a, type));
					Func<Account, object> item = a => J("owner", OwnerJson(a.Id), "rank", (1 + board.Count(o => score[o] > score[a])).ToString(), "scoreValue", score[a], "updated", 0);
					List<object> items = board.Where(a => (q == "" || Matches(a, q)) && (within.Count == 0 || within.Contains(a.Id.ToString())))
						.OrderByDescending(a => score[a]).ThenBy(a => a.Display, StringComparer.OrdinalIgnoreCase).Select(item).ToList();
					rankings.Add(Ok("count", items.Count, "hasMoreResults", false, "leaderboardMode", mode, "sortField", "TOTAL", "rankType", type, "items", items, "userRank", item(me)));
				}
			}
			return Ok("rankings", rankings);
		}

		long RankScore(Account a, string type)
		{
			switch (type)
			{
				case "DOWNLOADS": return Levels.Where(l => l.OwnerId == a.Id).Sum(l => Players(l));
				case "INVITATIONS": return Invitations.GetValueOrDefault(a.Id);
				default: return (long)a.Points;
			}
		}

		// ----- comments -----

		// A comment on a level the caller may play (notableType GAME_LEVEL, notableId). A level's comments are read in its LevelResponse (Packs.LevelJson).
		object CommentPost(Call c)
		{
			Account me = Caller(c);
			if (me == null)
				return Fail("You are not logged in.");
			if (c["notableType"] != "GAME_LEVEL")
				return Fail("Only levels take comments.");
			Level l = FindLevel(c.Long("notableId"));
			if (l == null || !CanPlay(me, l))
				return Fail("There is no level " + c["notableId"] + ".");
			string text = c["comment"].Trim();
			if (text == "")
				return Fail("A comment needs some text.");
			LevelComment comment = new LevelComment { Id = nextCommentId++, AccountId = me.Id, LevelId = l.Id, Created = Now, Text = text };
			Comments.Add(comment);
			return Ok("noteId", comment.Id);
		}
	}
}
