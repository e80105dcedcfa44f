/*
 * Parses one wave-properties record of an inspection file in two passes. Scan walks the file from
 * the record start to learn its byte size. It lets PointRaw measure the leading point identifier,
 * adds the fixed field widths for the file version, reads the sync-reference count and then the
 * length of the unit-name string. Fill reads exactly that many bytes into m_RawData, has PointRaw
 * parse the identifier from offset 0, and records the byte index of every later field. The
 * accessors decode fields from that buffer on demand and back the IWaveRaw properties, so Fill
 * must have run before any of them is used.
 */
using System ;
using System.Text ;
using Zenledor.DomainObjects ;
using Zenledor.AstdFilesCommon.Raw;
namespace Zenledor.AstdFilesCommon.Astd2Inspection.Raw  {
	// Свойства волн
    internal sealed class WaveRaw: BaseRaw,IWaveRaw
	{
		// смещения относительно конца идентификатора точки
		private int			idx_MeasureUnitType			;
		/// <summary>
		/// Byte indexes into m_RawData, all set by Fill; the first equals the size of the point
		/// identifier, and each later one adds the width of the field before it.
		/// </summary>
		private int			idx_MaxWaveFreq				;
		private int			idx_WaveSamples				;
		private int			idx_MaxWaveFreqSys			;
		private int			idx_WaveSamplesSys			;
		private int			idx_AverageType				;
		private int			idx_AverageNumber			;
		private int			idx_Attenuation				;
		private int			idx_AverageSyncType			;
		private int			idx_MinValueConf			;
		private int			idx_MaxValueConf			;
		private int			idx_CoeffA					;
		private int			idx_CoeffB					;
		private int			idx_DataPosition			;
		private int			idx_SyncWavesRefsAmt		;
		private int			idx_SyncWavesRefsArray		;
		private int			idx_MeasureUnitName			;

		/// <summary>
		/// After Scan this holds the identifier's file position and size; Fill overwrites it with
		/// its place inside m_RawData, where parsing starts at 0.
		/// </summary>
		private BINARY_DATA	m_PointPlace				;
		private PointRaw	m_PointRaw					;
		
		internal WaveRaw(int Version,int CodePage,long TimeBias):base(Version,CodePage,TimeBias)
		{
			// The point identifier parser gets the same version, code page and time bias, so it
			// sizes and decodes the leading identifier consistently with this record.
			m_PointRaw = new PointRaw(Version,CodePage,TimeBias);
		}
		
		internal override	void	Scan(IASTD2InspectionRaw ASTD2InspectionRaw, ref BINARY_DATA spot)
		{
			// Moves the shared file cursor to the record start before the point parser reads from
			// it.
			ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position;

			BINARY_DATA	PointSpot;
			PointSpot = new BINARY_DATA();
			// A fresh spot at the record start goes to PointRaw, which reports back how many bytes
			// the identifier occupies.
			PointSpot.Position	= spot.Position;
			PointSpot.Size		= 0;
			m_PointRaw.Scan(ASTD2InspectionRaw,ref PointSpot);

			m_PointPlace.Position = PointSpot.Position;
			m_PointPlace.Size		= PointSpot.Size;

			// The record size starts from the identifier size and grows field by field; these
			// widths must match the offsets computed in Fill.
			spot.Size = m_PointPlace.Size;

			spot.Size += 2;	//MeasureUnitType
			spot.Size += 4;	//MaxWaveFreq
			// Version 6 and later store sample counts in 4 bytes, older files in 2.
			if( m_Version<6 )
				spot.Size += 2;	//WaveSamples
			else
				spot.Size += 4;	//WaveSamples
			spot.Size += 4;	//MaxWaveFreqSys
			if( m_Version<6 )
				spot.Size += 2;	//WaveSamplesSys
			else
				spot.Size += 4;	//WaveSamplesSys
			spot.Size += 2;	//AverageType
			spot.Size += 2;	//AverageNumber
			spot.Size += 4;	//Attenuation
			spot.Size += 2;	//AverageSyncType
			spot.Size += 4;	//MinValueConf
			spot.Size += 4;	//MaxValueConf
			// Both coefficients exist only from version 4 on, so a version 6 record has 48 bytes
			// of fixed fields after the identifier and a version 3 record has 36.
			if( m_Version>=4 )
			{
				spot.Size += 8;	//CoeffA and CoeffB
			}
			spot.Size += 4;	//Data position

			// The sync-reference count follows the fixed fields, so the cursor is placed there to
			// read it.
			ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position+spot.Size;

			ushort SincSets = ASTD2InspectionRaw.ASTDCommonFile.ReadUInt16();
			spot.Size += 2;

			// Each sync reference takes 6 bytes, so three references add 18 bytes; the unit-name
			// string begins right after them.
			spot.Size += 6u*SincSets;
			ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position+spot.Size;
			// The record ends with the string whose length ReadStringLength reports at the current
			// cursor.
			spot.Size += ASTD2InspectionRaw.ReadStringLength();
		}

