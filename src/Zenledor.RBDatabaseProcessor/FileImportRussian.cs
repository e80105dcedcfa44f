/*
 * Imports bearing parameters from text .dat files into a version-1 data set with one fixed
 * manufacturer whose id is 1. SplitLine cuts a line into four geometric values, five numeric type
 * codes and a trailing comment. ImportValues builds a bearing named after the file and computes
 * its frequency factors. If that succeeds, it builds a type name from the codes, reuses or appends
 * a matching type record, and appends the bearing. GetImportData converts the accumulated arrays.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Zenledor.RBDatabaseProcessor
{
  ///<summary>
  /// Параметры подшипников (Россия).
  ///</summary>
  internal class FileImportRussian: FileImportThirdPartyText
  {
    protected DbBinaryDataV1 m_DbBinaryData = new DbBinaryDataV1();

    public FileImportRussian(): base(false)
    {
      m_DbBinaryData.Manufacturers = new ManufacturerRecordV1[1];
      m_DbBinaryData.Manufacturers[0] = new ManufacturerRecordV1();
      // The id equals the array length, so the single manufacturer always gets id 1.
      m_DbBinaryData.Manufacturers[0].MANUFACTURER_ID = m_DbBinaryData.Manufacturers.Length;
      m_DbBinaryData.Manufacturers[0].MANUFACTURER_NAME = "Россия (Russia)";

      m_DbBinaryData.Types = new TypeRecordV1[0];
      m_DbBinaryData.Bearings = new BearingRecordV1[0];
    }

    public override string GetFileMask()
    {
      return "*.dat";
    }

    /// <summary>
    /// Передает данные в формате DataBinary, предназначенный для записи в RBData.dat
    /// </summary>
    public override DbBinaryData GetImportData()
    {
      return BinaryDataConverter.Convert(m_DbBinaryData);
    }

    protected override string[] SplitLine(string str)
    {
      // str is passed by ref to each call in turn, so the call order decides which field each one
      // returns. The last element is whatever str holds after the nine calls.
      return
        new List<string>
          {
            GetNextPart(ref str, "  "), //таблица
            GetNextPart(ref str, "  "), //таблица
            GetNextPart(ref str, "  "), //таблица
            GetNextPart(ref str, "  "), //таблица
            GetNextPart(ref str, " "), //OV
            GetNextPart(ref str, " "), //OK
            GetNextPart(ref str, " "), //OZ
            GetNextPart(ref str, " "), //OF
            GetNextPart(ref str, " "), //OS
            str				//Примечание
          }
        .ToArray();
    }

    protected override bool ImportValues(string[] values)
    {
      BearingRecordV1 record = new BearingRecordV1();

      record.ROLLING_BEARING_ID = Guid.NewGuid();
      // Example: a file named "208%P6.dat" yields the bearing name "208/P6".
      record.NAME = System.IO.Path.GetFileNameWithoutExtension(m_FileName).Replace('%', '/');
      record.ADDITIONAL_NAME = null;
      record.MANUFACTURER_ID = m_DbBinaryData.Manufacturers[0].MANUFACTURER_ID;
      record.SOURCE = 0;
      record.COMMENT = RemoveStrGarbage(values[9]);

      record.BPFI = 0;
      record.BPFO = 0;
      record.BSF = 0;
      record.FTF = 0;
      record.INNER_RING_DIAMETER = StrToFloat(values[0]);
      record.OUTER_RING_DIAMETER = StrToFloat(values[1]);
      record.CONTACT_ANGLE = StrToFloat(values[2]); ;
      record.ROLLING_ELEMENTS_DIAMETER = StrToFloat(values[3]);
      // The element count is parsed as a float and truncated toward zero, so "9.7" becomes 9.
      record.ROLLING_ELEMENTS_NUMBER = (int)StrToFloat(values[4]);

      // Any exception from the calculation is discarded. A failed calculation is then detected by
      // the zero check below.
      try
      {
        Calculator.CalculateParams(record);
      }
      catch (Exception)
      {
      }

      if (!Calculator.ParamsIsCalculated(record))
      {
        // If ErrorCalcBearingParams returns false, the import stops. Otherwise the bearing is
        // dropped and processing continues without adding it.
        if (!ErrorCalcBearingParams(record.NAME))
          return false;
      }
      else
      {
        // Empty codes and code 0 leave the name unchanged, and an unknown code throws. Example:
        // codes 2, 1, 2, 0 give "Шариковый однорядный радиальный".
        string type = "Российский (неизвестный)";

        if (!string.IsNullOrEmpty(values[5]))
          switch (Convert.ToInt32(values[5]))
          {
            case 0: break;
            case 1: type = "Роликовый"; break;
            case 2: type = "Шариковый"; break;
            case 3: type = "Ролико-шариковый"; break;
            default: 
              {
                throw new Exception(ResourceLoaderStr.GetString("UnknownBearingType"));
              }
          }

        if (!string.IsNullOrEmpty(values[6]))
          switch (Convert.ToInt32(values[6]))
          {
            case 0: break;
            case 1: type += " однорядный"; break;
            case 2: type += " двухрядный"; break;
            case 3: type += " трехрядный"; break;
            case 4: type += " четырехрядный"; break;
            default: 
              {
                throw new Exception(ResourceLoaderStr.GetString("UnknownBearingType"));
              }
          }

        if (!string.IsNullOrEmpty(values[7]))
          switch (Convert.ToInt32(values[7]))
          {
            case 0: break;
            case 1: type += " упорный"; break;
            case 2: type += " радиальный"; break;
            case 3: type += " радиально-упорный"; break;
            default: 
              {
                throw new Exception(ResourceLoaderStr.GetString("UnknownBearingType"));
              }
          }

        if (!string.IsNullOrEmpty(values[8]))
          switch (Convert.ToInt32(values[8]))
          {
            case 0: break;
            case 1: type += " конический"; break;
            case 2: type += " сферический"; break;
            default: 
              {
                throw new Exception(ResourceLoaderStr.GetString("UnknownBearingType"));
              }
          }

        int recIndex = -1;

        foreach (TypeRecordV1 rec in m_DbBinaryData.Types)
        {
          if (DbHelper.Equals(rec.ROLLING_BEARING_TYPE_NAME, type))
          {
            recIndex = Array.IndexOf(m_DbBinaryData.Types, rec);
            break;
          }
        }

        if (recIndex < 0)
        {
          // A new type gets the new array length as its id, so types are numbered 1, 2, 3 in order
          // of first appearance.
          recIndex = m_DbBinaryData.Types.Length;
          Array.Resize(ref m_DbBinaryData.Types, recIndex + 1);
          m_DbBinaryData.Types[recIndex] = new TypeRecordV1();
          m_DbBinaryData.Types[recIndex].MANUFACTURER_ID = record.MANUFACTURER_ID;
          m_DbBinaryData.Types[recIndex].ROLLING_BEARING_TYPE_ID = m_DbBinaryData.Types.Length;
          m_DbBinaryData.Types[recIndex].ROLLING_BEARING_TYPE_NAME = type;
        }
        record.ROLLING_BEARING_TYPE_ID = m_DbBinaryData.Types[recIndex].ROLLING_BEARING_TYPE_ID;

        // The array grows by one element per accepted bearing.
        Array.Resize(ref m_DbBinaryData.Bearings, m_DbBinaryData.Bearings.Length + 1);
        m_DbBinaryData.Bearings[m_DbBinaryData.Bearings.Length - 1] = record;

        return true;
      }

      return true;
    }
  }
}
