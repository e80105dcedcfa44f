/*
 * Holds a manufacturer's integer ID and name for the version-1 data set. ToString returns the
 * name, so anything that calls ToString shows it.
 */
namespace Zenledor.RBDatabaseProcessor
{
  internal class ManufacturerRecordV1
  {
    public override string ToString()
    {
      return MANUFACTURER_NAME;
    }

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

    public string MANUFACTURER_NAME
    {
      set
      {
        m_MANUFACTURER_NAME = value;
      }
      get
      {
        return m_MANUFACTURER_NAME;
      }
    }


    private int     m_MANUFACTURER_ID;
    private string  m_MANUFACTURER_NAME;
  }
}
