/*
 * Fills Excel worksheets for an inspection-data export. The data comes as one SAU sheet with a row
 * per point, title rows for the wave-calculation, bands and synchro-wave sheets, and data rows for
 * calculated parameters and one synchro wave. Each data method first builds a two-dimensional
 * object array in memory. It then writes the array to a range's Value2 in a single call, starting
 * at row 3 below the two title rows. Every Range, Borders, Interior and Font taken from Excel is
 * released with Marshal.ReleaseComObject in a finally block. DUMP_MODE.Strict decides whether enum
 * columns hold integer codes or enum names.
 */
using System;
using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;

using Zenledor.AstdFilesCommon;
using Astd3DataFileLib;
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
	/// <summary>
	/// Class to interpret and exports measurement data files
	/// </summary>
	public sealed partial class Astd3VDInspectionFile : Astd3InspectionRouteFilesBase
	{
		//############################################
		// private help functions
		//############################################

		/// <summary>
		/// writes data to the SAU Worksheet
		/// </summary>
		/// <param name="sauWorksheet"></param>
		/// <param name="sauPoints"></param>
		/// <param name="mode"></param>
		private void setSauData(Excel._Worksheet sauWorksheet, IInspSAUPointData[] sauPoints, DUMP_MODE mode)
		{
			// In Strict mode the enum-valued property columns hold the enum's integer value, so
			// the sheet carries numeric codes; otherwise they hold the enum name as text.
			bool isStrict = (mode == DUMP_MODE.Strict);
			// 27 columns are A through AA. The layout is: column 0 is the point's measurement
			// time, 1-5 the machine point, 6-11 the model point, 12-18 the channel, and 19-26 the
			// channel's parameter properties.
			const int NO_COLS = 27;
			int colCount = 0;
			object[,] sauData = new object[sauPoints.Length, NO_COLS];
			for (int row = 0; row < sauPoints.Length; row++)
			{
				// Each row restarts at column 0; the section starts below are fixed, so this
				// counter only matters within a section.
				colCount = 0;
				sauData[row, colCount++] = sauPoints[row].MeasurementTime.ToString();
				MachinePoint mp = sauPoints[row].MachinePoint;
				if (mp != null)
				{
					sauData[row, colCount++] = mp.Identifier.ToString();
					sauData[row, colCount++] = mp.Number;
					sauData[row, colCount++] = mp.OrderNumer;
					sauData[row, colCount++] = mp.Name;
					sauData[row, colCount++] = mp.Comments;
				}
				// Jumping to the fixed start column keeps model-point fields in columns 6-11 even
				// when the machine point is null and its columns were skipped; skipped cells stay
				// null and appear empty in Excel.
				colCount = 6;
				ModelPointProperties modPointProperties = sauPoints[row].ModelPoint;
				if (modPointProperties != null)
				{
					sauData[row, colCount++] = modPointProperties.Identifier.ToString();
					sauData[row, colCount++] = modPointProperties.OrderNumer;
					sauData[row, colCount++] = modPointProperties.PointOrderNumber;
					sauData[row, colCount++] = modPointProperties.Name;
					sauData[row, colCount++] = modPointProperties.Comments;
					sauData[row, colCount++] = modPointProperties.Suffix;
				}
				// Same fixed jump for the channel section, so a missing model point does not shift
				// the channel columns left.
				colCount = 12;
				// set channel properties
				IParameterChannelData channelData = null;
				// With no channel data, columns 12-26 stay empty for this row; parameter
				// properties are reached only through the channel, so they are empty too.
				if((channelData = sauPoints[row].SAUChannelData) != null)
				{
					sauData[row, colCount++] = channelData.ChannelNumber;
					sauData[row, colCount++] = channelData.MeasurementTime.ToString();
					sauData[row, colCount++] = channelData.FloatValue;
					sauData[row, colCount++] = channelData.IntValue;
					sauData[row, colCount++] = channelData.MinInt;
					sauData[row, colCount++] = channelData.MaxInt;
					sauData[row, colCount++] = channelData.IsFloatValue;
					// Parameter properties
					ParameterProperties parProp = channelData.Properties;
					// Parameter properties fill columns 19-26 in the same order as the property
					// columns of the wave-calculation sheet.
					if( parProp != null)
					{
						sauData[row, colCount++] = parProp.Identifier.ToString();
						sauData[row, colCount++] = parProp.OrderNumer;
						sauData[row, colCount++] = (isStrict) ? (object)(int)parProp.ParameterValueType : parProp.ParameterValueType.ToString();
						sauData[row, colCount++] = (isStrict) ? (object)(int)parProp.UnitType : parProp.UnitType.ToString();
						sauData[row, colCount++] = (isStrict) ? (object)(int)parProp.DataSize : parProp.DataSize.ToString();
						sauData[row, colCount++] = (isStrict) ? (object)(int)parProp.DataType : parProp.DataType.ToString();
						sauData[row, colCount++] = parProp.Name;
						sauData[row, colCount++] = parProp.Comments;
					}
				}
			}
			Excel.Range fillRange = null;
			Excel.Range columnRange = null;
			Excel.Range rgAll = null;
			try
			{
				// Rows start at 3, below the two title rows. GetUpperBound(0) + 3 is the last row:
				// for 5 points the upper bound is 4, giving A3:AA7, exactly 5 rows of 27 columns
				// to match the array.
				fillRange = sauWorksheet.get_Range("A3", String.Format("AA{0}", sauData.GetUpperBound(0) + 3));
				fillRange.Value2 = sauData;
				// AutoFit runs over the whole used range, so title cells in rows 1-2 also affect
				// the column widths.
				rgAll = sauWorksheet.UsedRange;
				columnRange = rgAll.Columns;
				columnRange.AutoFit();
			}
			finally
			{
				// Each COM wrapper from this method is released here even if the write throws, so
				// the process holds no lingering references into Excel.
				if ( columnRange != null)
				{
					Marshal.ReleaseComObject(columnRange);
					columnRange = null;
				}
				if ( rgAll != null)
				{
					Marshal.ReleaseComObject(rgAll);
					rgAll = null;
				}
				if ( fillRange != null)
				{
					Marshal.ReleaseComObject(fillRange);
					fillRange = null;
				}
			}
		}

		/// <summary>
		/// This function sets the title of the Wave calculation page
		/// </summary>
		/// <param name="waveCalcWorksheet"></param>
		private void setWaveCalcTitle(Excel._Worksheet waveCalcWorksheet)
		{
			// Columns A-C get headings merged over rows 1-2. D1:K1 is a group heading above the
			// eight property headings written into D2:K2 below.
			rangeMergeAndSet(waveCalcWorksheet.get_Range("A1","A2"), "MeasurementTime", true, false, m_clrEXEL_LightYellow);
			rangeMergeAndSet(waveCalcWorksheet.get_Range("B1","B2"), "Value", true, false, m_clrEXEL_LightYellow);
			rangeMergeAndSet(waveCalcWorksheet.get_Range("C1","C2"), "Type", true, false, m_clrEXEL_LightYellow);
			rangeMergeAndSet(waveCalcWorksheet.get_Range("D1","K1"), "ParameterProperties", true, true, m_clrEXEL_DarkGray);
			Excel.Range target = null;
			Excel.Range columnRange = null;
			Excel.Range rgAll = null;
			Excel.Borders border = null;
			Excel.Interior interior = null;
			Excel.Font font = null;
			// Eight labels for D through K; they match the order of columns 3-10 written by
			// setWaveCalcData.
			object[,] dataValues = new object[1,8];
			dataValues[0, 0] = "Identifier";
			dataValues[0, 1] = "OrderNumer";
			dataValues[0, 2] = "ParameterValueType";
			dataValues[0, 3] = "UnitType";
			dataValues[0, 4] = "DataSize";
			dataValues[0, 5] = "DataType";
			dataValues[0, 6] = "Name";
			dataValues[0, 7] = "Comments";
			try
			{
				target = waveCalcWorksheet.get_Range("D2","K2");
				interior = target.Interior;
				font = target.Font;
				font.Bold=true;
				interior.Color = m_clrEXEL_LightYellow;
				target.Value2 = dataValues;
			}
			finally
			{
				if ( interior != null)
				{
					Marshal.ReleaseComObject(interior);
					interior = null;
				}
				if ( font != null)
				{
					Marshal.ReleaseComObject(font);
					font = null;
				}
				if ( target != null)
				{
					Marshal.ReleaseComObject(target);
					target = null;
				}
			}
			// This runs after the row-2 labels exist, so UsedRange covers the full title area
			// A1:K2. Alignment is set on entire columns, so data rows written later by
			// setWaveCalcData are centered as well.
			try
			{
				rgAll = waveCalcWorksheet.UsedRange;
				border = rgAll.Borders;
				columnRange = rgAll.EntireColumn;
				columnRange.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
				border.Weight = Excel.XlBorderWeight.xlMedium;
			}
			finally
			{
				if ( border != null)
				{
					Marshal.ReleaseComObject(border);
					border = null;
				}
				if ( rgAll != null)
				{
					Marshal.ReleaseComObject(rgAll);
					rgAll = null;
				}
				if ( columnRange != null)
				{
					Marshal.ReleaseComObject(columnRange);
					columnRange = null;
				}
			}
		}

		/// <summary>
		/// This function sets the title of the bands page
		/// </summary>
		/// <param name="bandsWorksheet"></param>
		private void setBandsTitle(Excel._Worksheet bandsWorksheet)
		{
			rangeMergeAndSet(bandsWorksheet.get_Range("A1","A2"), "MeasurementTime", true, false, m_clrEXEL_LightYellow);
			rangeMergeAndSet(bandsWorksheet.get_Range("B1","B2"), "Value", true, false, m_clrEXEL_LightYellow);
			rangeMergeAndSet(bandsWorksheet.get_Range("C1","C2"), "Type", true, false, m_clrEXEL_LightYellow);
			// D1:O1 groups the twelve band property headings in D-O. The single column P is
			// grouped separately and holds Multiplier, the thirteenth label below.
			rangeMergeAndSet(bandsWorksheet.get_Range("D1","O1"), "BandProperties", true, true, m_clrEXEL_DarkGray);
			rangeMergeAndSet(bandsWorksheet.get_Range("P1","P1"), "RelBandProperties", true, true, m_clrEXEL_LightGray);
			Excel.Range target = null;
			Excel.Range columnRange = null;
			Excel.Range rgAll = null;
			Excel.Borders border = null;
			Excel.Interior interior = null;
			Excel.Font font = null;
			// Thirteen labels fill D2:P2 (columns 4 to 16).
			object[,] dataValues = new object[1,13];
			dataValues[0, 0] = "Identifier";
			dataValues[0, 1] = "OrderNumer";
			dataValues[0, 2] = "Name";
			dataValues[0, 3] = "Comments";
			dataValues[0, 4] = "BandType";
			dataValues[0, 5] = "DataType";
			dataValues[0, 6] = "DataSize";
			dataValues[0, 7] = "ParameterValueType";
			dataValues[0, 8] = "UnitType";
			dataValues[0, 9] = "ValidityDataType";
			dataValues[0, 10] = "HighBandRange";
			dataValues[0, 11] = "LowBandRange";
			dataValues[0, 12] = "Multiplier";
			try
			{
				target = bandsWorksheet.get_Range("D2","P2");
				interior = target.Interior;
				font = target.Font;
				columnRange = target.EntireColumn;
				// UsedRange is read here, before the row-2 labels and fill are set below, so the
				// borders cover the sheet's used area as it stands at this point.
				rgAll = bandsWorksheet.UsedRange;
				border = rgAll.Borders;
				border.Weight = Excel.XlBorderWeight.xlMedium;
				columnRange.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
				font.Bold=true;
				interior.Color = m_clrEXEL_LightYellow;
				target.Value2 = dataValues;
			}
			finally
			{
				if ( interior != null)
				{
					Marshal.ReleaseComObject(interior);
					interior = null;
				}
				if ( font != null)
				{
					Marshal.ReleaseComObject(font);
					font = null;
				}
				if ( border != null)
				{
					Marshal.ReleaseComObject(border);
					border = null;
				}
				if ( rgAll != null)
				{
					Marshal.ReleaseComObject(rgAll);
					rgAll = null;
				}
				if ( columnRange != null)
				{
					Marshal.ReleaseComObject(columnRange);
					columnRange = null;
				}
				if ( target != null)
				{
					Marshal.ReleaseComObject(target);
					target = null;
				}
			}
		}

		/// <summary>
		/// sets the title positions
		/// </summary>
		/// <param name="syncWaveWorksheet"></param>
		private void setSyncWaveTitle(Excel._Worksheet syncWaveWorksheet)
		{
			// Three columns: tacho channel number and resolution in A and B, and the wave values
			// in C. setSyncWaveData fills A3:B3 once and runs the values down column C.
			rangeMergeAndSet(syncWaveWorksheet.get_Range("A1","C1"), "SynchroWaves", true, true, m_clrEXEL_DarkGray);
			Excel.Range target = null;
			Excel.Range columnRange = null;
			Excel.Range rgAll = null;
			Excel.Borders border = null;
			Excel.Interior interior = null;
			Excel.Font font = null;
			object[,] dataValues = new object[1,3];
			dataValues[0, 0] = "TachoChannelNumber";
			dataValues[0, 1] = "Resolution";
			dataValues[0, 2] = "Values";
			try
			{
				target = syncWaveWorksheet.get_Range("A2","C2");
				interior = target.Interior;
				font = target.Font;
				// Centering entire columns A-C also applies to the data rows written later, except
				// where setSyncWaveData overrides column C.
				columnRange = target.EntireColumn;
				columnRange.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
				font.Bold=true;
				interior.Color = m_clrEXEL_LightYellow;
				target.Value2 = dataValues;
				// UsedRange is read after the labels are written, so the medium borders cover both
				// title rows.
				rgAll = syncWaveWorksheet.UsedRange;
				border = rgAll.Borders;
				border.Weight = Excel.XlBorderWeight.xlMedium;
			}
			finally
			{
				if ( border != null)
				{
					Marshal.ReleaseComObject(border);
					border = null;
				}
				if ( rgAll != null)
				{
					Marshal.ReleaseComObject(rgAll);
					rgAll = null;
				}
				if ( columnRange != null)
				{
					Marshal.ReleaseComObject(columnRange);
					columnRange = null;
				}
				if ( font != null)
				{
					Marshal.ReleaseComObject(font);
					font = null;
				}
				if ( interior != null)
				{
					Marshal.ReleaseComObject(interior);
					interior = null;
				}
				if ( target != null)
				{
					Marshal.ReleaseComObject(target);
					target = null;
				}
			}
		}

		/// <summary>
		/// This function sets generic - copyable, applicable synchronization waves
		/// </summary>
		/// <param name="syncWaveWorksheet"></param>
		/// <param name="syncWave"></param>
		private void setSyncWaveData(Excel._Worksheet syncWaveWorksheet, ISynchroWave syncWave)
		{
			ISynchroWaveData syncWaveData = null;
			// A wave without data returns early, leaving only the title rows; syncWave itself is
			// dereferenced here and must not be null.
			if((syncWaveData = syncWave.Data) == null)
				return;
			// One row, two cells, written to A3:B3; row 3 is the first data row below the titles.
			object[,] dataValues = new object[1,2];
			dataValues[0, 0] = (object)syncWave.TachoChannelNumber;
			dataValues[0, 1] = (object)syncWaveData.Resolution;
			Excel.Range fillRange = null;
			Excel.Range columnRange = null;
			try
			{
				fillRange = syncWaveWorksheet.get_Range("A3", "B3");
				fillRange.Value2 = dataValues;
			}
			finally
			{
				if ( fillRange != null)
				{
					Marshal.ReleaseComObject(fillRange);
					fillRange = null;
				}
			}
			uint[] synchroWaveValues = syncWaveData.Values;
			// A single-column array so the values run downward in column C from row 3. For
			// example, 4 values go to C3:C6. Values must not be null, since its Length is read.
			dataValues = new object[synchroWaveValues.Length,1];
			for(int i=0; i < synchroWaveValues.Length; i++)
			{
				dataValues[i, 0] = (object)synchroWaveValues[i];
			}
			try
			{
				fillRange = syncWaveWorksheet.get_Range("C3", String.Format("C{0}", dataValues.GetUpperBound(0) + 3));
				columnRange = fillRange.Columns;
				// Right alignment on the value cells overrides the whole-column centering that
				// setSyncWaveTitle applied to column C.
				columnRange.HorizontalAlignment = Excel.XlHAlign.xlHAlignRight;
				fillRange.Value2 = dataValues;
			}
			finally
			{
				if ( columnRange != null)
				{
					Marshal.ReleaseComObject(columnRange);
					columnRange = null;
				}
				if ( fillRange != null)
				{
					Marshal.ReleaseComObject(fillRange);
					fillRange = null;
				}
			}
			try
			{
				// The same variables are reused after the earlier release and nulling; AutoFit
				// covers the used range, including the title rows.
				fillRange = syncWaveWorksheet.UsedRange;
				columnRange = fillRange.Columns;
				columnRange.AutoFit();
			}
			finally
			{
				if ( columnRange != null)
				{
					Marshal.ReleaseComObject(columnRange);
					columnRange = null;
				}
				if ( fillRange != null)
				{
					Marshal.ReleaseComObject(fillRange);
					fillRange = null;
				}
			}
		}

		/// <summary>
		/// This function sets the wave calculations
		/// </summary>
		/// <param name="waveCalcWorksheet"></param>
		/// <param name="vibroChannel"></param>
		/// <param name="mode"></param>
		private void setWaveCalcData(Excel._Worksheet waveCalcWorksheet, IVibroChannelData vibroChannel, DUMP_MODE mode)
		{
			int rowCount=0;
			int rowIdx=0;
			bool isStrict = (mode == DUMP_MODE.Strict);
			// One row per calculated parameter; rowCount starts at 0, so it equals the parameter
			// count. Signal and CalcParameters must both be non-null.
			rowCount += vibroChannel.Signal.CalcParameters.Length;
			// Eleven columns, A through K. Column 0 is the time, 1 the value and 2 the type name;
			// 3-10 are the parameter properties under the D2:K2 headings from setWaveCalcTitle.
			object[,] dataValues = new object[rowCount,11];
			foreach(ICalcParameterData calcPara in vibroChannel.Signal.CalcParameters)
			{
				dataValues[rowIdx, 0] = calcPara.MeasurementTime.ToString();
				dataValues[rowIdx, 1] = (object)calcPara.Value;
				// A parameter without properties leaves its type and property columns empty.
				dataValues[rowIdx, 2] = (calcPara.Properties != null) ? calcPara.Properties.ParameterValueType.ToString() : null;
				// Parameter properties
				ParameterProperties parProp = null;
				if( (parProp = calcPara.Properties) != null)
				{
					dataValues[rowIdx, 3] = parProp.Identifier.ToString();
					dataValues[rowIdx, 4] = (object)parProp.OrderNumer;
					// Column 2 above always holds the type's name, even in Strict mode, while this
					// column follows the mode. So in Strict mode a row carries the same type both
					// as text and as an integer code.
					dataValues[rowIdx, 5] = (isStrict) ? (object)(int)parProp.ParameterValueType : parProp.ParameterValueType.ToString();
					dataValues[rowIdx, 6] = (isStrict) ? (object)(int)parProp.UnitType : parProp.UnitType.ToString();
					dataValues[rowIdx, 7] = (isStrict) ? (object)(int)parProp.DataSize : parProp.DataSize.ToString();
					dataValues[rowIdx, 8] = (isStrict) ? (object)(int)parProp.DataType : parProp.DataType.ToString();
					dataValues[rowIdx, 9] = parProp.Name;
					dataValues[rowIdx, 10] = parProp.Comments;
				}
				rowIdx++;
			}
			Excel.Range copyTarget = null;
			Excel.Range columnRange = null;
			Excel.Range rgAll = null;
			try
			{
				// Same row arithmetic as the SAU sheet: 3 parameters give upper bound 2 and the
				// range A3:K5.
				copyTarget = waveCalcWorksheet.get_Range("A3", String.Format("K{0}", dataValues.GetUpperBound(0) + 3));
				copyTarget.Value2 = dataValues;
				rgAll = waveCalcWorksheet.UsedRange;
				columnRange = rgAll.Columns;
				// AutoFit over the whole used range, so the title cells in rows 1-2 also count
				// toward the column widths.
				columnRange.AutoFit();
			}
			finally
			{
				if ( columnRange != null)
				{
					Marshal.ReleaseComObject(columnRange);
					columnRange = null;
				}
				if ( rgAll != null)
				{
					Marshal.ReleaseComObject(rgAll);
					rgAll = null;
				}
				if ( copyTarget != null)
				{
					Marshal.ReleaseComObject(copyTarget);
					copyTarget = null;
				}
			}
		}
	}
}
