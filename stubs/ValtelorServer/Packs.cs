// Stand-in of the game's server: the packs, levels and missions it holds (those of Content/pack1.xml, then the levels and missions players make),
// what each account does with them (packs redeemed, items, scores, likes, missions, wallet offers), the media uploaded, and their routes. Not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml;

namespace ValtelorServer
{
	public class Pack
	{
		public int Id;
		public string Name, Description = "", Type = "BUILTIN";
		// Tickets to redeem it.
		public long Cost;
		public List<Level> Levels = new List<Level>();
		// Purchase items finishing every level gives (the character the pack rescues).
		public List<long> Rewards = new List<long>();
	}

	public class Level
	{
		// OwnerId 0: a level of the game's own packs.
		public int Id, OwnerId, AssetId;
		public string Name, Description = "", WinnerMessage = "", Difficulty = "EASY", GameData = "", AppVersion = "";
		public bool Randomize;
		public long Created, Updated;
		// Who may play it besides its owner: everyone, all the owner's friends, these accounts and groups.
		public bool Public, AllFriends;
		public List<Reader> Readers = new List<Reader>();
		public HashSet<int> Likes = new HashSet<int>();
	}

	// An account (AccountId) or a group (GroupId) a level is shared with.
	public class Reader
	{
		public int AccountId, GroupId;
		public string Display = "";
	}

	public class Mission
	{
		// OwnerId 0: a mission of the game's own, offered to every account.
		public int Id, OwnerId, AssetId;
		public string Title, Description = "";
		public long Created;
		public List<Pack> Packs = new List<Pack>();
		public List<Reward> Rewards = new List<Reward>();
	}

	// An offer finishing a mission puts in the wallet.
	public class Reward
	{
		public long OfferId;
		public string Name = "", Title, SubTitle = "", Details = "";
		public double EstimatedValue, Latitude, Longitude;
	}

	public class Offer
	{
		public long TransactionId;
		public Reward Reward;
	}

	// An account's best run of a level.
	public class Score
	{
		public int Id, AccountId, LevelId, Points, TimeTaken, TicketsEarned;
	}

	public class Media
	{
		public int Id, OwnerId;
		public byte[] Data;
	}

	public partial class Account
	{
		public HashSet<int> PacksRedeemed = new HashSet<int>();
		// Mission id -> when its status last changed (ms).
		public Dictionary<int, long> MissionTimes = new Dictionary<int, long>();
		public List<Offer> Wallet = new List<Offer>();
		// The character item chosen on the first run (got free).
		public long Original;
	}

	public partial class Server
	{
		// The game's packs, in the order the game lists them (the default mission's).
		public List<Pack> Packs = new List<Pack>();
		// Every level: the packs' and the players'.
		public List<Level> Levels = new List<Level>();
		// Missions besides the default one (id 0, holding the packs).
		public List<Mission> Missions = new List<Mission>();
		public List<Score> Scores = new List<Score>();
		public List<Media> MediaFiles = new List<Media>();
		string author = "";
		int nextLevelId = 1001, nextPackId = 1001, nextMissionId = 1001, nextScoreId = 1, nextAssetId = 1;
		long nextTransactionId = 1;

