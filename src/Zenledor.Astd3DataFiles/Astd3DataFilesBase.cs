/*
 * Wraps a COM ASTD3 file object and tracks its open state, open mode, file name and format
 * version. The constructor creates the COM object and gives it the version. Open checks the mode
 * and picks a sorted or unsorted scan from the file type. It then calls OnBeforeOpen, opens the
 * file, reads the version back and calls OnAfterOpen. In plain create mode it then writes a
 * Windows-1251 header. CodePage and SystemID can only be set in create modes. Close clears state
 * before calling the hooks. The static helpers convert strings to and from 256-byte
 * zero-terminated 1251 buffers.
 */
using System;
using System.Runtime.InteropServices;
using Astd3DataFileLib;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd3DataFiles
{
	#region Astd3DataFilesBase

	[Guid("C3370A30-0AE3-4C3F-92FE-0C6E91CC547F")]
	[ComVisible(true)]
	public class Astd3DataFilesBase 
	{		
		/// <summary>
		/// Code page written into new headers and used by both static string converters.
		/// </summary>
		private const uint WIN_1251 = 1251;

		/// <summary>
		/// COM object created once in the constructor and reused by every Open and Close pair.
		/// </summary>
		protected Astd3DataFileLib.IAstd3File m_File;
		private string m_FileName;
		/// <summary>
		/// Set only after m_File.Open succeeds and cleared at the start of Close; CheckOpened reads
		/// it.
		/// </summary>
		protected bool m_fOpened;
		/// <summary>
		/// Given to the COM object in the constructor, then replaced with the version the file
		/// reports after each Open.
		/// </summary>
		protected uint m_CurrentVersion;
		protected Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE m_OpenMode;
		/// <summary>
		/// Decides the scan mode used in Open.
		/// </summary>
		protected readonly Zenledor.DomainObjects.Astd3DataFileTypes m_FileType;

		#region Methods

		protected Astd3DataFilesBase(uint currentVersion, Zenledor.DomainObjects.Astd3DataFileTypes fileType)
		{
			m_File = new Astd3DataFileLib.Astd3FileClass();
			m_CurrentVersion = currentVersion;
			m_FileType = fileType;
			((IAstd3FileInnerInfo)m_File).SetCurrentVersion(m_CurrentVersion);
			m_fOpened = false;
		} // End of Astd3DataFilesBase.Astd3DataFilesBase


		/// <summary>
		/// Throws when the file is already open, so a reused instance must be closed before Open is
		/// called again.
		/// </summary>
		protected void CheckOpened()
		{
			if (m_fOpened)
				throw new Zenledor.AstdFilesCommon.Astd3DataFileException(ResourceLoaderStr.GetString("FileAlreadyOpened"));
		} // End of Astd3DataFilesBase.CheckOpened


		/// <summary>
		/// Data type bytes put in the header of a created file; subclasses override it, and the
		/// base returns Unknown.
		/// </summary>
		protected virtual byte[] Astd3DataFileType
		{
			get{ return Zenledor.AstdFilesCommon.CheckFileTypeBase.Unknown; }
		} // End of Astd3DataFilesBase.Astd3DataFileType


		/// <summary>
		/// Empty hook; it runs before m_File.Open, after the mode is stored.
		/// </summary>
		protected virtual void OnBeforeOpen(E_ASTD3_FILE_OPEN_MODE mode)
		{
		} // End of Astd3DataFilesBase.OnBeforeOpen


		/// <summary>
		/// Empty hook; it runs after the version is read back but before the file name and opened
		/// flag are set.
		/// </summary>
		protected virtual void OnAfterOpen(E_ASTD3_FILE_OPEN_MODE mode)
		{
		} // End of Astd3DataFilesBase.OnAfterOpen


		protected virtual void OnBeforeClose()
		{
		} // End of Astd3DataFilesBase.OnBeforeClose


		protected virtual void OnAfterClose()
		{
		} // End of Astd3DataFilesBase.OnAfterClose


		public uint LangID
		{
			// The same number is used as a Windows locale for the thread culture, so
			// ResourceLoaderStr follows it; 1033 gives en-US. An unknown ID makes CultureInfo
			// throw after m_File.LangID is already set.
			set{
				m_File.LangID = value;
				System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo((int)value);
			}
		} // End of Astd3DataFilesBase.LangID


		#endregion Methods
		#region Properties

		public uint CodePage 
		{			
			get
			{ 
				return m_File.Header.CodePage;
			}
			// Allowed only in the two create modes; any other mode, including NOUSE after Close,
			// throws NotSupportedException. The header is rebuilt with the subclass data type.
			set
			{
				if (m_OpenMode != E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE
					&& m_OpenMode != E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE_ALWAYS)
					throw new System.NotSupportedException();

				ASTD3_FILE_HEADER header;
				header.CodePage = value;
				header.DataType = this.Astd3DataFileType;
				m_File.Header = header;
			}
		} // End of Astd3DataFilesBase.CodePage


		public ASTD3_SYSTEM_ID SystemID
		{
			get{
				return m_File.SystemID;
			}
			set{
				if (m_OpenMode != E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE
					&& m_OpenMode != E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE_ALWAYS)
					throw new System.NotSupportedException();
				
				m_File.SystemID = value;
			}
		} // End of Astd3DataFilesBase.SystemID


		public string FileName
		{ get{ return m_FileName; } }

		#endregion Properties
		#region Methods

		public void Open(string fileName, E_ASTD3_FILE_OPEN_MODE openMode)
		{
			CheckOpened();	// Да се намира в началото
			// Read and create make sure the target folder exists, create-always and read-write
			// pass through, and other modes throw before any state changes.
			switch (openMode)
			{
				case E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ:
				case E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE:
					string sFolder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(fileName));
					if (!System.IO.Directory.Exists(sFolder))
							System.IO.Directory.CreateDirectory(sFolder);
					break;

				case E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE_ALWAYS:
				case E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ_WRITE:
					break;
				
				default: throw new NotSupportedException();
			}

			m_OpenMode = openMode;

			E_SCAN_MODE scanMode;
            // KoSob and ROSob files are scanned sorted; every other type is scanned unsorted.
            switch(m_FileType)
            {
                case DomainObjects.Astd3DataFileTypes.KoSob:
                case DomainObjects.Astd3DataFileTypes.ROSob:
                    scanMode = E_SCAN_MODE.E_SCAN_SORTED;
                    break;
                default:
					scanMode = E_SCAN_MODE.E_SCAN_NO_SORTED;
                    break;
            }

			OnBeforeOpen(openMode);
			m_File.Open(fileName, openMode, scanMode);
			((IAstd3FileInnerInfo)m_File).GetCurrentVersion(ref m_CurrentVersion);
			OnAfterOpen(openMode);

			m_FileName = fileName;
			m_fOpened = true;

			#region Установяване на кодова страница

			// Only plain create mode stamps code page 1251 here; create-always leaves the header
			// to the CodePage setter.
			if (openMode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE)
			{
				ASTD3_FILE_HEADER header;
				header.CodePage = WIN_1251;
				header.DataType = this.Astd3DataFileType;
				m_File.Header = header;
			}

			#endregion
		} // End of Astd3DataFilesBase.Open


		public void Close() 
		{ 
			// The flags are cleared before the hooks and the COM close, so a repeated call does
			// nothing. Hook exceptions are swallowed, but a failure in m_File.Close propagates and
			// leaves m_OpenMode unchanged.
			if (m_fOpened) 
			{ 
				m_FileName = ""; 
				m_fOpened = false; 

				try
				{
					this.OnBeforeClose();
				}
				catch {}

				m_File.Close();

				try
				{
					this.OnAfterClose();
				}
				catch {}

				m_OpenMode = E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_NOUSE; 
			} 
		} // End of Astd3DataFilesBase.Close


		#endregion Methods

		#region Static methods

		/// <summary>
		/// Returns a 256-byte 1251 buffer ending in zero. The text must encode to at most 255
		/// bytes, or the copy or the terminator write throws. For "abc", bytes 0 to 2 are filled
		/// and byte 3 is zero.
		/// </summary>
		public static sbyte[] ConvertCSharpStringToCharArray(string cSharpString)
		{
			sbyte[] charArray = new sbyte[256];
			System.Text.Encoding encoding = System.Text.Encoding.GetEncoding((int)WIN_1251);
			byte[] encodedData = encoding.GetBytes(cSharpString.ToCharArray());

			// Копирам encodedData в charArray като вместо всеки символ сложа byte
			System.Buffer.BlockCopy(encodedData, 0, charArray, 0, encodedData.Length);
			charArray[encodedData.Length] = 0;
				
			return charArray;
		} // End of Astd3DataFilesBase.ConvertCSharpStringToCharArray


		/// <summary>
		/// Takes at most 256 bytes and decodes all of them. Only zeros at either end are trimmed,
		/// so bytes a, b, 0, 0 give "ab", while a zero in the middle of the text stays.
		/// </summary>
		public static string ConvertCharArrayToCSharpString(sbyte[] charArray)
		{
			byte[] encodedData = new byte[256];
			char[] decodedChars = new char[256];
			
			System.Text.Decoder decoder = System.Text.Encoding.GetEncoding((int)WIN_1251).GetDecoder();
			
			// Копирам charArray в encodedData
			System.Buffer.BlockCopy(charArray, 0, encodedData, 0, charArray.Length);

			decoder.GetChars(encodedData, 0, charArray.Length, decodedChars, 0);

			string cSharpString = new string(decodedChars);
			return cSharpString.Trim(new char[]{'\0'});
		} // End of Astd3DataFilesBase.ConvertCharArrayToCSharpString

		#endregion Static methods
	} // End of class Astd3DataFilesBase
	
	#endregion Astd3DataFilesBase
} // End of namespace Zenledor.Astd3DataFiles
