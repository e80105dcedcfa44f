/*
 * Keeps one value per node Guid and reads and writes that map as XML through IXmlSerializable.
 * Subclasses supply the string form of each value. WriteXml emits one NodeUserProps element per
 * entry inside a section named after the component, and ReadXml parses them back into the same
 * map. ReadXml adds to existing entries without clearing them, so call Clear first for a fresh
 * load.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Zenledor.VDE {
	internal abstract class UserPropsForNodes<T> : IXmlSerializable {
		private const string mc_XmlNodeName = "NodeUserProps";

		protected abstract string TToString(T item);
		protected abstract T TFromString(string s);

		protected Dictionary<Guid, T> m_Data = new Dictionary<Guid, T>();
		private readonly string m_XmlSectionName;

		protected UserPropsForNodes(string userPropComponentName) {
			// Example: component name "Foo" gives the section element "FooUserPropsForNodes".
			m_XmlSectionName = userPropComponentName + "UserPropsForNodes";
		}

		public T this[Guid identifier] {
			get {
				// A missing key yields default(T) instead of throwing.
				return m_Data.ContainsKey(identifier) ? m_Data[identifier] : default(T);
			}
			set {
				m_Data[identifier] = value;
			}
		}
		public void Clear() {
			m_Data.Clear();
		}

		#region IXmlSerializable Members
		XmlSchema IXmlSerializable.GetSchema() {
			return null;
		}

		void IXmlSerializable.ReadXml(XmlReader r) {
			r.MoveToContent();
			if (r.NodeType != XmlNodeType.Element || r.Name != m_XmlSectionName) {
				throw new System.Xml.XmlException(String.Format("'{0}' node expected", m_XmlSectionName));
			}

			bool fRead = r.Read();
			while (fRead) {
				if (r.NodeType == XmlNodeType.EndElement && r.Name == m_XmlSectionName) {
					return;
				}

				if (r.NodeType != XmlNodeType.Element || r.Name != mc_XmlNodeName) {
					throw new System.Xml.XmlException(String.Format("'{0}' node expected", mc_XmlNodeName));
				}

				string sNodeId = r.GetAttribute("NodeId");
				if (!string.IsNullOrEmpty(sNodeId)) {
					// A malformed NodeId throws FormatException here, which is not caught.
					Guid nodeId = new Guid(sNodeId);
					if (nodeId != Guid.Empty) {
						// This call moves the reader past the element, so the loop continues
						// without another Read.
						string sProp = r.ReadElementContentAsString();
						try {
							this[nodeId] = TFromString(sProp);
						} catch (UserPropsConvertException) {
						}
						continue;
					}
				}
				// Elements with no NodeId or an empty Guid are skipped whole.
				r.Skip();
			}
		}

		void IXmlSerializable.WriteXml(XmlWriter w) {
			// собственно, весь XML
			w.WriteStartElement(m_XmlSectionName);
			string sProp;
			foreach (Guid nodeId in m_Data.Keys) {
				try {
					// Converting before writing the start element means a failed value leaves no
					// half-written node.
					sProp = TToString(m_Data[nodeId]);
					w.WriteStartElement(mc_XmlNodeName);
					w.WriteAttributeString("NodeId", nodeId.ToString());
					w.WriteString(sProp);
					w.WriteEndElement();
				} catch (UserPropsConvertException) {
				}
			}
			w.WriteEndElement();
		}
		#endregion

		protected class UserPropsConvertException : Exception {
			public UserPropsConvertException() {
			}
		}
	}
}
