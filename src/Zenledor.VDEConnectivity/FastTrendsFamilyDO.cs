/*
 * Describes a fast trend family for transport. FastTrendsFamilyDO bundles the family record,
 * parameters keyed by number, their order, min/max statistics over a time span, APF links, shaft
 * central line data and raw data. Each parameter is either discrete or continuous, both built on
 * FastTrendParamBaseDO. Each can compute a CRC-32 by writing its defining fields into a memory
 * stream with BinaryWriter and running SharpZipLib's Crc32 over the bytes, so parameters with
 * matching definitions give the same value.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.TagConversionUtilsLib;

namespace Zenledor.VDEConnectivity
{
	[Serializable]
	public sealed class FastTrendStatisticsDO
	{
		#region Construction

		public FastTrendStatisticsDO()
		{			
		}
		#endregion 

		#region Public Properties

		public DateTime BeginTime
		{
			set { m_BeginTime = value; }
			get { return m_BeginTime; }
		}

		public DateTime EndTime
		{
			set { m_EndTime = value; }
			get { return m_EndTime; }
		}

		/// <summary>
		/// The setter stores the given dictionary as it is. The default is an empty Dictionary, so
		/// readers get an empty map until another value is assigned.
		/// </summary>
		public IDictionary<uint, TrendMinMax> TrendMinMaxes
		{
			set { m_TrendMinMaxes = value; }
			get { return m_TrendMinMaxes; }
		}

		#endregion 

		#region Protected Data Members

		private DateTime m_BeginTime;
		private DateTime m_EndTime ;	
		private IDictionary<uint, TrendMinMax> m_TrendMinMaxes = 
			new Dictionary<uint, TrendMinMax>(); 

		#endregion Protected Data Members
	}


	[Serializable]
	public abstract class FastTrendParamBaseDO
	{
		#region Construction

		/// <summary>
		/// The parameter type is fixed here and kept read-only. Each subclass passes its own kind,
		/// Discrete or Continuous, and that value is the first one written into its checksum.
		/// </summary>
		protected FastTrendParamBaseDO(ParameterTypes paramType)
		{						
			m_ParamType = paramType;
			m_ParamProps = new ParameterProperties();
		}
		#endregion

		#region Public Methods

		public abstract int GetCheckSum();

		#endregion

		#region Public Properties

		public ParameterProperties ParamProps
		{
			set { m_ParamProps = value; }
			get { return m_ParamProps; }
		}

		public ParameterTypes ParamType
		{
			get { return m_ParamType; }
		}

		#endregion 
		private ParameterProperties m_ParamProps;		
		private readonly ParameterTypes m_ParamType;
	}

	[Serializable]
	public sealed class DiscreteFastTrendParamDO : FastTrendParamBaseDO
	{
		#region Construction

		public DiscreteFastTrendParamDO() : base(ParameterTypes.Discrete)
		{
			// A new parameter starts with TagConverter's invalid tag value, so the checksum of a
			// parameter whose tag was never set is computed over that value.
			m_TagID = TagConverter.Invalid_Tag_Value;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The checksum covers only the parameter type and the tag. When TagConverter splits the
		/// tag as a vibro parameter, the tag is rebuilt with its channel set to (byte)(sbyte)-1,
		/// that is 255, keeping the element number, parameter tag and axis. The same vibro
		/// parameter on different channels therefore gives one checksum; any other tag is hashed as
		/// it is.
		/// </summary>
		public override int GetCheckSum()
		{
            ICSharpCode.SharpZipLib.Checksum.Crc32 crc32 = new ICSharpCode.SharpZipLib.Checksum.Crc32();

            using (System.IO.MemoryStream buf = new System.IO.MemoryStream())
            using (System.IO.BinaryWriter wr = new System.IO.BinaryWriter(buf))
            {
                crc32.Reset();

                wr.Write((int)ParamType);

                long vibroTag = m_TagID;

                //if it is vibro-parameter - clear channel and line from tag value 
                //(for Discrete calculation purpose)
                ushort ElemNumber = 0;
                byte vibroChannel = 0;
                byte axis = 0;
                ParameterTagIDs paramTag = 0;

                if ( TagConverter.SplitVibroParameterTag(m_TagID, ref ElemNumber, 
                    ref paramTag, ref vibroChannel, ref axis) )
                {
                    //remove channel specificator from tag
                    vibroTag = TagConverter.MakeVibroParameterIntTag(ElemNumber, paramTag, 
                        (byte)System.Convert.ToSByte(-1),
                        axis);                             
                }
                
                wr.Write(vibroTag);

                crc32.Update(buf.ToArray());
            }

            // Crc32.Value is a long holding an unsigned 32-bit result. The cast keeps the low 32
            // bits, so a result above int.MaxValue comes back negative.
            return (int)crc32.Value;
		}

		#endregion

		#region Public Properties

		public long TagID
		{
			set { m_TagID = value; }
			get { return m_TagID; }
		}

		private long m_TagID;

		#endregion 		
	}

	[Serializable]
	public sealed class ContinuousFastTrendParamDO : FastTrendParamBaseDO
	{
		#region Construction

		public ContinuousFastTrendParamDO() : base(ParameterTypes.Continuous)
		{
			// ParamRegion starts as a new region and takes no part in GetCheckSum; SignalType
			// starts as NotSignal.
			m_ParamRegion = new ParamRegionProperties();
			m_SignalType = SignalTypes.NotSignal;
		}
		#endregion

		#region Public Properties

		public ParamRegionProperties ParamRegion
		{
			set { m_ParamRegion = value; }
			get { return m_ParamRegion; }
		}

		public SignalTypes SignalType
		{
			set { m_SignalType = value; }
			get { return m_SignalType; }
		}

		#endregion 

		#region Public Methods

		/// <summary>
		/// Writes the fields in a fixed order: parameter type, unit type, IsCalculated and value
		/// type, then the band data, the parent id for RelOrder01 values, and the signal type with
		/// its extra field. Changing that order, the written types or the set of fields changes
		/// every checksum this method returns.
		/// </summary>
		public override int GetCheckSum()
		{
			ICSharpCode.SharpZipLib.Checksum.Crc32 crc32 = new ICSharpCode.SharpZipLib.Checksum.Crc32();

			using (System.IO.MemoryStream buf = new System.IO.MemoryStream())
			using (System.IO.BinaryWriter wr = new System.IO.BinaryWriter(buf))
			{
				crc32.Reset();

				wr.Write((int)ParamType);
				wr.Write((int)this.ParamProps.UnitType);
				wr.Write(this.ParamProps.IsCalculated);
				wr.Write((int)this.ParamProps.ParameterValueType);

				// Band fields are written only when ParamProps holds a BandProperties object;
				// plain ParameterProperties skip this block.
				if (this.ParamProps is BandProperties)
                {
                    BandProperties band = this.ParamProps as BandProperties;
					wr.Write((int)band.BandType);
					wr.Write(band.LowBandRange);
					wr.Write(band.HighBandRange);

					switch (band.BandType)
					{
						case BandTypes.RelativeOrder:
						case BandTypes.Relative:
						{
							// The cast relies on the band type matching the object: a band that
							// reports Relative or RelativeOrder but is not RelBandProperties
							// throws InvalidCastException.
							RelBandProperties relBand = (RelBandProperties)band;
							wr.Write(relBand.Multiplier);
							wr.Write(relBand.RotationNumber);
							break;
						}

						case BandTypes.Rem:
						{
							RemBandProperties remBand = (RemBandProperties)band;
							// Each relative band of a Rem band adds its multiplier and rotation
							// number in index order, so reordering those bands changes the
							// checksum. Other band types add nothing beyond their type and range.
							for (int i = 0, nBands = remBand.RelBandCount; i < nBands; ++i)
							{
								RelBandProperties relBand = remBand.GetRelBand(i);  
								wr.Write(relBand.Multiplier);
								wr.Write(relBand.RotationNumber);
							}
							break;
						}
					}					
				}

				if (this.ParamProps.ParameterValueType == ValueTypes.RelOrder01)
				{
					wr.Write(this.ParamProps.ParentId);
				}

				wr.Write((int)this.SignalType);

                // Only ACT and PP add the order number. The other listed signal types, and any
                // type not listed, add nothing after the signal type itself.
                switch (this.SignalType)
                {
                    case SignalTypes.ACT:          ///< Vibrational signal, modulating amplitudes. LB, HB, M must be present.
                    case SignalTypes.PP:           ///< Vibrational signal, modulating phases. LB, HB, M must be present.
                        wr.Write(this.ParamProps.OrderNumer);
                        break;

                    case SignalTypes.RPM:          ///< Vibrational signal, modulating rotation speed. LB, HB must be present.
                    case SignalTypes.MACHINE_RPM:  ///< Machine rotation speed.
                    case SignalTypes.STATIC:       ///< Static signal
                    case SignalTypes.LUBE:         ///< Lubricant signal
                    case SignalTypes.IMPULSE:      ///< Mechanic impulse from analogue sensor
                    case SignalTypes.MAIN:         ///< Tower supply main
                    case SignalTypes.USER:         ///< User-defined signal
                        break;
                }

				crc32.Update(buf.ToArray());
			}

			return (int)crc32.Value;
		}

		#endregion 
		private ParamRegionProperties m_ParamRegion;
		private SignalTypes m_SignalType;
	}




	[Serializable]
	public sealed class FastTrendsFamilyDO
	{
		#region Public Properties

		public FamilyInfoCacheItem Family
		{
			set { m_Family = value; }
			get { return m_Family; }
		}
		
		public IDictionary<uint, FastTrendParamBaseDO> Parameters
		{
			set { m_Parameters = value; }
			get { return m_Parameters; }
		}

		public ICollection<uint> ParametersOrder
		{
			set { m_ParametersOrder = value; }
			get { return m_ParametersOrder; }
		}

		public FastTrendStatisticsDO TrendStatistics
		{
			set { m_TrendStatistics = value; }
			get { return m_TrendStatistics; }
		}

		public IList<DeviceAPFData> ApfLinks
		{
			set { m_APFLinks = value; }
			get { return m_APFLinks; }
		}

		public ShaftCentralLineDO ShaftCentralLine
		{
			set { m_ShaftCentralLine = value; }
			get { return m_ShaftCentralLine; }
		}

		public IDictionary<uint, TrendRawDataBaseDO> RawData
		{
			set { m_RawData = value; }
			get { return m_RawData; }
		}

		#endregion

		#region Private Data Members

		private FamilyInfoCacheItem m_Family = new FamilyInfoCacheItem();
		private IDictionary < uint, FastTrendParamBaseDO > m_Parameters = 
			new Dictionary<uint, FastTrendParamBaseDO>();
		/// <summary>
		/// The defaults are empty arrays, which are fixed-size. Calling Add on the default
		/// ParametersOrder or ApfLinks throws NotSupportedException, so a new collection must be
		/// assigned before adding.
		/// </summary>
		public  ICollection<uint> m_ParametersOrder = new uint[]{};
		private FastTrendStatisticsDO m_TrendStatistics = new FastTrendStatisticsDO();

		#region "Multi-Shaft support" related
		private IList<DeviceAPFData> m_APFLinks = new DeviceAPFData[]{};
		private ShaftCentralLineDO m_ShaftCentralLine = new ShaftCentralLineDO();
		#endregion "Multi-Shaft support" related

		private IDictionary<uint, TrendRawDataBaseDO > m_RawData = 
			new Dictionary<uint, TrendRawDataBaseDO >();

		#endregion
	}
}
