/*
 * Imports FAG bearing frequency CSV files into an in-memory DbBinaryDataV1 and skips each file's
 * header line. The constructor seeds one manufacturer and one bearing type, and every accepted
 * data line becomes a bearing that refers to both. When Calculator.ParamsIsCalculated returns
 * false for a line, the base-class skip prompt is shown and the bearing is not stored.
 * OnImportBegin never resets the data field, so bearings from every file imported with the same
 * instance accumulate.
 */
using System;

namespace Zenledor.RBDatabaseProcessor
{
  internal class FileImportFAG : FileImportThirdPartyCSV
  {
    public FileImportFAG()
      : base(true)
    {      
      m_DbBinaryData.Manufacturers = new ManufacturerRecordV1[1];
      m_DbBinaryData.Manufacturers[0]                               = new ManufacturerRecordV1();
      // The IDs come from the array lengths, so the single manufacturer and the single type both
      // get ID 1.
      m_DbBinaryData.Manufacturers[0].MANUFACTURER_ID               = m_DbBinaryData.Manufacturers.Length;
      m_DbBinaryData.Manufacturers[0].MANUFACTURER_NAME             = "FAG";
      m_DbBinaryData.Types         = new TypeRecordV1[1];      
      m_DbBinaryData.Types[0]                                       = new TypeRecordV1();
      m_DbBinaryData.Types[0].MANUFACTURER_ID                       = m_DbBinaryData.Manufacturers[0].MANUFACTURER_ID;
      m_DbBinaryData.Types[0].ROLLING_BEARING_TYPE_ID               = m_DbBinaryData.Types.Length;
      m_DbBinaryData.Types[0].ROLLING_BEARING_TYPE_NAME             = "FAG_berrollfrequenzen";
      m_DbBinaryData.Bearings      = new BearingRecordV1[0];
    }

    /// <summary>
    /// The result shares the same arrays at first. A later import, however, resizes Bearings into a
    /// new array, so a result taken earlier does not see bearings added after it.
    /// </summary>
    public override DbBinaryData GetImportData()
    {
      return BinaryDataConverter.Convert(m_DbBinaryData);
    }


    /// <summary>
    /// Fields 0 to 4 are the name, BPFI, BPFO, BSF and FTF. A line with fewer fields, or with a
    /// number that cannot be parsed, throws, and the text base class counts that as a line error.
    /// </summary>
    protected override bool ImportValues(string[] values)
    {
      BearingRecordV1 bearing                           = new BearingRecordV1();
      
      bearing.ROLLING_BEARING_ID                        = Guid.NewGuid();
      bearing.NAME                                      = values[0];
      bearing.ADDITIONAL_NAME                           = null;
      bearing.MANUFACTURER_ID                           = m_DbBinaryData.Manufacturers[0].MANUFACTURER_ID;
      bearing.ROLLING_BEARING_TYPE_ID                   = m_DbBinaryData.Types[0].ROLLING_BEARING_TYPE_ID;
      bearing.SOURCE                                    = 0;
      bearing.COMMENT                                   = null;

      bearing.BPFI                                      = StrToFloat(values[1]);
      bearing.BPFO                                      = StrToFloat(values[2]);
      bearing.BSF                                       = StrToFloat(values[3]);
      bearing.FTF                                       = StrToFloat(values[4]);
      bearing.INNER_RING_DIAMETER                       = 0;
      bearing.OUTER_RING_DIAMETER                       = 0;
      bearing.CONTACT_ANGLE                             = 0;
      bearing.ROLLING_ELEMENTS_DIAMETER                 = 0;
      bearing.ROLLING_ELEMENTS_NUMBER                   = 0;
      
      if (!Calculator.ParamsIsCalculated(bearing))
      {
        // Returning false ends reading of the current file; returning true drops this bearing and
        // continues with the next line.
        if (!SkipBearingsWithoutData(bearing.NAME))
          return false;
        else
          return true;
      }
      else
      {
        int index = m_DbBinaryData.Bearings.Length;
        Array.Resize(ref m_DbBinaryData.Bearings, index + 1);
        m_DbBinaryData.Bearings[index] = new BearingRecordV1();
        m_DbBinaryData.Bearings[index] = bearing;
        return true;
      }      
    }


    protected DbBinaryDataV1       m_DbBinaryData                   = new DbBinaryDataV1();
  }
}
