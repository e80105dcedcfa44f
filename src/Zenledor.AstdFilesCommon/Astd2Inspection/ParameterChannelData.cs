using System;

using Zenledor.AstdFilesCommon.Raw;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon.Astd2Inspection.Map;
using Zenledor.AstdFilesCommon.Astd2Inspection.Raw;

namespace Zenledor.AstdFilesCommon.Astd2Inspection
{
    /// <summary>
    /// Класс - параметр для передачи в процессы
    /// </summary>
    sealed class ParameterChannelData : IParameterChannelData
    {
        /// <summary>
        /// Raw parameter record for ParamIdx, fetched once in the constructor, so every getter
        /// reads this same record.
        /// </summary>
        IParameterRaw m_ParameterRaw;
        IASTD2InspectionRaw m_Astd2InspectionRaw;
        IParamChannelMap m_ParameterMap;

        internal ParameterChannelData(IASTD2InspectionRaw astd2InspectionRaw, IParamChannelMap paramMap)
        {
            m_Astd2InspectionRaw = astd2InspectionRaw;
            m_ParameterMap = paramMap;
            // The raw record is resolved here, so a bad index surfaces when the object is built
            // rather than on first property access.
            m_ParameterRaw = m_Astd2InspectionRaw.ParameterRaw(m_ParameterMap.ParamIdx);
        }

        /// <summary>
        /// Взять или установить номер (idx) для отдачи в каналы
        /// </summary>
        short IParameterChannelData.ChannelNumber
        {
            get
            {
                // The channel number is fixed at 1 whatever ParamIdx is.
                return 1;
            }
            set
            {
                // Every setter on this class throws, so callers must treat it as read-only.
                throw new Astd2InspectionFileException("ErrorNotImplemented");
            }
        }

        /// <summary>
        /// Взять или установить время измерения
        /// </summary>
        DateTime IParameterChannelData.MeasurementTime
        {
            get
            {
                // Time comes from the point record that owns the parameter, not from the parameter
                // record itself.
                return m_ParameterRaw.PointRaw.MeasureTime;
            }
            set
            {
                throw new Astd2InspectionFileException("ErrorNotImplemented");
            }
        }

        /// <summary>
        /// Взять или установить свойства параметра
        /// </summary>
        ParameterProperties IParameterChannelData.Properties
        {
            get
            {
                ParameterProperties prop;

                prop = new ParameterProperties();

                // A fresh Guid is made on every read, so two reads of Properties never share an
                // Identifier.
                prop.Identifier = Guid.NewGuid();
                // The type is always reported as 32-bit float, matching IsFloatValue and
                // FloatValue.
                prop.ParameterValueType = ValueTypes.Float;
                prop.UnitType = m_ParameterRaw.MeasureUnitType;
                prop.DataSize = DataSizes.B32;
                prop.DataType = DataTypes.FloatValue;

                return prop;
            }
            set
            {
                throw new Astd2InspectionFileException("ErrorNotImplemented");
            }
        }

        /// <summary>
        /// Взять или установить значение параметра типа float
        /// </summary>
        float IParameterChannelData.FloatValue
        {
            get
            {
                return m_ParameterRaw.Value;
            }
            set
            {
                throw new Astd2InspectionFileException("ErrorNotImplemented");
            }
        }

        /// <summary>
        /// Взять или установить значение параметра типа int
        /// </summary>
        ushort IParameterChannelData.IntValue
        {
            get
            {
                // The cast truncates the fraction, so a value of 12.7 gives 12. Negative or
                // too-large values have no defined mapping into ushort.
                return (ushort)m_ParameterRaw.Value;
            }
            set
            {
                throw new Astd2InspectionFileException("ErrorNotImplemented");
            }
        }

        /// <summary>
        /// Взять или установить минимальное значение параметра типа int
        /// </summary>
        ushort IParameterChannelData.MinInt
        {
            get
            {
                // The int limit is narrowed to ushort without a check, so it only holds for values
                // from 0 to 65535.
                return (ushort)(m_ParameterMap.MinInt);
            }
            set
            {
                throw new Astd2InspectionFileException("ErrorNotImplemented");
            }
        }

        /// <summary>
        /// Взять или установить максимальное значение параметра типа int
        /// </summary>
        ushort IParameterChannelData.MaxInt
        {
            get
            {
                return (ushort)(m_ParameterMap.MaxInt);
            }
            set
            {
                throw new Astd2InspectionFileException("ErrorNotImplemented");
            }
        }

        /// <summary>
        /// Взять или установить признак того, что параметр хранит значение float
        /// </summary>
        bool IParameterChannelData.IsFloatValue
        {
            get
            {
                // Always true, so consumers should read FloatValue; IntValue is only a truncated
                // copy of it.
                return true;
            }
            set
            {
                throw new Astd2InspectionFileException("ErrorNotImplemented");
            }
        }

        #region IParameterChannelData Members

        /// <summary>
        /// Взять или установить достовенность измерения
        /// </summary>
        public ValidityDataTypes Validity
        {
            get
            {
                // Validity is inherited from the point record, like MeasurementTime.
                return m_ParameterRaw.PointRaw.DataValidity;
            }
            set
            {
                throw new Astd2InspectionFileException("ErrorNotImplemented");
            }
        }
        #endregion
    }
}
