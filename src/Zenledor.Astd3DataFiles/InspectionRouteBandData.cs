/*
 * Band records of a signal. InspectionRouteBandData stores a band's ID, measurement time,
 * properties and value; RelativeBandData adds a tachometer channel number and an optional phase
 * parameter, and RemainderBandData keeps a growable list of relative band property sets.
 * SetModifyFags overrides push the lock flags down to the phase or each relative band entry, and
 * setters call CheckModify or CheckAddNewEntity before changing anything.
 */
using System;

using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd3DataFiles
{
    internal class InspectionRouteBandData : InspectionRouteObjectBase, IBandData
    {
        protected UInt16 m_BandID;
        protected DateTime m_MeasurementTime;
        protected BandProperties m_Properties;
        protected float m_Value;
        protected ValidityDataTypes m_Validity;

        internal InspectionRouteBandData(UInt16 nBandID)
        {
            m_BandID = nBandID;
            m_Properties = new BandProperties();
            m_MeasurementTime = new DateTime(1900,1,1);
        }

        #region IBandData members

        internal UInt16 BandID
        {
            get
            {
                return m_BandID;
            }
        }

        /// <summary>
        /// Virtual so RelativeBandData can copy into its own properties object instead of replacing
        /// it.
        /// </summary>
        protected virtual void SetBandProperties(BandProperties properties)
        {
            m_Properties = properties;
        }

        DateTime IBandData.MeasurementTime
        {
            get
            {
                return m_MeasurementTime;
            }
            set
            {
                CheckModify();
                m_MeasurementTime = value;
            }
        }

        BandProperties IBandData.Properties
        {
            get
            {
                return m_Properties;
            }
             set
            {
                CheckModify();
                SetBandProperties(value);
            }
       }

        float IBandData.Value
        {
            get
            {
                return m_Value;
            }

            set
            {
                CheckModify();
                m_Value = value;
            }
        }

        public ValidityDataTypes Validity
        {
            get
            {
                return m_Validity;
            }
            set
            {
                // Skips CheckModify, so validity can still be set once the band is locked.
                m_Validity = value;
            }
        }
        #endregion
    }

    internal class RelativeBandData : InspectionRouteBandData, IRelativeBandData
    {
        private UInt16 m_TachoChannelNumber;
        private ICalcParameterData m_Phase;

        internal RelativeBandData(UInt16 nBandID)
            : base(nBandID)
        {
            // Replaces the base BandProperties with a RelBandProperties; RelProperties reads it
            // back with an as-cast, which yields null if m_Properties holds another type.
            m_Properties = new RelBandProperties();
            m_Phase = null;
        }

        /// <summary>
        /// Copies each shared field into the existing RelBandProperties instead of keeping the
        /// passed object, so m_Properties stays a RelBandProperties and its relative-band-only
        /// fields are kept. A null argument throws on the first read.
        /// </summary>
        protected override void SetBandProperties(BandProperties properties)
        {
            m_Properties.BandType = properties.BandType;
            m_Properties.LowBandRange = properties.LowBandRange;
            m_Properties.HighBandRange = properties.HighBandRange;

            m_Properties.ParameterValueType = properties.ParameterValueType;
            m_Properties.UnitType = properties.UnitType;
            m_Properties.DataSize = properties.DataSize;
            m_Properties.DataType = properties.DataType;
            m_Properties.IsCalculated = properties.IsCalculated;

            m_Properties.Name = properties.Name;
            m_Properties.Comments = properties.Comments;
            m_Properties.Identifier = properties.Identifier;
            m_Properties.OrderNumer = properties.OrderNumer;
        }


        internal override void SetModifyFags(bool fCanModify, bool fCanAddNewEntity)
        {
            base.SetModifyFags(fCanModify, fCanAddNewEntity);
            // The phase exists only after _CreatePhase; a phase created later starts with both
            // flags true until this runs again.
            if (m_Phase != null)
                (m_Phase as CalcParameterData).SetModifyFags(fCanModify, fCanAddNewEntity);
        }

        /// <summary>
        /// Creates the phase on first call and returns the same instance afterwards; unlike
        /// CreatePhase it does no CheckModify, so building code can call it whatever the flags are.
        /// </summary>
        internal ICalcParameterData _CreatePhase()
        {
            if (m_Phase == null)
            {
                m_Phase = new CalcParameterData();
            }
            return m_Phase;
        }
        #region IRelativeBandData members

        UInt16 IRelativeBandData.TachoChannelNumber
        {
            get
            {
                return m_TachoChannelNumber;
            }

            set
            {
                CheckModify();
                m_TachoChannelNumber = value;
            }
        }
        RelBandProperties IRelativeBandData.RelProperties
        {
            get
            {
                return this.m_Properties as RelBandProperties;
            }
             set
            {
                CheckModify();
                // Stores the object as given; a null or plain BandProperties here makes the
                // RelProperties getter return null.
                m_Properties = value;
            }
       }

        ICalcParameterData IRelativeBandData.Phase
        {
            get
            {
                return m_Phase;
            }
        }

        /// <summary>
        /// Checks the modify flag, not the add flag, before the phase may be created.
        /// </summary>
        ICalcParameterData IRelativeBandData.CreatePhase()
        {
            CheckModify();
            return _CreatePhase();
        }

        #endregion
    }

    internal class RemainderBandData : InspectionRouteBandData, IRemainderBandData
    {
    
        /// <summary>
        /// Starts empty rather than null, so Bands and SetModifyFags work before anything is added.
        /// </summary>
        private InspectionRouteRelativeBandProperties[] m_RBands = new InspectionRouteRelativeBandProperties[0];

        internal RemainderBandData(UInt16 nBandID):base(nBandID)
        {        
        }

        #region internals

        /// <summary>
        /// Grows the array by one with Array.Resize, which allocates a new array, so an array
        /// returned earlier by Bands does not show the new entry. No flag check here;
        /// AddNewRelBandProperties does it.
        /// </summary>
        internal IRelativeBandProperties _AddNewRelBandProperties()
        {
            InspectionRouteRelativeBandProperties band = new InspectionRouteRelativeBandProperties();
            int l = m_RBands.Length;

            System.Array.Resize(ref m_RBands, l + 1);
            m_RBands[l] = band;

            return band;
        }

        internal override void SetModifyFags(bool fCanModify, bool fCanAddNewEntity)
        {
            base.SetModifyFags(fCanModify, fCanAddNewEntity);
            foreach (InspectionRouteRelativeBandProperties band in m_RBands)
                band.SetModifyFags(fCanModify, fCanAddNewEntity);
        }
        #endregion

        #region IRemainderBandData members

        public IRelativeBandProperties[] Bands
        {
            get
            {
                return m_RBands;
            }       
        }

        /// <summary>
        /// Adds an entry after calling CheckAddNewEntity.
        /// </summary>
        public IRelativeBandProperties AddNewRelBandProperties()
        {
            CheckAddNewEntity();
            return _AddNewRelBandProperties();
        }
        #endregion
    }

    /// <summary>
    /// One relative band entry of a remainder band: a tachometer channel number and relative band
    /// properties, both guarded by CheckModify.
    /// </summary>
    internal class InspectionRouteRelativeBandProperties : InspectionRouteObjectBase, IRelativeBandProperties
    {
        #region IRelativeBandProperties members

        public UInt16 TachoChannelNumber
        {
            get
            {
                return m_TachoChannelNumber;
            }
            set
            {
                CheckModify();
                m_TachoChannelNumber = value;
            }
        }
        public RelBandProperties RelProperties
        {
            get
            {
                return m_RelProperties;
            }
            set
            {
                CheckModify();
                m_RelProperties = value;
            }
        }
        #endregion


        #region data

        private UInt16 m_TachoChannelNumber;
        
        /// <summary>
        /// Starts as a new RelBandProperties, so RelProperties is non-null until a caller sets it.
        /// </summary>
        private RelBandProperties m_RelProperties = new RelBandProperties();


        #endregion
    }
}