		internal override	void	Fill(IASTD2InspectionRaw ASTD2InspectionRaw, ref BINARY_DATA spot)
		{
			// Keeps the file object, because decoding the unit name later needs its CodePage.
			m_ASTD2InspectionRaw=ASTD2InspectionRaw;
			m_RawSpot.Position	= spot.Position;
			m_RawSpot.Size		= spot.Size;

			try
			{
				m_ASTD2InspectionRaw.ASTDCommonFile.Position = m_RawSpot.Position;
				// Reads the whole record, sized by Scan, into m_RawData in one block.
				m_ASTD2InspectionRaw.ASTDCommonFile.ReadBlock(out m_RawData,m_RawSpot.Size);
			}
			catch(Exception ex)
			{
				// Errors already of the inspection-file kind pass through unchanged; any other
				// read failure is wrapped under one message key, with the original kept as the
				// inner exception.
				if( ex is Astd2InspectionFileException )
					throw;
				throw new Astd2InspectionFileException("ErrorReadingWaveRawDataFromFile",ex);
			}

			BINARY_DATA	PointSpot;
			PointSpot = new BINARY_DATA();
			PointSpot.Position	= 0;
			PointSpot.Size		= 0;
			// Parsing from buffer offset 0 tells how many bytes the identifier takes inside
			// m_RawData, and every field index below starts from there.
			m_PointRaw.Assume(ref m_RawData,ref PointSpot);

			m_PointPlace.Position = PointSpot.Position;
			m_PointPlace.Size		= PointSpot.Size;

			// Example for version 6 with a 20-byte identifier: MeasureUnitType at 20, MaxWaveFreq
			// at 22, WaveSamples at 26, MaxWaveFreqSys at 30, and the sync count at 68.
			int offs = (int)m_PointPlace.Size;
			
			idx_MeasureUnitType = offs;		offs += 2;
			idx_MaxWaveFreq = offs;			offs += 4;
			idx_WaveSamples = offs;
			if( m_Version<6 )
				offs += 2;
			else
				offs += 4;
			idx_MaxWaveFreqSys = offs;		offs += 4;
			idx_WaveSamplesSys = offs;
			if( m_Version<6 )
				offs += 2;
			else
				offs += 4;
			idx_AverageType = offs;			offs += 2;
			idx_AverageNumber = offs;		offs += 2;
			idx_Attenuation = offs;			offs += 4;
			idx_AverageSyncType = offs;		offs += 2;
			idx_MinValueConf = offs;		offs += 4;
			idx_MaxValueConf = offs;		offs += 4;
			if( m_Version<4 )
			{
				// Minus one marks the coefficients as absent in files older than version 4; the
				// coefficient accessors then return 0.
				idx_CoeffA = -1;
				idx_CoeffB = -1;
			}
			else
			{
				idx_CoeffA = offs;			offs += 4;
				idx_CoeffB = offs;			offs += 4;
			}
			idx_DataPosition = offs;		offs += 4;
			idx_SyncWavesRefsAmt = offs;	offs += 2;
			idx_SyncWavesRefsArray = offs;
			// The stored sync count decides where the unit name starts: with the count at 68 and
			// two references, the array begins at 70 and the name at 82.
			ushort SincSets = BitConverter.ToUInt16(this.m_RawData,idx_SyncWavesRefsAmt);
			idx_MeasureUnitName = offs + 6*SincSets;
		}

