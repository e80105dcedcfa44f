/*
 * Holds two display modes for point names, one for a tree and one for a trend, and writes them to
 * XML and reads them back by hand through IXmlSerializable. WriteXml writes a NamesPoints element
 * with two child elements that hold the enum names. ReadXml expects that exact element order and
 * parses each name back into the enum.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using Zenledor.VDECommon;

namespace Zenledor.VDEConnectivity
{
    public sealed class NamesPointWrapper : IXmlSerializable
    {
        private NamesPointsShowModes m_ShowModeNamesPointForTree;
        private NamesPointsShowModes m_ShowModeNamesPointForTrend;

        /// <summary>
        /// Defaults pair NamesPointsShowModeName for the tree with NamesPointsShowModeCode for the
        /// trend.
        /// </summary>
        public NamesPointWrapper()
        {
            this.m_ShowModeNamesPointForTree = NamesPointsShowModes.NamesPointsShowModeName;
            this.m_ShowModeNamesPointForTrend = NamesPointsShowModes.NamesPointsShowModeCode;
        }

        public NamesPointWrapper(NamesPointsShowModes smnpForTree, NamesPointsShowModes smnpForTrend) 
        {
            this.m_ShowModeNamesPointForTree = smnpForTree;
            this.m_ShowModeNamesPointForTrend = smnpForTrend;
        }

        public NamesPointsShowModes ShowModeNamesPointForTree
        {
            get { return this.m_ShowModeNamesPointForTree; }
            set { this.m_ShowModeNamesPointForTree = value; }
        }

        public NamesPointsShowModes ShowModeNamesPointForTrend
        {
            get { return this.m_ShowModeNamesPointForTrend; }
            set { this.m_ShowModeNamesPointForTrend = value; }
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            // No schema is supplied; returning null is the usual practice for IXmlSerializable.
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Skips to the first content node, which must be the NamesPoints start element or an
            // XmlException is thrown.
            reader.MoveToContent();
            if (reader.NodeType != XmlNodeType.Element || reader.Name != "NamesPoints")
            {
                throw new XmlException("'NamesPoints' node expected");
            }
            // Read moves to the very next node, so the tree element must follow the start tag at
            // once; if the reader reports whitespace there, this check fails.
            if (!reader.Read() || reader.NodeType != XmlNodeType.Element || reader.Name != "ShowModeNamesPointForTree")
            {
                throw new XmlException("'ShowModeNamesPointForTree' node expected");
            }
            // Enum.Parse takes the enum type from the field and the element text, matching the
            // names WriteXml writes; text that matches no member and is not a number throws
            // ArgumentException.
            this.m_ShowModeNamesPointForTree = (NamesPointsShowModes)Enum.Parse(m_ShowModeNamesPointForTree.GetType(), reader.ReadElementContentAsString());

            // Checked the same way, relying on the previous read to have moved past the end tag of
            // the tree element.
            if (reader.NodeType != XmlNodeType.Element || reader.Name != "ShowModeNamesPointForTrend")
            {
                throw new XmlException("'ShowModeNamesPointForTrend' node expected");
            }
            // ReadElementContentAsString moves past the end tag, so after the last child the
            // reader is left on the NamesPoints end tag, which is consumed here.
            this.m_ShowModeNamesPointForTrend = (NamesPointsShowModes)Enum.Parse(m_ShowModeNamesPointForTrend.GetType(), reader.ReadElementContentAsString());
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes enum names through ToString; a value with no named member is written as a number,
        /// which Enum.Parse in ReadXml still accepts.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("NamesPoints");
            writer.WriteElementString("ShowModeNamesPointForTree", m_ShowModeNamesPointForTree.ToString());
            writer.WriteElementString("ShowModeNamesPointForTrend", m_ShowModeNamesPointForTrend.ToString());
            writer.WriteEndElement();
        }

        #endregion
    }
}
