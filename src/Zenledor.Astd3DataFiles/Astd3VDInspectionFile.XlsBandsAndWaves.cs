/*
 * Flattens inspection data into two-dimensional object arrays and writes them to Excel worksheets
 * through COM interop, one bulk Value2 assignment per block. setBandsData lays out one row per
 * band, with extra rows for phases and remainder sub-bands. setWaveData writes one header row for
 * a single channel of a vibration point, puts the wave samples in column BH below it, and names
 * the sheet. Both methods use the DUMP_MODE value to choose between numeric enum codes and enum
 * names. Every Range obtained from Excel is released with Marshal.ReleaseComObject in a finally
 * block, and the local is set to null so it cannot be released twice.
 */
using System;
using System.Runtime.InteropServices;

using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Excel;

using Zenledor.AstdFilesCommon;
using Astd3DataFileLib;
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
    public sealed partial class Astd3VDInspectionFile : Astd3InspectionRouteFilesBase
    {
        #region Internal Type Helpers
        /// <summary>
        /// Lays out one sheet row per band, starting at row 3, across 16 columns (A to P). Each
        /// relative or coefficient band that has a phase gets one extra row directly below it, and
        /// a remainder band gets one row per sub-band. In strict mode, enum columns hold numeric
        /// codes; otherwise they hold the enum names.
        /// </summary>
        private void setBandsData(Excel._Worksheet bandsWorksheet, IBandData[] waveBands, DUMP_MODE mode)
        {
            // Counts the extra rows (phase and further remainder sub-band rows) added so far. Row
            // i + phaseInsertedCount is where band i lands once the earlier extra rows have shifted
            // it down.
            int phaseInsertedCount = 0;
            // Read once here and used by every enum column below, so one call never mixes numeric
            // codes and names.
            bool strict = mode == DUMP_MODE.Strict;

            // Sized for one row per band. It grows by one row each time an extra row is added.
            Object[,] ioaReldata = new object[waveBands.Length, 16];
            for (int i = 0; i < waveBands.Length; i++)
            {
                // The branches are chosen by BandType alone. A band of any other type writes
                // nothing, so its row stays all null and shows as a blank row in the sheet.
                if (waveBands[i].Properties.BandType == BandTypes.BT_ABSOLUTE)                                  // Check for Absolute parameter
                {
                    IBandData absParameter = waveBands[i];

                    // Column 0 (A) holds the time as text and column 1 (B) the raw value. Column 2
                    // (C) holds a fixed kind label that the phase and remainder rows also use.
                    ioaReldata[i + phaseInsertedCount, 0] = absParameter.MeasurementTime.ToString();
                    ioaReldata[i + phaseInsertedCount, 1] = absParameter.Value;
                    ioaReldata[i + phaseInsertedCount, 2] = "Absolute";
                    BandProperties absparamProps = absParameter.Properties;
                    if (absparamProps != null)
                    {
                        ioaReldata[i + phaseInsertedCount, 3] = absparamProps.Identifier.ToString();
                        ioaReldata[i + phaseInsertedCount, 4] = absparamProps.OrderNumer;
                        ioaReldata[i + phaseInsertedCount, 5] = absparamProps.Name;
                        ioaReldata[i + phaseInsertedCount, 6] = absparamProps.Comments;
                        // Columns 7 to 11 (H to L) each hold an enum. In strict mode the value is
                        // cast to int and boxed, so the cell gets a number. Otherwise the cell
                        // gets the enum name from ToString().
                        ioaReldata[i + phaseInsertedCount, 7] = strict ? (object)(int)absparamProps.BandType : absparamProps.BandType.ToString();
                        ioaReldata[i + phaseInsertedCount, 8] = strict ? (object)(int)absparamProps.DataType : absparamProps.DataType.ToString();
                        ioaReldata[i + phaseInsertedCount, 9] = strict ? (object)(int)absparamProps.DataSize : absparamProps.DataSize.ToString();
                        ioaReldata[i + phaseInsertedCount, 10] = strict ? (object)(int)absparamProps.ParameterValueType : absparamProps.ParameterValueType.ToString();
                        ioaReldata[i + phaseInsertedCount, 11] = strict ? (object)(int)absparamProps.UnitType : absparamProps.UnitType.ToString();
                        ioaReldata[i + phaseInsertedCount, 12] = strict ? (object)(int)absParameter.Validity : absParameter.Validity;
                        ioaReldata[i + phaseInsertedCount, 13] = absparamProps.HighBandRange;
                        ioaReldata[i + phaseInsertedCount, 14] = absparamProps.LowBandRange;
                        ioaReldata[i + phaseInsertedCount, 15] = "";
                    }
                }
                else if ((waveBands[i].Properties.BandType == BandTypes.BT_RELATIVE) || (waveBands[i].Properties.BandType == BandTypes.BT_COEFDIAG))
                {
                    // This row mirrors the absolute row column for column, except that column 15
                    // (P) carries Multiplier instead of an empty string.
                    IRelativeBandData relParameter = waveBands[i] as IRelativeBandData;
                    ioaReldata[i + phaseInsertedCount, 0] = relParameter.MeasurementTime.ToString();
                    ioaReldata[i + phaseInsertedCount, 1] = relParameter.Value;
                    ioaReldata[i + phaseInsertedCount, 2] = "Relative";
                    RelBandProperties parameterProps = relParameter.RelProperties;
                    if (parameterProps != null)
                    {
                        ioaReldata[i + phaseInsertedCount, 3] = parameterProps.Identifier.ToString();
                        ioaReldata[i + phaseInsertedCount, 4] = parameterProps.OrderNumer;
                        ioaReldata[i + phaseInsertedCount, 5] = parameterProps.Name;
                        ioaReldata[i + phaseInsertedCount, 6] = parameterProps.Comments;
                        ioaReldata[i + phaseInsertedCount, 7] = strict ? (object)(int)parameterProps.BandType : parameterProps.BandType.ToString();
                        ioaReldata[i + phaseInsertedCount, 8] = strict ? (object)(int)parameterProps.DataType : parameterProps.DataType.ToString();
                        ioaReldata[i + phaseInsertedCount, 9] = strict ? (object)(int)parameterProps.DataSize : parameterProps.DataSize.ToString();
                        ioaReldata[i + phaseInsertedCount, 10] = strict ? (object)(int)parameterProps.ParameterValueType : parameterProps.ParameterValueType.ToString();
                        ioaReldata[i + phaseInsertedCount, 11] = strict ? (object)(int)parameterProps.UnitType : parameterProps.UnitType.ToString();
                        ioaReldata[i + phaseInsertedCount, 12] = strict ? (object)(int)relParameter.Validity : relParameter.Validity;
                        ioaReldata[i + phaseInsertedCount, 13] = parameterProps.HighBandRange;
                        ioaReldata[i + phaseInsertedCount, 14] = parameterProps.LowBandRange;
                        ioaReldata[i + phaseInsertedCount, 15] = parameterProps.Multiplier;
                    }
                    // The phase row goes directly below its band. The counter is incremented
                    // before the write, so i + phaseInsertedCount now points one row past the band
                    // just written.
                    ICalcParameterData calcParameter = relParameter.Phase;
                    if (calcParameter != null)
                    {
                        phaseInsertedCount++;
                        // The new array has one row for each band plus one for each extra row so
                        // far. It therefore always has exactly enough rows for everything written
                        // up to and including the new row.
                        Object[,] ioaReldataTmp = new object[waveBands.Length + phaseInsertedCount, 16];
                        // Array.Copy flattens multidimensional arrays in row-major order. Both
                        // arrays have 16 columns, so each copied cell keeps its row and column,
                        // and the added last row starts as nulls.
                        Array.Copy(ioaReldata, ioaReldataTmp, ioaReldata.Length);
                        ioaReldata = ioaReldataTmp;
                        // For example, take three bands where band 0 is relative with a phase.
                        // Band 0 goes to index 0 and its phase to index 1. Band 1 then lands at 1
                        // + 1 = 2 and band 2 at 3, which become sheet rows 3, 4, 5 and 6.
                        ioaReldata[i + phaseInsertedCount, 0] = calcParameter.MeasurementTime.ToString();
                        ioaReldata[i + phaseInsertedCount, 1] = calcParameter.Value;
                        ioaReldata[i + phaseInsertedCount, 2] = "Phase";
                        ParameterProperties phaseProps = calcParameter.Properties;
                        if (phaseProps != null)
                        {
                            ioaReldata[i + phaseInsertedCount, 3] = phaseProps.Identifier.ToString();
                            ioaReldata[i + phaseInsertedCount, 4] = phaseProps.OrderNumer;
                            ioaReldata[i + phaseInsertedCount, 5] = phaseProps.Name;
                            ioaReldata[i + phaseInsertedCount, 6] = phaseProps.Comments;
                            // The phase row has no BandType column, so its four enums start one
                            // column earlier than in band rows. DataType sits in column 7 (H),
                            // where band rows hold BandType.
                            ioaReldata[i + phaseInsertedCount, 7] = strict ? (object)(int)phaseProps.DataType : phaseProps.DataType.ToString();
                            ioaReldata[i + phaseInsertedCount, 8] = strict ? (object)(int)phaseProps.DataSize : phaseProps.DataSize.ToString();
                            ioaReldata[i + phaseInsertedCount, 9] = strict ? (object)(int)phaseProps.ParameterValueType : phaseProps.ParameterValueType.ToString();
                            ioaReldata[i + phaseInsertedCount, 10] = strict ? (object)(int)phaseProps.UnitType : phaseProps.UnitType.ToString();
                            // Columns 11 to 15 (L to P) are set to empty strings rather than left
                            // null. This happens only when phaseProps is non-null.
                            ioaReldata[i + phaseInsertedCount, 11] = "";
                            ioaReldata[i + phaseInsertedCount, 12] = "";
                            ioaReldata[i + phaseInsertedCount, 13] = "";
                            ioaReldata[i + phaseInsertedCount, 14] = "";
                            ioaReldata[i + phaseInsertedCount, 15] = "";
                        }
                    }
                }
                else if (waveBands[i].Properties.BandType == BandTypes.BT_REMAINDER)
                {
                    // If Bands is empty, the loop body never runs. The row reserved for this band
                    // then stays all null, and no extra rows are added.
                    IRemainderBandData remainderParameter = waveBands[i] as IRemainderBandData;
                    int subBandCount = 0;
                    foreach (IRelativeBandProperties item in remainderParameter.Bands)
                    {
                        // Every sub-band after the first gets its own row below, grown as for a
                        // phase row.
                        if (subBandCount++ > 0)
                        {
                            phaseInsertedCount++;
                            Object[,] ioaReldataTmp = new object[waveBands.Length + phaseInsertedCount, 16];
                            Array.Copy(ioaReldata, ioaReldataTmp, ioaReldata.Length);
                            ioaReldata = ioaReldataTmp;
                        }
                        // Every sub-band row repeats the remainder band's own time and value. Only
                        // the property columns differ from one sub-band row to the next.
                        ioaReldata[i + phaseInsertedCount, 0] = remainderParameter.MeasurementTime.ToString();
                        ioaReldata[i + phaseInsertedCount, 1] = remainderParameter.Value;
                        ioaReldata[i + phaseInsertedCount, 2] = "Remainder";
                        BandProperties parameterProps = item.RelProperties;
                        if (parameterProps != null)
                        {
                            ioaReldata[i + phaseInsertedCount, 3] = parameterProps.Identifier.ToString();
                            ioaReldata[i + phaseInsertedCount, 4] = parameterProps.OrderNumer;
                            ioaReldata[i + phaseInsertedCount, 5] = parameterProps.Name;
                            ioaReldata[i + phaseInsertedCount, 6] = parameterProps.Comments;
                            ioaReldata[i + phaseInsertedCount, 7] = strict ? (object)(int)parameterProps.BandType : parameterProps.BandType.ToString();
                            ioaReldata[i + phaseInsertedCount, 8] = strict ? (object)(int)parameterProps.DataType : parameterProps.DataType.ToString();
                            ioaReldata[i + phaseInsertedCount, 9] = strict ? (object)(int)parameterProps.DataSize : parameterProps.DataSize.ToString();
                            ioaReldata[i + phaseInsertedCount, 10] = strict ? (object)(int)parameterProps.ParameterValueType : parameterProps.ParameterValueType.ToString();
                            ioaReldata[i + phaseInsertedCount, 11] = strict ? (object)(int)parameterProps.UnitType : parameterProps.UnitType.ToString();
                            // Column 12 (M, validity) is never written for remainder rows, so
                            // those cells stay null and Excel leaves them empty.
                            ioaReldata[i + phaseInsertedCount, 13] = parameterProps.HighBandRange;
                            ioaReldata[i + phaseInsertedCount, 14] = parameterProps.LowBandRange;
                            ioaReldata[i + phaseInsertedCount, 15] = "";
                        }
                    }
                }
            }


            // These are declared outside the try so the finally block can release whichever of
            // them were actually obtained.
            Excel.Range range = null;
            Excel.Range cols = null;
            Excel.Range usedRange = null;
            try
            {
                // GetUpperBound(0) is the row count minus one, so adding 3 gives the last sheet
                // row. For example, 4 rows give A3:P6, which is exactly four rows by 16 columns
                // and matches the array.
                range = bandsWorksheet.get_Range("A3", String.Format("P{0}", ioaReldata.GetUpperBound(0) + 3));
                // A single Value2 assignment writes the whole block in one COM call. Null cells
                // become empty in the sheet.
                range.Value2 = ioaReldata;
                // AutoFit runs over every used column of the sheet, not just A to P. Any exception
                // from this try block is swallowed by the empty catch, so the sheet can be left
                // partly written without the caller knowing.
                usedRange = bandsWorksheet.UsedRange;
                cols = usedRange.Columns;
                cols.AutoFit();
            }
            catch { }
            finally
            {
                // The three wrappers are released in the reverse order of acquisition. Release
                // happens whether or not the write succeeded.
                if (cols != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(cols);
                    cols = null;
                }
                
                if (usedRange != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(usedRange);
                    usedRange = null;
                }
                if (range != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(range);
                    range = null;
                }
            }
        }

        /// <summary>
        /// Builds one header row for the channel at channelIdx of vibroPoint and names the sheet.
        /// It then writes the channel's samples down column BH from row 3 and sets the number
        /// format and alignment for that column. result is only ever set to false here, when
        /// writing the samples fails, so a caller can share one flag across several calls. Failures
        /// in the header write or in the autofit are not caught and propagate to the caller.
        /// </summary>
        private void setWaveData(Excel._Worksheet waveWorksheet, IInspVibroPointData vibroPoint, int channelIdx, DUMP_MODE mode, DUMP_TARGET how, String inspSheetName, out string waveSheetName, String numberFormat, ref bool result)
        {
            // waveSheetName stays empty, and the sheet keeps its current name, when the point has
            // no VibroChannels.
            waveSheetName = string.Empty;
            bool strict = mode == DUMP_MODE.Strict;

            // A single row with room for 61 values. currIndex advances only for the sections
            // present, so a missing section shifts every later value left rather than leaving
            // blank cells.
            Object[,] ioaData = new object[1, 61];
            object[,] ioaWave = null;

            int currIndex = 0;
            // currIndex is post-incremented, so after each write it equals the number of cells
            // filled so far.
            ioaData[0, currIndex++] = vibroPoint.MeasurementTime.ToString();

            // With every section present, the fixed fields use 59 cells, indexes 0 to 58 (A to
            // BG). That leaves index 59 (BH) for the samples and index 60 (BI) for the synchro
            // count.
            MachinePoint machPoint = vibroPoint.MachinePoint;
            if (machPoint != null)
            {
                ioaData[0, currIndex++] = machPoint.Identifier.ToString();
                ioaData[0, currIndex++] = machPoint.Number;
                ioaData[0, currIndex++] = machPoint.OrderNumer;
                ioaData[0, currIndex++] = machPoint.Name;
                ioaData[0, currIndex++] = machPoint.Comments;
            }

            ModelPointProperties modelPoint = null;
            if ((modelPoint = vibroPoint.ModelPoint) != null)
            {
                ioaData[0, currIndex++] = modelPoint.Identifier.ToString();
                ioaData[0, currIndex++] = modelPoint.OrderNumer;
                ioaData[0, currIndex++] = modelPoint.PointOrderNumber;
                ioaData[0, currIndex++] = modelPoint.Name;
                ioaData[0, currIndex++] = modelPoint.Comments;
                ioaData[0, currIndex++] = modelPoint.Suffix;
            }

            IVibroChannelData[] vibroChannels = null;
            // channelIdx is used without a bounds check against vibroChannels.Length.
            if ((vibroChannels = vibroPoint.VibroChannels) != null)
            {
                ChannelProperties channel = null;
                // channel is declared outside this if so the sheet-name format below can test it
                // for null.
                if ((channel = vibroChannels[channelIdx].Properties) != null)
                {
                    ioaData[0, currIndex++] = channel.Identifier.ToString();
                    ioaData[0, currIndex++] = channel.OrderNumer;
                    ioaData[0, currIndex++] = strict ? (object)(int)channel.Direction : channel.Direction.ToString();
                    ioaData[0, currIndex++] = strict ? (object) channel.Angle :  channel.Angle.ToString();
                    ioaData[0, currIndex++] = channel.SyncroId;
                    ioaData[0, currIndex++] = channel.Name;
                    ioaData[0, currIndex++] = channel.Comments;
                }
                // For example, with ALL_INSPECTIONS_ONE_FILE, inspSheetName "Insp1", machine point
                // number 12 and direction code 2, the name is "Insp1Wave(12-2)". With any other
                // target it is "Wave(12-2)". A missing machine point or channel leaves that part
                // empty, as in "Wave(-2)".
                waveSheetName = String.Format("{0}Wave({1}-{2})",how == DUMP_TARGET.ALL_INSPECTIONS_ONE_FILE ? inspSheetName : "", machPoint != null ? (object)machPoint.Number : "", channel != null ? (object)(int)channel.Direction : "");
                // The sheet is renamed before any cell data is written.
                waveWorksheet.Name = waveSheetName;
                IWave wave = null;
                // The as cast yields null when the signal is not an IWave. In that case no wave,
                // spectrum or sample cells are filled.
                if ((wave = vibroChannels[channelIdx].Signal as IWave) != null)
                {
                    ioaData[0, currIndex++] = wave.MeasurementTime.ToString();
                    ioaData[0, currIndex++] = wave.MinValue;
                    ioaData[0, currIndex++] = wave.MaxValue;
                    WaveProperties waveParameter = null;
                    if ((waveParameter = wave.Properties) != null)
                    {
                        ioaData[0, currIndex++] = waveParameter.Identifier.ToString();
                        ioaData[0, currIndex++] = waveParameter.OrderNumer;
                        ioaData[0, currIndex++] = waveParameter.Name;
                        ioaData[0, currIndex++] = waveParameter.Comments;
                        ioaData[0, currIndex++] = waveParameter.Samples;
                        ioaData[0, currIndex++] = waveParameter.LowFrequency;
                        ioaData[0, currIndex++] = waveParameter.HighFrequency;
                        ioaData[0, currIndex++] = waveParameter.AverageAttenuation;
                        ioaData[0, currIndex++] = waveParameter.AverageNumber;
                        ioaData[0, currIndex++] = strict ? (object)(int)waveParameter.AverageSyncType : waveParameter.AverageSyncType.ToString();
                        ioaData[0, currIndex++] = strict ? (object)(int)waveParameter.AverageType : waveParameter.AverageType.ToString();
                        ioaData[0, currIndex++] = strict ? (object)(int)waveParameter.DataSize : waveParameter.DataSize.ToString();
                        ioaData[0, currIndex++] = strict ? (object)(int)waveParameter.DataType : waveParameter.DataType.ToString();
                        ioaData[0, currIndex++] = strict ? (object)(int)waveParameter.Dt : waveParameter.Dt.ToString();
                        ioaData[0, currIndex++] = strict ? (object)(int)waveParameter.ParameterValueType : waveParameter.ParameterValueType.ToString();
                        ioaData[0, currIndex++] = strict ? (object)(int)waveParameter.SignalType : waveParameter.SignalType.ToString();
                        ioaData[0, currIndex++] = strict ? (object)(int)waveParameter.UnitType : waveParameter.UnitType.ToString();
                        ioaData[0, currIndex++] = strict ? (object)(int)wave.Validity : wave.Validity.ToString();
                        // The 16 spectrum fields are present only when a spectrum exists.
                        // Otherwise the data fields that follow move 16 cells to the left.
                        if (waveParameter.Spectrum != null)
                        {
                            ioaData[0, currIndex++] = waveParameter.Spectrum.Identifier.ToString();
                            ioaData[0, currIndex++] = waveParameter.Spectrum.OrderNumer;
                            ioaData[0, currIndex++] = waveParameter.Spectrum.Name;
                            ioaData[0, currIndex++] = waveParameter.Spectrum.Comments;
                            ioaData[0, currIndex++] = waveParameter.Spectrum.AverageNumber;
                            ioaData[0, currIndex++] = strict ? (object)(int)waveParameter.Spectrum.AverageSyncType : waveParameter.Spectrum.AverageSyncType.ToString();
                            ioaData[0, currIndex++] = strict ? (object)(int)waveParameter.Spectrum.AverageType : waveParameter.Spectrum.AverageType.ToString();
                            ioaData[0, currIndex++] = strict ? (object)(int)waveParameter.Spectrum.DataSize : waveParameter.Spectrum.DataSize.ToString();
                            ioaData[0, currIndex++] = strict ? (object)(int)waveParameter.Spectrum.DataType : waveParameter.Spectrum.DataType.ToString();
                            ioaData[0, currIndex++] = waveParameter.Spectrum.LowFrequency;
                            ioaData[0, currIndex++] = waveParameter.Spectrum.HighFrequency;
                            ioaData[0, currIndex++] = waveParameter.Spectrum.Lines;
                            ioaData[0, currIndex++] = waveParameter.Spectrum.OverlapValue;
                            ioaData[0, currIndex++] = strict ? (object)(int)waveParameter.Spectrum.ParameterValueType : waveParameter.Spectrum.ParameterValueType.ToString();
                            ioaData[0, currIndex++] = strict ? (object)(int)waveParameter.Spectrum.UnitType : waveParameter.Spectrum.UnitType.ToString();
                            ioaData[0, currIndex++] = strict ? (object)(int)waveParameter.Spectrum.WindowType : waveParameter.Spectrum.WindowType.ToString();
                        }
                    }

                    IWaveData waveMeasurements = null;
                    if ((waveMeasurements = wave.Data) != null)
                    {
                        // A and B come straight from the wave data. The empty string in the third
                        // cell makes it count as written rather than null.
                        ioaData[0, currIndex++] = waveMeasurements.A;
                        ioaData[0, currIndex++] = waveMeasurements.B;
                        ioaData[0, currIndex++] = "";

                        // The samples are turned into a column-shaped array, n rows by 1 column,
                        // so one Value2 call can write them down a single column.
                        float[] measurements = waveMeasurements.AsFloat;
                        ioaWave = new object[measurements.Length, 1];

                        for (int mI = 0; mI < measurements.Length; mI++)
                        {
                            ioaWave[mI, 0] = measurements[mI];
                        }
                        // Records the number of synchro waves in BI3 under SyncCount, next to the
                        // sample column BH. It is only written when sample data exists.
                        ioaData[0, 60] = wave.SynchroWaves.Length;
                    }
                }
            }

            Excel.Range range = null;
            Excel.Range cols = null;
            Excel.Range usedRange = null;
            try
            {
                // A3:BI3 is one row spanning columns A to BI, 61 cells like ioaData.
                range = waveWorksheet.get_Range("A3", "BI3");
                // This row write must come before the sample write. BH3 is a null cell in ioaData,
                // and writing it afterwards would clear the first sample.
                range.Value2 = ioaData;
                usedRange = waveWorksheet.UsedRange;
                cols = usedRange.Columns;
                cols.AutoFit();
            }
            finally
            {
                if (cols != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(cols);
                    cols = null;
                }

                if (usedRange != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(usedRange);
                    usedRange = null;
                }
                if (range != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(range);
                    range = null;
                }
            }

            // ioaWave is non-null only when the wave had data, so sheets without samples get no
            // formatting on column BH.
            if (ioaWave != null)
            {
                try
                {
                    // For example, 1024 samples give upper bound 1023 and the range BH3:BH1026, so
                    // the first sample shares row 3 with the header row.
                    range = waveWorksheet.get_Range("BH3", String.Format("BH{0}", ioaWave.GetUpperBound(0) + 3));
                    // Alignment and number format are applied to the entire BH column before the
                    // values go in. The samples are therefore displayed in numberFormat as soon as
                    // they are written.
                    cols = range.EntireColumn;
                    cols.HorizontalAlignment = Excel.XlHAlign.xlHAlignRight;
                    cols.NumberFormat = numberFormat;
                    range.Value2 = ioaWave;
                }
                catch(Exception)
                {
                    // A failure here is recorded through the ref flag instead of being thrown. The
                    // finally block still releases both wrappers, and the autofit below still
                    // runs.
                    result = false;
                }
                finally
                {
                    if (cols != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(cols);
                        cols = null;
                    }
                    if (range != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(range);
                        range = null;
                    }
                }
                try
                {
                    // The earlier AutoFit ran before the samples existed, so column BH is fitted
                    // again. This range starts at row 2 so the fit also takes into account
                    // whatever is already in BH2.
                    range = waveWorksheet.get_Range("BH2", String.Format("BH{0}", ioaWave.GetUpperBound(0) + 3));

                    cols = range.Columns;
                    // Only BH is refitted here. The other columns keep the widths set by the first
                    // AutoFit.
                    cols.AutoFit();
                }
                finally
                {
                    if (cols != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(cols);
                        cols = null;
                    }
                    if (range != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(range);
                        range = null;
                    }

                }
            }

        }    
        #endregion
    }
}
