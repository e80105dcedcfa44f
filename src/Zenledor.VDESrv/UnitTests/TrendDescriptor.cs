/*
 * Describes a trend for tests as a mutable struct of plain fields, which Properties turns into the
 * parameter-properties object that matches its value and band types. Only TagID, the value, unit
 * and band types, the two band ranges and Coefficient feed Properties. ValuesCount and
 * RegionProperties are stored and returned unchanged.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv.UnitTests
{
    /// <summary>
    /// Being a struct, every assignment copies all fields, so setting a property on a copy leaves
    /// the original unchanged. A default instance has every number at zero and RegionProperties at
    /// null.
    /// </summary>
    internal struct TrendDescriptor
    {
        private int m_TagID;
        private int m_ValuesCount;
        private ValueTypes m_ValueType;
        private UnitTypes m_UnitType;
        private BandTypes m_BandType;
        private float m_HighBandRange;
        private float m_LowBandRange;
        /// <summary>
        /// Copied into RelBandProperties.Multiplier and ignored for every other kind.
        /// </summary>
        private float m_Coefficient;
        private ParamRegionProperties m_RegionProperties;

        public int TagID
        {
            get { return m_TagID; }
            set { m_TagID = value; }
        }

        /// <summary>
        /// Builds a new object on every read, so changes made to the returned object never reach
        /// the descriptor. TagID becomes OrderNumer.
        /// </summary>
        public ParameterProperties Properties
        {
            get
            {
                switch(ValueType)
                {
                    // For Bands, the band type picks the class. Envelope gives a BandProperties
                    // with no multiplier, Rotational and OverAll give a RelBandProperties whose
                    // Multiplier is Coefficient, and any other band type gives null.
                    case ValueTypes.Bands:
                        switch(m_BandType)
                        {
                            case BandTypes.Envelope:
                                return new BandProperties
                                    {
                                        OrderNumer = m_TagID, 
                                        BandType = m_BandType,
                                        LowBandRange = m_LowBandRange,
                                        HighBandRange = m_HighBandRange,
                                        ParameterValueType = m_ValueType,
                                        UnitType = m_UnitType
                                    };
                            case BandTypes.Rotational:
                            case BandTypes.OverAll:
                                return new RelBandProperties
                                    {
                                        OrderNumer = m_TagID, 
                                        BandType = m_BandType,
                                        LowBandRange = m_LowBandRange,
                                        HighBandRange = m_HighBandRange,
                                        Multiplier = m_Coefficient,
                                        ParameterValueType = m_ValueType,
                                        UnitType = m_UnitType
                                    };
                            default:
                                return null;
                        }
                    // Every non-band value type gets a plain ParameterProperties, and the band
                    // ranges and Coefficient are dropped.
                    default:
                        return new ParameterProperties
                        {
                            OrderNumer = m_TagID,
                            ParameterValueType = m_ValueType,
                            UnitType = m_UnitType
                        };
                }
            }
        }

        public int ValuesCount
        {
            get { return m_ValuesCount; }
            set { m_ValuesCount = value; }
        }

        public ValueTypes ValueType
        {
            get { return m_ValueType; }
            set { m_ValueType = value; }
        }

        public UnitTypes UnitType
        {
            get { return m_UnitType; }
            set { m_UnitType = value; }
        }

        public float Coefficient
        {
            get { return m_Coefficient; }
            set { m_Coefficient = value; }
        }

        public BandTypes BandType
        {
            get { return m_BandType; }
            set { m_BandType = value; }
        }

        public float HighBandRange
        {
            get { return m_HighBandRange; }
            set { m_HighBandRange = value; }
        }

        public float LowBandRange
        {
            get { return m_LowBandRange; }
            set { m_LowBandRange = value; }
        }

        public ParamRegionProperties RegionProperties
        {
            get { return m_RegionProperties; }
            set { m_RegionProperties = value; }
        }
    }
}
