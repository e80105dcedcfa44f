/*
 * Presents one band record of an ASTD-2 inspection as read-only IBandData. Each getter reads
 * through to the raw band or to its point record, and every setter throws ErrorNotImplemented.
 * Nothing is cached, so each get reads the raw objects again.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon.Astd2Inspection.Raw;
using TRaw = Zenledor.AstdFilesCommon.Raw;
using TMap = Zenledor.AstdFilesCommon.Astd2Inspection.Map;

namespace Zenledor.AstdFilesCommon.Astd2Inspection
{
	/// <summary>
	/// Данные полосы для сохранения в БД.
	/// </summary>
	internal class BandData : IBandData
	{
		#region Data Members
		/// <summary>
		/// Объект, представляющий собой сырые данные.
		/// </summary>
		protected TRaw.IASTD2InspectionRaw m_Astd2InspectionRaw;

		/// <summary>
		/// Объект, представляющий собой сырые данные полосы.
		/// </summary>
		protected TRaw.IBandRaw m_BandRaw;
		#endregion

		#region Construction and Destruction
		/// <summary>
		/// Both references are stored without a null check, so a null bandRaw fails only when a
		/// property is first read.
		/// </summary>
		internal BandData(TRaw.IASTD2InspectionRaw astd2InspectionRaw, TRaw.IBandRaw bandRaw)
		{
			m_Astd2InspectionRaw = astd2InspectionRaw;
			m_BandRaw = bandRaw;
		}
		#endregion

		#region Data Properties

		internal ushort BandID 
		{
			get { return m_BandRaw.BandID; }
		}

		#endregion

		#region IBandData
		/// <summary>
		/// <see cref="IBandData.MeasurementTime"/>.
		/// </summary>
		DateTime IBandData.MeasurementTime
		{
			// The measurement time comes from the band's point record, not from the band itself,
			// and so does Validity.
			get{return m_BandRaw.PointRaw.MeasureTime;}
			set
			{
				throw new Astd2InspectionFileException("ErrorNotImplemented");
			}
		}

		/// <summary>
		/// <see cref="IBandData.Properties"/>.
		/// </summary>
		BandProperties IBandData.Properties
		{
			get 
			{
				BandProperties bandProperties = new BandProperties();
				// Each get builds a new BandProperties with a new Guid, so two reads of Properties
				// never share an identifier.
				bandProperties.Identifier = Guid.NewGuid();
				bandProperties.OrderNumer = -1;
				// The band type, data size and data type are fixed here, whatever the raw record
				// holds. The name is taken from MeasureUnitName.
				bandProperties.BandType = BandTypes.btFixed;
				bandProperties.LowBandRange = m_BandRaw.LowRange;
				bandProperties.HighBandRange = m_BandRaw.HighRange;
				bandProperties.Name = m_BandRaw.MeasureUnitName;
				bandProperties.DataSize = DataSizes.dsReal4;
				bandProperties.DataType = DataTypes.dtFRF;
				bandProperties.ParameterValueType = m_BandRaw.CalcValueType;
				bandProperties.UnitType = m_BandRaw.MeasureUnitType;
				return bandProperties;
			}
			set
			{
				throw new Astd2InspectionFileException("ErrorNotImplemented");
			}
		}

		/// <summary>
		/// <see cref="IBandData.Value"/>.
		/// </summary>
		float IBandData.Value
		{
			get{return m_BandRaw.Value;}
			set
			{
				throw new Astd2InspectionFileException("ErrorNotImplemented");
			}
		}

		///<summary>
		///<see cref="IBandData.Validity"/>.
		///</summary> 
		public ValidityDataTypes Validity
		{
			get{return m_BandRaw.PointRaw.DataValidity;}
			set
			{
				throw new Astd2InspectionFileException("ErrorNotImplemented");
			}
		}
		#endregion
	}
}
