/*
 * Round-trip tests for the ASTD3 trend and black box files. Each test opens a temporary file in
 * create mode and builds metadata and data through the objects returned by the Create calls. After
 * Close, a new instance opened in read mode is checked for the same values. Scaling between
 * integer and float ranges is checked through the word values stored.
 */
using System;
using System.IO;
using Astd3DataFileLib;
using Xunit;
using Zenledor.Astd3DataFiles;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;

namespace Zenledor.Tests
{
	// Astd3DataFiles: the ASTD3 trend file (Astd3TndFile) and black box file (Astd3BBFile) are
	// written with their metadata (tags, ranges, limits, bands, families) and data, and read back
	// by Open.
	public class Astd3TndBBFilesTests
	{
		[Fact]
		public void TrendFile_WritesAndReadsBack()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tnd");
			DateTime t0 = new DateTime(2021, 3, 4, 5, 6, 7);
			try
			{
				Astd3TndFile file = new Astd3TndFile();
				file.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE);
				file.Identifier.MachineName = "Pump 1";
				IParamASTD3Data param;
				ITndValues values;
				// CreateTrend hands back the metadata and the value buffer. Both are filled in
				// place and only written on Close.
				file.CreateTrend(BandTypes.BT_PARAM, out param, out values);
				param.ParamTag.TagID = 7;
				param.ParamTag.TagPrefix = "V";
				param.TrendType = Zenledor.AstdFilesCommon.TrendTypes.DISCRETE;
				param.IAges.MinInt = 0;
				param.IAges.MaxInt = 1000;
				// The integer range 0..1000 maps onto the float range ending at MaxFloat = 10;
				// this drives the GetFloatValue check after reading.
				param.CreateFAges().MaxFloat = 10;
				param.PRegion.HaveHighAlarmLevel = true;
				param.PRegion.HighAlarmLevel = 7.5f;
				param.PProperties.Name = "RMS";
				// The buffer is sized before any SetValueTime or SetWordValue call, and indexes
				// 0..2 must stay inside it.
				values.CreateWordValues(3);
				for (uint i = 0; i < 3; i++)
				{
					// The times are t0, t0+7 s and t0+14 s, which is why LastTime is expected at
					// t0+14 s.
					values.SetValueTime(i, t0.AddSeconds(i * 7));
					values.SetWordValue(i, (ushort)(100 * (i + 1)));
				}
				// Only index 2 is marked invalid. Its time still counts toward the file's
				// LastTime.
				values.SetValueValidity(2, ValidityDataTypes.INVALID);

				IParamASTD3Data band;
				ITndValues bandValues;
				file.CreateTrend(BandTypes.BT_BAND, out band, out bandValues);
				band.ParamTag.TagID = 9;
				band.TrendType = Zenledor.AstdFilesCommon.TrendTypes.CONTINUOUS;
				((IBandASTD3Data)band).BProperties.LowBandRange = 10;
				((IBandASTD3Data)band).BProperties.HighBandRange = 1000;
				// The band trend is created after the parameter, so it sits at TrendMetaData[1].
				bandValues.CreateWordValues(4);
				for (uint i = 0; i < 4; i++)
				{
					bandValues.SetValueTime(i, t0.AddSeconds(i));
					// Values from 60000 upward exceed 32767, so they check that words come back
					// unsigned and unclipped.
					bandValues.SetWordValue(i, (ushort)(60000 + i));
				}
				file.Close();

				Astd3TndFile read = new Astd3TndFile();
				read.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);
				Assert.Equal("Pump 1", read.Identifier.MachineName);
				Assert.Equal(t0, read.TmData.FirstTime);
				Assert.Equal(t0.AddSeconds(14), read.TmData.LastTime);
				Assert.Equal(2, read.TrendMetaData.Length);

				ITndValues trend;
				// The lookup is by tag ID. TrendMetaData keeps creation order, so index 0 is the
				// tag-7 parameter.
				read.GetTrendDataByTag(7, out trend);
				IParamASTD3Data readParam = read.TrendMetaData[0];
				Assert.Equal("V", readParam.ParamTag.TagPrefix);
				Assert.Equal("RMS", readParam.PProperties.Name);
				Assert.Equal(7.5f, readParam.PRegion.HighAlarmLevel);
				// The low alarm level was never set, so its flag reads back false.
				Assert.False(readParam.PRegion.HaveLowAlarmLevel);
				Assert.Equal(new ushort[] { 100, 200, 300 }, ((ITndValuesEx)trend).WordValues);
				Assert.Equal(t0.AddSeconds(14), trend.GetValueTime(2));
				Assert.Equal(ValidityDataTypes.INVALID, trend.GetValueValidity(2));
				// Traced: 200 / 1000 × 10 = 2.0, compared to 3 decimal places.
				Assert.Equal(2f, trend.GetFloatValue(1), 3);	// 200 of 0..1000 on 0..10

