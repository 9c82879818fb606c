using System.IO;
using System.Text;
using System.Collections.Generic;

namespace SolleZa.Common
{
	/// <summary>
	/// Lazy line readers; nothing is read until enumeration.
	/// </summary>
	public class FileHelper
	{
		/// <summary>
		/// Get each line of assets file.
		/// </summary>
		public static IEnumerable<string> ReadLines(System.Func<Stream> streamProvider, Encoding encoding)
		{
			// The provider runs when enumeration starts, and the stream is disposed when
			// enumeration ends or stops early. Each enumeration therefore opens a fresh stream.
			using (var stream = streamProvider())
			using (var reader = new StreamReader(stream, encoding))
			{
				string line;
				while ((line = reader.ReadLine()) != null) yield return line;
			}
		}

		/// <summary>
		/// Get each line of assets file.
		/// </summary>
		public static IEnumerable<string> ReadLines(Stream stream, Encoding encoding)
		{
			// Disposing the reader also disposes the caller's stream, so this sequence can be
			// enumerated only once.
			using (var reader = new StreamReader(stream, encoding))
			{
				string line;
				while ((line = reader.ReadLine()) != null) yield return line;
			}
		}
	}
}
