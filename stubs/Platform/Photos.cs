// Platform stand-in: the device's photo picker. The user picks the file set with the start's --photo FILE; with none set, the user cancels. Not the device's code.
using System;
using System.IO;

namespace Platform
{
	public static class Photos
	{
		// The photo the user picks; null: the user cancels the picker.
		public static string File;

		// Saves the picked photo in folder as name (with the photo's extension) and returns its path; null when cancelled or the photo can't be read.
		public static string Pick(string folder, string name)
		{
			if (string.IsNullOrEmpty(File))
				return null;
			if (!System.IO.File.Exists(File))
			{
				Console.WriteLine("Photo picker: no such photo " + File);
				return null;
			}
			Directory.CreateDirectory(folder);
			string saved = Path.Combine(folder, name + Path.GetExtension(File));
			System.IO.File.Copy(File, saved, true);
			return saved;
		}
	}
}
