/*
 * Removes characters the platform forbids in file names, paths or both, putting changeable_symbol
 * in place of each one; the empty default simply drops them.
 */
using System.IO;
using System.Text.RegularExpressions;

namespace CommonUtils.IO.Helpers
{
	public static class FileHelper
	{
		public static string GetValidFilePath(string file_path, string changeable_symbol = "")
		{
			// The file-name set includes the directory separator, so GetValidFilePath also strips
			// slashes and flattens folders into one name.
			var path_regex = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
			// Regex.Escape makes the forbidden characters literal inside the character class.
			var regex = new Regex("[" + Regex.Escape(path_regex) + "]");
			return regex.Replace(file_path, changeable_symbol);
		}


		public static string GetValidPath(string file_path, string changeable_symbol = "")
		{
			var path_regex = new string(Path.GetInvalidPathChars());
			var regex = new Regex("[" + Regex.Escape(path_regex) + "]");
			return regex.Replace(file_path, changeable_symbol);
		}


		public static string GetValidFileName(string file_path, string changeable_symbol = "")
		{
			var path_regex = new string(Path.GetInvalidFileNameChars());
			var regex = new Regex("[" + Regex.Escape(path_regex) + "]");
			return regex.Replace(file_path, changeable_symbol);
		}
	}
}
