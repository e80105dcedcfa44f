/*
 * Reads vibration parameter values for script formulas and exposes them through COM. Initialize
 * stores a point number, channel direction, owner and VdfParameters collection, and every accessor
 * uses them as the fixed part of its lookup, so Initialize must run first. Each accessor finds one
 * VdfParameter, either through a lookup method on the collection or, for remainder bands, by
 * scanning the collection. CheckByUnitType then discards a match whose unit differs from the one
 * requested. GetParamValue turns the result into a float: a missing parameter or one marked NoData
 * yields 0, except in Real calculation mode, where ThrowComException raises a COMException with a
 * localized message.
 */
using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDFObjects;
using Zenledor.VDEScripting;
using Zenledor.VDEDatabaseStructXml;
using Zenledor.VDESrv.TrendsBBFile;
using VdfParameterType = Zenledor.DomainObjects.ValueTypes;
using VdfBandTypes = Zenledor.DomainObjects.BandTypes;
using ParameterValidities = Zenledor.DomainObjects.ValidityDataTypes;


namespace Zenledor.VDESrv.FormulasNS
{
	//класс инкапсулирует параметры огибающей
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	[Guid("56A4D73E-FEA6-47AC-9EB9-A10F8B8E14EC")]
	[ComVisible(true)]
	public class WaveEnvelopeParameters
	{
		/// <summary>
		/// Assigned only by Initialize; until then it is null and every accessor would fail on it.
		/// </summary>
		protected VdfParameters m_Parameters;
		//	статистика сигнала
		public float RawAverage
		{
			get
			{
				// No unit is requested here, so CheckByUnitType is not applied and a RawAverage
				// parameter of any unit is accepted.
				VdfParameter	param	=	m_Parameters.BandWidthParameter(m_PointNumber, (int)m_ChannelDirection, (int)m_ParameterOwner, (int)VdfParameterType.RawAverage) as VdfParameter;
				return GetParamValue(param, "RawAverage");
			}
		}
		
		//	====== BandWidthParameter ======
		public float BandWidthParameter(uint dwParameterType, uint dwUnitType)
		{
			VdfParameter param = m_Parameters.BandWidthParameter(m_PointNumber, (int)m_ChannelDirection, (int)m_ParameterOwner, (int)dwParameterType) as VdfParameter;
			// A unit mismatch sets param to null, and GetParamValue then handles it as a missing
			// parameter.
			CheckByUnitType(ref param, dwUnitType);
			return GetParamValue(param, "BandWidthParameter");
		}
		//	====== AbsBandParameter ======
		public float AbsBandParameter(uint dwParameterType, uint dwUnitType, float fLowerFreq, float fUpperFreq)
		{
			VdfParameter param = m_Parameters.AbsBandParameter(m_PointNumber, (int)m_ChannelDirection, (int)m_ParameterOwner, (int)dwParameterType, fLowerFreq, fUpperFreq) as VdfParameter;
			CheckByUnitType(ref param, dwUnitType);
			return GetParamValue(param, "AbsBandParameter");
		}
		//	====== RelBandHzParameter ======
		public float RelBandHzParameter(uint dwParameterType, uint dwUnitType, float fLowerBand, float fUpperBand, int lRotationNumber, float fRotationCoeff)
		{
			VdfParameter param = m_Parameters.RelBandHzParameter(m_PointNumber, (int)m_ChannelDirection, (int)m_ParameterOwner, (int)dwParameterType, fLowerBand, fUpperBand, lRotationNumber, fRotationCoeff) as VdfParameter;
			CheckByUnitType(ref param, dwUnitType);
			// The Phase lookup is tried with the same arguments when the first lookup finds
			// nothing or its result fails the unit check.
			if (param == null)
			{
				param = m_Parameters.RelBandHzPhase(m_PointNumber, (int)m_ChannelDirection, (int)m_ParameterOwner, (int)dwParameterType, fLowerBand, fUpperBand, lRotationNumber, fRotationCoeff) as VdfParameter;
				CheckByUnitType(ref param, dwUnitType);
			}
			return GetParamValue(param, "RelBandHzParameter");
		}
		//	====== RelBandPercentParameter ======
		public float RelBandPercentParameter(uint dwParameterType, uint dwUnitType, float fLowerBand, float fUpperBand, int lRotationNumber, float fRotationCoeff)
		{
			VdfParameter param = m_Parameters.RelBandPercentParameter(m_PointNumber, (int)m_ChannelDirection, (int)m_ParameterOwner, (int)dwParameterType, fLowerBand, fUpperBand, lRotationNumber, fRotationCoeff) as VdfParameter;
			CheckByUnitType(ref param, dwUnitType);
			// Same fallback as in RelBandHzParameter, using the percent-based Phase lookup.
			if (param == null)
			{
				param = m_Parameters.RelBandPercentPhase(m_PointNumber, (int)m_ChannelDirection, (int)m_ParameterOwner, (int)dwParameterType, fLowerBand, fUpperBand, lRotationNumber, fRotationCoeff) as VdfParameter;
				CheckByUnitType(ref param, dwUnitType);
			}
			return GetParamValue(param, "RelBandPercentParameter");
		}
		//	====== RemainderBandParameter ======
		public float RemainderBandParameter(uint dwParameterType, uint dwUnitType, float fLowerFreq, float fUpperFreq, object dispBands)
		{
			VdfParameter param = null;
			// A linear scan in which the first matching entry wins. The frequency bounds are cast
			// to int before they are compared, so a bound of 10.7 truncates to 10 and matches a
			// stored LowBandRange of 10.
			for (int i = 0; i < m_Parameters.Count; i++)
			{
				VdfParameter pr = m_Parameters[i] as VdfParameter;
				VdfParameterProperties prp = pr.Properties as VdfParameterProperties;
				if (pr.PointNumber == m_PointNumber
					&& pr.ChannelDirection == (int)m_ChannelDirection
					&& pr.Owner == (int)m_ParameterOwner
					&& prp.ValueType == (int)dwParameterType
					&& prp.Unit == (int)dwUnitType
					&& prp.LowBandRange == (int)fLowerFreq
					&& prp.HighBandRange == (int)fUpperFreq
					&& prp.BandType == (int)VdfBandTypes.Remainder)
				{
					param = pr;
					break;
				}
			}
			return GetParamValue(param, "RemainderBandParameter");
		}
		
	
		//инициализация параметров огибающей
		[ComVisible(false)]
		public bool Initialize(MachineFormulasCalcModes calcMode, int pointNumber, DirectionTypes channelDirection, VdfParameterOwners parameterOwner, VdfParameters parameters)
		{
			// Stores the values without any checks and always returns true.
			m_CalcMode = calcMode;
			m_PointNumber = pointNumber;
			m_ChannelDirection = channelDirection;
			m_ParameterOwner = parameterOwner;
			m_Parameters = parameters;
			return true;
		}


