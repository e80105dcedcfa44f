/*
 * Builds a signal from an inspection file. The constructor asks the channel map for band ids and
 * loads each band's raw record. It sorts each record into a calculated parameter or one of three
 * band kinds, then links each remainder band to the bands its ids point at. The sorting happens
 * once in the constructor, and the ISignal getters then read the stored arrays. Parameters are
 * looked up by value type and bands by BandID.
 */
using System;

using Zenledor.AstdFilesCommon.Raw;
using Zenledor.DomainObjects;
using System.Collections.Generic;
using Zenledor.AstdFilesCommon.Astd2Inspection.Map;
using Zenledor.AstdFilesCommon.Astd2Inspection.Raw;

namespace Zenledor.AstdFilesCommon.Astd2Inspection
{
    internal class Signal : ISignal
    {
        #region Inner Data

        private readonly IASTD2InspectionRaw m_Astd2InspectionRaw;
        private readonly IVibroChannelMap m_VibroChannelMap;
        
        protected SignalTypes m_SignalType;

        protected ICalcParameterData[] m_CalcParameters;
        private IBandData[] m_BandsData;

        #endregion

        #region Construction and Initialization

        internal Signal(IASTD2InspectionRaw astd2InspectionRaw, IVibroChannelMap vibroChannelMap, SignalTypes signalTypes)
        {
            // All three fields must be set before InitControlParameters, which reads the map and
            // the raw file; its results replace the empty arrays.
            m_SignalType = signalTypes;
            m_Astd2InspectionRaw = astd2InspectionRaw;
            m_VibroChannelMap = vibroChannelMap;

            m_CalcParameters = new ICalcParameterData[0];
            m_BandsData = new IBandData[0];

            InitControlParameters();
        }

        #endregion

        #region Properties of Internal usage

        internal IBandData[] RemainderBands
        {
            get
            {
                // Matches by interface or by concrete class, so a band of either kind counts as a
                // remainder band.
                Predicate<IBandData> pred = (IBandData band) => (band is IRemainderBandData || band is RemainderBandData);
                return Array.FindAll(m_BandsData, pred);
            }
        }

        internal IBandData GetByRef(UInt16 bandID)
        {
            // Every stored band must be castable to BandData for this search to run; an id with no
            // match yields null.
            Predicate<IBandData> pred = (IBandData spotBand) => ((BandData)spotBand).BandID == bandID;
            return Array.Find(m_BandsData, pred);
        }

        private void AssignExcludedBands()
        {			
			// Runs only after m_BandsData is filled, because GetByRef searches that array.
			foreach (IBandData band in RemainderBands) 
			{
				IAST2RemainderBandData remainderBand = (IAST2RemainderBandData)band;
				
				UInt16 i = 0;
				UInt16[] IDs = ((RemainderBandData)remainderBand).RelativeBandsID;
				IBandData[] relativeBands = new IBandData[IDs.Length];
				
				// Resolved bands keep the order of RelativeBandsID, and an id with no matching
				// band leaves a null entry.
				foreach(UInt16 ID in IDs)
				{
					relativeBands[i] = GetByRef(ID);
					i++;
				}
				
				((RemainderBandData)remainderBand).SetRelativeBandsRef(relativeBands);
			}
		}