		static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); } }

		void MapPacks()
		{
			LoadContent(Path.Combine(AppContext.BaseDirectory, "Content", "pack1.xml"));

			Map("/api/{v}/app/post", AppPost);
			Map("/api/{v}/consumer/media/add", MediaAdd);
			Map("/media/get", MediaGet);
			Map("/api/{v}/like", Like);
			Map("/api/{v}/ticket/update", TicketUpdate);
			Map("/api/1-1-0/consumer/wallet/get", WalletGet);
			Map("/api/1-1-0/consumer/wallet/remove", OfferRemove);
			Map("/api/{v}/challenge/get", MissionUpdate);
			Map("/api/{v}/challenge/invite", MissionStatus);
			Map("/api/{v}/score/update", ScoreUpdate);
		}

		// The packs (with their levels as <scene> XML) and missions of a content file.
		void LoadContent(string file)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			author = doc.DocumentElement.GetAttribute("author");
			long now = Now;
			foreach (XmlElement e in doc.DocumentElement.SelectNodes("pack"))
			{
				Pack p = new Pack { Id = int.Parse(e.GetAttribute("id")), Name = e.GetAttribute("name"), Description = e.GetAttribute("description"), Type = e.GetAttribute("type"), Cost = long.Parse(e.GetAttribute("cost")) };
				PurchaseItem rescued = PurchaseItems.Find(i => i.Name == e.GetAttribute("rescues"));
				if (rescued != null)
					p.Rewards.Add(rescued.Id);
				foreach (XmlElement l in e.SelectNodes("level"))
				{
					Level level = new Level { Id = int.Parse(l.GetAttribute("id")), Name = l.GetAttribute("name"), Description = l.GetAttribute("description"),
						WinnerMessage = l.GetAttribute("winnerMessage"), GameData = l["scene"].OuterXml, Public = true, Created = now, Updated = now };
					p.Levels.Add(level);
					Levels.Add(level);
				}
				Packs.Add(p);
			}
			foreach (XmlElement e in doc.DocumentElement.SelectNodes("mission"))
			{
				Mission m = new Mission { Id = int.Parse(e.GetAttribute("id")), Title = e.GetAttribute("title"), Description = e.GetAttribute("description"), Created = now };
				foreach (string id in e.GetAttribute("packs").Split(',', StringSplitOptions.RemoveEmptyEntries))
					m.Packs.Add(Packs.Find(p => p.Id == int.Parse(id)));
				foreach (XmlElement r in e.SelectNodes("reward"))
					m.Rewards.Add(new Reward { OfferId = long.Parse(r.GetAttribute("offerId")), Name = r.GetAttribute("name"), Title = r.GetAttribute("title"), SubTitle = r.GetAttribute("subTitle"),
						Details = r.GetAttribute("details"), EstimatedValue = ParseDouble(r.GetAttribute("estimatedValue")), Latitude = ParseDouble(r.GetAttribute("latitude")), Longitude = ParseDouble(r.GetAttribute("longitude")) });
				Missions.Add(m);
			}
		}

		static double ParseDouble(string s)
		{
			return double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
		}

		public Level FindLevel(long id)
		{
			return Levels.Find(l => l.Id == id);
		}

		public Mission FindMission(long id)
		{
			return Missions.Find(m => m.Id == id);
		}

		// The game's pack holding the level (null for a player's level).
		Pack PackOf(Level l)
		{
			return Packs.Find(p => p.Levels.Contains(l));
		}

		// ----- what an account has done -----

		bool Completed(Account a, Level l)
		{
			return a != null && Scores.Exists(s => s.AccountId == a.Id && s.LevelId == l.Id);
		}

		// A pack's levels open one after the other: each once the one before is completed.
		bool Locked(Account a, Level l)
		{
			Pack p = PackOf(l);
			int i = p == null ? 0 : p.Levels.IndexOf(l);
			return i > 0 && !Completed(a, p.Levels[i - 1]);
		}

		bool PackCompleted(Account a, Pack p)
		{
			return p.Levels.Count > 0 && p.Levels.All(l => Completed(a, l));
		}

		// A free built-in pack is everyone's; any other once the account has redeemed it.
		bool Downloaded(Account a, Pack p)
		{
			return p.Cost == 0 && (p.Type == "BUILTIN" || p.Type == "TUTORIAL") || a != null && a.PacksRedeemed.Contains(p.Id);
		}

		// On the PC list the 2nd to 6th packs open once the account has completed as many levels as they cost (PCSelectPackMenu).
		bool Opened(Account a, Pack p)
		{
			int i = Packs.IndexOf(p);
			return i >= 1 && i <= 5 && Packs.Sum(x => x.Levels.Count(l => Completed(a, l))) >= p.Cost;
		}

		// The account's status in a mission (null: not in it). The game's missions are offered to everyone.
		string MissionStatusOf(Account a, Mission m)
		{
			string status;
			if (a.Missions.TryGetValue(m.Id, out status))
				return status == "QUIT" ? null : status;
			return m.OwnerId == 0 ? "PENDING" : null;
		}

		void SetMissionStatus(Account a, Mission m, string status)
		{
			a.Missions[m.Id] = status;
			a.MissionTimes[m.Id] = Now;
		}

		// The missions the account is in, with their statuses.
		IEnumerable<KeyValuePair<Mission, string>> MissionsOf(Account a)
		{
			return Missions.Select(m => new KeyValuePair<Mission, string>(m, MissionStatusOf(a, m))).Where(x => x.Value != null);
		}

		// The owner, everyone for a public or game level, and those it is shared with or whose missions hold it.
		public bool CanPlay(Account a, Level l)
		{
			if (l.OwnerId == 0 || l.Public)
				return true;
			if (a == null)
				return false;
			if (a.Id == l.OwnerId)
				return true;
			Account owner = FindAccount(l.OwnerId);
			if (l.AllFriends && owner != null && AreFriends(owner, a))
				return true;
			if (l.Readers.Exists(r => r.AccountId == a.Id || r.GroupId != 0 && GroupMembers(r.GroupId).Contains(a)))
				return true;
			return MissionsOf(a).Any(x => x.Key.Packs.Any(p => p.Levels.Contains(l)));
		}

		// The accounts a share reaches: all the owner's friends, the accounts and the groups' members; the owner left out.
		List<Account> Audience(Account owner, bool allFriends, List<Reader> readers)
		{
			IEnumerable<Account> all = allFriends ? Friends(owner) : new Account[0];
			foreach (Reader r in readers)
				all = all.Concat(r.GroupId != 0 ? GroupMembers(r.GroupId) : new[] { FindAccount(r.AccountId) });
			return all.Where(x => x != null && x != owner).Distinct().ToList();
		}

		// ----- app post: save and publish a level, assign it as a mission, share a mission -----

		// Data is an AppResponse: missions > games > packs > levels. A level with action SAVE is saved: a new one (gameLevelId 0) for the caller,
		// else one of the caller's. Its userPermissionsList says who may play it (publicPermissions.read: everyone; friendGroup: all friends;
		// connection, connectionGroup: those). assignMission makes it a mission for the friends and groups it is shared with; in a mission
		// other than the default one (missionId 0) it shares that mission with them instead. Answers the app data of responseGroups, and
		// for a new level the messages 1004 (message: its id) and 6003 (ids "0,0,-1,id", updateValue: its id). SaveDialog, which asks for its
		// saved levels newest first (_descending), learns the id from 1004 and gets no 6003; PublishDialog learns it from 6003 and adds the
		// level to its saved pack itself, so that answer leaves the saved levels out.
		object AppPost(Call c)
		{
			Account a = Caller(c);
			if (a == null)
				return Fail("You are not logged in.");
			List<KeyValuePair<int, JsonElement>> levels = new List<KeyValuePair<int, JsonElement>>();
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(c["data"]))
					foreach (JsonElement m in Items(doc.RootElement, "missions"))
						foreach (JsonElement g in Items(m, "games"))
							foreach (JsonElement p in Items(g, "packs"))
								foreach (JsonElement l in Items(p, "levels"))
									levels.Add(new KeyValuePair<int, JsonElement>(Int(m, "missionId"), l.Clone()));
			}
			catch (JsonException)
			{
				return Fail("The data could not be read.");
			}
			if (levels.Count == 0)
				return Fail("The data holds no level.");
			List<object> messages = new List<object>();
			foreach (KeyValuePair<int, JsonElement> x in levels)
			{
				if (Str(x.Value, "action") != "SAVE")
					continue;
				string refusal = x.Key != 0 ? ShareMission(a, x.Key, x.Value) : SaveLevel(a, x.Value, messages);
				if (refusal != null)
					return Fail(refusal);
			}
			if (c.Bool("_descending"))
				messages.RemoveAll(m => ((Dictionary<string, object>)m)["code"].Equals(6003));
			else if (messages.Exists(m => ((Dictionary<string, object>)m)["code"].Equals(6003)))
				c.Form["responseGroups"] = string.Join(",", c.List("responseGroups").Where(g => g != "MISSION_DEFAULT_LEVELS_SAVED"));
			return AppReply(a, c, messages);
		}

		string SaveLevel(Account a, JsonElement json, List<object> messages)
		{
			int id = Int(json, "gameLevelId");
			string name = Str(json, "name").Trim(), data = Str(json, "gameData");
			Level l = id != 0 ? FindLevel(id) : null;
			if (id != 0 && l == null)
				return "There is no level " + id + ".";
			if (l != null && l.OwnerId != a.Id)
				return "You can only change your own levels.";
			if (l == null && (name == "" || data == ""))
				return "A new level needs a name and its game data.";
			int asset = Int(Prop(json, "image"), "assetId");
			if (asset != 0 && !MediaFiles.Exists(m => m.Id == asset && m.OwnerId == a.Id))
				return "There is no image " + asset + " of yours.";
			if (l == null)
			{
				l = new Level { Id = nextLevelId++, OwnerId = a.Id, Created = Now };
				Levels.Add(l);
				messages.Add(Message(1004, "", "", l.Id.ToString()));
				messages.Add(Message(6003, "0,0,-1," + l.Id, l.Id.ToString(), ""));
			}
			if (name != "")
				l.Name = name;
			if (data != "")
				l.GameData = data;
			l.Description = Str(json, "description");
			l.WinnerMessage = Str(json, "winnerMessage");
			if (Str(json, "difficulty") != "")
				l.Difficulty = Str(json, "difficulty");
			l.AppVersion = Str(json, "appVersion");
			l.Randomize = Bool(json, "randomizeGameObjects");
			if (asset != 0)
				l.AssetId = asset;
			l.Updated = Now;
			JsonElement permissions = Prop(json, "userPermissionsList");
			if (permissions.ValueKind == JsonValueKind.Object)
				ReadPermissions(permissions, out l.Public, out l.AllFriends, out l.Readers);
			if (Bool(json, "assignMission"))
				AssignMission(a, l);
			return null;
		}

		// The level becomes (or stays) a mission of its owner's, to which those it is shared with are invited.
		void AssignMission(Account a, Level l)
		{
			List<Account> audience = Audience(a, l.AllFriends, l.Readers);
			if (audience.Count == 0)
				return;
			Mission m = Missions.Find(x => x.OwnerId == a.Id && x.Packs.Any(p => p.Levels.Contains(l)));
			if (m == null)
			{
				m = new Mission { Id = nextMissionId++, OwnerId = a.Id, Title = l.Name, Description = l.Description, AssetId = l.AssetId, Created = Now };
				m.Packs.Add(new Pack { Id = nextPackId++, Name = l.Name, Description = l.Description, Levels = { l } });
				Missions.Add(m);
			}
			Invite(m, audience);
		}

		// A mission the caller owns or is in, shared with the friends and groups of the level's permissions.
		string ShareMission(Account a, int missionId, JsonElement level)
		{
			Mission m = FindMission(missionId);
			if (m == null || m.OwnerId != a.Id && MissionStatusOf(a, m) == null)
				return "You are not in mission " + missionId + ".";
			if (!Bool(level, "assignMission"))
				return null;
			bool everyone, allFriends;
			List<Reader> readers;
			ReadPermissions(Prop(level, "userPermissionsList"), out everyone, out allFriends, out readers);
			List<Account> audience = Audience(a, allFriends, readers);
			if (audience.Count == 0)
				return "Choose at least one friend or group to share the mission with.";
			Invite(m, audience);
			return null;
		}

		// Those not in the mission (or who quit it) are invited again.
		void Invite(Mission m, List<Account> audience)
		{
			foreach (Account b in audience.Where(b => MissionStatusOf(b, m) == null))
				SetMissionStatus(b, m, "PENDING");
		}

		void ReadPermissions(JsonElement list, out bool everyone, out bool allFriends, out List<Reader> readers)
		{
			everyone = Str(list, "visibility") != "PRIVATE" && Bool(Prop(list, "publicPermissions"), "read");
			allFriends = false;
			readers = new List<Reader>();
			JsonElement users = Prop(list, "userPermissions");
			if (users.ValueKind != JsonValueKind.Array)
				return;
			foreach (JsonElement u in users.EnumerateArray())
			{
				if (!Bool(Prop(u, "permissions"), "read") || Bool(u, "exclude") || Bool(u, "blocked"))
					continue;
				JsonElement connection = Prop(u, "connection"), group = Prop(u, "connectionGroup");
				if (group.ValueKind == JsonValueKind.Object && Int(group, "connectionGroupId") != 0)
					readers.Add(new Reader { GroupId = Int(group, "connectionGroupId"), Display = Str(group, "name") });
				else if (connection.ValueKind == JsonValueKind.Object)
				{
					int account;
					if (!int.TryParse(Str(connection, "connectionAccountId"), out account))
					{
						Link link = FindLink(Int(connection, "connectionId"));
						account = link != null ? link.AccountId : 0;
					}
					if (account != 0)
						readers.Add(new Reader { AccountId = account, Display = Str(connection, "display") });
				}
				else if (Bool(u, "friendGroup"))
					allFriends = true;
			}
		}

		// ----- media -----

		// Keeps the uploaded image (PNG or JPEG, the multipart file "media") and answers where to get it (AddMediaToAlbumResponse).
		object MediaAdd(Call c)
		{
			Account a = Caller(c);
			if (a == null)
				return Fail("You are not logged in.");
			byte[] data;
			if (!c.Files.TryGetValue("media", out data) || data.Length == 0)
				return Fail("No image was sent.");
			bool png = data.Length > 8 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
			bool jpeg = data.Length > 3 && data[0] == 0xFF && data[1] == 0xD8 && data[2] == 0xFF;
			if (!png && !jpeg)
				return Fail("The media is not a PNG or JPEG image.");
			Media m = new Media { Id = nextAssetId++, OwnerId = a.Id, Data = data };
			MediaFiles.Add(m);
			string url = MediaUrl(m.Id);
			return Ok("assetId", m.Id, "display", a.Display, "caption", "", "mediaType", "IMAGE", "thumbnailURL", url, "coverURL", url, "fullURL", url,
				"likesCount", 0, "commentsCount", 0, "latitude", a.Latitude, "longitude", a.Longitude, "locationDescription", a.LocationDisplay);
		}

		public string MediaUrl(int assetId)
		{
			return Host + "/media/get?assetId=" + assetId;
		}

		// GET: the image's bytes.
		object MediaGet(Call c)
		{
			Media m = MediaFiles.Find(x => x.Id == c.Long("assetId"));
			if (m == null)
				return Fail("There is no media " + c["assetId"] + ".");
			return m.Data;
		}

		// ----- likes -----

		// like 1 adds the caller's like of the level, 0 (or no like field: DeleteLikePostRequest) takes it back.
		object Like(Call c)
		{
			Account a = Caller(c);
			if (a == null)
				return Fail("You are not logged in.");
			if (c["likableType"] != "GAME_LEVEL")
				return Fail("Only levels can be liked.");
			Level l = FindLevel(c.Long("likableId"));
			if (l == null || !CanPlay(a, l))
				return Fail("There is no level " + c["likableId"] + ".");
			bool like = c.Bool("like");
			if (like && !l.Likes.Add(a.Id))
				return Fail("You already like this level.");
			if (!like && !l.Likes.Remove(a.Id))
				return Fail("You don't like this level.");
			return Ok("likesCount", l.Likes.Count);
		}

		// ----- tickets -----

		// REDEEMED PACK: the pack for its cost in tickets. REDEEMED TICKETS or APPLICATION, PURCHASED APPLICATION: a purchase item, for its tickets
		// when a VALTELOR item is redeemed (PURCHASED: the free original character), else bought in its store. PURCHASED TICKETS: a store's ticket item adds its tickets. Refused when the account
		// has too few tickets, already has the pack or the item's limit. Answers the profile (returnProfileResponse, the default) or the app data.
		object TicketUpdate(Call c)
		{
			Account a = Caller(c);
			if (a == null)
				return Fail("You are not logged in.");
			string action = c["actionType"], type = c["objectType"], store = c.Has("purchaseType") ? c["purchaseType"] : "VALTELOR";
			long id = c.Long("objectId");
			List<object> messages = new List<object>();
			string refusal;
			if (action == "REDEEMED" && type == "PACK")
				refusal = RedeemPack(a, id, store, messages);
			else if (action == "REDEEMED" && (type == "TICKETS" || type == "APPLICATION") || action == "PURCHASED" && type == "APPLICATION")
				refusal = GetItem(a, id, store, action, messages);
			else if (action == "PURCHASED" && type == "TICKETS")
				refusal = BuyTickets(a, id, store, messages);
			else
				refusal = "Tickets can't be " + action + " for " + type + ".";
			if (refusal != null)
				return Fail(refusal);
			if (!c.Has("returnProfileResponse") || c.Bool("returnProfileResponse"))
				return ProfileJson(a, c);
			return AppReply(a, c, messages);
		}

		string RedeemPack(Account a, long id, string store, List<object> messages)
		{
			Pack p = Packs.Find(x => x.Id == id);
			if (p == null)
				return "There is no pack " + id + ".";
			if (store != "VALTELOR")
				return "Packs are redeemed with tickets.";
			if (Downloaded(a, p))
				return "You already have this pack.";
			if (a.TicketsAvailable < p.Cost)
				return string.Format("This pack costs {0} tickets; you have {1}.", p.Cost, a.TicketsAvailable);
			a.TicketsUsed += p.Cost;
			a.PacksRedeemed.Add(p.Id);
			messages.Add(Message(5005, p.Id.ToString(), "", ""));
			messages.Add(Message(2007, "", a.TicketsAvailable.ToString(), ""));
			return null;
		}

		string GetItem(Account a, long id, string store, string action, List<object> messages)
		{
			PurchaseItem i = PurchaseItems.Find(x => x.Id == id);
			if (i == null)
				return "There is no item " + id + ".";
			if (i.ServiceAction == "ADD_TICKET")
				return "Tickets are bought, not redeemed.";
			if (i.PurchaseType != "VALTELOR" && (action != "PURCHASED" || store != i.PurchaseType))
				return i.Name + " is bought in the " + i.PurchaseType + " store.";
			long held = a.Items.GetValueOrDefault(i.Id);
			if (i.PurchaseLimit != 0 && held >= i.PurchaseLimit)
				return "You already have " + i.Name + ".";
			long cost = i.PurchaseType == "VALTELOR" && action == "REDEEMED" ? i.Tickets : 0;
			if (a.TicketsAvailable < cost)
				return string.Format("Not Enough Tickets! {0} costs {1} tickets; you have {2}.", i.Name, cost, a.TicketsAvailable);
			a.TicketsUsed += cost;
			a.Items[i.Id] = held + 1;
			if (cost == 0 && a.Original == 0)
				a.Original = i.Id;
			messages.Add(Message(2003, i.Id.ToString(), (-cost).ToString(), ""));
			return null;
		}

		string BuyTickets(Account a, long id, string store, List<object> messages)
		{
			PurchaseItem i = PurchaseItems.Find(x => x.Id == id);
			if (i == null || i.ServiceAction != "ADD_TICKET")
				return "There is no ticket item " + id + ".";
			if (store != i.PurchaseType)
				return i.Name + " is sold in the " + i.PurchaseType + " store.";
			a.TicketsPurchased += i.Tickets;
			a.Items[i.Id] = a.Items.GetValueOrDefault(i.Id) + 1;
			messages.Add(Message(2009, "", a.TicketsPurchased.ToString(), ""));
			messages.Add(Message(2007, "", a.TicketsAvailable.ToString(), ""));
			return null;
		}

		// ----- wallet -----

		// WalletResponse: the offers the caller's missions have earned, with their distance (km) from latitude, longitude.
		object WalletGet(Call c)
		{
			Account a = Caller(c);
			if (a == null)
				return Fail("You are not logged in.");
			double lat = c.Double("latitude"), lon = c.Double("longitude");
			return Ok("offers", a.Wallet.Select(o => OfferJson(o, lat, lon)).ToList());
		}

		object OfferRemove(Call c)
		{
			Account a = Caller(c);
			if (a == null)
				return Fail("You are not logged in.");
			if (a.Wallet.RemoveAll(o => o.TransactionId == c.Long("transactionId")) == 0)
				return Fail("There is no offer " + c["transactionId"] + " in your wallet.");
			return Ok();
		}

		static double Distance(double lat1, double lon1, double lat2, double lon2)
		{
			double r = Math.PI / 180, dLat = (lat2 - lat1) * r, dLon = (lon2 - lon1) * r;
			double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * r) * Math.Cos(lat2 * r) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
			return 6371 * 2 * Math.Atan2(Math.Sqrt(h), Math.Sqrt(1 - h));
		}

		// ----- missions -----

		// The caller's missions (not the default one) whose status changed after addedSince (ms).
		object MissionUpdate(Call c)
		{
			Account a = Caller(c);
			if (a == null)
				return Fail("You are not logged in.");
			long since = c.Long("addedSince");
			return AppJson(null, MissionsOf(a).Where(x => a.MissionTimes.GetValueOrDefault(x.Key.Id, x.Key.Created) > since).Select(x => MissionJson(x.Key, x.Value, a, c)), new object[0]);
		}

		// status ACCEPTED, ACTIVE (the one mission played: any other active one goes back to accepted), QUIT, or COMPLETED once the caller has
		// completed every level of it. Answers (returnAppResponse, the default) the mission as it now is, none after QUIT.
		object MissionStatus(Call c)
		{
			Account a = Caller(c);
			if (a == null)
				return Fail("You are not logged in.");
			Mission m = FindMission(c.Long("missionId"));
			string now = m != null ? MissionStatusOf(a, m) : null;
			if (now == null)
				return Fail("You are not in mission " + c["missionId"] + ".");
			string status = c.Has("status") ? c["status"] : "ACTIVE";
			List<object> messages = new List<object>();
			switch (status)
			{
				case "ACCEPTED":
				case "ACTIVE":
					if (now == "COMPLETED")
						return Fail("You have completed this mission.");
					if (status == "ACTIVE")
						foreach (Mission other in MissionsOf(a).Where(x => x.Value == "ACTIVE").Select(x => x.Key).ToList())
							SetMissionStatus(a, other, "ACCEPTED");
					SetMissionStatus(a, m, status);
					break;
				case "QUIT":
					SetMissionStatus(a, m, "QUIT");
					break;
				case "COMPLETED":
					if (now == "COMPLETED")
						return Fail("You have completed this mission.");
					if (!m.Packs.All(p => PackCompleted(a, p)))
						return Fail("You haven't completed every level of this mission.");
					CompleteMission(a, m, messages);
					break;
				default:
					return Fail("A mission can't be set " + status + ".");
			}
			if (c.Has("returnAppResponse") && !c.Bool("returnAppResponse"))
				return Ok();
			string after = MissionStatusOf(a, m);
			return AppJson(null, after != null ? new[] { MissionJson(m, after, a, c) } : new object[0], messages);
		}

		// The mission's reward offers go in the wallet.
		void CompleteMission(Account a, Mission m, List<object> messages)
		{
			SetMissionStatus(a, m, "COMPLETED");
			foreach (Reward r in m.Rewards)
				a.Wallet.Add(new Offer { TransactionId = nextTransactionId++, Reward = r });
			messages.Add(Message(3002, m.Id.ToString(), "COMPLETED", ""));
		}

		// ----- scores -----

		// A completed run of gameLevelId (played in missionId, gameId, packId): points, timeTaken, ticketsEarned. The best points count for the account; tickets only the first time.
		// The first completion may complete the pack (its rescued character's item is given) and the missions the caller plays holding the level; any win the mission it was played in.
		// Answers the profile and the messages 6001 (score), 6002 (level completed), 5002 (pack completed), 2005 (item given), 3002 (mission completed), 2007, 2008.
		object ScoreUpdate(Call c)
		{
			Account a = Caller(c);
			if (a == null)
				return Fail("You are not logged in.");
			Level l = FindLevel(c.Long("gameLevelId"));
			if (l == null || !CanPlay(a, l))
				return Fail("There is no level " + c["gameLevelId"] + ".");
			Pack p = PackOf(l);
			if (p != null && !Downloaded(a, p) && !Opened(a, p))
				return Fail("You don't have the pack of this level.");
			if (Locked(a, l))
				return Fail("This level is still locked.");
			int points = (int)c.Long("points"), time = (int)c.Long("timeTaken"), tickets = (int)c.Long("ticketsEarned");
			if (points < 0 || time < 0 || tickets < 0)
				return Fail("A score can't be negative.");
			// where it was played: a mission's pack, else the game's pack, my levels (-1) or the community's (-2)
			long mission = c.Long("missionId");
			string ids = mission + "," + c.Long("gameId") + "," + (mission != 0 ? c.Long("packId") : p != null ? p.Id : l.OwnerId == a.Id ? -1 : -2) + "," + l.Id;
			List<object> messages = new List<object>();
			Score s = Scores.Find(x => x.AccountId == a.Id && x.LevelId == l.Id);
			bool first = s == null;
			if (s == null)
			{
				s = new Score { Id = nextScoreId++, AccountId = a.Id, LevelId = l.Id, TimeTaken = time, TicketsEarned = tickets };
				Scores.Add(s);
				a.TicketsEarned += tickets;
				messages.Add(Message(6002, ids, "", ""));
				if (p != null && PackCompleted(a, p))
				{
					messages.Add(Message(5002, ids, "", ""));
					foreach (long item in p.Rewards.Select(i => Rescued(a, i)).Where(i => a.Items.GetValueOrDefault(i) == 0))
					{
						a.Items[item] = 1;
						messages.Add(Message(2005, item.ToString(), "", ""));
					}
				}
			}
			foreach (Mission m in MissionsOf(a).Where(x => x.Value == "ACTIVE" || x.Value == "ACCEPTED" || x.Value == "UPDATED").Select(x => x.Key).ToList())
				if ((first || m.Id == mission) && m.Packs.Any(x => x.Levels.Contains(l)) && m.Packs.All(x => PackCompleted(a, x)))
					CompleteMission(a, m, messages);
			if (points > s.Points)
			{
				a.Points += points - s.Points;
				s.Points = points;
				s.TimeTaken = time;
			}
			messages.Insert(0, Message(6001, ids, s.Points.ToString(), ""));
			messages.Add(Message(2007, "", a.TicketsAvailable.ToString(), ""));
			messages.Add(Message(2008, "", a.TicketsEarned.ToString(), ""));
			return AppJson(ProfileJson(a, c), new object[0], messages);
		}

		// The character a pack's completion gives the account: the first pack's and the pack of the character chosen on the first run
		// change places, so the packs after the first give the others (InitWin.GetNextCharacterToUnlock).
		long Rescued(Account a, long item)
		{
			long first = Packs[0].Rewards.FirstOrDefault();
			return a.Original == 0 ? item : item == a.Original ? first : item == first ? a.Original : item;
		}

		// ----- app data -----

		// The missions of an app data answer. The default one (id 0) with MISSION or MISSION_DEFAULT*: the game's packs (all groups, MISSION,
		// MISSION_DEFAULT, _DATA, _PACKS_INCLUDED; packIds narrows them), the caller's own levels as pack -1 (all groups, _LEVELS_SAVED) and the
		// community's as pack -2 (_LEVELS_COMMUNITY). Then the caller's missions: MISSION (or no group) all, MISSION_ACTIVE the active one, MISSION_INVITED* the pending ones.
		List<object> AppMissions(Account a, Call c)
		{
			List<string> groups = c.List("responseGroups"), packIds = c.List("packIds");
			bool all = groups.Count == 0;
			List<object> missions = new List<object>();
			if (all || groups.Any(g => g == "MISSION" || g.StartsWith("MISSION_DEFAULT")))
			{
				List<object> packs = new List<object>();
				if (all || groups.Any(g => g == "MISSION" || g == "MISSION_DEFAULT" || g == "MISSION_DEFAULT_DATA" || g == "MISSION_DEFAULT_PACKS_INCLUDED"))
					packs.AddRange(Packs.Where(p => packIds.Count == 0 || packIds.Contains(p.Id.ToString())).Select(p => PackJson(p, a, c)));
				if (a != null && (all || groups.Contains("MISSION_DEFAULT_LEVELS_SAVED")) && (packIds.Count == 0 || packIds.Contains("-1")))
					packs.Add(LevelsPackJson(-1, "My Levels", Levels.Where(l => l.OwnerId == a.Id), a, c));
				if (groups.Contains("MISSION_DEFAULT_LEVELS_COMMUNITY"))
					packs.Add(LevelsPackJson(-2, "Community", CommunityLevels(a, c), a, c));
				missions.Add(MissionJson(new Mission { Id = 0, Title = "Default" }, "ACCEPTED", a, c, packs));
			}
			if (a != null)
				foreach (KeyValuePair<Mission, string> x in MissionsOf(a))
					if (all || groups.Contains("MISSION") || groups.Contains("MISSION_ACTIVE") && x.Value == "ACTIVE" || groups.Any(g => g.StartsWith("MISSION_INVITED")) && x.Value == "PENDING")
						missions.Add(MissionJson(x.Key, x.Value, a, c));
			return missions;
		}

		// The players' levels the caller may play, by the filter's ownerships (MINE, PUBLIC, FRIENDS: shared with it, LIKED; any of them), ownerId, q in the name or description (q decoded again: FindLevelRequest url-encodes it itself, inside the encoded form).
		IEnumerable<Level> CommunityLevels(Account a, Call c)
		{
			List<string> filters = c.List("filter");
			string q = System.Net.WebUtility.UrlDecode(c["q"]).Trim();
			return Levels.Where(l => l.OwnerId != 0 && CanPlay(a, l) && (c.Long("ownerId") == 0 || l.OwnerId == c.Long("ownerId"))
				&& (q == "" || l.Name.IndexOf(q, StringComparison.OrdinalIgnoreCase) >= 0 || l.Description.IndexOf(q, StringComparison.OrdinalIgnoreCase) >= 0)
				&& (filters.Count == 0 || filters.Any(f => f == "MINE" && a != null && l.OwnerId == a.Id || f == "PUBLIC" && l.Public
					|| f == "FRIENDS" && a != null && l.OwnerId != a.Id && !l.Public || f == "LIKED" && a != null && l.Likes.Contains(a.Id))));
		}

		// A pack of players' levels, sorted by sortField (_descending) and paged by _i (first index) and _l (page size, all when 0).
		object LevelsPackJson(int id, string name, IEnumerable<Level> levels, Account a, Call c)
		{
			Func<Level, object> key;
			switch (c["sortField"])
			{
				case "LEVEL_NAME": key = l => l.Name; break;
				case "LEVEL_DESCRIPTION": key = l => l.Description; break;
				case "LEVEL_LIKES": key = l => l.Likes.Count; break;
				case "LEVEL_PLAYS":
				case "LEVEL_DOWNLOADS":
				case "LEVEL_COMPLETES": key = l => Players(l); break;
				case "LEVEL_UPDATED": key = l => l.Updated; break;
				default: key = l => l.Created; break;
			}
			List<Level> sorted = (c.Bool("_descending") ? levels.OrderByDescending(key).ThenByDescending(l => l.Id) : levels.OrderBy(key).ThenBy(l => l.Id)).ToList();
			int size = (int)c.Long("_l"), first = size > 0 ? (int)c.Long("_i") : 0;
			List<Level> page = sorted.Skip(first).Take(size > 0 ? size : int.MaxValue).ToList();
			return Ok("packId", id, "gameType", c["gameType"], "name", name, "description", "", "active", true, "levels", List(page.Select(l => LevelJson(l, a, c)), first + page.Count < sorted.Count),
				"tickets", List(new object[0]), "highestAppVersion", HighestAppVersion, "costToRedeem", 0, "downloaded", true, "completed", false, "sequenceType", "ALL_AVAILABLE",
				"packType", "BUILTIN", "authorOverride", "");
		}

		int Players(Level l)
		{
			return Scores.Count(s => s.LevelId == l.Id);
		}

		// The answer of app post and ticket update: the caller's profile and default mission, and the messages.
		object AppReply(Account a, Call c, List<object> messages)
		{
			return AppJson(ProfileJson(a, c), AppMissions(a, c), messages);
		}

		// AppResponse: a profile, missions and messages.
		static object AppJson(object profile, IEnumerable<object> missions, IEnumerable<object> messages)
		{
			return Ok("profile", profile, "missions", List(missions), "messages", List(messages));
		}

		// ----- JSON -----

		// MissionResponse: its one game (id 0) holds the mission's packs.
		object MissionJson(Mission m, string status, Account a, Call c, List<object> packs = null)
		{
			object game = Ok("gameId", 0, "packs", List(packs ?? m.Packs.Select(p => PackJson(p, a, c)).ToList()));
			return Ok("missionId", m.Id, "title", m.Title, "description", m.Description, "costToPlay", 0, "inviteStatus", status, "sequenceType", "ALL_AVAILABLE",
				"highestAppVersion", HighestAppVersion, "icon", AssetJson(m.AssetId), "image", AssetJson(m.AssetId), "owner", m.OwnerId != 0 ? OwnerJson(m.OwnerId) : null,
				"updatedDate", a != null ? a.MissionTimes.GetValueOrDefault(m.Id, m.Created) : m.Created, "startDate", m.Created, "endDate", 0,
				"rewards", m.Rewards.Select(r => RewardJson(r)).ToList(), "rules", List(new object[0]), "games", List(new[] { game }));
		}

		// PackResponse, as the account sees it; tickets: the items finishing it gives.
		object PackJson(Pack p, Account a, Call c)
		{
			object tickets = List(p.Rewards.Select(i => Ok("id", p.Id, "accountId", 0, "objectId", i, "type", "APPLICATION", "actionType", "COMPLETED", "count", 1)));
			return Ok("packId", p.Id, "gameType", c["gameType"], "name", p.Name, "description", p.Description, "active", true, "levels", List(p.Levels.Select(l => LevelJson(l, a, c))),
				"tickets", tickets, "highestAppVersion", HighestAppVersion, "costToRedeem", p.Cost, "downloaded", Downloaded(a, p), "completed", PackCompleted(a, p),
				"sequenceType", "FIRST_AVAILABLE", "packType", p.Type, "authorOverride", "");
		}

		// LevelResponse, as the account sees it: locked, completed, liked, flagged, its score (a level of the game's own packs earns tickets: allocateTickets); its comments and permissions.
		object LevelJson(Level l, Account a, Call c)
		{
			List<object> comments = Comments.Where(x => x.LevelId == l.Id).OrderBy(x => x.Created)
				.Select(x => (object)J("comment", x.Text, "createdDate", x.Created, "owner", OwnerJson(x.AccountId))).ToList();
			List<object> scores = Scores.Where(s => a != null && s.AccountId == a.Id && s.LevelId == l.Id)
				.Select(s => (object)Ok("scoreId", s.Id, "gameType", c["gameType"], "status", "COMPLETED", "points", s.Points, "timeTaken", s.TimeTaken, "ticketsEarned", s.TicketsEarned)).ToList();
			List<object> users = new List<object>();
			if (l.AllFriends)
				users.Add(UserPermission("friendGroup", true));
			foreach (Reader r in l.Readers)
				users.Add(r.GroupId != 0 ? UserPermission("connectionGroup", J("connectionGroupId", r.GroupId, "name", r.Display))
					: UserPermission("connection", J("connectionAccountId", r.AccountId.ToString(), "display", r.Display)));
			return Ok("gameLevelId", l.Id, "gameType", c["gameType"], "active", true, "name", l.Name, "description", l.Description, "winnerMessage", l.WinnerMessage,
				"difficulty", l.Difficulty, "appVersion", l.AppVersion, "likesCount", l.Likes.Count, "dislikesCount", 0, "commentsCount", comments.Count, "downloadCount", Players(l),
				"comments", comments, "locked", Locked(a, l), "gameObjects", List(new object[0]), "hasLiked", a != null && l.Likes.Contains(a.Id),
				"hasFlagged", HasFlagged(a, "GAME_LEVEL", l.Id), "image", AssetJson(l.AssetId), "gameData", l.GameData, "gameDataSuffix", "xml",
				"randomizeGameObjects", l.Randomize, "tickets", List(new object[0]), "assignMission", false, "updatedDate", l.Updated, "startDate", l.Created, "endDate", 0,
				"completed", Completed(a, l), "allocateTickets", l.OwnerId == 0, "authorOverride", "", "splashTitle", "", "splashMessage", "", "owner", OwnerJson(l.OwnerId),
				"userPermissionsList", J("visibility", "PUBLIC", "publicPermissions", Permissions(l.Public), "userPermissions", users), "scores", List(scores));
		}

		static object Permissions(bool read)
		{
			return J("read", read, "write", false, "delete", false, "add", false);
		}

		// UserPermissionsResponse: read for all friends (friendGroup true), a connectionGroup or a connection.
		static object UserPermission(string name, object value)
		{
			Dictionary<string, object> u = J("permissions", Permissions(true), "friendGroup", false, "exclude", false, "blocked", false);
			u[name] = value;
			return u;
		}

		// OwnerResponse; id 0 is the game.
		object OwnerJson(int accountId)
		{
			Account o = FindAccount(accountId);
			return o != null ? J("accountId", o.Id, "display", o.Display, "username", o.Email, "profileImage", o.ProfileImage) : J("accountId", 0, "display", author, "username", "", "profileImage", "");
		}

		// AssetShortResponse of an uploaded image (null for none).
		object AssetJson(int assetId)
		{
			if (assetId == 0)
				return null;
			string url = MediaUrl(assetId);
			return J("assetId", assetId, "caption", "", "mediaType", "IMAGE", "thumbnailURL", url, "coverURL", url, "fullURL", url);
		}

		static object RewardJson(Reward r)
		{
			return J("offerId", r.OfferId, "title", r.Title, "subTitle", r.SubTitle, "estimatedValue", r.EstimatedValue, "details", r.Details, "artwork", null);
		}

		static object OfferJson(Offer o, double lat, double lon)
		{
			Reward r = o.Reward;
			return J("id", r.OfferId, "name", r.Name, "title", r.Title, "image", "", "estimatedValue", r.EstimatedValue, "latitude", r.Latitude, "longitude", r.Longitude,
				"distance", Distance(lat, lon, r.Latitude, r.Longitude), "voucherDiscountPrice", "", "couponType", "", "transactionId", o.TransactionId, "favorite", false,
				"favoriteId", 0, "offerTransactionStatus", 0, "rewards", new[] { RewardJson(r) });
		}

		// MessageResponse (AppDataHelper.HandleMessage reads code, ids, updateValue).
		static object Message(int code, string ids, string updateValue, string message)
		{
			return J("code", code, "action", "", "ids", ids, "updateValue", updateValue, "message", message, "valid", true);
		}

		// Reading the posted JSON: a missing or mistyped member reads as empty.
		static JsonElement Prop(JsonElement e, string name)
		{
			JsonElement v;
			return e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out v) ? v : default(JsonElement);
		}

		static IEnumerable<JsonElement> Items(JsonElement e, string list)
		{
			JsonElement items = Prop(Prop(e, list), "items");
			return items.ValueKind == JsonValueKind.Array ? items.EnumerateArray() : Enumerable.Empty<JsonElement>();
		}

		static string Str(JsonElement e, string name)
		{
			JsonElement v = Prop(e, name);
			return v.ValueKind == JsonValueKind.String ? v.GetString() : "";
		}

		static int Int(JsonElement e, string name)
		{
			JsonElement v = Prop(e, name);
			int i;
			return v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out i) ? i : 0;
		}

		static bool Bool(JsonElement e, string name)
		{
			return Prop(e, name).ValueKind == JsonValueKind.True;
		}
	}
}
