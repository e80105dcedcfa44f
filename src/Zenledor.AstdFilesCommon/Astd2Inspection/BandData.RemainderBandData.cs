/*
 * Wraps the raw record of a remainder band as band data. The IDs of the bands it refers to are
 * read from the raw relative-bands record, but the band objects themselves must be supplied later
 * through SetRelativeBandsRef. Until then Bands returns an empty array. Properties is rebuilt on
 * every read from the raw band's range, unit name and unit type, with fixed values for the rest.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon.Astd2Inspection.Raw;
using TRaw = Zenledor.AstdFilesCommon.Raw;
using TMap = Zenledor.AstdFilesCommon.Astd2Inspection.Map;

namespace Zenledor.AstdFilesCommon.Astd2Inspection
{
	/// <summary>
	/// Представляет данные остаточной полосы.
	/// </summary>
	internal sealed class RemainderBandData : BandData, IAST2RemainderBandData, IBandData
	{
		#region Data Members
		/// <summary>
		/// Объект, представляющий собой сырые данные ссылок на относительные полосы.
		/// </summary>
		private readonly TRaw.IRelativeBandsRaw m_RelatedBandsRaw;

		/// <summary>
		/// Ссылки на режущие полосы.
		/// </summary>
		private IBandData[] m_RelBands = new IBandData[0];
		#endregion

		#region Construction and Destruction
		internal RemainderBandData(TRaw.IASTD2InspectionRaw astd2InspectionRaw, TRaw.IBandRaw remainderBandRaw) : 
			base (astd2InspectionRaw, remainderBandRaw)
		{
			// The relative-bands record is taken once from the raw band and kept, so
			// RelativeBandsID reads through it on each access.
			m_RelatedBandsRaw = remainderBandRaw.RelativeBandsRaw;
		}
		#endregion

		#region Data Properties
		internal ushort[] RelativeBandsID
		{
			get
			{
				ushort[] relativeBands;
				// The raw record fills the array through an out parameter. No copy or caching
				// happens here.
				m_RelatedBandsRaw.RelativeBandsRefs(out relativeBands);
				return relativeBands;
			}
		}
		#endregion

		#region IAST2RemainderBandData
		internal void SetRelativeBandsRef(IBandData[] cuttingBands)
		{
			// The caller's array is stored as given. Bands copies it on read, so callers of Bands
			// cannot change this stored reference set.
			m_RelBands = cuttingBands;
		}

		IBandData[] IAST2RemainderBandData.Bands
		{
			get
			{
				// The copy has the same length as the stored array and holds the same band
				// objects, not clones of them.
				IBandData[] outValue= new IBandData[m_RelBands.Length];
				m_RelBands.CopyTo(outValue, 0);
				return outValue;
			}
		}

		void IAST2RemainderBandData.AddReferenceToBand(IBandData band)
		{
			throw new Astd2InspectionFileException("ErrorNotImplemented");
		}
		#endregion
		/// <summary>
		/// <see cref="IBandData.Properties"/>.
		/// </summary>
		BandProperties IBandData.Properties
		{
			get 
			{
				BandProperties bandProperties = new BandProperties();
				// A new GUID is made on every read, so two reads of Properties give records with
				// different identifiers.
				bandProperties.Identifier = Guid.NewGuid();
				bandProperties.OrderNumer = -1;
				bandProperties.BandType = BandTypes.btFixed;
				bandProperties.LowBandRange = m_BandRaw.LowRange;
				bandProperties.HighBandRange = m_BandRaw.HighRange;
				bandProperties.Name = m_BandRaw.MeasureUnitName;
				bandProperties.DataSize = DataSizes.dsReal4;
				bandProperties.DataType = DataTypes.dtFRF;
				bandProperties.ParameterValueType = ValueTypes.vtValue;

				// This later assignment is what the record ends up with, so the returned band type
				// is btResidual, not btFixed.
				bandProperties.BandType = BandTypes.btResidual;
				bandProperties.UnitType = m_BandRaw.MeasureUnitType;
				return bandProperties;
			}
			set
			{
				throw new Astd2InspectionFileException("ErrorNotImplemented");
			}
		}
	}
}
