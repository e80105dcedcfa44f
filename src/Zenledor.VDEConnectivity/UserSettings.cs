/*
 * Per-user display settings. InspectionsShowModeWrapper writes a single InspectionsShowMode value
 * as XML under an element name chosen by the caller, and reads it back expecting that same name.
 * UserSettingsDO holds the time interval and two show modes, and exposes the interval's
 * alarms-display flag through a property of its own.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
	public sealed class InspectionsShowModeWrapper : IXmlSerializable
	{
		private InspectionsShowMode m_InspectionShowMode;
		public InspectionsShowMode InspectionShowMode
		{
			get { return m_InspectionShowMode; }
			set { m_InspectionShowMode = value; }
		}

		private readonly string m_SettingName;

		/// <summary>
		/// The same name is used as the outer element by both WriteXml and ReadXml, so the name
		/// used to read must match the one used to write.
		/// </summary>
		public InspectionsShowModeWrapper(string settingName)
		{
			m_SettingName = settingName;
		}

		#region IXmlSerializable Members

		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Reads the single child element and the end tag, leaving the reader on whatever follows.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			reader.MoveToContent();

			if (reader.NodeType != XmlNodeType.Element || reader.Name != m_SettingName)
			{
				throw new XmlException(string.Format(@"'{0}' node expected",m_SettingName));
			}

			// InspectionsShowMode
			if (!reader.Read() || reader.NodeType != XmlNodeType.Element || reader.Name != @"InspectionsShowMode")
			{
				throw new XmlException(@"'InspectionsShowMode' node expected");
			}
			// Enum.Parse throws if the text does not match a member name of InspectionsShowMode.
			m_InspectionShowMode = (InspectionsShowMode)
								   Enum.Parse(m_InspectionShowMode.GetType(), reader.ReadElementContentAsString());
			reader.ReadEndElement(); // [m_SettingName]
		}
		
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement(m_SettingName);

			// InspectionsShowMode
			writer.WriteElementString(@"InspectionsShowMode", m_InspectionShowMode.ToString());

			writer.WriteEndElement(); // [m_SettingName]
		}

		#endregion
	}

	[Serializable]
	public sealed class UserSettingsDO : BaseDO
	{
		public UserSettingsDO()
		{}

		/// <summary>
		/// Starts null; TimeInterval must be assigned before UseTimeIntervalForAlarmsDisplay is
		/// used, because that property reads through this field.
		/// </summary>
		private TimeIntervalForDataAnalysis m_TimeInterval;
		public TimeIntervalForDataAnalysis TimeInterval
		{
			get { return m_TimeInterval; }
			set { m_TimeInterval = value; }
		}

		public bool UseTimeIntervalForAlarmsDisplay
		{
			get { return m_TimeInterval.UseForAlarmsDisplay; }
			set { m_TimeInterval.UseForAlarmsDisplay = value;}
		}

		/// <summary>
		/// Both show modes default to InspectionsShowModeShowAll.
		/// </summary>
		private InspectionsShowMode m_ShowModeForTrendsAndParameters = InspectionsShowMode.InspectionsShowModeShowAll;
		public InspectionsShowMode ShowModeForTrendsAndParameters
		{
			get { return m_ShowModeForTrendsAndParameters; }
			set { m_ShowModeForTrendsAndParameters = value; }
		}

		private InspectionsShowMode m_ShowModeForSignals = InspectionsShowMode.InspectionsShowModeShowAll;
		public InspectionsShowMode ShowModeForSignals
		{
			get { return m_ShowModeForSignals; }
			set { m_ShowModeForSignals = value; }
		}
	}
}
