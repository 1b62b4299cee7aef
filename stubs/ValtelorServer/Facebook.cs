// Stand-in of the game's server: Facebook login (an account per Facebook user, made on its first login), the Facebook token a device
// signed in with, and push token registration. A Facebook token is "fb:" + the user's name, as the platform stand-in (stubs/Platform) makes them. Not the real server.
using System;
using System.Collections.Generic;

namespace ValtelorServer
{
	public class PushToken
	{
		public string DeviceId, App, Token;
		public int AccountId;
		public bool Active;
	}

	public partial class Server
	{
		public const string FacebookTokenPrefix = "fb:";

		// Facebook user name -> the account made for it.
		public Dictionary<string, int> FacebookAccounts = new Dictionary<string, int>();
		// Device id -> the Facebook token it last logged in with.
		public Dictionary<string, string> FacebookTokens = new Dictionary<string, string>();
		// One per device and app.
		public List<PushToken> PushTokens = new List<PushToken>();

		void MapFacebook()
		{
			Map("/api/1-1-0/facebook/login", FacebookLogIn);
			Map("/api/1.0/consumer/getfbtoken", GetFacebookToken);
			Map("/api/{v}/consumer/apns/register", RegisterPushToken);
		}

		// The Facebook user a token names; null when it is no Facebook token.
		static string FacebookUser(string token)
		{
			if (!token.StartsWith(FacebookTokenPrefix, StringComparison.Ordinal) || token.Length == FacebookTokenPrefix.Length)
				return null;
			return token.Substring(FacebookTokenPrefix.Length);
		}

		object FacebookLogIn(Call c)
		{
			string name = FacebookUser(c["token"]);
			if (name == null)
				return Fail("The Facebook token is not valid.");
			int id;
			Account a = FacebookAccounts.TryGetValue(name, out id) ? FindAccount(id) : null;
			if (a == null)
			{
				// no password: the account can only log in through Facebook
				a = new Account { Id = nextAccountId++, Email = name, Display = name };
				Accounts.Add(a);
				FacebookAccounts[name] = a.Id;
			}
			Sessions[c["deviceId"]] = a.Id;
			FacebookTokens[c["deviceId"]] = c["token"];
			SetLocation(a, c);
			return Ok("account", ProfileInfoJson(a));
		}

		// GetFBTokenResponse: the token the device logged in with and its user's name; an empty token when it has none.
		object GetFacebookToken(Call c)
		{
			string token;
			if (!FacebookTokens.TryGetValue(c["deviceId"], out token))
				return Ok("token", "", "name", "");
			return Ok("token", token, "name", FacebookUser(token));
		}

		// isActive (default true) registers the device's token for the app; false disables the one it has.
		object RegisterPushToken(Call c)
		{
			string app = c["app"];
			bool active = !c.Has("isActive") || c.Bool("isActive");
			if (app == "")
				return Fail("Please provide an app.");
			if (active && c["token"] == "")
				return Fail("Please provide a push token.");
			PushToken p = PushTokens.Find(t => t.DeviceId == c["deviceId"] && t.App == app);
			if (p == null)
			{
				if (!active)
					return Ok();
				p = new PushToken { DeviceId = c["deviceId"], App = app };
				PushTokens.Add(p);
			}
			Account a = Caller(c);
			p.AccountId = a != null ? a.Id : 0;
			p.Active = active;
			if (active)
				p.Token = c["token"];
			Write("push token " + (active ? "registered" : "disabled") + " for " + app + " on device " + p.DeviceId);
			return Ok();
		}
	}
}
