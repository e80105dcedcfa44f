/*
 * Reads the header of a database structure XML file once, on first use, and answers whether its
 * locale, version, calculation notation and signature match the caller's values. Each check method
 * and property calls LoadHeader while the loaded flag is false, so the file's hash is verified and
 * its header parsed lazily. Any load failure surfaces as a VDEDBStructXmlFileCheckerException from
 * whichever member ran first.
 */
using System;
using System.IO;
using System.Xml;

using Zenledor.DomainObjects;

namespace Zenledor.VDEDatabaseStructXml
{
	public class DatabaseStructureXmlFileChecker
	{
		#region Constructor
		/// <summary>
		/// Stores the path only; the file is not opened until the first check or property read.
		/// </summary>
		public DatabaseStructureXmlFileChecker(string tmpFilePath)
		{
			m_xmlFileName = tmpFilePath;
			VDEDBStructXmlFileCheckerException.LoadLocalizationData();
		}

		/// <summary>
		/// Unlike the public constructor, this sets no file path and does not call
		/// LoadLocalizationData.
		/// </summary>
		internal DatabaseStructureXmlFileChecker()
		{
			// Used for DLL object
		}
		#endregion //Constructor

		#region Public members
		public bool CheckLocale(int currentLocaleId)
		{
			if ( !m_fHeaderLoaded )
				LoadHeader();

			return ( currentLocaleId == m_LocaleId ) ;
		}

		public bool CheckVersion(int currentVersion)
		{
			// A header without CompatibleVersion leaves m_CompatibleVersion at 0, so the
			// version-only branch applies: file Version 2 with currentVersion 3 passes, with
			// currentVersion 1 it fails.
			if ( !m_fHeaderLoaded )
				LoadHeader();

			// Version < 3 doesn't have compatible version - check version only
			if ( m_CompatibleVersion == 0 )
				return ( currentVersion >= m_Version );

			// With a CompatibleVersion attribute present, the result depends on that value: 3 or
			// less passes, so CompatibleVersion 4 fails.
			return ( 3 >= m_CompatibleVersion );
		}

		public bool CheckCalcNotation(CalcNotations currentNotation)
		{
			if ( !m_fHeaderLoaded )
				LoadHeader();

			// Compares against the enum's underlying integer, because the header stores Notation
			// as a number.
			return (m_CalcNotation == (int)currentNotation) ;
		}

		public bool CheckSignature(string signature)
		{
			if ( !m_fHeaderLoaded )
				LoadHeader();

			return (m_Signature == signature) ;
		}
		#endregion // Public members

		#region Private members
		private void LoadHeader()
		{
			// Cleared first so that if anything below throws, the flag stays false and the next
			// member call retries the whole load.
			m_fHeaderLoaded = false;
			try
			{
				XmlDocument xmlDoc = new XmlDocument();
				// With no resolver, external DTDs or entities referenced by the file are not
				// fetched.
				xmlDoc.XmlResolver = null;
				xmlDoc.Load(m_xmlFileName);
				// The hash is computed over the raw file through a separate stream, with the
				// root's vs attribute passed along; a mismatch throws WrongCRC before any header
				// value is read.
				FileStream fs = new FileStream(m_xmlFileName, FileMode.Open, FileAccess.Read);
				string xmlVersion = xmlDoc.DocumentElement.Attributes.GetNamedItem("vs").Value;
				try
				{
					// Check CRC of XML file
					if (!XmlSigner.ComputeAndVerifyFileHash(fs, xmlVersion))
						throw new VDEDBStructXmlFileCheckerException(OperationType.XmlFileLoading, ErrMessage.XmlError_WrongCRC);
				}
				finally
				{
					fs.Close();
					fs.Dispose();
				}

				// Header element
				XmlNode nodeHeader = xmlDoc.DocumentElement.SelectNodes("Header").Item(0);
				// A missing Header element or required attribute gives a NullReferenceException,
				// and a non-integer value gives a FormatException; the last catch wraps both as
				// WrongFileFormat.
				XmlAttributeCollection nodeAttributeCollection =  nodeHeader.Attributes;

				m_Signature = nodeAttributeCollection.GetNamedItem("Signature").Value;
				m_Version = int.Parse(nodeAttributeCollection.GetNamedItem("Version").Value);
				m_CalcNotation= int.Parse(nodeAttributeCollection.GetNamedItem("Notation").Value);
				m_LocaleId = int.Parse(nodeAttributeCollection.GetNamedItem("LocaleId").Value);

				// CompatibleVersion attributes are for versions >= 3 
				XmlNode nodeCompatibleVersion = nodeAttributeCollection.GetNamedItem("CompatibleVersion");
				if (nodeCompatibleVersion != null)
					m_CompatibleVersion = int.Parse(nodeCompatibleVersion.Value);

				// Optional like CompatibleVersion; when absent the field keeps its previous value,
				// which is 0 on a first load.
				nodeCompatibleVersion = nodeAttributeCollection.GetNamedItem("CompatibleMinorVersion");
				if (nodeCompatibleVersion != null)
					m_CompatibleMinorVersion = int.Parse(nodeCompatibleVersion.Value);

				m_fHeaderLoaded = true;
			}
			catch (VDEDBStructXmlFileCheckerException)
			{
				// Rethrown unchanged so a WrongCRC error is not rewrapped as a format error.
				throw;
			}
			catch (Exception e)
			{
				throw new VDEDBStructXmlFileCheckerException(e, OperationType.XmlFileLoading, ErrMessage.XmlError_WrongFileFormat);
			}
		}
		#endregion // Private members

		#region Properties
		public int CompatibleMinorVersion
		{
			get 
			{
				if ( !m_fHeaderLoaded )
					LoadHeader();

				return m_CompatibleMinorVersion; 
			}
		}

		public int Version
		{
			get
			{
				if ( !m_fHeaderLoaded )
					LoadHeader();

				return m_Version; 
			}
		}
		#endregion

		#region Fields
		private readonly string m_xmlFileName;
		private bool m_fHeaderLoaded;
		private string m_Signature;
		private int m_Version;
		/// <summary>
		/// Zero means the header had no CompatibleVersion attribute, which CheckVersion treats as
		/// version-only checking.
		/// </summary>
		private int m_CompatibleVersion;
		private int m_CompatibleMinorVersion;
		private int m_LocaleId;
		private int m_CalcNotation;
		#endregion //Fields
	}
}
