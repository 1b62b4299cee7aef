// Stand-in of the game's server: accounts, sessions, profiles, purchase items and app data (its packs, levels and missions: Packs.cs) held in memory, and their routes. Not the real server.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValtelorServer
{
	public partial class Account
	{
		public int Id;
		public string Email, Password, Display;
		public string FirstName = "", LastName = "", Gender = "", Age = "", LocationDisplay = "", ProfileImage = "";
		public long AssetId;
		public double Latitude, Longitude;
		public double TicketsEarned, TicketsPurchased, TicketsUsed, Points;
		// Purchase item id -> quantity held.
		public Dictionary<long, long> Items = new Dictionary<long, long>();
		// Mission id -> invite status (ACTIVE, ACCEPTED, PENDING, ...).
		public Dictionary<int, string> Missions = new Dictionary<int, string>();

		public double TicketsAvailable { get { return TicketsEarned + TicketsPurchased - TicketsUsed; } }
	}

	public class PurchaseItem
	{
		public long Id, Tickets, PurchaseLimit;
		public string Name, Description, PurchaseType, PurchaseCode, ServiceAction;
		public double Price;
	}

	public class Analytic
	{
		public string Tag;
		public long CustomId;
	}

	public partial class Server
	{
		public List<Account> Accounts = new List<Account>();
		// Device id -> the account logged in on it.
		public Dictionary<string, int> Sessions = new Dictionary<string, int>();
		public List<PurchaseItem> PurchaseItems = new List<PurchaseItem>();
		public List<Analytic> Analytics = new List<Analytic>();
		// The newest app version; a client built older is told to update.
		public string HighestAppVersion = "1.0";
		int nextAccountId = 1001;

		void MapAccounts()
		{
			foreach (string name in new[] { "Bundi", "Deevah", "Djane", "Martia", "Meana" })
				PurchaseItems.Add(new PurchaseItem { Id = PurchaseItems.Count + 1, Name = name, Description = "Play as " + name + ".", PurchaseType = "VALTELOR", ServiceAction = "ADD_GIFT", PurchaseLimit = 1, Tickets = 50 });
			foreach (string store in new[] { "GOOGLE", "AMAZON", "IOS" })
				foreach (long tickets in new long[] { 100, 500 })
					PurchaseItems.Add(new PurchaseItem { Id = PurchaseItems.Count + 1, Name = tickets + " Tickets", Description = tickets + " tickets to spend in the game.", PurchaseType = store, PurchaseCode = "tickets_" + tickets, ServiceAction = "ADD_TICKET", Tickets = tickets, Price = tickets == 100 ? 0.99 : 3.99 });

			Map("/api/{v}/consumer/signup/validate", SignUp);
			Map("/api/{v}/consumer/login/validate", LogIn);
			Map("/api/{v}/consumer/logout", LogOut);
			Map("/api/{v}/app/get", AppData);
			Map("/api/{v}/purchase/list", PurchaseList);
			Map("/api/1.1/consumer/profile/get", ProfileGet);
			Map("/api/{v}/consumer/profile/edit", ProfileEdit);
			Map("/api/{v}/analytics/usage", AnalyticsUsage);
		}

		public Account FindAccount(long id)
		{
			return Accounts.Find(a => a.Id == id);
		}

		public Account FindAccount(string email)
		{
			return Accounts.Find(a => a.Email.Equals(email.Trim(), StringComparison.OrdinalIgnoreCase));
		}

		// The account logged in on the calling device (and named by accountId, when the call names one).
		public Account Caller(Call c)
		{
			int id;
			if (!Sessions.TryGetValue(c["deviceId"], out id) || (c.Long("accountId") != 0 && c.Long("accountId") != id))
				return null;
			return FindAccount(id);
		}

		object SignUp(Call c)
		{
			string name = c["name"].Trim(), email = Decode(c["email"]), password = Decode(c["password"]);
			if (email == null || password == null)
				return Fail("The email and password could not be read.");
			email = email.Trim();
			if (name == "" || email == "" || password == "")
				return Fail("Please provide an email, password and name.");
			if (!email.Contains('@'))
				return Fail("Please provide a valid email address.");
			if (FindAccount(email) != null)
				return Fail("An account with this email already exists.");
			Account a = new Account { Id = nextAccountId++, Email = email, Password = password, Display = name, Latitude = c.Double("latitude"), Longitude = c.Double("longitude") };
			Accounts.Add(a);
			return Ok();
		}

		object LogIn(Call c)
		{
			string email = Decode(c["username"]), password = Decode(c["password"]);
			if (email == null || password == null)
				return Fail("The email and password could not be read.");
			Account a = FindAccount(email);
			if (a == null || a.Password != password)
				return Fail("Invalid email or password.");
			Sessions[c["deviceId"]] = a.Id;
			SetLocation(a, c);
			return Ok("account", ProfileInfoJson(a));
		}

		object LogOut(Call c)
		{
			if (Caller(c) == null)
				return Fail("You are not logged in.");
			Sessions.Remove(c["deviceId"]);
			return Ok();
		}

		// The app's data for the caller: its profile (or that of ownerId, whose levels it asks for), the default mission with the packs and its missions (Packs.AppMissions), its messages.
		// No responseGroups: profile and default mission. Else only the groups named.
		object AppData(Call c)
		{
			Account a = Caller(c);
			List<string> groups = c.List("responseGroups");
			bool all = groups.Count == 0;
			Account owner = c.Long("ownerId") != 0 ? FindAccount(c.Long("ownerId")) : a;
			bool profile = a != null && owner != null && (all || groups.Any(g => g.StartsWith("PROFILE")));
			return AppJson(profile ? ProfileJson(owner, c) : null, AppMissions(a, c), new object[0]);
		}

		object PurchaseList(Call c)
		{
			return List(PurchaseItemsJson(Caller(c), c, true));
		}

		object ProfileGet(Call c)
		{
			long id = c.Long("connectionAccountId");
			Account a = id != 0 ? FindAccount(id) : Caller(c);
			if (a == null)
				return Fail(id != 0 ? "No such account." : "You are not logged in.");
			return ProfileJson(a, c);
		}

		// Only the fields the call sends; the client sends age 0 and a 0,0 location when it doesn't change them.
		object ProfileEdit(Call c)
		{
			Account a = Caller(c);
			if (a == null)
				return Fail("You are not logged in.");
			if (c.Has("name"))
				a.Display = c["name"];
			if (c.Has("firstName"))
				a.FirstName = c["firstName"];
			if (c.Has("lastName"))
				a.LastName = c["lastName"];
			if (c.Has("gender"))
				a.Gender = c["gender"].ToUpperInvariant();
			if (c.Long("age") > 0)
				a.Age = c["age"];
			if (c.Long("assetId") > 0)
			{
				a.AssetId = c.Long("assetId");
				a.ProfileImage = MediaUrl((int)a.AssetId);
			}
			SetLocation(a, c);
			return ProfileInfoJson(a);
		}

		object AnalyticsUsage(Call c)
		{
			if (c["tag"] == "")
				return Fail("An analytic needs a tag.");
			Analytics.Add(new Analytic { Tag = c["tag"], CustomId = c.Has("customId") ? c.Long("customId") : long.MinValue });
			Write("analytic " + c["tag"] + (c.Has("customId") ? " " + c["customId"] : ""));
			return Ok();
		}

		// The location the call sends (log in, profile edit); 0,0 is none.
		static void SetLocation(Account a, Call c)
		{
			if (c.Double("latitude") != 0 || c.Double("longitude") != 0)
			{
				a.Latitude = c.Double("latitude");
				a.Longitude = c.Double("longitude");
			}
		}

		// ProfileInfo (also LogInResponse.account)
		static Dictionary<string, object> ProfileInfoJson(Account a)
		{
			return Ok("accountId", a.Id, "username", a.Email, "display", a.Display, "locationDisplay", a.LocationDisplay, "gender", a.Gender, "age", a.Age,
				"profileImage", a.ProfileImage, "latitude", a.Latitude, "longitude", a.Longitude, "accountType", "MEMBER", "summaryTitle", "Member", "interests", new string[0],
				"contact", J("firstName", a.FirstName, "lastName", a.LastName, "display", a.Display));
		}

		// ProfileResponse: profileInfo, appInfo (tickets, points, rank, purchase items), friendInfo, and how the caller sees the account (Community.cs).
		object ProfileJson(Account a, Call c)
		{
			int rank = 1 + Accounts.Count(o => o.Points > a.Points);
			object appInfo = J("ticketsEarned", a.TicketsEarned, "ticketsPurchased", a.TicketsPurchased, "ticketsUsed", a.TicketsUsed, "ticketsAvailable", a.TicketsAvailable,
				"points", a.Points, "rank", rank.ToString(), "purchaseItemListResponse", List(PurchaseItemsJson(a, c)));
			Account asker = Caller(c);
			return Ok(new object[] { "profileInfo", ProfileInfoJson(a), "appInfo", appInfo, "friendInfo", FriendInfoJson(a, asker == a) }.Concat(SeenFrom(asker, a)).ToArray());
		}

		// PurchaseItemResponse items (byType: of the purchase types the call names, all when it names none), with the quantity the account holds.
		IEnumerable<object> PurchaseItemsJson(Account a, Call c, bool byType = false)
		{
			List<string> types = byType ? c.List("purchaseType") : new List<string>();
			return PurchaseItems.Where(i => types.Count == 0 || types.Contains(i.PurchaseType)).Select(i => (object)Ok(
				"id", i.Id, "gameType", c["gameType"], "name", i.Name, "description", i.Description, "tickets", i.Tickets, "price", i.Price,
				"purchaseType", i.PurchaseType, "purchaseCode", i.PurchaseCode, "purchaseLimit", i.PurchaseLimit,
				"quantity", a != null ? a.Items.GetValueOrDefault(i.Id) : 0, "serviceAction", i.ServiceAction, "giftable", false, "assetable", false)).ToList();
		}
	}
}
