/*
 * Names one data file by four Guids and converts it both ways to a relative path: three nested
 * folders, each the prefix plus a dash-free Guid, then a file of the same form with the fixed
 * extension. Equality and hashing use all four Guids, so instances work as dictionary keys.
 * CreateFromPath reverses GetFileNameAndPathStructure by reading the last three directory names
 * and the file name.
 */
using System;
using System.IO;
using System.Collections.Generic;


namespace Zenledor.VDEDataArrayFilesManager
{
	public class FileIdentifier : IEquatable<FileIdentifier>
	{
		private const string FILE_EXTENTION = @".afdata";
		private const string NAME_PREFIX = @"F";

		public bool Equals(FileIdentifier other)
		{
			if (other == null)
				return false;

			if (other.id1 == this.id1 && other.id2 == this.id2 && other.id3 == this.id3 && other.id4 == this.id4)
				return true;
			else
				return false;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			if (!(obj is FileIdentifier))
				return false;

			FileIdentifier other = obj as FileIdentifier;

			return Equals(other);
		}

		public override int GetHashCode()
		{
			return (this.id1.GetHashCode() ^ this.id2.GetHashCode() ^ this.id3.GetHashCode() ^ this.id4.GetHashCode());
		}

		/// <summary>
		/// Guid is a value type, so the copy shares no state with this instance and later changes
		/// to either leave the other's key unchanged.
		/// </summary>
		public FileIdentifier Copy()
		{
			FileIdentifier copy = new FileIdentifier();

			copy.id1 = id1;
			copy.id2 = id2;
			copy.id3 = id3;
			copy.id4 = id4;

			return copy;
		}

		public string GetDescription()
		{
			string descr = "MachineID = " + id1.ToString() + "\n" + "PointID = " + id2.ToString() + "\n" +
				"ChannelSettingID = " + id3.ToString() + "\n" + "ParameterSettingID = " + id4.ToString() + "\n";

			return descr;
		}

		public string GetFileNameAndPathStructure()
		{
			// Guid.ToString() gives 36 characters with dashes; removing them leaves 32 hex digits,
			// so each segment is "F" plus 32 hex digits.
			string pathPart = NAME_PREFIX + id1.ToString().Replace(@"-", "") + @"\" +
				NAME_PREFIX + id2.ToString().Replace(@"-", "") + @"\" +
				NAME_PREFIX + id3.ToString().Replace(@"-", "") + @"\";

			string fileNamePart = NAME_PREFIX + id4.ToString().Replace(@"-", "") + FILE_EXTENTION;

			return pathPart + fileNamePart;
		}

		public static FileIdentifier CreateFromPath(string filePath)
		{
			if (!Path.GetExtension(filePath).Equals(FILE_EXTENTION, StringComparison.OrdinalIgnoreCase))
				return null;

			string filePathNoExt = Path.GetFileNameWithoutExtension(filePath);
			string filePathOnly = Path.GetDirectoryName(filePath);

			string[] dirs = filePathOnly.Split(Path.DirectorySeparatorChar);
			string[] array = new string[4];

			// At least three directory levels are needed (array.Length - 1 = 3), one for each of
			// id1, id2 and id3.
			if (dirs.Length < array.Length - 1)
				return null;

			int source_i = dirs.Length - 1;

			// Fills slots 2, 1, 0 from the last directory name backwards, so the innermost folder
			// becomes id3 and any higher folders are ignored.
			for (int array_i = array.Length - 2; array_i >= 0; array_i--)
			{
				array[array_i] = dirs[source_i];
				source_i--;
			}

			array[3] = filePathNoExt;

			List<Guid> parsed = new List<Guid>(array.Length);
			foreach (string item in array)
			{
				try
				{
					// Drops the one-character prefix, and the rest must parse as a Guid; any parse
					// failure makes the whole path unrecognized.
					parsed.Add(new Guid(item.Substring(NAME_PREFIX.Length)));
				}
				catch (FormatException)
				{
					return null;
				}
				catch (OverflowException)
				{
					return null;
				}
			}

			FileIdentifier fi = new FileIdentifier();
			fi.id1 = parsed[0];
			fi.id2 = parsed[1];
			fi.id3 = parsed[2];
			fi.id4 = parsed[3];

			return fi;
		}

		#region Public members

		public Guid id1 = Guid.Empty;

		public Guid id2 = Guid.Empty;

		public Guid id3 = Guid.Empty;

		public Guid id4 = Guid.Empty;

		#endregion
	}
}
