/*
 * Converts values between ADO.NET DataRow columns and application values, in both directions.
 * ConvertToRBProps reads one joined bearing row, including the manufacturer and type names, into a
 * RollingBearingRecord. It does this through the ToString, ToInt32 and ToSingle helpers, which
 * turn DBNull into an empty string or zero. The ToDb helpers go the other way: they turn empty
 * strings, and optionally zero floats, into DBNull for columns that allow null.
 */
using System;
using System.Data;
using Zenledor.DomainObjects;

namespace Zenledor.RBDatabaseProcessor
{
  internal static class DbDataConverter
  {
    /// <summary>
    /// A null row gives null. A row that lacks any of the named columns makes the DataRow indexer
    /// throw.
    /// </summary>
    public static RollingBearingRecord ConvertToRBProps(DataRow dataRow)
    {
      if (dataRow == null)
        return null;

      RollingBearingRecord rbProps = new RollingBearingRecord();

      rbProps.Source                                  = ToInt32(dataRow["SOURCE"]);

      // The value is cast directly, so the column must hold a Guid; a DBNull here throws instead
      // of falling back to a default.
      rbProps.Properties.Identifier                   = (Guid)dataRow["ROLLING_BEARING_ID"];
      rbProps.Properties.Name                         = ToString(dataRow["NAME"]);
      rbProps.Properties.AdditionalName               = ToString(dataRow["ADDITIONAL_NAME"]);
      rbProps.Properties.BearingManufacturer          = ToString(dataRow["MANUFACTURER_NAME"]);
      rbProps.Properties.BearingType                  = ToString(dataRow["ROLLING_BEARING_TYPE_NAME"]);
      rbProps.Properties.Comments                     = ToString(dataRow["COMMENT"]);

      rbProps.Properties.BPFI                         = ToSingle(dataRow["BPFI"]);
      rbProps.Properties.BPFO                         = ToSingle(dataRow["BPFO"]);
      rbProps.Properties.BSF                          = ToSingle(dataRow["BSF"]);
      rbProps.Properties.FTF                          = ToSingle(dataRow["FTF"]);
      rbProps.Properties.InnerRingDiameter            = ToSingle(dataRow["INNER_RING_DIAMETER"]);
      rbProps.Properties.OuterRingDiameter            = ToSingle(dataRow["OUTER_RING_DIAMETER"]);
      rbProps.Properties.ContactAngle                 = ToSingle(dataRow["CONTACT_ANGLE"]);
      rbProps.Properties.RollingElementsDiameter      = ToSingle(dataRow["ROLLING_ELEMENTS_DIAMETER"]);
      rbProps.Properties.RollingElementsNumber        = ToInt32(dataRow["ROLLING_ELEMENTS_NUMBER"]);

      return rbProps;
    }


    public static object ToDbString(string str, bool allowNull)
    {
      if (string.IsNullOrEmpty(str))
      {
        if (allowNull)
          return DBNull.Value;
        else
          return "";
      }
      else
        return str;
    }

    public static object ToDbSingle(float value, bool allowNull)
    {
      // When allowNull is set, zero counts as absent: 0f is written as DBNull and any other value
      // is written as itself.
      if (allowNull && (value == 0))
        return DBNull.Value;
      else
        return value;
    }

    public static object ToDbSingle(string str, bool allowNull)
    {
      if (string.IsNullOrEmpty(str))
      {
        if (!allowNull)
          return 0;
        else
          return DBNull.Value;
      }
      else
        return Convert.ToSingle(str);
    }


    /// <summary>
    /// Floats use the round-trip format R, so 0.1f prints as 0.1 and parses back to the same float.
    /// DBNull falls through to Convert.ToString, which gives an empty string.
    /// </summary>
    public static string ToString(object value)
    {
      if (value == null)
        return string.Empty;
      else if (value.GetType() == typeof(float))
        return string.Format("{0:R}", value);
      else
        return Convert.ToString(value);
    }

    public static Int32 ToInt32(object value)
    {
      if (value == DBNull.Value)
        return 0;
      else
        return Convert.ToInt32(value);
    }

    public static float ToSingle(object value)
    {
      if (value == DBNull.Value)
        return 0;
      else
        return Convert.ToSingle(value);
    }
  }
}
