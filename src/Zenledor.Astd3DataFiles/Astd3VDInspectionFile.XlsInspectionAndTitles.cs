/*
 * Builds the Excel layout for an inspection export through Office interop: a summary sheet with
 * labelled rows in columns A to C, two-row title blocks for tacho or SAU parameter sheets and for
 * wave and envelope sheets, and the tacho data rows from row 3 down. The title methods call
 * rangeMergeAndSet to merge and colour each row-1 group band, then write the row-2 column names
 * into a block that starts at column B. Column A stays free for the MeasurementTime cell merged
 * over A1:A2. setTachoData fills rows in the same column order that setParamChannelTitle labels.
 * Every Range, Font, Interior and Borders object these methods obtain is held in a local and
 * released with Marshal.ReleaseComObject in a finally block.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

using Astd3DataFileLib;
using Microsoft.Office.Interop.Excel;
using Font = Microsoft.Office.Interop.Excel.Font;

namespace Zenledor.Astd3DataFiles
{
	/// <summary>
	/// Summary description for Astd3VDInspectionFile.
	/// </summary>
	public sealed partial class Astd3VDInspectionFile : Astd3InspectionRouteFilesBase
    {
        /// <summary>
        /// Probes the Excel application by reading UILanguage and converting it to a string. The
        /// result is true when that read succeeds and false when it throws any exception, so the
        /// check reports only whether this one property call works and lets no exception escape.
        /// </summary>
        private static bool IsThreadCultureCompatibleWith(Microsoft.Office.Interop.Excel.Application appExcel2007)
        {
            bool b = true;
            try
            {
                // Only the side effect matters: an exception from the COM call or from ToString
                // turns the result to false, and the string itself is discarded.
                appExcel2007.UILanguage.ToString();
            }
            catch (Exception)
            {
                b = false;
            }

            return b;
        }

        /// <summary>
        /// Merges the given block into one cell, fills it with color (an integer as taken by
        /// Interior.Color), sets bold and italic, aligns it and writes value. The method takes
        /// ownership of subject and releases it in finally. Callers therefore pass a fresh
        /// get_Range result and must not use that Range afterwards, which is how every title method
        /// below calls it. Both alignments default to centred.
        /// </summary>
        private void rangeMergeAndSet(Range subject, string value, bool bold, bool italic, int color,
            XlVAlign vAlign = XlVAlign.xlVAlignCenter, XlHAlign hAlign = XlHAlign.xlHAlignCenter)
        {
            Range entireColumn = null;
            Interior interiorCell = null;
            Font fontCell = null;

            try
            {
                // Horizontal alignment is set on the entire columns of the block, not only on the
                // merged cell, so it also reaches every row below the band.
                entireColumn = subject.EntireColumn;
                interiorCell = subject.Interior;
                fontCell = subject.Font;

                // Merge(false) merges the whole rectangle into a single cell (true would merge
                // each row separately); for A1:A2 this gives one cell spanning both title rows.
                subject.Merge(false);

                interiorCell.Color = color;
                fontCell.Bold = bold;
                fontCell.Italic = italic;

                subject.VerticalAlignment = vAlign;
                entireColumn.HorizontalAlignment = hAlign;

                // The value is written after the merge, so it sits in the merged area's top-left
                // cell.
                subject.Value2 = value;
            }
            finally
            {
                // Each wrapper obtained in the try block is released here even when a property set
                // throws; the null checks cover a failure part way through, when later wrappers
                // were never obtained.
                if (fontCell != null)
                {
                    Marshal.ReleaseComObject(fontCell);
                    fontCell = null;
                }
                if (entireColumn != null)
                {
                    Marshal.ReleaseComObject(entireColumn);
                    entireColumn = null;
                }
                if (interiorCell != null)
                {
                    Marshal.ReleaseComObject(interiorCell);
                    interiorCell = null;
                }
                if (subject != null)
                {
                    Marshal.ReleaseComObject(subject);
                    subject = null;
                }
            }
        }

        /// <summary>
        /// Styles the label area of an inspection summary sheet without writing any cell text.
        /// A1:A10 gets a light yellow fill and medium borders, column A becomes bold and
        /// right-aligned, and columns B and C become left-aligned. The labels and values in these
        /// columns come from setInspectionData.
        /// </summary>
        private void setInspectionMeta(DUMP_TARGET how, _Worksheet inspWorksheet, int nInspIdx)
        {
            Range range_1st = null;
            Range rangeCols_1st = null;
            Borders rangeBorders_1st = null;
            Interior interiorCell_1st = null;
            Font fontCell_1st = null;
            try
            {
                range_1st = inspWorksheet.get_Range("A1", "A10");
                rangeCols_1st = range_1st.EntireColumn;
                interiorCell_1st = range_1st.Interior;
                rangeBorders_1st = range_1st.Borders;
                // The font comes from the entire column rather than from A1:A10, so bold applies
                // to every row of column A.
                fontCell_1st = rangeCols_1st.Font;

                // ColorTranslator.ToWin32 turns the .NET colour into the BGR-ordered integer that
                // Interior.Color expects.
                interiorCell_1st.Color = ColorTranslator.ToWin32(Color.LightYellow);
                // Weight is set on the Borders collection of A1:A10, so it applies to that block's
                // border lines as a group.
                rangeBorders_1st.Weight = XlBorderWeight.xlMedium;
                rangeCols_1st.HorizontalAlignment = XlHAlign.xlHAlignRight;
                fontCell_1st.Bold = true;
            }
            finally
            {
                if (rangeCols_1st != null)
                {
                    Marshal.ReleaseComObject(rangeCols_1st);
                    rangeCols_1st = null;
                }
                if (rangeBorders_1st != null)
                {
                    Marshal.ReleaseComObject(rangeBorders_1st);
                    rangeBorders_1st = null;
                }
                if (interiorCell_1st != null)
                {
                    Marshal.ReleaseComObject(interiorCell_1st);
                    interiorCell_1st = null;
                }
                if (fontCell_1st != null)
                {
                    Marshal.ReleaseComObject(fontCell_1st);
                    fontCell_1st = null;
                }
                if (range_1st != null)
                {
                    Marshal.ReleaseComObject(range_1st);
                    range_1st = null;
                }
            }

            // Columns B and C are handled in separate try blocks, so each column's pair of
            // wrappers is released before the next column is touched.
            Range range_2nd = null;
            Range rangeCols_2nd = null;
            try
            {
                // A single cell is enough to reach the whole column through EntireColumn.
                range_2nd = inspWorksheet.get_Range("B1", "B1");
                rangeCols_2nd = range_2nd.EntireColumn;
                rangeCols_2nd.HorizontalAlignment = XlHAlign.xlHAlignLeft;
            }
            finally
            {
                if (rangeCols_2nd != null)
                {
                    Marshal.ReleaseComObject(rangeCols_2nd);
                    rangeCols_2nd = null;
                }
                if (range_2nd != null)
                {
                    Marshal.ReleaseComObject(range_2nd);
                    range_2nd = null;
                }
            }
            Range range_3rd = null;
            Range rangeCols_3rd = null;
            try
            {
                // Column C gets the same left alignment as column B.
                range_3rd = inspWorksheet.get_Range("C1", "C1");
                rangeCols_3rd = range_3rd.EntireColumn;
                rangeCols_3rd.HorizontalAlignment = XlHAlign.xlHAlignLeft;
            }
            finally
            {
                if (rangeCols_3rd != null)
                {
                    Marshal.ReleaseComObject(rangeCols_3rd);
                    rangeCols_3rd = null;
                }
                if (range_3rd != null)
                {
                    Marshal.ReleaseComObject(range_3rd);
                    range_3rd = null;
                }
            }
        }

        /// <summary>
        /// Writes the inspection summary as an 11-row, 3-column block at A1:C11 in one Value2
        /// assignment. Column A holds the label, column B the code or value, and column C the name
        /// where one exists. The system ID supplies the organization, plant and workshop rows. The
        /// inspection supplies the machine, regime, ID, begin and end times, and the counts of
        /// vibration, tacho and SAU points.
        /// </summary>
        private void setInspectionData(ASTD3_SYSTEM_ID sysID, IInspectionData thisInspection, _Worksheet worksheet)
        {
            // The array's shape must equal A1:C11 (11 rows by 3 columns), so adding a row means
            // growing the first dimension and moving the range end together. Elements never set
            // stay null and reach Excel as empty cells, which is what rows 4 to 11 get in column
            // C.
            object[,] rgValues = new object[11, 3];
            rgValues[0, 0] = "CompanyID";
            rgValues[0, 1] = sysID.OrganizationCode;
            rgValues[0, 2] = sysID.OrganizationName;
            rgValues[1, 0] = "PlantID";
            rgValues[1, 1] = sysID.PlantCode;
            rgValues[1, 2] = sysID.PlantName;
            rgValues[2, 0] = "ShopID";
            rgValues[2, 1] = sysID.WorkShopCode;
            rgValues[2, 2] = sysID.WorkShopName;
            rgValues[3, 0] = "MachineID";
            rgValues[3, 1] = thisInspection.MachineID;
            rgValues[4, 0] = "MachineRegime";
            // The regime is written as its integer value, not its name.
            rgValues[4, 1] = (int)thisInspection.MachineRegimeType;
            rgValues[5, 0] = "InspectionID";
            // The identifier and both times are converted with ToString, so Excel receives text
            // formatted by the current culture rather than a value it would store as a date or
            // number.
            rgValues[5, 1] = thisInspection.InspectionID.ToString();
            rgValues[6, 0] = "BeginInspectionTime";
            rgValues[6, 1] = thisInspection.BeginInspectionTime.ToString();
            rgValues[7, 0] = "EndInspectionTime";
            rgValues[7, 1] = thisInspection.EndInspectionTime.ToString();
            rgValues[8, 0] = "VibroPoints";
            // Only the counts are stored; each of the three point arrays must be non-null, since
            // its Length is read.
            rgValues[8, 1] = thisInspection.VibroPoints.Length;
            rgValues[9, 0] = "TachoPoints";
            rgValues[9, 1] = thisInspection.TachoPoints.Length;
            rgValues[10, 0] = "SauPoints";
            rgValues[10, 1] = thisInspection.SAUPoints.Length;

            Range range_1st = null;
            Range rangeCols_1st = null;
            try
            {
                range_1st = worksheet.get_Range("A1", "C11");
                rangeCols_1st = range_1st.Columns;
                // One assignment sends all 33 cells in a single COM call; array element [r, c]
                // lands in sheet row r+1, column c+1, so [10, 1] is B11.
                range_1st.Value2 = rgValues;
                // AutoFit runs after the values are written, so the widths follow the text just
                // placed.
                rangeCols_1st.AutoFit();
            }
            finally
            {
                if (rangeCols_1st != null)
                {
                    Marshal.ReleaseComObject(rangeCols_1st);
                    rangeCols_1st = null;
                }
                if (range_1st != null)
                {
                    Marshal.ReleaseComObject(range_1st);
                    range_1st = null;
                }
            }
        }

        /// <summary>
        /// Builds the two header rows of a tacho or SAU parameter sheet. Row 1 holds merged group
        /// bands, and row 2 holds one column name for each column from B to AA. Together with the
        /// MeasurementTime cell in column A, this labels the 27 columns that setTachoData writes
        /// from row 3. isTacho only chooses the label of the channel band.
        /// </summary>
        private void setParamChannelTitle(_Worksheet tachoWorksheet, bool isTacho)
        {
            unchecked
            {
                // A1:A2 is merged vertically so the MeasurementTime title spans both header rows,
                // and it is the only band that is not italic; the bands after it alternate light
                // and dark gray from left to right.
                this.rangeMergeAndSet(tachoWorksheet.get_Range("A1", "A2"),
                    "MeasurementTime", true, false, this.m_clrEXEL_LightYellow,
                    XlVAlign.xlVAlignCenter, XlHAlign.xlHAlignCenter);
            }

            unchecked
            {
                // B1:F1 covers the five machine-point columns, G1:L1 the six model-point columns,
                // M1:S1 the seven channel columns and T1:AA1 the eight parameter-property columns;
                // 5+6+7+8 = 26, the width of B2:AA2.
                this.rangeMergeAndSet(tachoWorksheet.get_Range("B1", "F1"),
                    "MachinePoint", true, true, this.m_clrEXEL_LightGray,
                    XlVAlign.xlVAlignCenter, XlHAlign.xlHAlignCenter);
            }

            unchecked
            {
                this.rangeMergeAndSet(tachoWorksheet.get_Range("G1", "L1"),
                    "ModelPointProperties", true, true, this.m_clrEXEL_DarkGray,
                    XlVAlign.xlVAlignCenter, XlHAlign.xlHAlignCenter);
            }

            unchecked
            {
                // This band's label is the only difference between a tacho sheet and an SAU sheet.
                this.rangeMergeAndSet(tachoWorksheet.get_Range("M1", "S1"),
                    (isTacho) ? "TachoChannel" : "SauChannel", true, true, this.m_clrEXEL_LightGray,
                    XlVAlign.xlVAlignCenter, XlHAlign.xlHAlignCenter);
            }

            unchecked
            {
                this.rangeMergeAndSet(tachoWorksheet.get_Range("T1", "AA1"),
                    "ParameterProperties", true, true, this.m_clrEXEL_DarkGray,
                    XlVAlign.xlVAlignCenter, XlHAlign.xlHAlignCenter);
            }

            Range rangeTachoWKSheet = null;
            Range entireColumn = null;
            Range usedRange = null;
            Borders usedRangeBorders = null;
            Interior interiorCell = null;
            Font fontCell = null;

            // Element k of this one-row array lands k columns right of B, so index 0 is B2, 11 is
            // M2 (ChannelNumber) and 25 is AA2; the length 26 must equal the width of B2:AA2.
            object[,] values = new object[1, 26];
            values[0, 0] = "Identifier";
            values[0, 1] = "Number";
            values[0, 2] = "OrderNumer";
            values[0, 3] = "Name";
            values[0, 4] = "Comments";
            values[0, 5] = "Identifier";
            values[0, 6] = "OrderNumer";
            values[0, 7] = "Number";
            values[0, 8] = "Name";
            values[0, 9] = "Comments";
            values[0, 10] = "Suffix";
            values[0, 11] = "ChannelNumber";
            values[0, 12] = "MeasurementTime";
            values[0, 13] = "FloatValue";
            values[0, 14] = "IntValue";
            values[0, 15] = "MinInt";
            values[0, 16] = "MaxInt";
            values[0, 17] = "IsFloatValue";
            values[0, 18] = "Identifier";
            values[0, 19] = "OrderNumer";
            values[0, 20] = "ParameterValueType";
            values[0, 21] = "UnitType";
            values[0, 22] = "DataSize";
            values[0, 23] = "DataType";
            values[0, 24] = "Name";
            values[0, 25] = "Comments";

            try
            {
                rangeTachoWKSheet = tachoWorksheet.get_Range("B2", "AA2");
                interiorCell = rangeTachoWKSheet.Interior;
                fontCell = rangeTachoWKSheet.Font;
                entireColumn = rangeTachoWKSheet.EntireColumn;

                // UsedRange is read after the row-1 bands are written, so it spans at least A1 to
                // AA1 and the merged A1:A2. The medium border weight is set on that whole range,
                // including any data the sheet already holds.
                usedRange = tachoWorksheet.UsedRange;
                usedRangeBorders = usedRange.Borders;
                usedRangeBorders.Weight = XlBorderWeight.xlMedium;

                // Centring applies to the entire columns B to AA, so the data rows setTachoData
                // writes below are centred as well.
                entireColumn.HorizontalAlignment = XlHAlign.xlHAlignCenter;
                fontCell.Bold = true;
                interiorCell.Color = this.m_clrEXEL_LightYellow;

                // The names are written last, into cells whose fill and font were already set.
                rangeTachoWKSheet.Value2 = values;
            }
            finally
            {
                if (interiorCell != null)
                {
                    Marshal.ReleaseComObject(interiorCell);
                    interiorCell = null;
                }
                if (fontCell != null)
                {
                    Marshal.ReleaseComObject(fontCell);
                    fontCell = null;
                }
                if (usedRangeBorders != null)
                {
                    Marshal.ReleaseComObject(usedRangeBorders);
                    usedRangeBorders = null;
                }
                if (usedRange != null)
                {
                    Marshal.ReleaseComObject(usedRange);
                    usedRange = null;
                }
                if (entireColumn != null)
                {
                    Marshal.ReleaseComObject(entireColumn);
                    entireColumn = null;
                }
                if (rangeTachoWKSheet != null)
                {
                    Marshal.ReleaseComObject(rangeTachoWKSheet);
                    rangeTachoWKSheet = null;
                }
            }
        }

        /// <summary>
        /// Builds the two header rows of a wave sheet on the same scheme as setParamChannelTitle,
        /// but wider. Row 1 has eight merged bands from A to BI, and row 2 has 60 column names in
        /// B2:BI2. Column A is again the MeasurementTime cell merged over A1:A2.
        /// </summary>
        private void setWaveTitle(_Worksheet waveWorksheet)
        {
            unchecked
            {
                rangeMergeAndSet(waveWorksheet.get_Range("A1", "A2"),
                    "MeasurementTime", true, false, m_clrEXEL_LightYellow,
                    XlVAlign.xlVAlignCenter, XlHAlign.xlHAlignCenter);
            }

            unchecked
            {
                // Band widths are B–F 5, G–L 6, M–S 7, T–V 3, W–AN 18, AO–BE 17 and BF–BI 4, which
                // sum to 60, the width of B2:BI2. Changing a band means keeping these spans and
                // the values array in step.
                rangeMergeAndSet(waveWorksheet.get_Range("B1", "F1"),
                    "MachinePoint", true, true, m_clrEXEL_LightGray,
                    XlVAlign.xlVAlignCenter, XlHAlign.xlHAlignCenter);
            }

            unchecked
            {
                rangeMergeAndSet(waveWorksheet.get_Range("G1", "L1"),
                    "ModelPointProperties", true, true, m_clrEXEL_DarkGray,
                    XlVAlign.xlVAlignCenter, XlHAlign.xlHAlignCenter);
            }

            unchecked
            {
                rangeMergeAndSet(waveWorksheet.get_Range("M1", "S1"),
                     "ChannelProperties", true, true, m_clrEXEL_LightGray,
                     XlVAlign.xlVAlignCenter, XlHAlign.xlHAlignCenter);
            }

            unchecked
            {
                rangeMergeAndSet(waveWorksheet.get_Range("T1", "V1"),
                    "WaveMetaData", true, true, m_clrEXEL_DarkGray,
                     XlVAlign.xlVAlignCenter, XlHAlign.xlHAlignCenter);
            }

            unchecked
            {
                rangeMergeAndSet(waveWorksheet.get_Range("W1", "AN1"),
                    "WaveProperties", true, true, m_clrEXEL_LightGray,
                     XlVAlign.xlVAlignCenter, XlHAlign.xlHAlignCenter);
            }

            unchecked
            {
                rangeMergeAndSet(waveWorksheet.get_Range("AO1", "BE1"),
                    "WaveProperties.Spectrum", true, true, m_clrEXEL_DarkGray,
                     XlVAlign.xlVAlignCenter, XlHAlign.xlHAlignCenter);
            }

            unchecked
            {
                rangeMergeAndSet(waveWorksheet.get_Range("BF1", "BI1"),
                   "WaveData", true, true, m_clrEXEL_LightGray,
                    XlVAlign.xlVAlignCenter, XlHAlign.xlHAlignCenter);
            }

            Range rangeWaveWKSheet = null;
            Range entireColumn = null;
            Range usedRange = null;
            Borders usedRangeBorders = null;
            Interior interiorCell = null;
            Font fontCell = null;

            // Indexes follow the bands: 0–4 machine point, 5–10 model point, 11–17 channel, 18–20
            // metadata, 21–38 wave properties, 39–55 spectrum and 56–59 wave data. Index k lands k
            // columns right of B, so 59 is BI2.
            object[,] values = new object[1, 60];
            values[0, 0] = "Identifier";
            values[0, 1] = "Number";
            values[0, 2] = "OrderNumer";
            values[0, 3] = "Name";
            values[0, 4] = "Comments";
            values[0, 5] = "Identifier";
            values[0, 6] = "OrderNumer";
            values[0, 7] = "Number";
            values[0, 8] = "Name";
            values[0, 9] = "Comments";
            values[0, 10] = "Suffix";
            values[0, 11] = "Identifier";
            values[0, 12] = "OrderNumer";
            values[0, 13] = "Direction";
            values[0, 14] = "Angle";
            values[0, 15] = "SyncroId";
            values[0, 16] = "Name";
            values[0, 17] = "Comments";
            values[0, 18] = "MeasurementTime";
            values[0, 19] = "MinValue";
            values[0, 20] = "MaxValue";
            values[0, 21] = "Identifier";
            values[0, 22] = "OrderNumer";
            values[0, 23] = "Name";
            values[0, 24] = "Comments";
            values[0, 25] = "Samples";
            values[0, 26] = "MinFreq";
            values[0, 27] = "MaxFreq";
            values[0, 28] = "AverageAttenuation";
            values[0, 29] = "AverageNumber";
            values[0, 30] = "AverageSyncType";
            values[0, 31] = "AverageType";
            values[0, 32] = "DataSize";
            values[0, 33] = "DataType";
            values[0, 34] = "Dt";
            values[0, 35] = "ParameterValueType";
            values[0, 36] = "SignalType";
            values[0, 37] = "UnitType";
            values[0, 38] = "ValidityDataType";
            values[0, 39] = "Identifier";
            values[0, 40] = "OrderNumer";
            values[0, 41] = "Name";
            values[0, 42] = "Comments";
            values[0, 43] = "AverageNumber";
            values[0, 44] = "AverageSyncType";
            values[0, 45] = "AverageType";
            values[0, 46] = "DataSize";
            values[0, 47] = "DataType";
            values[0, 48] = "LowFrequency";
            values[0, 49] = "HighFrequency";
            values[0, 50] = "Lines";
            values[0, 51] = "OverlapValue";
            values[0, 52] = "ParameterValueType";
            values[0, 53] = "UnitType";
            values[0, 54] = "ValidityDataType";
            values[0, 55] = "WindowType";
            values[0, 56] = "A";
            values[0, 57] = "B";
            values[0, 58] = "Values";
            values[0, 59] = "SyncCount";

            try
            {
                // B2 to BI2 is 60 cells, the same as the array's second dimension.
                rangeWaveWKSheet = waveWorksheet.get_Range("B2", "BI2");
                interiorCell = rangeWaveWKSheet.Interior;
                fontCell = rangeWaveWKSheet.Font;
                entireColumn = rangeWaveWKSheet.EntireColumn;

                // As in setParamChannelTitle, UsedRange is taken after the row-1 bands exist, so
                // the borders reach at least A1:BI1 and the merged A1:A2.
                usedRange = waveWorksheet.UsedRange;
                usedRangeBorders = usedRange.Borders;
                usedRangeBorders.Weight = XlBorderWeight.xlMedium;

                entireColumn.HorizontalAlignment = XlHAlign.xlHAlignCenter;
                fontCell.Bold = true;
                interiorCell.Color = this.m_clrEXEL_LightYellow;

                rangeWaveWKSheet.Value2 = values;
            }
            finally
            {
                if (interiorCell != null)
                {
                    Marshal.ReleaseComObject(interiorCell);
                    interiorCell = null;
                }
                if (fontCell != null)
                {
                    Marshal.ReleaseComObject(fontCell);
                    fontCell = null;
                }
                if (usedRangeBorders != null)
                {
                    Marshal.ReleaseComObject(usedRangeBorders);
                    usedRangeBorders = null;
                }
                if (usedRange != null)
                {
                    Marshal.ReleaseComObject(usedRange);
                    usedRange = null;
                }
                if (entireColumn != null)
                {
                    Marshal.ReleaseComObject(entireColumn);
                    entireColumn = null;
                }
                if (rangeWaveWKSheet != null)
                {
                    Marshal.ReleaseComObject(rangeWaveWKSheet);
                    rangeWaveWKSheet = null;
                }
            }
        }

        /// <summary>
        /// Lays out an envelope sheet exactly as setWaveTitle lays out a wave sheet, column for
        /// column. Only the labels of the T, W and AO bands differ (EnvelopeMetaData,
        /// EnvelopeProperties and EnvelopeSpectrum), so an envelope sheet has the same column
        /// positions as a wave sheet.
        /// </summary>
        private void setEnvelopeTitle(_Worksheet waveWorksheet)
        {
            unchecked
            {
                rangeMergeAndSet(waveWorksheet.get_Range("A1", "A2"),
                    "MeasurementTime", true, false, m_clrEXEL_LightYellow,
                    XlVAlign.xlVAlignCenter, XlHAlign.xlHAlignCenter);
            }

            unchecked
            {
                rangeMergeAndSet(waveWorksheet.get_Range("B1", "F1"),
                    "MachinePoint", true, true, m_clrEXEL_LightGray,
                    XlVAlign.xlVAlignCenter, XlHAlign.xlHAlignCenter);
            }

            unchecked
            {
                rangeMergeAndSet(waveWorksheet.get_Range("G1", "L1"),
                    "ModelPointProperties", true, true, m_clrEXEL_DarkGray,
                    XlVAlign.xlVAlignCenter, XlHAlign.xlHAlignCenter);
            }

            unchecked
            {
                rangeMergeAndSet(waveWorksheet.get_Range("M1", "S1"),
                     "ChannelProperties", true, true, m_clrEXEL_LightGray,
                     XlVAlign.xlVAlignCenter, XlHAlign.xlHAlignCenter);
            }

            unchecked
            {
                rangeMergeAndSet(waveWorksheet.get_Range("T1", "V1"),
                    "EnvelopeMetaData", true, true, m_clrEXEL_DarkGray,
                     XlVAlign.xlVAlignCenter, XlHAlign.xlHAlignCenter);
            }

            unchecked
            {
                rangeMergeAndSet(waveWorksheet.get_Range("W1", "AN1"),
                    "EnvelopeProperties", true, true, m_clrEXEL_LightGray,
                    XlVAlign.xlVAlignCenter, XlHAlign.xlHAlignCenter);
            }

            unchecked
            {
                rangeMergeAndSet(waveWorksheet.get_Range("AO1", "BE1"),
                    "EnvelopeSpectrum", true, true, m_clrEXEL_DarkGray,
                    XlVAlign.xlVAlignCenter, XlHAlign.xlHAlignCenter);
            }

            unchecked
            {
                // The last band keeps the WaveData label on envelope sheets as well.
                rangeMergeAndSet(waveWorksheet.get_Range("BF1", "BI1"),
                   "WaveData", true, true, m_clrEXEL_LightGray,
                    XlVAlign.xlVAlignCenter, XlHAlign.xlHAlignCenter);
            }

            Range rangeWaveWKSheet = null;
            Range entireColumn = null;
            Range usedRange = null;
            Borders usedRangeBorders = null;
            Interior interiorCell = null;
            Font fontCell = null;

            // The 60 column names match setWaveTitle's list index for index.
            object[,] values = new object[1, 60];
            values[0, 0] = "Identifier";
            values[0, 1] = "Number";
            values[0, 2] = "OrderNumer";
            values[0, 3] = "Name";
            values[0, 4] = "Comments";
            values[0, 5] = "Identifier";
            values[0, 6] = "OrderNumer";
            values[0, 7] = "Number";
            values[0, 8] = "Name";
            values[0, 9] = "Comments";
            values[0, 10] = "Suffix";
            values[0, 11] = "Identifier";
            values[0, 12] = "OrderNumer";
            values[0, 13] = "Direction";
            values[0, 14] = "Angle";
            values[0, 15] = "SyncroId";
            values[0, 16] = "Name";
            values[0, 17] = "Comments";
            values[0, 18] = "MeasurementTime";
            values[0, 19] = "MinValue";
            values[0, 20] = "MaxValue";
            values[0, 21] = "Identifier";
            values[0, 22] = "OrderNumer";
            values[0, 23] = "Name";
            values[0, 24] = "Comments";
            values[0, 25] = "Samples";
            values[0, 26] = "MinFreq";
            values[0, 27] = "MaxFreq";
            values[0, 28] = "AverageAttenuation";
            values[0, 29] = "AverageNumber";
            values[0, 30] = "AverageSyncType";
            values[0, 31] = "AverageType";
            values[0, 32] = "DataSize";
            values[0, 33] = "DataType";
            values[0, 34] = "Dt";
            values[0, 35] = "ParameterValueType";
            values[0, 36] = "SignalType";
            values[0, 37] = "UnitType";
            values[0, 38] = "ValidityDataType";
            values[0, 39] = "Identifier";
            values[0, 40] = "OrderNumer";
            values[0, 41] = "Name";
            values[0, 42] = "Comments";
            values[0, 43] = "AverageNumber";
            values[0, 44] = "AverageSyncType";
            values[0, 45] = "AverageType";
            values[0, 46] = "DataSize";
            values[0, 47] = "DataType";
            values[0, 48] = "LowFrequency";
            values[0, 49] = "HighFrequency";
            values[0, 50] = "Lines";
            values[0, 51] = "OverlapValue";
            values[0, 52] = "ParameterValueType";
            values[0, 53] = "UnitType";
            values[0, 54] = "ValidityDataType";
            values[0, 55] = "WindowType";
            values[0, 56] = "A";
            values[0, 57] = "B";
            values[0, 58] = "Values";
            values[0, 59] = "SyncCount";

            try
            {
                // This is the same 60-cell target, B2:BI2, as on the wave sheet.
                rangeWaveWKSheet = waveWorksheet.get_Range("B2", "BI2");
                interiorCell = rangeWaveWKSheet.Interior;
                fontCell = rangeWaveWKSheet.Font;
                entireColumn = rangeWaveWKSheet.EntireColumn;

                usedRange = waveWorksheet.UsedRange;
                usedRangeBorders = usedRange.Borders;
                usedRangeBorders.Weight = XlBorderWeight.xlMedium;

                entireColumn.HorizontalAlignment = XlHAlign.xlHAlignCenter;
                fontCell.Bold = true;
                interiorCell.Color = this.m_clrEXEL_LightYellow;

                rangeWaveWKSheet.Value2 = values;
            }
            finally
            {
                if (interiorCell != null)
                {
                    Marshal.ReleaseComObject(interiorCell);
                    interiorCell = null;
                }
                if (fontCell != null)
                {
                    Marshal.ReleaseComObject(fontCell);
                    fontCell = null;
                }
                if (usedRangeBorders != null)
                {
                    Marshal.ReleaseComObject(usedRangeBorders);
                    usedRangeBorders = null;
                }
                if (usedRange != null)
                {
                    Marshal.ReleaseComObject(usedRange);
                    usedRange = null;
                }
                if (entireColumn != null)
                {
                    Marshal.ReleaseComObject(entireColumn);
                    entireColumn = null;
                }
                if (rangeWaveWKSheet != null)
                {
                    Marshal.ReleaseComObject(rangeWaveWKSheet);
                    rangeWaveWKSheet = null;
                }
            }
        }

        /// <summary>
        /// Fills rows from 3 downward with one row per tacho point, in the 27 columns A to AA
        /// labelled by setParamChannelTitle. Each row is built in a 2-D array, the whole block goes
        /// to Excel in one Value2 assignment, and the used columns are then auto-fitted. A null
        /// machine point, model point, channel or channel properties leaves its columns empty. A
        /// missing channel also leaves the property columns empty, because the properties are read
        /// from the channel.
        /// </summary>
        private void setTachoData(_Worksheet tachoWorksheet, IInspTachoPointData[] tachoPoints, DUMP_MODE mode)
        {
            // In Strict mode the four property columns V to Y hold integer casts; in any other
            // mode they hold the ToString text.
            bool bStrictSubj = (mode == DUMP_MODE.Strict);

            // Row j of the array becomes sheet row j+3, and column index c becomes the (c+1)-th
            // column from A, so 0 is A (MeasurementTime) and 26 is AA (Comments). Each element of
            // tachoPoints must be non-null, since its members are read directly.
            object[,] subject = new object[tachoPoints.Length, 27];
            for (int j = 0; j < tachoPoints.Length; j++)
            {
                // Times are written as ToString text, the same way setInspectionData writes its
                // times.
                subject[j, 0] = tachoPoints[j].MeasurementTime.ToString();

                var mp_obj = tachoPoints[j].MachinePoint;
                if (mp_obj != null)
                {
                    subject[j, 1] = mp_obj.Identifier.ToString();
                    // Columns C and D hold Number and OrderNumer, in the same order as the row-2
                    // names written by setParamChannelTitle.
                    subject[j, 2] = mp_obj.Number;
                    subject[j, 3] = mp_obj.OrderNumer;
                    subject[j, 4] = mp_obj.Name;
                    subject[j, 5] = mp_obj.Comments;
                }

                var mpp_obj = tachoPoints[j].ModelPoint;
                if (mpp_obj != null)
                {
                    subject[j, 6] = mpp_obj.Identifier.ToString();
                    subject[j, 7] = mpp_obj.OrderNumer;
                    subject[j, 8] = mpp_obj.PointOrderNumber;
                    subject[j, 9] = mpp_obj.Name;
                    subject[j, 10] = mpp_obj.Comments;
                    subject[j, 11] = mpp_obj.Suffix;
                }

                Zenledor.AstdFilesCommon.IParameterChannelData channel_obj = null;
                // The assignment inside the condition both stores and tests the channel; its
                // properties are read only inside this branch.
                if ((channel_obj = tachoPoints[j].TachoChannelData) != null)
                {
                    // Channel values occupy M to S (indexes 12 to 18), under the M1:S1 band.
                    subject[j, 12] = channel_obj.ChannelNumber;
                    subject[j, 13] = channel_obj.MeasurementTime.ToString();
                    subject[j, 14] = channel_obj.FloatValue;
                    subject[j, 15] = channel_obj.IntValue;
                    subject[j, 16] = channel_obj.MinInt;
                    subject[j, 17] = channel_obj.MaxInt;
                    subject[j, 18] = channel_obj.IsFloatValue;

                    var prop_obj = channel_obj.Properties;
                    if (prop_obj != null)
                    {
                        subject[j, 19] = prop_obj.Identifier.ToString();
                        subject[j, 20] = prop_obj.OrderNumer;
                        // The mode test is repeated for each column; index 21 is column V, under
                        // the ParameterValueType name.
                        if (bStrictSubj)
                            subject[j, 21] = (int)prop_obj.ParameterValueType;
                        else
                            subject[j, 21] = prop_obj.ParameterValueType.ToString();

                        if (bStrictSubj)
                            subject[j, 22] = (int)prop_obj.UnitType;
                        else
                            subject[j, 22] = prop_obj.UnitType.ToString();

                        if (bStrictSubj)
                            subject[j, 23] = (int)prop_obj.DataSize;
                        else
                            subject[j, 23] = prop_obj.DataSize.ToString();

                        // Column Y sits under the "DataType" header and is filled from DataType.
                        if (bStrictSubj)
                            subject[j, 24] = (int)prop_obj.DataType;
                        else
                            subject[j, 24] = prop_obj.DataType.ToString();

                        subject[j, 25] = prop_obj.Name;
                        subject[j, 26] = prop_obj.Comments;
                    }
                }
            }

            Range subjRange = null;
            Range entireColumn = null;
            Range usedRange = null;

            try
            {
                // The end row is GetUpperBound(0)+3, which is the point count plus 2. With 4
                // points the bound is 3 and the target is A3:AA6, four rows, so the range matches
                // the array exactly.
                subjRange = tachoWorksheet.get_Range("A3", String.Format("AA{0}", subject.GetUpperBound(0) + 3));
                subjRange.Value2 = subject;

                // UsedRange is read after the data write, so AutoFit sizes the columns to the
                // header names and the new rows together.
                usedRange = tachoWorksheet.UsedRange;
                entireColumn = usedRange.Columns;
                entireColumn.AutoFit();
            }
            finally
            {
                if (entireColumn != null)
                {
                    Marshal.ReleaseComObject(entireColumn);
                    entireColumn = null;
                }
                if (usedRange != null)
                {
                    Marshal.ReleaseComObject(usedRange);
                    usedRange = null;
                }
                if (subjRange != null)
                {
                    Marshal.ReleaseComObject(subjRange);
                    subjRange = null;
                }
            }
        }
    }
}
