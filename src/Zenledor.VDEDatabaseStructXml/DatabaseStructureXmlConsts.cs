/*
 * Holds the fixed element names for the root, the header fields and the structure section of the
 * database-structure XML as internal constants, visible only inside this assembly.
 */
using System;

namespace Zenledor.VDEDatabaseStructXml
{
	internal static class  DatabaseStructureXmlConsts
	{
		internal const string  XmlRootTagName = "VDEDatabaseStructure";
		internal const string  XmlHeaderTagName = "Header";
		internal const string  XmlSignatureTagName = "Signature";
		internal const string  XmlVersionTagName   = "Version";
		internal const string XmlCompatibleVersionTagName = "CompatibleVersion";
		internal const string XmlCompatibleMinorVersionTagName = "CompatibleMinorVersion";
		internal const string  XmlNotationTagName = "Notation";
		internal const string  XmlLocaleIdTagName = "LocaleId";
		internal const string  XmlStructureTagName = "Structure";
		/// <summary>
		/// Unlike the other names here, this one names an XML attribute rather than an element.
		/// </summary>
		internal const string  XmlHashAttributeName = "vs";
	}
}
