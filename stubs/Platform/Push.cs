// Platform stand-in: the device's push notification registration. Registering makes a device token (random, as the push service hands out)
// and keeps it until the device unregisters. Not the push service's code.
using System;
using System.Security.Cryptography;

namespace Platform
{
	public static class Push
	{
		// The device token; null while the device is not registered.
		public static string Token { get; private set; }

		// Registers the device (again) and returns its token.
		public static string Register()
		{
			if (Token == null)
				Token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant();
			return Token;
		}

		// Unregisters the device and returns the token it had (null when it had none).
		public static string Unregister()
		{
			string token = Token;
			Token = null;
			return token;
		}
	}
}