		//проверить параметр по типу блока
		[ComVisible(false)]
		private void CheckByUnitType(ref VdfParameter param, uint dwUnitType)
		{
			// A null param is passed through unchanged.
			if (param != null)
			{
				VdfParameterProperties prp = param.Properties as VdfParameterProperties;
				if (prp.Unit != (int)dwUnitType)
					param = null;
			}
		}

		//получить значение параметра
		[ComVisible(false)]
		private float GetParamValue(VdfParameter param, string methodName)
		{
			// Stays 0 when there is no parameter or no data and the mode is not Real.
			float value = 0;
			if (param != null)
			{
				VdfParameterData data = param.Data as VdfParameterData;
				// Any validity other than NoData returns the stored value.
				if (data.Validity != (int)ParameterValidities.NoData)
					value = data.ValueAsFloat;
				else if (m_CalcMode == MachineFormulasCalcModes.Real)
					ThrowComException("ScriptInterruptReason_NoData", methodName);
			}
			else
			{
				//форматирование пр отсутствии параметра
				if (m_CalcMode == MachineFormulasCalcModes.Real)
					ThrowComException("ScriptInterruptReason_NoParameter", methodName);
			}
			return value;
		}
		
		//выбросить COM эксепшн
		[ComVisible(false)]
		private void ThrowComException(string formatMessage, string methodName)
		{
			// The resource string is formatted with the caller's name, for example
			// "Parameters.RawAverage()" when the call comes from RawAverage.
			throw new System.Runtime.InteropServices.COMException(string.Format(ResourceLoaderStr.GetString(typeof(Zenledor.VDEScripting.ScriptHost), "Zenledor.VDEScripting.Resources.Strings", formatMessage), "Parameters." + methodName + "()"));
		}

		/// <summary>
		/// Stays Unknown until Initialize sets it.
		/// </summary>
		private DirectionTypes m_ChannelDirection = DirectionTypes.Unknown;
		private MachineFormulasCalcModes m_CalcMode;
		private int m_PointNumber;
		private VdfParameterOwners m_ParameterOwner;
	}
	
}
