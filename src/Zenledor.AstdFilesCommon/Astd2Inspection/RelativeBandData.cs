/*
 * Exposes a relative band of an inspection as domain objects, reading through the band raw record
 * held by the BandData base. Properties and phase are rebuilt on every read, each with a fresh
 * Guid and order number -1. Every setter and CreatePhase throws, so the data can only be read.
 */
using System;

using Zenledor.AstdFilesCommon.Raw;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon.Astd2Inspection.Raw;

namespace Zenledor.AstdFilesCommon.Astd2Inspection
{
	//-------------------------------------------------------------------------
	// class RelativeBandData
	//
    internal sealed class RelativeBandData : BandData, IRelativeBandData
	{
        internal RelativeBandData(IASTD2InspectionRaw astd2InspectionRaw, IBandRaw relativeBandRaw)
            : base(astd2InspectionRaw, relativeBandRaw)
        {
		}
        //---------------------------------------------------------------------

        ushort IRelativeBandData.TachoChannelNumber
		{
			get
			{
                return m_BandRaw.TachoPointNumber;
			}
			set
			{
                throw new Astd2InspectionFileException("ErrorNotImplemented");
			}
		}
        //---------------------------------------------------------------------

        RelBandProperties IRelativeBandData.RelProperties
		{
			get
			{
				// Because a new object is made on each read, two reads give different identifiers,
				// and changes to the result are not written back.
				RelBandProperties nBProp = new RelBandProperties();
				nBProp.Identifier = Guid.NewGuid();
				nBProp.OrderNumer = -1;
                // Code 2 maps to RelativeConvert and code 3 to FractorySpectral; any other code
                // leaves BandType at the value a new RelBandProperties starts with.
                switch (m_BandRaw.Code)
                {
                    case 2:
                        nBProp.BandType = BandTypes.RelativeConvert;
                        break;
                    case 3:
                        nBProp.BandType = BandTypes.FractorySpectral;
                        break;
                }
				// The band's central frequency becomes the multiplier of the relative band.
				nBProp.Multiplier = m_BandRaw.CentralFreq;
				nBProp.LowBandRange = m_BandRaw.LowRange;
				nBProp.HighBandRange = m_BandRaw.HighRange;
				nBProp.Name = m_BandRaw.MeasureUnitName;
				nBProp.DataSize = DataSizes.Float;
				nBProp.DataType = DataTypes.Amount;
				nBProp.ParameterValueType = m_BandRaw.CalcValueType;
				nBProp.UnitType = m_BandRaw.MeasureUnitType;
				return nBProp;
			}
			set
			{
                throw new Astd2InspectionFileException("ErrorNotImplemented");
			}
		}
        //---------------------------------------------------------------------

        ICalcParameterData IRelativeBandData.Phase
		{
			get
			{
				IPhaseRaw pPhR = m_BandRaw.PhaseRaw;
				// Without a phase record the caller gets null rather than an empty value.
				if (pPhR == null)
				{
					return null;
				}
				else
				{
					ICalcParameterData pCPD = new CalcParameterData();
					// The phase takes its time from the measurement point the band belongs to, not
					// from the phase record.
					pCPD.MeasurementTime = m_BandRaw.PointRaw.MeasureTime;
					pCPD.Value = pPhR.Value;
					pCPD.Properties.Identifier = Guid.NewGuid();
					pCPD.Properties.OrderNumer = -1;
					pCPD.Properties.Name = pPhR.MeasureUnitName;
					pCPD.Properties.DataSize = DataSizes.Float;
					pCPD.Properties.DataType = DataTypes.Amount;
					pCPD.Properties.ParameterValueType = ValueTypes.Single;
					pCPD.Properties.UnitType = pPhR.MeasureUnitType;
					return pCPD;
				}
			}
		}
		//---------------------------------------------------------------------

        ICalcParameterData IRelativeBandData.CreatePhase()
		{
            throw new Astd2InspectionFileException("ErrorNotImplemented");
		}
    }
}
