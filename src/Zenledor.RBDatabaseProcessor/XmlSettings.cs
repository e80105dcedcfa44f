/*
 * Keeps the grid column settings in an XML document held in memory. The constructor loads the file
 * from disk, or starts with an empty root element. GetGridColumns and SetGridColumns read and
 * replace the Columns element in memory only, and SaveFile writes the document back. Load and save
 * failures are swallowed.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace Zenledor.RBDatabaseProcessor
{
  /// <summary>
  /// XmlSettings stores only Name and Visible; it neither saves nor loads Text and Hint.
  /// </summary>
  internal class GridColumnData
  {
    public string Name;
    public string Text;
    public string Hint;
    public bool   Visible;
  }


  internal class XmlSettings
  {
    public XmlSettings()
    {
      LoadFile();
    }


    public void LoadFile()
    {
      // If the file is missing or cannot be read, the document is replaced by a fresh, empty root
      // element.
      if (File.Exists(m_FileName))
      {
        try
        {
          xmlDoc.Load(m_FileName);
          return;
        }
        catch (Exception)
        { }
      }

      xmlDoc.LoadXml(string.Format("<?xml version='1.0' ?><{0}></{0}>", nn_Root));
    }

    public void SaveFile()
    {
      try
      {
        xmlDoc.Save(m_FileName);
      }
      catch (Exception)
      { }
    }    


    /// <summary>
    /// Returns null when no Columns element exists, but an empty array when the element exists with
    /// no usable columns. Columns that lack either attribute are skipped, and any nonzero integer
    /// in Visible counts as visible. A Visible value that is not an integer stops the reading but
    /// keeps the columns read so far.
    /// </summary>
    public GridColumnData[] GetGridColumns()
    {
      XmlElement xmlColumns = xmlDoc.DocumentElement[nn_Columns];
      if (xmlColumns == null)
        return null;

      List<GridColumnData> columnsData = new List<GridColumnData>();
      try
      {
        for (int i = 0; i < xmlColumns.ChildNodes.Count; i++)
        {
          XmlNode xmlColumn = xmlColumns.ChildNodes[i];
          if (xmlColumn.Name == nn_Column)
          {
            XmlAttribute xmlName = xmlColumn.Attributes[nn_Name];
            XmlAttribute xmlVisible = xmlColumn.Attributes[nn_Visible];
            if ((xmlName != null) && (xmlVisible != null))
            {
              GridColumnData gridColumnData = new GridColumnData();
              gridColumnData.Name = xmlName.Value;
              gridColumnData.Visible = Convert.ToInt32(xmlVisible.Value) != 0 ? true : false;
              columnsData.Add(gridColumnData);
            }
          }
        }
      }
      catch (Exception)
      { }
            
      return columnsData.ToArray();
    }
    
    public void SetGridColumns(GridColumnData[] columnsData)
    {
      if (columnsData == null)
        return;

      XmlElement xmlColumns = xmlDoc.DocumentElement[nn_Columns];
      if (xmlColumns == null)
      {
        xmlColumns = xmlDoc.CreateElement(nn_Columns);
        xmlDoc.DocumentElement.AppendChild(xmlColumns);
      }
      // RemoveAll clears the old columns, and any attributes on the element, before the new list
      // is written with Visible as 1 or 0.
      xmlColumns.RemoveAll();

      for (int i = 0; i < columnsData.Length; i++)
      {
        XmlNode xmlColumn = xmlColumns.AppendChild(xmlDoc.CreateElement(nn_Column));
        XmlAttribute xmlName = xmlColumn.Attributes.Append(xmlDoc.CreateAttribute(nn_Name));
        xmlName.Value = columnsData[i].Name;
        XmlAttribute xmlVisible = xmlColumn.Attributes.Append(xmlDoc.CreateAttribute(nn_Visible));
        xmlVisible.Value = Convert.ToString(columnsData[i].Visible ? 1 : 0);
      }
    }


    private XmlDocument xmlDoc = new XmlDocument();

    /// <summary>
    /// Points to a file one folder above the per-user local application data path.
    /// </summary>
    private static readonly string m_FileName = System.Windows.Forms.Application.LocalUserAppDataPath + "\\..\\RBDatabaseProcessorSettings.cfg";


    private const string nn_Root    = "RBDatabaseProcessorSettings";

    private const string nn_Columns = "Columns";
    private const string nn_Column  = "Column";    
    private const string nn_Name    = "Name";
    private const string nn_Visible = "Visible";
  }
}
