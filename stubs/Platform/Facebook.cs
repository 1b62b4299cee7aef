// Platform stand-in: the device's Facebook sign-in and wall. It signs in only when a Facebook user is set (the start's --facebook-user);
// the access token names that user ("fb:" + name, which the server stand-in reads); posts shared to the wall are kept and printed. Not Facebook's SDK.
using System;
using System.Collections.Generic;

namespace Platform
{
	// A level shared to the Facebook wall.
	public class FacebookPost
	{
		public string User;
		public long LevelId;
		public string Title, Author, Description, Picture;

		public override string ToString()
		{
			return string.Format("{0} shared level {1} \"{2}\" by {3}: {4} [{5}]", User, LevelId, Title, Author, Description, Picture);
		}
	}

	public static class Facebook
	{
		// What every access token starts with; the rest is the user's name.
		public const string TokenPrefix = "fb:";

		// The Facebook account on the device; null or empty: none, so signing in fails.
		public static string UserName;

		// The session's access token; null while signed out.
		public static string AccessToken { get; private set; }

		// Every post shared to the wall, oldest first.
		public static readonly List<FacebookPost> Wall = new List<FacebookPost>();

		// Opens a session for UserName; false when the device has no Facebook account.
		public static bool LogIn()
		{
			if (string.IsNullOrEmpty(UserName))
				return false;
			AccessToken = TokenPrefix + UserName;
			return true;
		}

		public static void LogOut()
		{
			AccessToken = null;
		}

		// Posts to the wall of the signed-in user; false (nothing posted) without a session.
		public static bool Share(FacebookPost post)
		{
			if (AccessToken == null)
				return false;
			post.User = AccessToken.Substring(TokenPrefix.Length);
			Wall.Add(post);
			Console.WriteLine("Facebook: " + post);
			return true;
		}
	}
}
