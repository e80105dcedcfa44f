/*
 * Holds two lists of tree node names, the expanded nodes and the names leading to the selected
 * node, and round-trips them through XML under an element name chosen by the caller. WriteXml and
 * ReadXml share one fixed nesting: the chosen element, then NamesOfExpandedNodes and
 * NamesToSelectedNode, each wrapping an ArrayOfString of string elements.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Zenledor.VDE {
    class DatabaseTreeState : IXmlSerializable {

        private string m_XmlElementName;

        private List<String> m_NamesOfExpandedNodes = new List<string>();
        private List<String> m_NamesToSelectedNode = new List<string>();

        public DatabaseTreeState(string xmlElementName) {
            m_XmlElementName = xmlElementName;
        }

        /// <summary>
        /// Returns the live list; ReadXml replaces both list instances, so references taken before
        /// a read no longer reflect the state.
        /// </summary>
        public List<String> NamesOfExpandedNodes {
            get{ return m_NamesOfExpandedNodes; }
        }
        public List<String> NamesToSelectedNode {
            get{ return m_NamesToSelectedNode; }
        }

        #region IXmlSerializable Members

        System.Xml.Schema.XmlSchema IXmlSerializable.GetSchema() {
            return null;
        }

        /// <summary>
        /// Starts fresh lists, then walks the nodes in a fixed order; other nodes between elements
        /// are not skipped, so the input must follow the layout WriteXml produces.
        /// </summary>
        void IXmlSerializable.ReadXml(XmlReader r) {

            m_NamesOfExpandedNodes = new List<string>();
            m_NamesToSelectedNode = new List<string>();

            r.MoveToContent();

            if (r.NodeType != XmlNodeType.Element || r.Name != this.m_XmlElementName)
                throw new XmlException(string.Format("'{0}' node expected", this.m_XmlElementName));


            if ((!r.Read())
                ||
                (r.NodeType != XmlNodeType.Element || r.Name != "NamesOfExpandedNodes"))
                throw new XmlException("'NamesOfExpandedNodes' node expected");

            if ((!r.Read())
                ||
                (r.NodeType != XmlNodeType.Element || r.Name != "ArrayOfString"))
                throw new XmlException("'ArrayOfString' node expected");


            // Moves into the list; an empty list written as a self-closing ArrayOfString lands
            // directly on the closing NamesOfExpandedNodes element, so the loop and the extra Read
            // are skipped.
            r.Read();

            if (r.NodeType != XmlNodeType.EndElement) {
                while (r.NodeType == XmlNodeType.Element && r.Name == "string") {
                    string name;

                    // ReadElementString leaves the reader on the next string or on the closing
                    // ArrayOfString.
                    name = r.ReadElementString(); 
                    this.NamesOfExpandedNodes.Add(name);
                }

                // Moves from the closing ArrayOfString to the closing NamesOfExpandedNodes, so
                // both paths continue from the same node.
                r.Read();
            }



            if ((!r.Read())
                ||
                (r.NodeType != XmlNodeType.Element || r.Name != "NamesToSelectedNode"))
                throw new XmlException("'NamesToSelectedNode' node expected");


            if ((!r.Read())
                ||
                (r.NodeType != XmlNodeType.Element || r.Name != "ArrayOfString"))
                throw new XmlException("'ArrayOfString' node expected");

            r.Read();

            if (r.NodeType != XmlNodeType.EndElement) {
                while (r.NodeType == XmlNodeType.Element && r.Name == "string") {
                    string name;

                    name = r.ReadElementString();
                    this.NamesToSelectedNode.Add(name);
                }

                r.Read();
            }
            
            // From the closing NamesToSelectedNode, these two reads pass the closing root element,
            // leaving the reader after the whole state.
            r.Read();
            r.Read();
        }
        

        /// <summary>
        /// Writes the nesting ReadXml expects; each ArrayOfString carries the xsi and xsd namespace
        /// declarations as XmlSerializer writes them for a string list, and an empty list comes out
        /// as a self-closing element.
        /// </summary>
        void IXmlSerializable.WriteXml(XmlWriter w) {

            w.WriteStartElement(this.m_XmlElementName);
            w.WriteStartElement("NamesOfExpandedNodes");
            w.WriteStartElement("ArrayOfString");
            w.WriteAttributeString("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            w.WriteAttributeString("xmlns:xsd", "http://www.w3.org/2001/XMLSchema");

            for(int i=0; i<this.NamesOfExpandedNodes.Count; ++i){
                w.WriteElementString("string", this.NamesOfExpandedNodes[i]);
            }

            w.WriteEndElement();
            w.WriteEndElement();

            w.WriteStartElement("NamesToSelectedNode");
            w.WriteStartElement("ArrayOfString");
            w.WriteAttributeString("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            w.WriteAttributeString("xmlns:xsd", "http://www.w3.org/2001/XMLSchema");

            for (int i = 0; i < this.NamesToSelectedNode.Count; ++i) {
                w.WriteElementString("string", this.NamesToSelectedNode[i]);
            }

            w.WriteEndElement();
            w.WriteEndElement();

            w.WriteEndElement();

        }

        #endregion
    }

}