				read.GetTrendDataByTag(9, out trend);
				IBandASTD3Data readBand = (IBandASTD3Data)read.TrendMetaData[1];
				// BandType was not set by the test; it comes from the BT_BAND given to
				// CreateTrend.
				Assert.Equal(BandTypes.BT_BAND, readBand.BProperties.BandType);
				Assert.Equal(1000f, readBand.BProperties.HighBandRange);
				Assert.Equal(new ushort[] { 60000, 60001, 60002, 60003 }, ((ITndValuesEx)trend).WordValues);
				Assert.Equal(t0.AddSeconds(3), trend.GetValueTime(3));
				read.Close();
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void BlackBoxFile_WritesAndReadsBackRecords()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bb");
			DateTime t0 = new DateTime(2021, 3, 4, 5, 6, 7);
			try
			{
				Astd3BBFile file = new Astd3BBFile();
				file.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE);
				IParamASTD3Data p1, p2;
				// Parameters must be created before any record. Each record then holds one value
				// per parameter, in creation order.
				file.CreateParameter(BandTypes.BT_PARAM, out p1);
				p1.ParamTag.TagID = 11;
				file.CreateParameter(BandTypes.BT_PARAM, out p2);
				p2.ParamTag.TagID = 12;
				file.BBTmData.MachineTime = 3600;
				IFamily[] families = file.CreateFamilies(1);
				families[0].FamilyProperties.Name = "Bearings";
				Tag[] members = families[0].CreateFamilyMembers(2);
				members[0].TagID = 11;
				members[1].TagID = 12;
				for (int r = 0; r < 3; r++)
				{
					IDataRecord record;
					// Each CreateRecord appends one record, giving record indexes 0..2.
					file.CreateRecord(out record);
					record.RecordTime = t0.AddMinutes(r);
					record.SetValue(0, (ushort)(r + 1));
					// For r = 2 this gives values 3 and 20, the ones checked on the last record.
					record.SetValue(1, (ushort)(10 * r));
					record.SetValueRegion(1, 2);
				}
				// Once records exist, adding a parameter would change the record width, and
				// CreateParameter throws NotSupportedException.
				Assert.Throws<NotSupportedException>(() => { IParamASTD3Data late; file.CreateParameter(BandTypes.BT_PARAM, out late); });
				file.Close();

				Astd3BBFile read = new Astd3BBFile();
				read.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);
				Assert.Equal(3u, read.RecordsCount);
				Assert.Equal(3600u, read.BBTmData.MachineTime);
				Assert.Equal(new uint[] { 11, 12 }, new[] { read.BBMetaData[0].ParamTag.TagID, read.BBMetaData[1].ParamTag.TagID });
				Assert.Equal("Bearings", read.Families[0].FamilyProperties.Name);
				Assert.Equal(12u, read.Families[0].FamilyMembers[1].TagID);
				IDataRecord last;
				read.GetRecord(2, out last);
				Assert.Equal(t0.AddMinutes(2), last.RecordTime);
				Assert.Equal((ushort)3, last.GetValue(0));
				Assert.Equal((ushort)20, last.GetValue(1));
				Assert.Equal((byte)2, last.GetValueRegion(1));
				// LastTime follows the last record's time, t0 + 2 minutes.
				Assert.Equal(t0.AddMinutes(2), read.TmData.LastTime);
				read.Close();
			}
			finally
			{
				File.Delete(path);
			}
		}

		// Float values of a parameter whose integer range is a single value are stored as that
		// value.
		[Fact]
		public void TrendFile_StoresFloatsOfAZeroWidthIntRangeAsItsMinimum()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tnd");
			DateTime t0 = new DateTime(2021, 3, 4, 5, 6, 7);
			try
			{
				Astd3TndFile file = new Astd3TndFile();
				file.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE);
				IParamASTD3Data param;
				ITndValues values;
				file.CreateTrend(BandTypes.BT_PARAM, out param, out values);
				param.ParamTag.TagID = 7;
				param.TrendType = Zenledor.AstdFilesCommon.TrendTypes.DISCRETE;
				// MinInt equals MaxInt, so the integer range has no width to scale into.
				param.IAges.MinInt = 5;
				param.IAges.MaxInt = 5;
				param.CreateFAges().MaxFloat = 10;
				// Floats are set here, but the file stores words. Both 3f and 0f are written as
				// the range's single value 5.
				values.CreateFloatValues(2);
				values.SetValueTime(0, t0);
				values.SetFloatValue(0, 3f);
				values.SetValueTime(1, t0.AddSeconds(1));
				values.SetFloatValue(1, 0f);
				file.Close();

				Astd3TndFile read = new Astd3TndFile();
				read.Open(path, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);
				ITndValues trend;
				read.GetTrendDataByTag(7, out trend);
				Assert.Equal(new ushort[] { 5, 5 }, ((ITndValuesEx)trend).WordValues);
				read.Close();
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
