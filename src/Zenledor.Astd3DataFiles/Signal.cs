/*
 * A signal with its bands and calculated parameters. Band IDs come from a counter starting at 1:
 * the public CreateNew*Band methods take the next ID, while the internal _CreateNew*Band methods
 * accept any ID and raise the counter past it, so bands loaded with explicit IDs and bands added
 * later do not collide. Calculated parameters are kept one per value type, and SetModifyFags
 * passes the lock flags to every parameter and band.
 */
using System;
using System.Linq;

using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd3DataFiles
{
	internal class Signal : InspectionRouteObjectBase, ISignal
	{
        protected UInt16 m_CurrentBandID;
        protected SignalTypes m_SignalType;
        protected IBandData[] m_Bands;
        protected ICalcParameterData[] m_CalcParameters;

		internal Signal(SignalTypes signalTypes)
		{
            m_CurrentBandID = 1;
            m_SignalType = signalTypes;
            m_CalcParameters = new ICalcParameterData[0];
            m_Bands = new IBandData[0];
		}

        /// <summary>
        /// Calculated parameters and bands in m_Bands get the new flags too.
        /// </summary>
        internal override void SetModifyFags(bool fCanModify, bool fCanAddNewEntity)
        {
            base.SetModifyFags(fCanModify, fCanAddNewEntity);
            CalcParameterData cp;

            foreach (ICalcParameterData p in m_CalcParameters)
            {
                // Entries are added by CreateCalcParameter as CalcParameterData, so this cast
                // holds for them.
                cp = (CalcParameterData)p;
                cp.SetModifyFags(fCanModify, fCanAddNewEntity);
            }
            foreach (IBandData b in m_Bands)
                ((InspectionRouteBandData)b).SetModifyFags(fCanModify, fCanAddNewEntity);
        }

        internal IBandData _CreateNewBand(UInt16 nBandID)
        {
            int l = m_Bands.Length;

            System.Array.Resize(ref m_Bands, l + 1);

            InspectionRouteBandData band = new InspectionRouteBandData(nBandID);

            m_Bands[l] = band;

            // Keeps the counter above every ID used: loading ID 7 when the counter is 2 moves it
            // to 8, while an ID below the counter leaves it unchanged.
            m_CurrentBandID = (UInt16)Math.Max(m_CurrentBandID, nBandID + 1);
            return band;
        }

        internal IRelativeBandData _CreateNewRelativeBand(UInt16 nBandID)
        {
            int l = m_Bands.Length;

            System.Array.Resize(ref m_Bands, l + 1);

            RelativeBandData band = new RelativeBandData(nBandID);

            m_Bands[l] = band;

            m_CurrentBandID = (UInt16)Math.Max(m_CurrentBandID, nBandID + 1);
            return band;
        }

        internal IRemainderBandData _CreateNewRemainderBand(UInt16 nBandID)
        {
            int l = m_Bands.Length;

            System.Array.Resize(ref m_Bands, l + 1);

            RemainderBandData band = new RemainderBandData(nBandID);

            m_Bands[l] = band;

            m_CurrentBandID = (UInt16)Math.Max(m_CurrentBandID, nBandID + 1);
            return band;
        }

        /// <summary>
        /// Linear search returning the first parameter whose value type matches, or null if none
        /// does.
        /// </summary>
        public ICalcParameterData GetCalcParameter(ValueTypes valueType)
        {
            for (int i = 0; i < m_CalcParameters.Length; i++)
            {
                if (m_CalcParameters[i].Properties.ParameterValueType == valueType)
                    return m_CalcParameters[i];
            }
            return null;
        }

        #region ISignal members

        public IBandData[] Bands
        {
            get
            {
                return m_Bands;
            }
        }

        ICalcParameterData[] ISignal.CalcParameters
        {
            get
            {
                return m_CalcParameters;
            }
        }
		
        IBandData ISignal.CreateNewBand()
        {
            CheckAddNewEntity();
            // The post-increment passes the current ID and then advances it; with the counter at 3
            // the band gets ID 3, the counter becomes 4, and the Max in _CreateNewBand leaves it
            // at 4.
            return _CreateNewBand(m_CurrentBandID++);
        }

        IRelativeBandData ISignal.CreateNewRelativeBand()
        {
            CheckAddNewEntity();
            return _CreateNewRelativeBand(m_CurrentBandID++);
        }

        IRemainderBandData ISignal.CreateNewRemainderBand()
        {
            CheckAddNewEntity();
            return _CreateNewRemainderBand(m_CurrentBandID++);
        }

        /// <summary>
        /// Returns the existing parameter for this value type instead of adding a duplicate; a new
        /// one is appended with its value type preset. No CheckAddNewEntity is done here.
        /// </summary>
        ICalcParameterData ISignal.CreateCalcParameter(ValueTypes valueType)
        {
            ICalcParameterData param = GetCalcParameter(valueType);
            if (param == null)
            {
                int l = m_CalcParameters.Length;

                System.Array.Resize(ref m_CalcParameters, l + 1);
                param = new CalcParameterData();
                param.Properties.ParameterValueType = valueType;
                m_CalcParameters[l] = param;
                return param;
            }
            else return param;
        }

        SignalTypes ISignal.SignalType
        {
            get
            {
                return m_SignalType;
            }

            set
            {
                // Only wave data and parameter are accepted; any other type throws before the
                // field changes. This setter does not call CheckModify.
                if (value != SignalTypes.SIGNAL_WAVE_DATA && value != SignalTypes.SIGNAL_PARAMETER)
                    throw new Astd3DataFileException("ErrorWrongParameterType");
            
                m_SignalType = value;
            }
        }
        #endregion

    }

}