		#region Overrides

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();		
			// Builds a multi-line text dump of every decoded field, then the data set identifier
			// and each sync reference with its point number and identifier.
			sb.Append(string.Format("ИДЕНТИФИКАТОР ИЗМЕРЕНИЯ:\r\n{0}\r\n", _PointRaw().ToString()));
			sb.Append(string.Format("ВОЛНА:\r\n"));
			sb.Append(string.Format("MaxWaveFreq: \t\t{0}\r\n"		, _MaxWaveFreq().ToString()));
			sb.Append(string.Format("WaveSamples: \t\t{0}\r\n"		, _WaveSamples().ToString()));
			sb.Append(string.Format("MaxWaveFreqSys: \t\t{0}\r\n"	, _MaxWaveFreqSys().ToString()));
			sb.Append(string.Format("WaveSamplesSys: \t\t{0}\r\n"	, _WaveSamplesSys().ToString()));
			sb.Append(string.Format("AverageType: \t\t{0}\r\n"		, _AverageType().ToString()));
			sb.Append(string.Format("AverageNumber: \t\t{0}\r\n"	, _AverageNumber().ToString()));
			sb.Append(string.Format("Attenuation: \t\t{0}\r\n"		, _Attenuation().ToString()));
			sb.Append(string.Format("AverageSyncType: \t\t{0}\r\n"	, _AverageSyncType().ToString()));
			sb.Append(string.Format("MinValueConf: \t\t{0}\r\n"		, _MinValueConf().ToString()));
			sb.Append(string.Format("MaxValueConf: \t\t{0}\r\n"		, _MaxValueConf().ToString()));
			sb.Append(string.Format("CoeffA: \t\t\t{0}\r\n"			, _CoeffA().ToString()));
			sb.Append(string.Format("CoeffB: \t\t\t{0}\r\n"			, _CoeffB().ToString()));
			sb.Append(string.Format("MeasureUnitType: \t\t{0}\r\n"	, _MeasureUnitType().ToString()));
			sb.Append(string.Format("MeasureUnitName: \t\t{0}\r\n"	, _MeasureUnitName()));
			sb.Append(string.Format("\r\nДАННЫЕ ВОЛНЫ:\r\n\tИдентификатор:\t{0}\r\n",DataSetID().ToString()));
			for( ushort i=0; i<SincDataSets(); i++ )
			{
				sb.Append(string.Format("\r\nСИНХРОВОЛНА[{0}]",i.ToString()));
				sb.Append(string.Format("\r\n\tТочка снятия:\t{0}",SincDataSetPointNum(i).ToString()));
				sb.Append(string.Format("\r\n\tИдентификатор:\t{0}\r\n",SincDataSetID(i).ToString()));
			}
			return sb.ToString();
		}
		#endregion // Overrides

		#region Private Member Methods

		private	IPointRaw	_PointRaw()
		{
			return m_PointRaw;
		}

		private UnitTypes	_MeasureUnitType()
		{
			// Fields are decoded with BitConverter, which uses the byte order of the running
			// machine.
			return (UnitTypes)BitConverter.ToInt16(this.m_RawData,idx_MeasureUnitType);
		}
		private float	_MaxWaveFreq()
		{
			return BitConverter.ToSingle(this.m_RawData,idx_MaxWaveFreq);
		}

		private float	_MaxWaveFreqSys()
		{
			return BitConverter.ToSingle(this.m_RawData,idx_MaxWaveFreqSys);
		}

		/// <summary>
		/// Reads 4 bytes. For versions below 6 the field is 2 bytes wide, so only 2 bytes are
		/// read.
		/// </summary>
		private uint	_WaveSamples()
		{
			if( m_Version<6 )
				return BitConverter.ToUInt16(this.m_RawData,idx_WaveSamples);
			return BitConverter.ToUInt32(this.m_RawData,idx_WaveSamples);
		}

		private uint	_WaveSamplesSys()
		{
			if( m_Version<6 )
				return BitConverter.ToUInt16(this.m_RawData,idx_WaveSamplesSys);
			return BitConverter.ToUInt32(this.m_RawData,idx_WaveSamplesSys);
		}

		private short	_AverageType()
		{
			return BitConverter.ToInt16(this.m_RawData,idx_AverageType);
		}

		private ushort	_AverageNumber()
		{
			return BitConverter.ToUInt16(this.m_RawData,idx_AverageNumber);
		}

		private float	_Attenuation()
		{
			return BitConverter.ToSingle(this.m_RawData,idx_Attenuation);
		}
		private ushort	_AverageSyncType()
		{
			return BitConverter.ToUInt16(this.m_RawData,idx_AverageSyncType);
		}

		private float	_MinValueConf()
		{
			return BitConverter.ToSingle(this.m_RawData,idx_MinValueConf);
		}

		private float	_MaxValueConf()
		{
			return BitConverter.ToSingle(this.m_RawData,idx_MaxValueConf);
		}
		private float	_CoeffA()
		{
			// Versions below 4 have no coefficients, so 0 is returned instead of reading the
			// buffer.
			if( idx_CoeffA!=-1 )
				return BitConverter.ToSingle(this.m_RawData,idx_CoeffA);
			return 0;
		}

		private float	_CoeffB()
		{
			if( idx_CoeffB!=-1 )
				return BitConverter.ToSingle(this.m_RawData,idx_CoeffB);
			return 0;
		}

		private uint		DataSetID()
		{
			if( idx_DataPosition==-1 )
				throw new Astd2InspectionFileException("ErrorWaveDataNotExists");
			return BitConverter.ToUInt32(m_RawData,idx_DataPosition);
		}

		private ushort		SincDataSets()
		{
			if( idx_SyncWavesRefsAmt==-1 )
				return 0;
			return BitConverter.ToUInt16(m_RawData,idx_SyncWavesRefsAmt);
		}

