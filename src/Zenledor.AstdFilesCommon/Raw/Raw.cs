/*
 * Declares the shared raw-file contracts: the open modes, the sample types of stored data, the
 * top-level raw inspection interface with header values, record counts and indexed record getters,
 * and the low-level file interface. All readers share one cursor on that file interface. Record
 * parsers such as WaveRaw set Position on ASTDCommonFile before each read, so any code reading
 * through it must place the cursor first instead of relying on where the previous reader left it.
 */
using System;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using Zenledor.AstdFilesCommon.Astd2Inspection.Map;

namespace Zenledor.AstdFilesCommon.Raw
{
    #region Enumerations
    
    public enum ASTD_FILE_OPEN_MODE
	{
		omUnknown	=	0,
		omRead		=	1,
		omWrite		=	2,
		omModify	=	3
	}

	public enum DataSampleType
	{
		/// <summary>
		/// 16-битные Integer. Используются для сырых данных волн.
		/// </summary>
		WORD		=	0,
		/// <summary>
		/// 32-битные Integer. Не используются.
		/// </summary>
		DWORD		=	1,
		/// <summary>
		/// 32-битные Float. Используются для расчётных результатов и данных спектров.
		/// </summary>
		FLOAT		=	2
	}
    #endregion

    #region Interfaces
    #region IASTD2InspectionRaw
	[	Guid("AC1A5312-4AF3-46a9-ABB7-6C83E56BED73"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	ComVisible(true)]
	public interface IASTD2InspectionRaw
	{
		/// <summary>
		/// Version and CodePage drive record parsing: WaveRaw picks field widths from Version and
		/// decodes its unit-name string with CodePage.
		/// </summary>
		int		Version		{ get; }
		int		CodePage	{ get; }
		int		TimeBias	{ get; }
		uint	CompanyID	{ get; }
		string	CompanyName	{ get; }
		uint	PlantID		{ get; }
		string	PlantName	{ get; }
		uint	WorkShopID	{ get; }
		string	WorkShopName{get; }
		//////////////////////////////////////////
		System.DateTime	ReadFileTime();
		/// <summary>
		/// WaveRaw calls this with the cursor already at a string and adds the returned value to
		/// its record size.
		/// </summary>
		ushort			ReadStringLength();
		ushort			ReadString(out string subject);
		/////////////////////////////////////////
		ushort				Machines		{get;}
		IMachineRaw			MachineRaw		(ushort Idx);
		////////////////
		ushort				Waves			{get;}
		IWaveRaw			WaveRaw			(ushort Idx);
		////////////////
		ushort				Spectrums		{get;}
		ISpectrumRaw		SpectrumRaw		(ushort Idx);
		////////////////
		ushort				Parameters		{get;}
		IParameterRaw		ParameterRaw	(ushort Idx);
		////////////////
		ushort				Bands			{get;}
		IBandRaw			BandRaw			(ushort Idx);
		////////////////
		ushort				WaveDataSets	{get;}
		/// <summary>
		/// An int constant such as 5 resolves to the ushort overload, because ushort converts
		/// implicitly to uint; pass a uint value to select the identifier lookup.
		/// </summary>
		IDataSetRaw			WaveDataSet		(ushort Idx);
		IDataSetRaw			WaveDataSet		(uint DataSetID);
		////////////////
		uint				SincWaveDataSets{get;}
		ISyncDataSetRaw		SincWaveDataSet	(ushort Idx);
		ISyncDataSetRaw		SincWaveDataSet	(uint SincDataSetID);
		////////////////
		IASTDCommonFile		ASTDCommonFile {get;}
		////////////////
		IASTD2InspectionMap ASTD2InspectionMap{get;}
	}
	#endregion // IASTD2InspectionRaw

	#region IASTDCommonFile
    [	Guid("03F6F1FD-F2B2-4bc4-86D3-4AAFE3D49405"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	ComVisible(true)]
	public interface IASTDCommonFile
	{
		void		Open( string fileName, ASTD_FILE_OPEN_MODE openMode ) ;
		void		Close() ;
		bool		Sign() ;
		uint		CRC32{get;}
		ASTD_FILE_OPEN_MODE	OpenMode{get;}
		bool				Opened{get;}
		string		Name{get;}
		long		Size{get;}
		/// <summary>
		/// Position is the single cursor used by every read that takes no explicit file position;
		/// WaveRaw sets it before each read.
		/// </summary>
		long		Position{get;set;}

		long		Seek( long offset, System.IO.SeekOrigin origin ) ;

		void		ReadByte( out byte subject ) ;
		byte		ReadByte( ) ;
		void		ReadUInt16( out UInt16 subject ) ;
		void		WriteUInt16( UInt16 subject ) ;
		UInt16		ReadUInt16(  ) ;
		void		ReadUInt32( out UInt32 subject ) ;
		void		WriteUInt32( UInt32 subject ) ;
		UInt32		ReadUInt32(  ) ;
		void		ReadInt64( out Int64 subject ) ;
		void		WriteInt64( Int64 subject ) ;
		Int64		ReadInt64(  ) ;
		void		ReadInt32( out Int32 subject ) ;
		void		WriteInt32( Int32 subject ) ;
		Int32		ReadInt32(  ) ;
		void		ReadFloat( out float subject ) ;
		void		WriteFloat( float subject ) ;
		float		ReadFloat(  ) ;


		/// <summary>
		/// One overload takes an explicit file position; WaveRaw.Fill uses the other one after
		/// setting Position and passes the size that Scan found.
		/// </summary>
		void		ReadBlock(long filePos, uint dataSize,	out	byte[] Buffer ) ;
		void		ReadBlock(	out	byte[] pBuffer,		UInt32 nLength	 ) ;
		void		WriteBlock(long filePos, uint dataSize,	ref byte[] Buffer ) ;
		void		WriteBlock( ref byte[] pBuffer, UInt32 nLength ) ;
		void		CopyBlock(Int64 lPos,		UInt32 nLength,	System.IO.FileStream dstFile);

		void		ReadSignature(out byte[] signature);
	}

	#endregion	// IASTDCommonFile
	#endregion	// Interfaces
}
