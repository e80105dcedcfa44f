using System;
using System.Text;
using System.Xml;

namespace Zenledor.RouteEditor
{
	internal class XMLConfigHelper
	{
		/// <summary>
		/// Starts as an empty document with no root; SetConfig or CreateConfig must run before
		/// DocumentElement is non-null.
		/// </summary>
		private XmlDocument doc = new XmlDocument();
		
		public const string xmlElementName = "RouteEditorsSettings";
		public const string xmlColumns = "Columns";
		public const string xmlColumn = "Column";
		public const string xmlName = "Name";
		public const string xmlWidth = "Width";

		public void SetConfig(string cfg)
		{
			doc = new XmlDocument();
			try
			{
				doc.LoadXml(cfg);
			}
			catch (Exception exc)
			{
				// Any parse failure becomes an REException with a localized message; doc stays a
				// new empty document.
				throw new REException(string.Format(ResourceLoaderStr.GetString("ConfigErr"), exc.Message));
			}
		}

		public string GetConfig()
		{
			if (doc != null)			
				return doc.InnerXml;
			else
				return null;
		}

		public void CreateConfig()
		{
			doc = new XmlDocument();
			doc.AppendChild(doc.CreateElement(xmlElementName));
		}

		public XmlElement DocumentElement
		{
			get
			{
				return doc.DocumentElement;
			}
		} // public XmlElement DocumentElement

		public XmlNode GetNodeByName(XmlNodeList xmlNodeList, 
			string nodeName, 
			int index)
		{
			if (xmlNodeList != null)
			{
				// Matching ignores case. index is zero-based among nodes with that name: index 1
				// returns the second match, and null is returned if there are too few.
				nodeName = nodeName.ToLower();

				for (int i = 0; i < xmlNodeList.Count; i++)
				{
					if (xmlNodeList[i].Name.ToLower() == nodeName)
					{
						--index;
						if (index < 0)
						{
							return xmlNodeList[i];
						}
					}
				} // for (int i = 0; i < xmlNodeList.Count; i++)
			} // if (xmlNodeList != null)
			return null;
		} // public XmlNode GetNodeByName(...)

		public bool GetNodeValue(XmlNode xmlNode, 
			string valueName, 
			out string value)
		{
			value = null;

			// xmlNode must be non-null; an element with no attribute of that name returns false.
			xmlNode = xmlNode.Attributes.GetNamedItem(valueName);
			if (xmlNode != null)
			{
				value = xmlNode.Value;
				return true;  
			} else
				return false;
		} // public bool GetNodeValue(XmlNode xmlNode, string valueName, out string value)

		public bool GetNodeValue(XmlNode xmlNode, 
			string valueName, 
			out int value)
		{
			value = 0;

			string tmp;
			if (!GetNodeValue(xmlNode, valueName, out tmp))
				return false;

			try
			{
				// A present but non-numeric attribute also returns false with value 0, so callers
				// cannot tell it apart from a missing one.
				value = Convert.ToInt32(tmp);
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		} // public bool GetNodeValue(XmlNode xmlNode, string valueName, out int value)

		public XmlNode AppendNode(XmlNode parentNode, string nodeName)
		{
			if (doc != null)
			{
				// The node is created by this helper's current document, so parentNode must belong
				// to it or AppendChild throws.
				XmlNode res = doc.CreateNode(XmlNodeType.Element, nodeName, null);
				parentNode.AppendChild(res);
				return res;
			} // if (doc != null)
			else
				return null;
		} // public XmlNode AppendNode(XmlNode parentNode, string nodeName)

		public bool SetNodeValue(XmlNode xmlNode, 
			string valueName, 
			int value)
		{
			return SetNodeValue(xmlNode, valueName, Convert.ToString(value));
		} // public bool SetNodeValue(XmlNode xmlNode, string valueName, int value)

		public bool SetNodeValue(XmlNode xmlNode, 
			string valueName, 
			string value)
		{
			if (xmlNode != null)
			{
				XmlNode tmpNode = doc.CreateNode(XmlNodeType.Attribute, valueName, null);
				tmpNode.Value = value;
				// SetNamedItem replaces an existing attribute with the same name, so repeated
				// saves do not duplicate it.
				xmlNode.Attributes.SetNamedItem(tmpNode);
				return true;
			} // if (xmlNode != null)
			else
				return false;
		} // public bool SetNodeValue(XmlNode xmlNode, string valueName, string value)
	}
}
