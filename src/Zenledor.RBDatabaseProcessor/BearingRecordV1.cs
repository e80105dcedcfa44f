/*
 * Holds one bearing row in the version-1 catalog layout: an identifier, two names, integer
 * references to a manufacturer and a bearing type, a source code, a comment, four frequency values
 * and five geometry values. Every property is a plain get/set over a private field with no checks,
 * so nulls, zeros and negative values pass through unchanged. Importers such as FileImportFAG fill
 * one record per parsed line and append it to DbBinaryDataV1.Bearings. BinaryDataConverter then
 * hands those arrays on to DbBinaryData as they are.
 */
using System;

namespace Zenledor.RBDatabaseProcessor
{
  /// <summary>
  /// Has no constructor, so a new instance starts with an empty Guid, null strings and zero numbers
  /// until each property is set.
  /// </summary>
  internal class BearingRecordV1
  {
    public Guid ROLLING_BEARING_ID
    {
      set
      {
        m_ROLLING_BEARING_ID = value;
      }
      get
      {
        return m_ROLLING_BEARING_ID;
      }
    }

    public string NAME
    {
      set
      {
        m_NAME = value;
      }
      get
      {
        return m_NAME;
      }
    }

    public string ADDITIONAL_NAME
    {
      set
      {
        m_ADDITIONAL_NAME = value;
      }
      get
      {
        return m_ADDITIONAL_NAME;
      }
    }

    /// <summary>
    /// Should match a ManufacturerRecordV1.MANUFACTURER_ID in the same data set, but nothing here
    /// checks that.
    /// </summary>
    public int MANUFACTURER_ID
    {
      set
      {
        m_MANUFACTURER_ID = value;
      }
      get
      {
        return m_MANUFACTURER_ID;
      }
    }

    /// <summary>
    /// Should match a TypeRecordV1.ROLLING_BEARING_TYPE_ID in the same data set, but nothing here
    /// checks that.
    /// </summary>
    public int ROLLING_BEARING_TYPE_ID
    {
      set
      {
        m_ROLLING_BEARING_TYPE_ID = value;
      }
      get
      {
        return m_ROLLING_BEARING_TYPE_ID;
      }
    }

    public int SOURCE
    {
      set
      {
        m_SOURCE = value;
      }
      get
      {
        return m_SOURCE;
      }
    }

    public string COMMENT
    {
      set
      {
        m_COMMENT = value;
      }
      get
      {
        return m_COMMENT;
      }
    }

    public float BPFI
    {
      set
      {
        m_BPFI = value;
      }
      get
      {
        return m_BPFI;
      }
    }

    public float BPFO
    {
      set
      {
        m_BPFO = value;
      }
      get
      {
        return m_BPFO;
      }
    }

    public float BSF
    {
      set
      {
        m_BSF = value;
      }
      get
      {
        return m_BSF;
      }
    }

    public float FTF
    {
      set
      {
        m_FTF = value;
      }
      get
      {
        return m_FTF;
      }
    }

    /// <summary>
    /// FileImportFAG sets this and the other four geometry values to 0, because its input lines
    /// carry only the four frequencies.
    /// </summary>
    public float INNER_RING_DIAMETER
    {
      set
      {
        m_INNER_RING_DIAMETER = value;
      }
      get
      {
        return m_INNER_RING_DIAMETER;
      }
    }

    public float OUTER_RING_DIAMETER
    {
      set
      {
        m_OUTER_RING_DIAMETER = value;
      }
      get
      {
        return m_OUTER_RING_DIAMETER;
      }
    }

    public float CONTACT_ANGLE
    {
      set
      {
        m_CONTACT_ANGLE = value;
      }
      get
      {
        return m_CONTACT_ANGLE;
      }
    }

    public float ROLLING_ELEMENTS_DIAMETER
    {
      set
      {
        m_ROLLING_ELEMENTS_DIAMETER = value;
      }
      get
      {
        return m_ROLLING_ELEMENTS_DIAMETER;
      }
    }

    public int ROLLING_ELEMENTS_NUMBER
    {
      set
      {
        m_ROLLING_ELEMENTS_NUMBER = value;
      }
      get
      {
        return m_ROLLING_ELEMENTS_NUMBER;
      }
    }


    private Guid    m_ROLLING_BEARING_ID;
    private string  m_NAME;
    private string  m_ADDITIONAL_NAME;
    private int     m_MANUFACTURER_ID;
    private int     m_ROLLING_BEARING_TYPE_ID;
    private int     m_SOURCE;
    private string  m_COMMENT;
    private float   m_BPFI;
    private float   m_BPFO;
    private float   m_BSF;
    private float   m_FTF;
    private float   m_INNER_RING_DIAMETER;
    private float   m_OUTER_RING_DIAMETER;
    private float   m_CONTACT_ANGLE;
    private float   m_ROLLING_ELEMENTS_DIAMETER;
    private int     m_ROLLING_ELEMENTS_NUMBER;
  }
}
