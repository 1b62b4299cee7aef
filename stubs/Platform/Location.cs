// Platform stand-in: the device's location service. It reports the place set with the start's --location LAT,LONG, else 0,0. Not the device's code.
using System;
using System.Globalization;

namespace Platform
{
	public static class Location
	{
		public static float Latitude;
		public static float Longitude;

		// Sets both from "LAT,LONG" (degrees, a dot as decimal point); false, leaving them as they were, when the text isn't one.
		public static bool Parse(string latLong)
		{
			string[] parts = latLong.Split(',');
			float latitude, longitude;
			if (parts.Length != 2
				|| !float.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out latitude)
				|| !float.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out longitude)
				|| Math.Abs(latitude) > 90 || Math.Abs(longitude) > 180)
				return false;
			Latitude = latitude;
			Longitude = longitude;
			return true;
		}
	}
}