        private void InitControlParameters()
        {
            UInt16[] bandsToRead;
            m_VibroChannelMap.GetBands(out bandsToRead);

            List<IBandData> tempBandsData = new List<IBandData>();
            List<ICalcParameterData> tempCtrlParameters = new List<ICalcParameterData>();

            foreach (UInt16 bandRef in bandsToRead)
            {
                IBandRaw bandRaw = m_Astd2InspectionRaw.BandRaw(bandRef);
                switch(bandRaw.CalcValueType) 
				{
                    case ValueTypes.CVT_MAXIMUM_VALUE:
                    case ValueTypes.CVT_AVERAGE_VALUE:
                    case ValueTypes.CVT_RMS_VALUE:
                    case ValueTypes.CVT_MINIMUM_VALUE:
                    case ValueTypes.CVT_CORRELATION_ACTIVE_POWER:
                    case ValueTypes.CVT_CORRELATION_REACTIVE_POWER:
                    case ValueTypes.CVT_MAXREZERO_VALUE:
                    case ValueTypes.CVT_MINREZERO_VALUE:
                        // A band whose low and high bounds are both within 0.01 of zero is stored
                        // as a calculated parameter rather than a band. For example, LowRange 0
                        // with HighRange 0.005 qualifies, while HighRange 100 makes it a band.
                        if (Math.Abs(bandRaw.HighRange) <= 0.01 && Math.Abs(bandRaw.LowRange) <= 0.01)
                        {
                            ICalcParameterData bandData = new CalcParameterData();
                            // Each parameter gets a fresh Guid and order number -1, its name comes
                            // from the raw unit name, and its data type is fixed as a real float.
                            bandData.MeasurementTime = bandRaw.PointRaw.MeasureTime;
                            bandData.Value = bandRaw.Value;
                            ((Description)bandData.Properties).Identifier = Guid.NewGuid();
                            ((Description)bandData.Properties).OrderNumer = -1;
                            ((Description)bandData.Properties).Name = bandRaw.MeasureUnitName;
                            bandData.Properties.ParameterValueType = bandRaw.CalcValueType;
                            bandData.Properties.DataSize = DataSizes.DS_FLOAT;
                            bandData.Properties.DataType = DataTypes.DT_REAL;
                            bandData.Properties.UnitType = bandRaw.MeasureUnitType;

                            tempCtrlParameters.Add(bandData);
                        }
                        else
                        {
                            // Type 1 with Code 1 is a plain band unless it lists one or more
                            // relative bands, in which case it becomes a remainder band. Type 3
                            // with Code 2 or 3 becomes a relative band, and any other pair is
                            // dropped.
                            if (bandRaw.Type == 1 && bandRaw.Code == 1)
                            {
                                IRelativeBandsRaw relativeBandsRaw = bandRaw.RelativeBandsRaw;
                                if (relativeBandsRaw == null)
                                {
                                    tempBandsData.Add(new BandData(m_Astd2InspectionRaw, bandRaw));
                                }
                                else
                                {
                                    if (relativeBandsRaw.Amount == 0)
                                    {
                                        tempBandsData.Add(new BandData(m_Astd2InspectionRaw, bandRaw));
                                    }
                                    else
                                    {
                                        IBandData remainderBand = new RemainderBandData(m_Astd2InspectionRaw, bandRaw);

                                        tempBandsData.Add(remainderBand);
                                    }
                                }
                            }
                            else
                            {
                                if (bandRaw.Type == 3 &&
                                    (bandRaw.Code == 2 || bandRaw.Code == 3))
                                {
                                    tempBandsData.Add(new RelativeBandData(m_Astd2InspectionRaw, bandRaw));
                                }
                            }
                        }

                        break;
                    // Relative-value entries always become remainder bands, whatever their range
                    // or type code.
                    case ValueTypes.CVT_RELATIVE_VALUE:
						tempBandsData.Add(new RemainderBandData(m_Astd2InspectionRaw, bandRaw));

						break;
                    // Value types not listed above are skipped entirely.
                    default:
                        break;
                }
            }

            m_BandsData = tempBandsData.ToArray();
            m_CalcParameters = tempCtrlParameters.ToArray();

			AssignExcludedBands();
        }

        #endregion

        #region Methods of ISignal

        ICalcParameterData ISignal.GetCalcParameter(ValueTypes valueType)
        {
            // Returns the first parameter with the requested value type, or null if none matches.
            for (int i = 0; i < m_CalcParameters.Length; i++)
            {
                if (m_CalcParameters[i].Properties.ParameterValueType == valueType)
                {
                    return m_CalcParameters[i];
                }
            }

            return null;
        }

		ICalcParameterData ISignal.CreateCalcParameter(ValueTypes valueType)
		{
			throw new Astd2InspectionFileException("ErrorNotImplemented");
		}

        IBandData[] ISignal.Bands
        {
            get
            { 
                // An empty band list comes back as null, not as an empty array. Otherwise callers
                // get a copy, so replacing its entries leaves the stored array untouched.
                IBandData[] bandsData = new IBandData[m_BandsData.Length];
                if (bandsData.Length == 0)
                    return null;
                m_BandsData.CopyTo(bandsData, 0);
                return bandsData;
            }
        }

        ICalcParameterData[] ISignal.CalcParameters
        {
            // Unlike Bands, this returns the stored array itself, which is empty rather than null
            // when no parameters were found.
            get { return m_CalcParameters; }
        }

		IBandData ISignal.CreateNewBand()
		{
			throw new Astd2InspectionFileException("ErrorNotImplemented");
		}

		IRelativeBandData ISignal.CreateNewRelativeBand()
		{
			throw new Astd2InspectionFileException("ErrorNotImplemented");
		}

		IRemainderBandData ISignal.CreateNewRemainderBand()
		{
			throw new Astd2InspectionFileException("ErrorNotImplemented");
		}

		SignalTypes ISignal.SignalType
		{
			get { return m_SignalType; }
			set
			{
				throw new Astd2InspectionFileException("ErrorNotImplemented");
			}
		}
        #endregion
    }
}
