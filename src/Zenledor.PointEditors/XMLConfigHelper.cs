/*
 * Keeps editor settings in an XmlDocument under a PointEditorsSettings root element, loaded from
 * or saved to a string. Helpers find child elements by case-insensitive name and occurrence, read
 * and write attributes, and store expanded property names as Property elements with a Name
 * attribute under ExpandedProperties. The initial document has no root, so the expanded-property
 * methods return false until SetConfig or CreateConfig provides one.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace Zenledor.PointEditors
{
    internal class XMLConfigHelper
    {
        public string GetConfig()
        {
            if (doc != null)
            {
                return doc.InnerXml;
            }
            return null;
        }
        public void SetConfig(string cfg)
        {
            // The document is replaced before parsing. If LoadXml fails, the helper keeps a
            // document with no root element and the error is rethrown as a PEException with the
            // ConfigErr text.
            doc = new XmlDocument();
            try
            {
                doc.LoadXml(cfg);
            }
            catch (Exception e)
            {
                throw new PEException(string.Format(ResourceLoaderStr.GetString("ConfigErr"), e.Message));
            }
        }
        public void CreateConfig()
        {
            doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement(XMLConfigHelper.xmlElementName));
        }
        public XmlElement DocumentElement
        {
            get
            {
                return doc.DocumentElement;
            }
        }
        private XmlDocument doc = new XmlDocument();
        public const string xmlElementName = "PointEditorsSettings";
        public const string xmlSplitters = "Splitters";
        public const string xmlMain = "Main";
        public const string xmlTreeView = "TreeView";
        public const string xmlSelected = "Selected";
        public const string xmlExpandedProperties = "ExpandedProperties";
        public const string xmlProperty = "Property";
        public const string xmlName = "Name";
        /// <summary>
        /// The comparison ignores case, and index counts matches from zero. For example, with
        /// children [A, Property, B, Property], "property" and index 1 returns the second Property;
        /// null is returned when there are too few matches.
        /// </summary>
        public XmlNode GetNodeByName(XmlNodeList xmlNodeList, string nodeName, Int32 index)
        {
            if (xmlNodeList != null)
            {
                nodeName = nodeName.ToLower();
                for (Int32 i = 0; i < xmlNodeList.Count; i++)
                {
                    if (xmlNodeList[i].Name.ToLower() == nodeName)
                    {
                        index--;
                        if (index < 0)
                        {
                            return xmlNodeList[i];
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Reads the named attribute of the node; if the attribute is absent, value is null and the
        /// result is false.
        /// </summary>
        public bool GetNodeValue(XmlNode xmlNode, string valueName, out string value)
        {
            value = null;
            xmlNode = xmlNode.Attributes.GetNamedItem(valueName);
            if (xmlNode != null)
            {
                value = xmlNode.Value;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Text that Convert.ToInt32 cannot parse gives false with value 0; "42" gives 42 and true.
        /// </summary>
        public bool GetNodeValue(XmlNode xmlNode, string valueName, out Int32 value)
        {
            value = 0;
            string val;
            if (!GetNodeValue(xmlNode, valueName, out val))
            {
                return false;
            }
            try
            {
                value = Convert.ToInt32(val);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        public XmlNode AppendNode(XmlNode parentNode, string nodeName)
        {
            if (doc != null)
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, nodeName, null);
                parentNode.AppendChild(node);
                return node;
            }
            return null;
        }
        public bool SetNodeValue(XmlNode xmlNode, string valueName, Int32 value)
        {
            return SetNodeValue(xmlNode, valueName, Convert.ToString(value));
        }
        /// <summary>
        /// SetNamedItem replaces an existing attribute with the same name. False is returned only
        /// for a null node.
        /// </summary>
        public bool SetNodeValue(XmlNode xmlNode, string valueName, string value)
        {
            if (xmlNode != null)
            {
                XmlNode attr = doc.CreateNode(XmlNodeType.Attribute, valueName, null);
                attr.Value = value;
                xmlNode.Attributes.SetNamedItem(attr);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Each call appends a new ExpandedProperties element under the root, with one Property
        /// child per name in list order.
        /// </summary>
        public bool SetExpandedProperties(List<string> names)
        {
            if (DocumentElement == null)
            {
                return false;
            }
            XmlNode xmlNodeExProp = AppendNode(DocumentElement, xmlExpandedProperties);
            for (int i = 0; i < names.Count; i++)
            {
                XmlNode xmlPropertyNode = AppendNode(xmlNodeExProp, xmlProperty);
                SetNodeValue(xmlPropertyNode, xmlName, names[i]);
            }
            return true;
        }
        /// <summary>
        /// Clears names even when it then returns false. Only the first ExpandedProperties element
        /// is read, and the i-th Property child is fetched for each child index, so entries that
        /// are not Property elements or lack a Name attribute are skipped.
        /// </summary>
        public bool GetExpandedProperties(List<string> names)
        {
            names.Clear();
            if (DocumentElement == null)
            {
                return false;
            }
            XmlNode xmlNode = GetNodeByName(DocumentElement.ChildNodes, xmlExpandedProperties, 0);
            if (xmlNode != null)
            {
                for (Int32 i = 0; i < xmlNode.ChildNodes.Count; i++)
                {
                    XmlNode xmlPropertyNode = GetNodeByName(xmlNode.ChildNodes, xmlProperty, i);
                    string value;
                    if (xmlPropertyNode != null && GetNodeValue(xmlPropertyNode, xmlName, out value))
                    {
                        names.Add(value);
                    }
                }
            }
            return true;
        }
    }
}
