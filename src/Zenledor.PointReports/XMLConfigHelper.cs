/*
 * Keeps one XML document of point report settings, with helpers to load or create it, find child
 * nodes by name, and read or write attributes as strings or integers. SetConfig and CreateConfig
 * each replace the whole document, so nodes found earlier still belong to the old one. The write
 * helpers create their nodes from the current document, so the parent nodes passed to them should
 * come from that same document.
 */
using System;
using System.Xml;

namespace Zenledor.PointReports	
{
	internal class XMLConfigHelper 
	{
		// Some XML element and attributes names
		public const string xmlElementName = "PointReportsSettings";
		public const string xmlComProps = "CommonProperties";
		public const string xmlSplitType = "SplitType";
		public const string xmlDescHeight = "DescriptionHeight";
		public const string xmlColumns = "Columns";
		public const string xmlColumn = "Column";
		public const string xmlName = "Name";
		public const string xmlWidth = "Width";

		private XmlDocument doc = new XmlDocument();

		public void SetConfig(string cfg)
		{
			doc = new XmlDocument();
			// Turns off resolving external resources such as DTDs while the text is parsed.
			doc.XmlResolver = null;
			try {doc.LoadXml(cfg);}
			catch (Exception ex)
			{
				// Wraps a parse error in the library's own exception, inserting the parser's
				// message into the localized ConfigErr text.
				throw new PRException(string.Format(ResourceLoaderStr.GetString("ConfigErr"), ex.Message));
			}
		}

		public string GetConfig()
		{
			if (doc != null)
				return doc.InnerXml;
			return null;
		}

		public void CreateConfig()
		{
			doc = new XmlDocument();

			doc.AppendChild(doc.CreateElement(xmlElementName));
		}

		public XmlElement DocumentElement
		{
			get {return doc.DocumentElement;}
		}


		/// <summary>
		/// The index counts only matching nodes and starts at zero. With index 1, the first match
		/// brings it to 0 and the second match brings it to -1, so the second match is returned.
		/// </summary>
		public XmlNode GetNodeByName(XmlNodeList xmlNodeList, string nodeName, int index)
		{
			if (xmlNodeList != null)
			{
				nodeName = nodeName.ToLower();
				for (int i=0; i<xmlNodeList.Count; i++)
				{
					if (xmlNodeList[i].Name.ToLower() == nodeName)	// case-insensitive
					{
						index--;
						if (index < 0) 
							return xmlNodeList[i]; 
					}
				}
			}
			// Also reached when the list is null or holds fewer matches than the requested index.
			return null;
		}

		public bool GetNodeValue(XmlNode xmlNode, string valueName, out string value)
		{
			value = null;
			// The parameter is reused to hold the attribute node that was found.
			xmlNode = xmlNode.Attributes.GetNamedItem(valueName); 
			if (xmlNode != null)
			{
				value = xmlNode.Value; 
				return true;
			}
			return false;
		}

		public bool GetNodeValue(XmlNode xmlNode, string valueName, out int value)
		{
			value = 0;
			string sValue;
			if (GetNodeValue(xmlNode, valueName, out sValue) == false)
				return false;

			try
			{
				value = Convert.ToInt32(sValue); 
			}
			catch (Exception)
			{
				// A missing attribute and a non-numeric one both return false, with value left at
				// 0.
				return false;
			}

			return true;
		}


		
		public XmlNode AppendNode(XmlNode parentNode, string nodeName)
		{
			if (doc != null)
			{
				XmlNode xmlNode = doc.CreateNode(XmlNodeType.Element, nodeName, null);
				parentNode.AppendChild(xmlNode);
				return xmlNode;
			}
			return null;
		}

		public bool SetNodeValue(XmlNode xmlNode, string valueName, int value)
		{
			return SetNodeValue(xmlNode, valueName, Convert.ToString(value));
		}

		public bool SetNodeValue(XmlNode xmlNode, string valueName, string value)
		{
			if (xmlNode != null)
			{
				// The attribute is created from this document, and SetNamedItem replaces any
				// existing attribute with the same name.
				XmlNode parameter = doc.CreateNode(XmlNodeType.Attribute, valueName, null);
				parameter.Value = value;
				xmlNode.Attributes.SetNamedItem(parameter);
				return true;
			}
			return false;
		}
	}
}