		private ushort		SincDataSetPointNum(ushort Idx)
		{
			// Any index not below the stored count throws instead of reading past the array.
			if( Idx>=SincDataSets() )
				throw new Astd2InspectionFileException("ErrorWrongSincWavePointNumIndex");
			if( idx_SyncWavesRefsArray==-1 )
				throw new Astd2InspectionFileException("ErrorSincWavePointNumNotExists");
			// Entries are 6 bytes apart and the 2-byte point number sits at the entry start, so
			// index 2 reads at the array index plus 12.
			return BitConverter.ToUInt16(m_RawData,idx_SyncWavesRefsArray+(Idx*6));
		}

		private uint		SincDataSetID(ushort Idx)
		{
			if( Idx>=SincDataSets() )
				throw new Astd2InspectionFileException("ErrorWrongSincWaveIDIndex");
			if( idx_SyncWavesRefsArray==-1 )
				throw new Astd2InspectionFileException("ErrorSincWaveIDNotExists");
			// The 4-byte identifier follows the point number two bytes into the same entry, so
			// index 2 reads at the array index plus 14.
			return BitConverter.ToUInt32(m_RawData,idx_SyncWavesRefsArray+(Idx*6)+2);
		}

		private	string		_MeasureUnitName()
		{
			// The name is stored as a one-byte length followed by that many bytes and decoded with
			// the file's code page, so it holds at most 255 bytes.
			return Encoding.GetEncoding(m_ASTD2InspectionRaw.CodePage).GetString(m_RawData,idx_MeasureUnitName+1,m_RawData[idx_MeasureUnitName]);
		}

		#endregion Private Member Methods
		#region IWaveRaw Members
		
		/// <summary>
		/// Each IWaveRaw member is an explicit implementation that forwards to the matching private
		/// accessor, so these properties are reachable only through the interface.
		/// </summary>
		Zenledor.AstdFilesCommon.Raw.IPointRaw Zenledor.AstdFilesCommon.Raw.IWaveRaw.PointRaw
		{
			get	{ return _PointRaw(); }
		}

		UnitTypes Zenledor.AstdFilesCommon.Raw.IWaveRaw.MeasureUnitType
		{
			get	{ return _MeasureUnitType(); }
		}

		float Zenledor.AstdFilesCommon.Raw.IWaveRaw.MaxWaveFreq
		{
			get	{ return _MaxWaveFreq(); }
		}

		uint Zenledor.AstdFilesCommon.Raw.IWaveRaw.WaveSamples
		{
			get	{ return _WaveSamples(); }
		}

		float Zenledor.AstdFilesCommon.Raw.IWaveRaw.MaxWaveFreqSys
		{
			get	{ return _MaxWaveFreqSys(); }
		}

		uint Zenledor.AstdFilesCommon.Raw.IWaveRaw.WaveSamplesSys
		{
			get	{ return _WaveSamplesSys(); }
		}

		short Zenledor.AstdFilesCommon.Raw.IWaveRaw.AverageType
		{
			get	{ return _AverageType(); }
		}

		ushort Zenledor.AstdFilesCommon.Raw.IWaveRaw.AverageNumber
		{
			get	{ return _AverageNumber(); }
		}

		float Zenledor.AstdFilesCommon.Raw.IWaveRaw.Attenuation
		{
			get	{ return _Attenuation(); }
		}

		ushort Zenledor.AstdFilesCommon.Raw.IWaveRaw.AverageSyncType
		{
			get	{ return _AverageSyncType();}
		}

		float Zenledor.AstdFilesCommon.Raw.IWaveRaw.MinValueConf
		{
			get	{ return _MinValueConf(); }
		}

		float Zenledor.AstdFilesCommon.Raw.IWaveRaw.MaxValueConf
		{
			get	{ return _MaxValueConf(); }
		}

		float Zenledor.AstdFilesCommon.Raw.IWaveRaw.CoeffA
		{
			get	{ return _CoeffA(); }
		}

		float Zenledor.AstdFilesCommon.Raw.IWaveRaw.CoeffB
		{
			get	{ return _CoeffB(); }
		}

		uint Zenledor.AstdFilesCommon.Raw.IWaveRaw.DataSetID
		{
			get	{ return DataSetID(); }
		}

		ushort Zenledor.AstdFilesCommon.Raw.IWaveRaw.SincDataSets
		{
			get	{ return SincDataSets(); }
		}

		ushort Zenledor.AstdFilesCommon.Raw.IWaveRaw.SincDataSetPointNum(ushort Idx)
		{
			return SincDataSetPointNum(Idx);
		}

		uint Zenledor.AstdFilesCommon.Raw.IWaveRaw.SincDataSetID(ushort Idx)
		{
			return SincDataSetID(Idx);
		}

		string Zenledor.AstdFilesCommon.Raw.IWaveRaw.MeasureUnitName
		{
			get	{ return _MeasureUnitName(); }
		}

		#endregion
	}

}
