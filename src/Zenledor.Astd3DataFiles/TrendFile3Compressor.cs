/*
 * Copies a trend file into a new file of the same detected type and marks every copied trend as
 * compressed. Compress opens the source for reading and the destination for creating. It then
 * copies file metadata and families first and trends second. For each trend it creates a matching
 * destination trend of the same shape and copies the tag, descriptor, band properties, values,
 * validities and states into it. On any failure the partly written destination is closed and
 * deleted, and the error is rethrown wrapped in Astd3DataFileException.
 */
using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;
using Astd3DataFileLib;
using System.IO;


namespace Zenledor.Astd3DataFiles
{
	/// <summary>
	/// Exposed to COM with a fixed GUID and no generated class interface, so COM clients reach it
	/// only through ITrendFile3Compressor.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None),
	GuidAttribute("0AD2757A-BFF6-4c64-80E0-A159FC41A479")]
	[ComVisible(true)]
	public sealed class TrendFile3Compressor : ITrendFile3Compressor
	{
		#region ITrendFile3Compressor 
		public void Compress(string srcFileName, string dstFileName)
		{
			Astd3TndFile3	srcFile = null;
			Astd3TndFile3	dstFile = null;
			try
			{
				// The type detected from the source is used for both files, so the output keeps
				// the source's format.
				Astd3DataFileTypes fileType = new CheckFileType().GetFileType(srcFileName);

				srcFile = new Astd3TndFile3(fileType);
				srcFile.Open(srcFileName, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);

				dstFile = new Astd3TndFile3(fileType);
				// The destination is opened only after the source has opened; if reading the
				// source fails, dstFile is still null and the catch leaves dstFileName alone.
				dstFile.Open(dstFileName, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE);

				CopyMetaData(srcFile, dstFile);
				CopyData(srcFile, dstFile);
				
			}
			catch(Exception ex)
			{
				if(dstFile != null)
				{
					dstFile.Close();
					// Nulling the reference stops the finally block from closing the destination a
					// second time.
					dstFile = null;
					// Deleting removes the partly written output so that no half-copied file
					// remains.
					File.Delete(dstFileName);
				}
				// The original exception is kept as the inner exception, and the source is still
				// closed by the finally block.
				throw new Astd3DataFileException(ex.Message, ex);

			}
			finally
			{
				if(srcFile != null)
				{
					srcFile.Close();
				}
				// Reached with a non-null destination only on success, because the catch path has
				// already closed it and set it to null.
				if(dstFile != null)
				{
					dstFile.Close();
				}
			}


		}
		#endregion
	

		#region file metadata
		/// <summary>
		/// Copies file-level properties first and families last; trends are copied separately by
		/// CopyData afterwards.
		/// </summary>
		private static void CopyMetaData(ITndFile3 srcFile, ITndFile3 dstFile)
		{
			//1. copy plant properties: system id
			dstFile.SystemID	=	srcFile.SystemID;

			//2. copy file properties: slice id, machine id, machine name
			dstFile.SliceID			=	srcFile.SliceID;
			dstFile.MachineID		=	srcFile.MachineID;
			dstFile.MachineUniqueID	=	srcFile.MachineUniqueID;
			dstFile.MachineName		=	srcFile.MachineName;

			//3. copy machine state information
			dstFile.HasRunningState		=	srcFile.HasRunningState;
			dstFile.MachineState		=	srcFile.MachineState;

			//4. copy families
			CopyFamilies(srcFile, dstFile);

			
		}
		/// <summary>
		/// For each source family, creates a destination family and copies its name, order number,
		/// identifier and the member tag IDs, matched by position.
		/// </summary>
		private static void CopyFamilies(ITndFile3 srcFile, ITndFile3 dstFile)
		{
			IFamily3 dstNewFamily;
			int		 iFamilyMemberCount;
			foreach(IFamily3 srcFamily in srcFile.Families)
			{
				dstNewFamily = dstFile.CreateFamily();
				//FamilyProperties
				dstNewFamily.FamilyProperties.Name			= srcFamily.FamilyProperties.Name;
				dstNewFamily.FamilyProperties.OrderNumer	= srcFamily.FamilyProperties.OrderNumer;
				dstNewFamily.FamilyProperties.Identifier	= srcFamily.FamilyProperties.Identifier;
				//FamilyMembers
				dstNewFamily.CreateFamilyMembers(srcFamily.FamilyMembers.Length);
				// The loop runs over the destination array, which was requested with the source's
				// member count.
				for(iFamilyMemberCount = 0; iFamilyMemberCount < dstNewFamily.FamilyMembers.Length; iFamilyMemberCount++)
				{
					dstNewFamily.FamilyMembers[iFamilyMemberCount].TagID = srcFamily.FamilyMembers[iFamilyMemberCount].TagID;
				}

			}


		}
		#endregion

		#region trend data

		/// <summary>
		/// Walks trend indexes from 0 to TrendCount-1; the tag, descriptor and data are all read
		/// with the same index, so they describe the same trend.
		/// </summary>
		private static void CopyData(ITndFile3 srcFile, ITndFile3 dstFile)
		{
			//copy all trends
			for(int iTrendCounter = 0; iTrendCounter < srcFile.TrendCount; iTrendCounter++)
			{
				IParamTag3			srcParamTag			= srcFile.ParamTags[iTrendCounter];
				ITrendDescriptor3	srcTrendDescriptor	= srcFile.GetTrendDescriptor(iTrendCounter);
				ITrendData3			srcTrendData		= srcFile.GetTrendData(iTrendCounter);
				CopyTrend(srcParamTag, srcTrendDescriptor, srcTrendData, dstFile);
			}
		}
		/// <summary>
		/// Creates the destination trend with the source's max value count, band type, trend type
		/// and data type, then fills in the objects it returns.
		/// </summary>
		private static void CopyTrend
			(IParamTag3 srcParamTag, ITrendDescriptor3 srcTrendDescriptor, ITrendData3 srcTrendData, 
			 ITndFile3 dstFile)
		{
			int				iMaxValuesCount	 = srcTrendDescriptor.MaxValuesCount;
			BandTypes		bandType		 = srcTrendDescriptor.BandType;
			TrendTypes		trendType		 = srcTrendDescriptor.TrendType;
			DataTypes		trendDataType	 = srcTrendDescriptor.TrendDataType;

			IParamTag3			dstParamTag;
			ITrendDescriptor3	dstTrendDescriptor;
			ITrendData3			dstTrendData;

			dstFile.CreateTrend(iMaxValuesCount, 
								bandType, 
								trendType, 
								trendDataType, 
								out dstParamTag,
								out dstTrendDescriptor,
								out dstTrendData);

			dstParamTag.Tag64.TagID	= srcParamTag.Tag64.TagID;
			dstParamTag.BeginTime	= srcParamTag.BeginTime;
			dstParamTag.MinValue	= srcParamTag.MinValue;
			dstParamTag.MaxValue	= srcParamTag.MaxValue;
			dstParamTag.TimeTag		= srcParamTag.TimeTag;


			dstTrendDescriptor.OrderNumber	= srcTrendDescriptor.OrderNumber;
			// Compressed is set to true whatever the source says; together with UseDataCompression
			// in CopyTrendData, this is what compresses the output.
			dstTrendDescriptor.Compressed	= true;
			dstTrendDescriptor.TimeStep		= srcTrendDescriptor.TimeStep;
			// Boundaries are optional: the destination object is created and its min and max
			// copied only when the source has them.
			if(srcTrendDescriptor.FloatBoundaries != null)
			{
				dstTrendDescriptor.CreateFloatBoundaries();
				dstTrendDescriptor.FloatBoundaries.MinFloat	= srcTrendDescriptor.FloatBoundaries.MinFloat;
				dstTrendDescriptor.FloatBoundaries.MaxFloat	= srcTrendDescriptor.FloatBoundaries.MaxFloat;
			}
			if(srcTrendDescriptor.IntBoundaries != null)
			{
				dstTrendDescriptor.CreateIntBoundaries();
				dstTrendDescriptor.IntBoundaries.MinInt	= srcTrendDescriptor.IntBoundaries.MinInt;
				dstTrendDescriptor.IntBoundaries.MaxInt	= srcTrendDescriptor.IntBoundaries.MaxInt;
			}
			dstTrendDescriptor.SignalType	= srcTrendDescriptor.SignalType;

			dstTrendDescriptor.PProperties.Name						= srcTrendDescriptor.PProperties.Name;
			dstTrendDescriptor.PProperties.ParameterValueType		= srcTrendDescriptor.PProperties.ParameterValueType;
			dstTrendDescriptor.PProperties.UnitType					= srcTrendDescriptor.PProperties.UnitType;
			dstTrendDescriptor.Description							= srcTrendDescriptor.Description;
			dstTrendDescriptor.Region.HaveHighAlarmLevel			= srcTrendDescriptor.Region.HaveHighAlarmLevel;
			dstTrendDescriptor.Region.HaveHighWarningLevel			= srcTrendDescriptor.Region.HaveHighWarningLevel;
			dstTrendDescriptor.Region.HaveLowAlarmLevel				= srcTrendDescriptor.Region.HaveLowAlarmLevel;
			dstTrendDescriptor.Region.HaveLowWarningLevel			= srcTrendDescriptor.Region.HaveLowWarningLevel;
			dstTrendDescriptor.Region.HighAlarmLevel				= srcTrendDescriptor.Region.HighAlarmLevel;
			dstTrendDescriptor.Region.HighWarningLevel				= srcTrendDescriptor.Region.HighWarningLevel;
			dstTrendDescriptor.Region.LowAlarmLevel					= srcTrendDescriptor.Region.LowAlarmLevel;
			dstTrendDescriptor.Region.LowWarningLevel				= srcTrendDescriptor.Region.LowWarningLevel;

			// Band properties and values are copied last, after the descriptor's common fields are
			// set.
			CopyBandProperties(srcTrendDescriptor, dstTrendDescriptor);
			CopyTrendData(srcTrendDescriptor, srcTrendData, dstTrendData);
	
		}
		/// <summary>
		/// Returns without change unless both descriptors are BandDescriptor3. Otherwise it copies
		/// the shared band range and type, and then either the relative-band fields for
		/// third-octave absolute and relative bands or the excluded-band list for remainder bands.
		/// </summary>
		private static void CopyBandProperties(ITrendDescriptor3 srcTrendDescriptor, ITrendDescriptor3 dstTrendDescriptor)
		{
			if(!(srcTrendDescriptor is BandDescriptor3))
			{
				return;
			}
			if(!(dstTrendDescriptor is BandDescriptor3))
			{
				return;
			}

			IBandDescriptor3 srcBandDescriptor = (IBandDescriptor3)srcTrendDescriptor;
			IBandDescriptor3 dstBandDescriptor = (IBandDescriptor3)dstTrendDescriptor;

			dstBandDescriptor.BProperties.LowBandRange		= srcBandDescriptor.BProperties.LowBandRange;
			dstBandDescriptor.BProperties.HighBandRange		= srcBandDescriptor.BProperties.HighBandRange;
			dstBandDescriptor.BProperties.BandType			= srcBandDescriptor.BProperties.BandType;

			if(srcTrendDescriptor.BandType == BandTypes.ThirdOctaveAbsBand || 
				srcTrendDescriptor.BandType == BandTypes.ThirdOctaveRelBand)
			{
				// The casts rely on the band type matching the object's interface; a descriptor
				// that does not implement IRelBandDescriptor3 throws InvalidCastException here.
				IRelBandDescriptor3 srcRelBandDescriptor = (IRelBandDescriptor3)srcTrendDescriptor;
				IRelBandDescriptor3 dstRelBandDescriptor = (IRelBandDescriptor3)dstTrendDescriptor;
				dstRelBandDescriptor.RBProperties.Multiplier	= srcRelBandDescriptor.RBProperties.Multiplier;

				dstRelBandDescriptor.TachoParameterTag.TagID	= srcRelBandDescriptor.TachoParameterTag.TagID;

				// The phase tag is optional and is created on the destination only when the source
				// has one.
				if(srcRelBandDescriptor.PhaseTag != null)
				{
					dstRelBandDescriptor.CreatePhaseTag();
					dstRelBandDescriptor.PhaseTag.TagID				= srcRelBandDescriptor.PhaseTag.TagID;
				}

			}
			if(srcTrendDescriptor.BandType == BandTypes.ThirdOctaveRemainderTypeBand)
			{

				IRemaiderBandDescriptor3 srcRemainder = (IRemaiderBandDescriptor3)srcTrendDescriptor;
				IRemaiderBandDescriptor3 dstRemainder = (IRemaiderBandDescriptor3)dstTrendDescriptor;
				int iExcludedBandsCount = srcRemainder.ExcludedBands.Length;
				// The list is created with the source count before the loop, so 2 excluded bands
				// give 2 destination entries, each filled field by field at the same index.
				dstRemainder.CreateBandTagsList(iExcludedBandsCount);
				for(int iBandCount = 0; iBandCount < iExcludedBandsCount; iBandCount++)
				{
					IRelBandDescriptor3  srcExcludedBand = srcRemainder.ExcludedBands[iBandCount];
					IRelBandDescriptor3  dstExcludedBand = dstRemainder.ExcludedBands[iBandCount];
					dstExcludedBand.BProperties.LowBandRange		= srcExcludedBand.BProperties.LowBandRange;
					dstExcludedBand.BProperties.HighBandRange		= srcExcludedBand.BProperties.HighBandRange;
					dstExcludedBand.RBProperties.Multiplier			= srcExcludedBand.RBProperties.Multiplier;
					dstExcludedBand.RBProperties.BandType			= srcExcludedBand.RBProperties.BandType;
					dstExcludedBand.TachoParameterTag.TagID			= srcExcludedBand.TachoParameterTag.TagID;
					if(srcExcludedBand.PhaseTag != null)
					{
						dstExcludedBand.CreatePhaseTag();
						dstExcludedBand.PhaseTag.TagID				= srcExcludedBand.PhaseTag.TagID;
					}
				}

			}

		}
		/// <summary>
		/// Both data objects are cast to TrendData3 because the typed getters and the validity and
		/// state setters are reached through that class.
		/// </summary>
		private static void CopyTrendData(ITrendDescriptor3 srcTrendDescriptor, ITrendData3 srcTrendData, ITrendData3 dstTrendData)
		{
			TrendData3 srcTrendData3 = (TrendData3) srcTrendData;
			TrendData3 dstTrendData3 = (TrendData3) dstTrendData;


			// The data type decides which typed array is read and written; SIGNED_LONGINT and
			// INTEGER both travel as int[].
			switch(srcTrendDescriptor.TrendDataType)
			{
				case DataTypes.BYTE:
				{
					byte[] arrValues = srcTrendData3.GetByteValues();
					dstTrendData.SetValues(arrValues);
					break;
				}
				case DataTypes.SIGNED_BYTE:
				{
					sbyte[] arrValues = srcTrendData3.GetSByteValues();
					dstTrendData.SetValues(arrValues);
					break;
				}
				case DataTypes.SIGNED_INTEGER	:
				{
					short[] arrValues = srcTrendData3.GetInt16Values();
					dstTrendData.SetValues(arrValues);
					break;
				}
				case DataTypes.SIGNED_LONGINT:
				case DataTypes.INTEGER:
				{
					int[] arrValues = srcTrendData3.GetInt32Values();
					dstTrendData.SetValues(arrValues);
					break;
				}
				case DataTypes.UNSIGNED_LONGINT:
				{
					uint[] arrValues = srcTrendData3.GetUInt32Values();
					dstTrendData.SetValues(arrValues);
					break;
				}
				case DataTypes.UNSIGNED_INTEGER:
				{
					ushort[] arrValues = srcTrendData3.GetUInt16Values();
					dstTrendData.SetValues(arrValues);
					break;
				}
				case DataTypes.REAL:
				{
					float[] arrValues = srcTrendData3.GetFloatValues();
					dstTrendData.SetValues(arrValues);
					break;
				}
				case DataTypes.STD_DATE_TIME:
				{
					long[] arrValues = srcTrendData3.GetDateTimeValues();
					dstTrendData.SetValues(arrValues);
					break;
				}
				default:
					// An unlisted data type stops the copy; Compress wraps this exception and
					// deletes the partial output.
					throw new NotSupportedException("Unsupported trend data type");
			}

			// Validities and states are copied only when the source reports having them.
			if(srcTrendData.HaveValidities)
			{
				sbyte[] arrValues = srcTrendData3.GetValidities();
				dstTrendData3.SetValidities(arrValues);
			}
			if(srcTrendData.HaveStates)
			{
				sbyte[] arrValues = srcTrendData3.GetStates();
				dstTrendData3.SetStates(arrValues);
			}

			// Set after the values are stored, so every copied trend's data is marked to use
			// compression.
			dstTrendData3.UseDataCompression	= true;
		}
		#endregion
	

	}
}
