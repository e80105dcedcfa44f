/*
 * Holds one calculated parameter reading (measurement time, properties, value and validity) as a
 * plain mutable record. The three ICalcParameterData members are implemented explicitly, so they
 * can be reached only through that interface, while Validity stays public on the class.
 */
using System;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon.Astd2Inspection
{
  #region Class CalcParameterData

  /// <summary>
  /// <para>Summary description for CalcParameterData. </para>
  /// </summary>
  internal sealed class CalcParameterData : ICalcParameterData
  {

    #region Fields

    DateTime m_MeasurementTime;
    ParameterProperties m_Properties;
    float m_Value;
    ValidityDataTypes m_Validity;

    #endregion

    #region Constructor

    /// <summary>
    /// Sets a default DateTime and a new ParameterProperties so neither getter returns null before
    /// it is set; Value and Validity keep their type defaults.
    /// </summary>
    internal CalcParameterData()
    {
      m_MeasurementTime = new DateTime();
      m_Properties = new ParameterProperties();
    }

    #endregion

    #region ICalcParameterData members

    DateTime ICalcParameterData.MeasurementTime
    {
      get
      {
        return m_MeasurementTime;
      }
      set
      {
        m_MeasurementTime = value;
      }
    }

    ParameterProperties ICalcParameterData.Properties
    {
      get
      {
        return m_Properties;
      }
      set
      {
        m_Properties = value;
      }
    }

    float ICalcParameterData.Value
    {
      get
      {
        return m_Value;
      }
      set
      {
        m_Value = value;
      }
    }
    #endregion

    #region IParameterData members

    public ValidityDataTypes Validity
    {
      get
      {
        return m_Validity;
      }
      set
      {
        m_Validity = value;
      }
    }
    #endregion
  }

  #endregion
}
