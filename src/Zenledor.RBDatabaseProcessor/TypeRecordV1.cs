/*
 * Holds one bearing type for the version-1 data set: its ID, the ID of the manufacturer it belongs
 * to, and its name, which ToString returns.
 */
namespace Zenledor.RBDatabaseProcessor
{
  internal class TypeRecordV1
  {
    public override string ToString()
    {
      return ROLLING_BEARING_TYPE_NAME;
    }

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

    /// <summary>
    /// Refers to a ManufacturerRecordV1.MANUFACTURER_ID; FileImportFAG sets it to the ID of its
    /// single manufacturer.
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

    public string ROLLING_BEARING_TYPE_NAME
    {
      set
      {
        m_ROLLING_BEARING_TYPE_NAME = value;
      }
      get
      {
        return m_ROLLING_BEARING_TYPE_NAME;
      }
    }


    private int     m_ROLLING_BEARING_TYPE_ID;
    private int     m_MANUFACTURER_ID;
    private string  m_ROLLING_BEARING_TYPE_NAME;
  }
}
