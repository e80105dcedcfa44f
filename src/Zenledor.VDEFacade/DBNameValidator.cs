/*
 * Decides whether a string can serve as a database name, rejecting reserved names, blank text,
 * listed characters, device names and names over 64 characters.
 */
using System;
using System.Text.RegularExpressions;

namespace Zenledor.VDEFacade
{
	public static class DBNameValidator
	{
		private const string m_InvalidChars = "\a\b\f\n\r\t\v\\\"'`/:?<>|*.,;~@#$^&№";
        private const string m_RestictedFileNames = @"^(AUX|PRN|NUL|COM\d|LPT\d|CON)$";
		public static bool Validate(string dbName)
		{
			string[] restricted = {"tempDB", "Master", "VDEServer", "VDERBCatalog"};
			foreach (string system in restricted)
			{
                // The comparison ignores case, so "MASTER" is rejected; a null dbName throws here.
                if (dbName.ToLower() == system.ToLower()) return false;
			}

			if (dbName == "") return false;
			if (dbName.Trim() == "") return false;
			if (dbName.IndexOfAny(m_InvalidChars.ToCharArray()) != -1) return false;
            
            //Проверка на ключевые слова в сулфиксе для имен файлов (системные слова Windows)
            Regex myRegex;
            myRegex = new Regex(m_RestictedFileNames, RegexOptions.CultureInvariant | RegexOptions.Compiled);
            // Matches the whole name only: "com1" becomes "COM1" and fails, while "COM1A" passes.
            if (myRegex.IsMatch(dbName.ToUpper())) return false;
                       
			// A name of exactly 64 characters is still valid.
			return (dbName.Length <= 64) ? true : false;
		}
	}
}
