/*
 * Holds file-store size limits and a check that flags file names by their extension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;

namespace FO.FileStore
{
	/// <summary>
	/// Statická třída s pomocnými funkcemi pro úložiště souborů
	/// </summary>
	public static class FileStoreHelper
	{
		/// <summary>
		/// 2097152 bytes is 2 × 1024 × 1024; the limit below is 200 × 1024 × 1024 = 209715200.
		/// </summary>
		public const long MAX_ATTACHMENT_SIZE = 2097152L; // 2MB
		public const long MAX_FILESTORE_SYNC_SIZE = 209715200L; //200MB
		public static readonly string[] DANGEROUS_EXTENSIONS =
			new string[]
			{ 		
				".exe", ".com", ".pif", ".bat", ".cmd", ".scr", ".vb", ".vbe", ".vbs", ".js",
				".jse", ".ws", ".wsf", ".shs", ".hta", ".jar", ".lnk"
			};

		public static bool IsFileDangerous(string fileName)
		{
			// The extension is lowercased before the lookup, so "Run.EXE" matches ".exe"; a name
			// with no extension gives an empty extension and returns false.
			string ext = Path.GetExtension(fileName).ToLower();
			return DANGEROUS_EXTENSIONS.Contains(ext);

		}

        public static IEnumerable<string> GetSynchronizedWorkAreaKeys()
        {
            return new string[] { "fooMessages" };
        }
	}
}
