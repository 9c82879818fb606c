/*
 * Saves and loads whole text files by name in the app's personal folder. SaveText overwrites any
 * existing file, and LoadText returns null when the file is missing instead of throwing.
 */
using System;
using System.IO;

namespace SolleZa.Droid.Helpers
{
	public static class SaveAndLoadHelper
	{
		public static void SaveText (string filename, string text)
		{
			var documentsPath = System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal);
			var filePath = Path.Combine (documentsPath, filename);
			File.WriteAllText (filePath, text);
		}

		public static string LoadText (string filename)
		{
			var documentsPath = System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal);
			var filePath = Path.Combine (documentsPath, filename);
			return File.Exists (filePath) ? File.ReadAllText (filePath) : null;
		}
	}
}
