/*
 * Reads one trend file through Astd3TndFile3 and writes its contents as text, either as a readable
 * report or as a CSV table, chosen by the dump type. The public DumpFile overloads store the dump
 * type, the date window and the tag prefix list in fields, open the file read-only and then pass
 * control to one of two paths. The report path writes the file header, the families and a block
 * per selected trend, with values where the dump type asks for them. The CSV path goes through
 * DumpCSV, which counts matching trends, writes the CSV header and then one data row per grid
 * step. The private helpers read those fields, so they rely on DumpFile having set them earlier in
 * the same call, and the trend file is closed in a finally block on every path.
 */
using System;
using System.Collections.Generic;

using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;
using Zenledor.TagConversionUtilsLib;
using Astd3DataFileLib;

namespace Zenledor.Astd3DataFiles
{
    /// <summary>
    /// Базовый класс для дампа файлов ПОР.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("AC7CDD48-A45F-4e99-9880-6CFF429A2CC3")]
    public sealed class Trend3Dumper : ITrend3Dumper
    {
        /// <summary>
        /// Dump type of the current call. It chooses between the report and the CSV output, and in
        /// the report it decides whether values are read at all; only DumpTypeMetaOnly leaves them
        /// out.
        /// </summary>
        private DumpType m_DumpType;
        /// <summary>
        /// Number of trends whose tag matches the prefix list, or the file's TrendCount when the
        /// list is empty. DumpCSV sets it, and the CSV header prints it.
        /// </summary>
        private int m_TrendsCount;
        /// <summary>
        /// Lower bound of the time window. DateTime.MinValue means there is no lower bound; any
        /// other value must be of Local kind.
        /// </summary>
        private DateTime m_DateFrom;
        /// <summary>
        /// Upper bound of the time window. DateTime.MaxValue means there is no upper bound; any
        /// other value must be of Local kind.
        /// </summary>
        private DateTime m_DateTo;
        /// <summary>
        /// Tag text prefixes that select trends; an empty list selects every trend. It is replaced
        /// only when a non-null array is passed, so a null argument keeps whatever list this
        /// instance already holds.
        /// </summary>
        private List<string> m_TagsList = new List<string>(0);

        #region ITrend3Dumper Members

        /// <summary>
        /// Осуществляет дамп файла трендов ПОР.
        /// </summary>
        /// <param name="trendFileName">Полное имя заменяемого файла.</param>
        /// <param name="dumpFileName">Полное имя файла дампа.</param>
        /// <param name="dumpType">Тип дампа.</param>
        /// <param name="tagsList">Список тегов для дампа.</param>
        /// <param name="dateFrom">Выборка данных с даты.</param>
        /// <param name="dateTo">Выборка данных до даты.</param>
        public void DumpFile(string trendFileName, string dumpFileName,
                             DumpType dumpType, string[] tagsList, DateTime dateFrom, DateTime dateTo)
        {
            // Declared outside the try block so that the finally block can reach it even when the
            // writer's constructor or the dump throws.
            StreamWriter dumpTextWriter = null;

            try
            {
                // Passing false for append truncates any existing dump file. Code page 1251 is the
                // Windows Cyrillic encoding, which the Cyrillic labels of the CSV header need.
                dumpTextWriter = new StreamWriter(dumpFileName, false,
                                                  Encoding.GetEncoding(1251));
                // All of the dumping is done by the TextWriter overload; this overload only
                // creates the file writer and closes it again.
                this.DumpFile(trendFileName, dumpTextWriter, dumpType, tagsList, dateFrom, dateTo);
            }
            finally
            {
                // The writer is still null when the StreamWriter constructor itself failed, for
                // example on a bad path, and then there is nothing to close.
                if (dumpTextWriter != null)
                {
                    dumpTextWriter.Close();
                    dumpTextWriter.Dispose();
                }
            }
        }

        /// <summary>
        /// Осуществляет дамп файла трендов ПОР.
        /// </summary>
        /// <param name="trendFileName">Полное имя заменяемого файла.</param>
        /// <param name="dumpTextWriter">Поток для записи дампа.</param>
        /// <param name="dumpType">Тип дампа.</param>
        /// <param name="tagsList">Список тегов для дампа.</param>
        /// <param name="dateFrom">Выборка данных с даты.</param>
        /// <param name="dateTo">Выборка данных до даты.</param>
        public void DumpFile(string trendFileName, TextWriter dumpTextWriter,
                             DumpType dumpType, string[] tagsList, DateTime dateFrom, DateTime dateTo)
        {
            // Declared outside the try block so that the finally block can close the file whether
            // opening it or any later dump step throws.
            ITndFile3 trendFile = null;
            try
            {
                // The MinValue sentinel skips this check. Any real bound must be Local because it
                // is compared with trend times derived from the file's begin time. A Utc or
                // Unspecified value throws ArgumentException before the file is opened.
                if (dateFrom != DateTime.MinValue && dateFrom.Kind != DateTimeKind.Local)
                {
                    throw new ArgumentException("Unspecified date from kind");
                }

                // Same rule for the upper bound, with MaxValue as the sentinel for no bound.
                if (dateTo != DateTime.MaxValue && dateTo.Kind != DateTimeKind.Local)
                {
                    throw new ArgumentException("Unspecified date to kind");
                }

                // GetFileTrendDescription, GetValuesText and DumpCSVData read these fields, so
                // they must be assigned before any of those methods runs.
                m_DumpType = dumpType;
                m_DateFrom = dateFrom;
                m_DateTo = dateTo;
                
                if (tagsList != null)
                {
                    // Copies the array, so later changes to the caller's array do not change the
                    // filter during the dump.
                    m_TagsList = new List<string>(tagsList);
                }

                // The file type that CheckFileType returns for this path decides how the
                // Astd3TndFile3 is constructed. Open has to succeed before any property of the
                // file is read below.
                trendFile = new Astd3TndFile3(new CheckFileType().GetFileType(trendFileName));
                trendFile.Open(trendFileName, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);

                // Every dump type except CSV produces the readable report. Inside the report,
                // DumpTypeMetaOnly leaves out the values.
                if (m_DumpType != DumpType.DumpTypeCSVDump)
                {
                    dumpTextWriter.WriteLine("Source trend file: " + trendFileName);
                    dumpTextWriter.WriteLine(GetFileTextHeader(trendFile));
                    dumpTextWriter.WriteLine(GetFileFamiliesHeader(trendFile));

                    dumpTextWriter.WriteLine("Trends description");

                    //Формируем список параметров.
                    for (int i = 0; i < trendFile.TrendCount; i++)
                    {
                        string paramTagName = trendFile.ParamTags[i].Tag64.TagTextID;
                        bool skip = false;
                        // A trend is selected when its tag text starts with any listed prefix,
                        // ignoring case. For example, the prefix "vib" matches "VIB_A1". The flag
                        // is named skip, but a true value means the trend is written. The loop
                        // keeps going after a match, which does not change the result.
                        foreach (string paramName in m_TagsList)
                        {
                            if (paramTagName.StartsWith(paramName, true, null))
                            {
                                skip = true;
                            }
                        }
                        // An empty list writes every trend; otherwise only trends matching a
                        // prefix are written.
                        if (m_TagsList.Count == 0 || skip)
                        {
                            dumpTextWriter.WriteLine(GetFileTrendDescription(trendFile, i));
                        }
                    }
                }
                else
                {
                    // The CSV path writes none of the report's header lines; DumpCSV writes its
                    // own header.
                    this.DumpCSV(trendFile, dumpTextWriter);
                }
            }
            finally
            {
                // The file is null only when the constructor threw; otherwise it is closed even
                // when the dump failed partway through.
                if (trendFile != null)
                {
                    trendFile.Close();
                }
            }
        }

        /// <summary>
        /// Builds the file-level block: the system codes, the machine identity, the begin and end
        /// times, the trend count and the running-state flags. The "HH:mm:ss.ffff" format shows
        /// only the time of day to ten-thousandths of a second, so the date does not appear in the
        /// dump.
        /// </summary>
        private static string GetFileTextHeader(ITndFile3 trendFile)
        {
            StringBuilder sb = new StringBuilder(10000);

            sb.AppendLine("Org Code: " + trendFile.SystemID.OrganizationCode);
            sb.AppendLine("Plant Code: " + trendFile.SystemID.PlantCode);
            sb.AppendLine("Division Code: " + trendFile.SystemID.DivisionCode);
            sb.AppendLine("Workshop Code: " + trendFile.SystemID.WorkShopCode);
            sb.AppendLine("MachineID: " + trendFile.MachineID);
            sb.AppendLine("MachineUniqueID: " + trendFile.MachineUniqueID);
            sb.AppendLine("Machine Name: " + trendFile.MachineName);
            sb.AppendLine("Begin Time: " + trendFile.BeginTime.ToString("HH:mm:ss.ffff"));
            sb.AppendLine("End Time: " + trendFile.EndTime.ToString("HH:mm:ss.ffff"));
            sb.AppendLine("Trends Count: " + trendFile.TrendCount);
            sb.AppendLine("Has running state: " + trendFile.HasRunningState);
            sb.AppendLine("Integrated machine state: " + trendFile.MachineState);
            sb.AppendLine("");
            return sb.ToString();
        }

        /// <summary>
        /// Lists each family on its own line, with a 1-based number, its name and identifier, and
        /// every member tag text followed by "; ".
        /// </summary>
        private static string GetFileFamiliesHeader(ITndFile3 trendFile)
        {
            StringBuilder sb = new StringBuilder(10000);

            sb.AppendLine("Families description: ");
            sb.AppendLine("Families count: " + trendFile.Families.Count);
            for (int i = 0; i < trendFile.Families.Count; i++)
            {
                IFamily3 family = trendFile.Families[i];

                // The family line is built with Append, so the member tags continue on the same
                // line until the AppendLine after the loop ends it.
                sb.Append(string.Format("\tFamily number: {0}" +
                          "\tName: '{1}'" +
                          "\tID='{2}'" +
                          "\tContain Tags: ", (i + 1), family.FamilyProperties.Name, family.FamilyProperties.Identifier));
                foreach (Tag1 paramTag in family.FamilyMembers)
                {
                    sb.Append(paramTag.TagTextID + "; ");
                }
                sb.AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Builds one trend's report block from the same index into ParamTags, GetTrendDescriptor
        /// and GetTrendData. It writes the tag and time tag, the descriptor properties, the alarm
        /// and warning levels, and the band details when the descriptor is a band type. It then
        /// adds the values unless the dump is metadata only.
        /// </summary>
        private string GetFileTrendDescription(ITndFile3 trendFile, int trendIndex)
        {
            // This value is only the builder's initial capacity; the builder grows as needed
            // whatever value is picked.
            StringBuilder sb = new StringBuilder((m_DumpType != DumpType.DumpTypeFullDump || m_DumpType != DumpType.DumpTypeCSVDump) ? 10000 : 3000000);

            IParamTag3 paramTag = trendFile.ParamTags[trendIndex];
            ITrendDescriptor3 trendDescriptor = trendFile.GetTrendDescriptor(trendIndex);

            sb.AppendLine("\tOrder number: " + trendDescriptor.OrderNumber);
            sb.AppendLine($"\tTag: '{paramTag.Tag64.TagTextID}' [{paramTag.Tag64.TagID}]");
            sb.AppendLine($"\tTimeTag: '{paramTag.TimeTag.TagTextID}' [{paramTag.TimeTag.TagID}]");
            sb.AppendLine("\tCRC32: " + paramTag.CRC32);
            sb.AppendLine("\tCompressed: " + trendDescriptor.Compressed);
            sb.AppendLine("\tParameter Name: '" + trendDescriptor.PProperties.Name + "'");
            sb.AppendLine("\tParameter description: " + trendDescriptor.Description);
            sb.AppendLine("\tValues count: " + trendDescriptor.MaxValuesCount);
            sb.AppendLine("\tWrite values count: " + trendDescriptor.WriteValuesCount);
            sb.AppendLine(string.Format("\tMin Value: '{0}'  Max Value: '{1}'",
                  paramTag.MinValue, paramTag.MaxValue));

            // With no lower bound the trend's own begin time is printed; otherwise the requested
            // bound is printed. For example, a dateFrom of 10:15 prints 10:15:00.0000 even when
            // the trend starts earlier.
            string paramTagBeginTime = (m_DateFrom == DateTime.MinValue) ? paramTag.BeginTime.ToString("HH:mm:ss.ffff") : m_DateFrom.ToString("HH:mm:ss.ffff");
            string paramTagEndTime = (m_DateTo == DateTime.MaxValue) ? paramTag.EndTime.ToString("HH:mm:ss.ffff") : m_DateTo.ToString("HH:mm:ss.ffff");

            sb.AppendLine("\tBegin Time: " + paramTagBeginTime);
            sb.AppendLine("\tEnd Time: " + paramTagEndTime);
            // TimeStep is a tick count in 100 ns units. It is turned into a DateTime counted from
            // year 1, so its time of day shows the step; 5,000,000 ticks prints 00:00:00.5000. A
            // step of a day or longer wraps around in this format.
            sb.AppendLine("\tTime step: " + new DateTime(trendDescriptor.TimeStep).ToString("HH:mm:ss.ffff"));
            // The integer and float ranges are printed only when the descriptor carries them.
            if (trendDescriptor.IntBoundaries != null)
            {
                sb.AppendLine(string.Format("\tInteger range: {0}-{1}",
                      trendDescriptor.IntBoundaries.MinInt, trendDescriptor.IntBoundaries.MaxInt));
            }
            if (trendDescriptor.FloatBoundaries != null)
            {
                sb.AppendLine(string.Format("\tFloat range: {0}-{1}",
                      trendDescriptor.FloatBoundaries.MinFloat, trendDescriptor.FloatBoundaries.MaxFloat));
            }
            sb.AppendLine("\tSignal Type: " + trendDescriptor.SignalType);
            sb.AppendLine("\tParameter value type: " + trendDescriptor.PProperties.ParameterValueType);
            sb.AppendLine("\tParameter unit type: " + trendDescriptor.PProperties.UnitType);
            sb.AppendLine("\tTrend type: " + trendDescriptor.TrendType);
            sb.AppendLine("\tTrend value type: " + trendDescriptor.TrendDataType);

            sb.AppendLine("\tRegions:");
            sb.AppendLine(string.Format("\t\tHave high alarm: {0}" +
                                  "\t\tHigh alarm level: {1}",
                                  trendDescriptor.Region.HaveHighAlarmLevel,
                                  trendDescriptor.Region.HighAlarmLevel));
            sb.AppendLine(string.Format("\t\tHave high warning: {0}" +
                                  "\tHigh warning level: {1}",
                                  trendDescriptor.Region.HaveHighWarningLevel,
                                  trendDescriptor.Region.HighWarningLevel));
            sb.AppendLine(string.Format("\t\tHave Low alarm: {0}" +
                                  "\t\tLow alarm level: {1}",
                                  trendDescriptor.Region.HaveLowAlarmLevel,
                                  trendDescriptor.Region.LowAlarmLevel));
            sb.AppendLine(string.Format("\t\tHave Low warning: {0}" +
                                  "\t\tLow warning level: {1}",
                                  trendDescriptor.Region.HaveLowWarningLevel,
                                  trendDescriptor.Region.LowWarningLevel));

            sb.AppendLine("");

            // Each as cast gives null when the descriptor lacks that interface. Every non-null
            // result adds its own section, so one descriptor can contribute more than one section.
            IBandDescriptor3 bandDescriptor = trendDescriptor as IBandDescriptor3;
            IRelBandDescriptor3 relBandDescriptor = trendDescriptor as IRelBandDescriptor3;
            IRemaiderBandDescriptor3 remaiderBandDescriptor = trendDescriptor as IRemaiderBandDescriptor3;

            if (bandDescriptor != null)
            {
                sb.AppendLine("\tBand type:\t" + bandDescriptor.BProperties.BandType);
                sb.AppendLine("\tLow range:\t" + bandDescriptor.BProperties.LowBandRange);
                sb.AppendLine("\tHigh range:\t" + bandDescriptor.BProperties.HighBandRange);
            }

            if (relBandDescriptor != null)
            {
                sb.AppendLine(string.Format("\tRPM:\t '{0}' ({1})",
                                            relBandDescriptor.TachoParameterTag.TagTextID,
                                            relBandDescriptor.TachoParameterTag.TagID));
                sb.AppendLine("\tMult:\t" + relBandDescriptor.RBProperties.Multiplier);
                // The phase tag is optional, and its line is written only when the tag is present.
                if (relBandDescriptor.PhaseTag != null)
                {
                    sb.AppendLine(string.Format("\tPhase tag:\t '{0}' ({1})",
                                                relBandDescriptor.PhaseTag.TagTextID,
                                                relBandDescriptor.PhaseTag.TagID));
                }
            }

            if (remaiderBandDescriptor != null)
            {
                sb.AppendLine("\tExcluded bands count: " + remaiderBandDescriptor.ExcludedBands.Length);
                // Each excluded band goes on one line with its type, tachometer tag text,
                // multiplier and low-high range.
                foreach (IRelBandDescriptor3 relBand in remaiderBandDescriptor.ExcludedBands)
                {
                    sb.AppendLine(string.Format("\t\tExcluded band:\ttype:{0}, RPM:{1}, mult: {2}, ranges: {3}-{4}",
                                                relBand.RBProperties.BandType,
                                                relBand.TachoParameterTag.TagTextID,
                                                relBand.RBProperties.Multiplier,
                                                relBand.RBProperties.LowBandRange,
                                                relBand.RBProperties.HighBandRange));
                }
            }

            sb.AppendLine("");

            // Trend data is read from the file only here, so a metadata-only dump never loads any
            // values.
            if (m_DumpType != DumpType.DumpTypeMetaOnly)
            {
                ITrendData3 trendData = trendFile.GetTrendData(trendIndex);
                sb.AppendLine(GetValuesText(paramTag, trendDescriptor, trendData));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Formats a trend's values two per line, each with its time, validity and, when the data
        /// has states, its state. The time of each value is BeginTime plus index × TimeStep, and
        /// values outside the date window are dropped. Values are formatted only when trendData is
        /// a TrendData3 and the data type is listed below; otherwise only the closing separator is
        /// returned.
        /// </summary>
        private string GetValuesText(IParamTag3 paramTag, ITrendDescriptor3 trendDescriptor, ITrendData3 trendData)
        {
            StringBuilder sb = new StringBuilder();

            TrendData3 data = trendData as TrendData3;
            if (data != null)
            {
                // count is MaxValuesCount, and the row count is ceil(count / 2). For example, 5
                // values give 3 rows covering indices 0 to 5; index 5 fails the bound check, so
                // the last row holds one value.
                int count = trendDescriptor.MaxValuesCount;
                sbyte[] validities = data.GetValidities();
                sbyte[] states = data.GetStates();

                switch (trendDescriptor.TrendDataType)
                {
                    case DataTypes.eunsignedbyte:
                        byte[] unsignedbyteValues = data.GetByteValues();
                        for (int row = 0; row < Math.Ceiling(count / 2.0f); row++)
                        {
                            string bufferTrendString = string.Empty;
                            for (int column = 0; column < 2; column++)
                            {
                                int currentValueIndex = row * 2 + column;
                                if (currentValueIndex < trendDescriptor.MaxValuesCount)
                                {
                                    // For example, with a TimeStep of 10,000,000 ticks (1 s),
                                    // index 3 is stamped BeginTime + 3 s.
                                    DateTime trendValueTime = paramTag.BeginTime.AddTicks(currentValueIndex * trendDescriptor.TimeStep);
                                    
                                    // continue skips only this column. When both columns fall
                                    // outside the window, the buffer stays empty and no line is
                                    // added for the row.
                                    if(m_DateFrom != DateTime.MinValue && trendValueTime < m_DateFrom)
                                    {
                                        continue;
                                    }

                                    if (m_DateTo != DateTime.MaxValue && trendValueTime > m_DateTo)
                                    {
                                        continue;
                                    }

                                    // An index past the end of the values array prints "-", so a
                                    // data array shorter than MaxValuesCount still gives one entry
                                    // per time.
                                    string value = currentValueIndex < unsignedbyteValues.Length ? unsignedbyteValues[currentValueIndex].ToString() : "-";
                                    // Strips the prefix that the enum member names share, leaving
                                    // only the distinguishing part. A number with no matching
                                    // member prints as that number.
                                    string validity = ((ValidityDataTypes) validities[currentValueIndex]).ToString().Replace(
                                        "ValidityDataType", "");
                                    string state = ((EventStatusTypes) states[currentValueIndex]).ToString().Replace(
                                        "EventStatusType", "");

                                    // The state is shown only when the trend data has states; with
                                    // the shorter format string the fourth argument goes unused.
                                    string curValue = string.Format(
                                        trendData.HaveStates
                                            ? "{0} {1} (V:{2}, S:{3});"
                                            : "{0} {1} (V:{2});",
                                        trendValueTime, value, validity, state);

                                    // PadRight(50) starts the second value at column 50 of the
                                    // line. The Trim when the line is appended removes the padding
                                    // left after the last entry.
                                    bufferTrendString += curValue.PadRight(50);
                                }
                            }
                            if (!string.IsNullOrEmpty(bufferTrendString))
                            {
                                sb.AppendLine(bufferTrendString.Trim());
                            }
                        }
                        break;
                    // Same layout as the unsigned byte case, reading sbyte values.
                    case DataTypes.esignedbyte:
                        sbyte[] signedbyteValues = data.GetSByteValues();
                        for (int row = 0; row < Math.Ceiling(count / 2.0f); row++)
                        {
                            string bufferTrendString = string.Empty;
                            for (int column = 0; column < 2; column++)
                            {
                                int currentValueIndex = row * 2 + column;
                                if (currentValueIndex < trendDescriptor.MaxValuesCount)
                                {
                                    DateTime trendValueTime = paramTag.BeginTime.AddTicks(currentValueIndex * trendDescriptor.TimeStep);
                                    
                                    if (m_DateFrom != DateTime.MinValue && trendValueTime < m_DateFrom)
                                    {
                                        continue;
                                    }

                                    if (m_DateTo != DateTime.MaxValue && trendValueTime > m_DateTo)
                                    {
                                        continue;
                                    }

                                    string value = currentValueIndex < signedbyteValues.Length ? signedbyteValues[currentValueIndex].ToString() : "-";
                                    string stringValidity = ((ValidityDataTypes) validities[currentValueIndex]).ToString().Replace(
                                        "ValidityDataType", "");
                                    string state = ((EventStatusTypes) states[currentValueIndex]).ToString().Replace(
                                        "EventStatusType", "");

                                    string curValue = string.Format(
                                        trendData.HaveStates
                                            ? "{0} {1} (V:{2}, S:{3});"
                                            : "{0} {1} (V:{2});",
                                        trendValueTime, value, stringValidity, state);

                                    bufferTrendString += curValue.PadRight(50);
                                }
                            }
                            if (!string.IsNullOrEmpty(bufferTrendString))
                            {
                                sb.AppendLine(bufferTrendString.Trim());
                            }
                        }
                        break;
                    // Same layout, reading float values.
                    case DataTypes.esingle:
                        float[] singleValues = data.GetFloatValues();
                        for (int row = 0; row < Math.Ceiling(count / 2.0f); row++)
                        {
                            string bufferTrendString = string.Empty;
                            for (int column = 0; column < 2; column++)
                            {
                                int currentValueIndex = row * 2 + column;
                                if (currentValueIndex < trendDescriptor.MaxValuesCount)
                                {
                                    DateTime trendValueTime = paramTag.BeginTime.AddTicks(currentValueIndex * trendDescriptor.TimeStep);
                                    
                                    if (m_DateFrom != DateTime.MinValue && trendValueTime < m_DateFrom)
                                    {
                                        continue;
                                    }

                                    if (m_DateTo != DateTime.MaxValue && trendValueTime > m_DateTo)
                                    {
                                        continue;
                                    }

                                    string value = currentValueIndex < singleValues.Length ? singleValues[currentValueIndex].ToString() : "-";
                                    string stringValidity = ((ValidityDataTypes) validities[currentValueIndex]).ToString().Replace(
                                        "ValidityDataType", "");
                                    string state = ((EventStatusTypes) states[currentValueIndex]).ToString().Replace(
                                        "EventStatusType", "");

                                    string curValue = string.Format(
                                        trendData.HaveStates
                                            ? "{0} {1} (V:{2}, S:{3});"
                                            : "{0} {1} (V:{2});",
                                        currentValueIndex < trendDescriptor.MaxValuesCount
                                            ? trendValueTime
                                            : DateTime.MinValue, value, stringValidity, state);

                                    bufferTrendString += curValue.PadRight(50);
                                }
                            }
                            if (!string.IsNullOrEmpty(bufferTrendString))
                            {
                                sb.AppendLine(bufferTrendString.Trim());
                            }
                        }
                        break;
                    // When FloatBoundaries is present, the short-integer trend is read as floats;
                    // otherwise it is read as Int16 values. Exactly one of the two arrays is
                    // non-null, and it chooses the branch inside the loop.
                    case DataTypes.eshortint:
                        short[] shortintValues = null;
                        float[] singleValuesTemp = null;
                        if (trendDescriptor.FloatBoundaries != null)
                        {
                            singleValuesTemp = data.GetFloatValues();
                        }
                        else
                        {
                            shortintValues = data.GetInt16Values();
                        }

                        for (int row = 0; row < Math.Ceiling(count / 2.0f); row++)
                        {
                            string bufferTrendString = string.Empty;
                            for (int column = 0; column < 2; column++)
                            {
                                int currentValueIndex = row * 2 + column;
                                if (currentValueIndex < trendDescriptor.MaxValuesCount)
                                {
                                    DateTime trendValueTime = paramTag.BeginTime.AddTicks(currentValueIndex * trendDescriptor.TimeStep);
                                    
                                    if (m_DateFrom != DateTime.MinValue && trendValueTime < m_DateFrom)
                                    {
                                        continue;
                                    }

                                    if (m_DateTo != DateTime.MaxValue && trendValueTime > m_DateTo)
                                    {
                                        continue;
                                    }

                                    string stringValidity = ((ValidityDataTypes) validities[currentValueIndex]).ToString().Replace(
                                        "ValidityDataType", "");
                                    string state = ((EventStatusTypes) states[currentValueIndex]).ToString().Replace(
                                        "EventStatusType", "");
                                    string curValue = string.Empty;
                                    
                                    if (shortintValues != null)
                                    {
                                        string svalue = currentValueIndex < shortintValues.Length ? shortintValues[currentValueIndex].ToString() : "-";

                                        curValue = string.Format(
                                            trendData.HaveStates
                                                ? "{0} {1} (V:{2}, S:{3});"
                                                : "{0} {1} (V:{2});",
                                            trendValueTime, svalue, stringValidity, state);
                                    }
                                    else if (singleValuesTemp != null)
                                    {
                                        string svalue = currentValueIndex < singleValuesTemp.Length ? singleValuesTemp[currentValueIndex].ToString() : "-";

                                        curValue = string.Format(
                                            trendData.HaveStates
                                                ? "{0} {1} (V:{2}, S:{3});"
                                                : "{0} {1} (V:{2});",
                                            trendValueTime, svalue, stringValidity, state);
                                    }

                                    bufferTrendString += curValue.PadRight(50);
                                }
                            }
                            if (!string.IsNullOrEmpty(bufferTrendString))
                            {
                                sb.AppendLine(bufferTrendString.Trim());
                            }
                        }
                        break;
                    // Both 32-bit signed kinds are read through GetInt32Values.
                    case DataTypes.eint:
                    case DataTypes.elongint:
                        int[] intValues = data.GetInt32Values();
                        for (int row = 0; row < Math.Ceiling(count / 2.0f); row++)
                        {
                            string bufferTrendString = string.Empty;
                            for (int column = 0; column < 2; column++)
                            {
                                int currentValueIndex = row * 2 + column;
                                if (currentValueIndex < trendDescriptor.MaxValuesCount)
                                {
                                    DateTime trendValueTime = paramTag.BeginTime.AddTicks(currentValueIndex * trendDescriptor.TimeStep);
                                    
                                    if (m_DateFrom != DateTime.MinValue && trendValueTime < m_DateFrom)
                                    {
                                        continue;
                                    }

                                    if (m_DateTo != DateTime.MaxValue && trendValueTime > m_DateTo)
                                    {
                                        continue;
                                    }

                                    string value = currentValueIndex < intValues.Length ? intValues[currentValueIndex].ToString() : "-";
                                    string stringValidity = ((ValidityDataTypes) validities[currentValueIndex]).ToString().Replace(
                                        "ValidityDataType", "");
                                    string state = ((EventStatusTypes) states[currentValueIndex]).ToString().Replace(
                                        "EventStatusType", "");

                                    string curValue = string.Format(
                                        trendData.HaveStates
                                            ? "{0} {1} (V:{2}, S:{3});"
                                            : "{0} {1} (V:{2});",
                                        trendValueTime, value, stringValidity, state);

                                    bufferTrendString += curValue.PadRight(50);
                                }
                            }
                            if (!string.IsNullOrEmpty(bufferTrendString))
                            {
                                sb.AppendLine(bufferTrendString.Trim());
                            }
                        }
                        break;
                    // Both unsigned integer kinds are read through GetUInt32Values.
                    case DataTypes.eunsignedint:
                    case DataTypes.eunsignedlongint:
                        uint[] uintValues = data.GetUInt32Values();
                        for (int row = 0; row < Math.Ceiling(count / 2.0f); row++)
                        {
                            string bufferTrendString = string.Empty;
                            for (int column = 0; column < 2; column++)
                            {
                                int currentValueIndex = row * 2 + column;
                                if (currentValueIndex < trendDescriptor.MaxValuesCount)
                                {
                                    DateTime trendValueTime = paramTag.BeginTime.AddTicks(currentValueIndex * trendDescriptor.TimeStep);

                                    if (m_DateFrom != DateTime.MinValue && trendValueTime < m_DateFrom)
                                    {
                                        continue;
                                    }

                                    if(m_DateTo != DateTime.MaxValue && trendValueTime > m_DateTo)
                                    {
                                        continue;
                                    }

                                    string value = currentValueIndex < uintValues.Length ? uintValues[currentValueIndex].ToString() : "-";
                                    string stringValidity =
                                        ((ValidityDataTypes) validities[currentValueIndex]).ToString().Replace(
                                            "ValidityDataType", "");
                                    string state = ((EventStatusTypes) states[currentValueIndex]).ToString().Replace(
                                        "EventStatusType", "");

                                    string curValue = string.Format(
                                        trendData.HaveStates
                                            ? "{0} {1} (V:{2}, S:{3});"
                                            : "{0} {1} (V:{2});",
                                        trendValueTime, value, stringValidity, state);

                                    bufferTrendString += curValue.PadRight(50);
                                }
                            }
                            if (!string.IsNullOrEmpty(bufferTrendString))
                            {
                                sb.AppendLine(bufferTrendString.Trim());
                            }
                        }
                        break;
                    // Unsigned 16-bit values, in the same two-column layout.
                    case DataTypes.eunsignedshortint:
                        ushort[] ushortintValues = data.GetUInt16Values();
                        for (int row = 0; row < Math.Ceiling(count / 2.0f); row++)
                        {
                            string bufferTrendString = string.Empty;
                            for (int column = 0; column < 2; column++)
                            {
                                int currentValueIndex = row * 2 + column;
                                if (currentValueIndex < trendDescriptor.MaxValuesCount)
                                {
                                    DateTime trendValueTime = paramTag.BeginTime.AddTicks(currentValueIndex * trendDescriptor.TimeStep);
                                    
                                    if (m_DateFrom != DateTime.MinValue && trendValueTime < m_DateFrom)
                                    {
                                        continue;
                                    }

                                    if (m_DateTo != DateTime.MaxValue && trendValueTime > m_DateTo)
                                    {
                                        continue;
                                    }

                                    string value = currentValueIndex < ushortintValues.Length ? ushortintValues[currentValueIndex].ToString() : "-";
                                    string stringValidity =
                                        ((ValidityDataTypes) validities[currentValueIndex]).ToString().Replace(
                                            "ValidityDataType", "");
                                    string state = ((EventStatusTypes) states[currentValueIndex]).ToString().Replace(
                                        "EventStatusType", "");

                                    string curValue = string.Format(
                                        trendData.HaveStates
                                            ? "{0} {1} (V:{2}, S:{3});"
                                            : "{0} {1} (V:{2});",
                                        trendValueTime, value, stringValidity, state);

                                    bufferTrendString += curValue.PadRight(50);
                                }
                            }
                            if (!string.IsNullOrEmpty(bufferTrendString))
                            {
                                sb.AppendLine(bufferTrendString.Trim());
                            }
                        }
                        break;
                    case DataTypes.edatetime:
                        // Each value is a FILETIME count of 100 ns intervals.
                        long[] longValues = data.GetDateTimeValues();

                        for (int row = 0; row < Math.Ceiling(count / 2.0f); row++)
                        {
                            string bufferTrendString = string.Empty;
                            for (int column = 0; column < 2; column++)
                            {
                                int currentValueIndex = row * 2 + column;
                                if (currentValueIndex < trendDescriptor.MaxValuesCount)
                                {
                                    DateTime trendValueTime = paramTag.BeginTime.AddTicks(currentValueIndex * trendDescriptor.TimeStep);
                                    
                                    if (m_DateFrom != DateTime.MinValue && trendValueTime < m_DateFrom)
                                    {
                                        continue;
                                    }

                                    if (m_DateTo != DateTime.MaxValue && trendValueTime > m_DateTo)
                                    {
                                        continue;
                                    }

                                    // FromFileTimeUtc gives the UTC reading, and SpecifyKind marks
                                    // it Local without shifting the clock. The value prints with
                                    // the full date to milliseconds, unlike the row time in front
                                    // of it.
                                    string value = currentValueIndex < longValues.Length ? DateTime.SpecifyKind(DateTime.FromFileTimeUtc(longValues[currentValueIndex]), DateTimeKind.Local).ToString("dd.MM.yyyy HH:mm:ss.fff") : "-";

                                    string stringValidity =
                                        ((ValidityDataTypes) validities[currentValueIndex]).ToString().Replace(
                                            "ValidityDataType", "");
                                    string state = ((EventStatusTypes) states[currentValueIndex]).ToString().Replace(
                                        "EventStatusType", "");

                                    string curValue = string.Format(
                                        trendData.HaveStates
                                            ? "{0} {1} (V:{2}, S:{3});"
                                            : "{0} {1} (V:{2});",
                                        trendValueTime, value, stringValidity, state);

                                    bufferTrendString += curValue.PadRight(50);
                                }
                            }
                            if (!string.IsNullOrEmpty(bufferTrendString))
                            {
                                sb.AppendLine(bufferTrendString.Trim());
                            }
                        }

                        break;
                }
            }

            // Ends the value block with a separator line. The final Trim then removes the leading
            // and trailing whitespace, including the blank line that follows the separator.
            sb.AppendLine("");
            sb.AppendLine("---------------------------------------------------");
            sb.AppendLine("");

            return sb.ToString().Trim();
        }

        /// <summary>
        /// Counts the trends whose tag matches a prefix so the header can report the count, then
        /// writes the header and the data. Unlike the report loop, this search stops at the first
        /// matching prefix.
        /// </summary>
        private void DumpCSV(ITndFile3 trendFile, TextWriter dumpTextWriter)
        {
            // For example, with 12 trends and a list ["T1"] that matches 3 tags, m_TrendsCount
            // ends at 3; with an empty list it stays 12.
            m_TrendsCount = trendFile.TrendCount;
            if (m_TagsList.Count != 0)
            {
                m_TrendsCount = 0;
                foreach (IParamTag3 paramTag in trendFile.ParamTags)
                {
                    string paramTagName = paramTag.Tag64.TagTextID;
                    bool skip = false;
                    foreach (string paramName in m_TagsList)
                    {
                        if (paramTagName.StartsWith(paramName, true, null))
                        {
                            skip = true;
                            break;
                        }
                    }
                    if (skip)
                    {
                        m_TrendsCount++;
                    }
                }
            }

            // The header has to precede the data, and it reads the m_TrendsCount value just
            // computed.
            this.DumpCSVHeader(trendFile, dumpTextWriter);

            DumpCSVData(trendFile, dumpTextWriter);
           
        }

        /// <summary>
        /// Вывести в CSV формат данных о файле трендов в заголовок.
        /// </summary>
        /// <param name="trendFile">Файл для вывода</param>
        /// <param name="dumpTextWriter">Писатель текста</param>
        /// <param name="trendCount">Количество выводимых трендов.</param>
        public static void DumpCSVHeader(ITndFile3 trendFile, TextWriter dumpTextWriter, int trendCount)
        {
            dumpTextWriter.WriteLine("Семейство");
            dumpTextWriter.WriteLine("Авто-канал");

            dumpTextWriter.WriteLine("Организация");
            dumpTextWriter.WriteLine("Код " + trendFile.SystemID.OrganizationCode);
            dumpTextWriter.WriteLine("Предприятие");
            dumpTextWriter.WriteLine("Код " + trendFile.SystemID.PlantCode);
            dumpTextWriter.WriteLine("Цех");
            dumpTextWriter.WriteLine("Код " + trendFile.SystemID.WorkShopCode);
            dumpTextWriter.WriteLine("Модель агрегата");
            dumpTextWriter.WriteLine("Unknown model");
            dumpTextWriter.WriteLine("Агрегат");
            dumpTextWriter.WriteLine("Код " + trendFile.MachineName);
            dumpTextWriter.WriteLine("Аргумент");
            dumpTextWriter.WriteLine("время");
            dumpTextWriter.WriteLine("Данные");

            dumpTextWriter.WriteLine("Общее число трендов: " + trendCount);

            dumpTextWriter.WriteLine("");
        }

        /// <summary>
        /// Вывести в CSV формат данных о файле трендов в заголовок.
        /// </summary>
        /// <param name="trendFile">Файл для вывода</param>
        /// <param name="dumpTextWriter">Писатель текста</param>
        private void DumpCSVHeader(ITndFile3 trendFile, TextWriter dumpTextWriter)
        {
            // Reads m_TrendsCount, so DumpCSV must set that field before this call.
            DumpCSVHeader(trendFile, dumpTextWriter, m_TrendsCount);
        }

        /// <summary>
        /// Picks the trends to export and builds one time grid from the first trend's step. It
        /// writes one CSV row per grid point through Trend3CSVDump, and ParamTimeValueSelector
        /// matches the grid times against each trend's own time array.
        /// </summary>
        private void DumpCSVData(ITndFile3 trendFile, TextWriter dumpTextWriter)
        {
            // Maps a time tag ID to that tag's time values and validities. It holds the vibration
            // rpm auto trend, when present, and the time tag of each selected trend.
            IDictionary<long, TimeArrayWithRange> timeMap = new Dictionary<long, TimeArrayWithRange>();
            long vibroRpmAutoTag = TagConverter.MakeCommonIntTag(CommonTagIDs.eVibroRpmAuto);
            int vibroIndex = trendFile.GetIndexByTag(vibroRpmAutoTag);
            // When the file contains that trend, its time array is stored under its own tag and is
            // used later to skip rows.
            if (vibroIndex != Astd3TndFile3.NO_TREND_IN_FILE)
            {
                ITrendData3 vibroRpmTrend = trendFile.GetTrendData(vibroIndex);
                TimeArrayWithRange sourceWithRange = new TimeArrayWithRange(vibroRpmTrend.GetDateTimeValues(),
                                                                            vibroRpmTrend.GetValidities(),
                                                                            TimeArrayWithRange.ArrayType.Array);
                timeMap.Add(vibroRpmAutoTag, sourceWithRange);
            }

            // Receives the date window that DumpFile stored.
            Trend3CSVDump csvDump = new Trend3CSVDump(m_DateFrom, m_DateTo);

            //Мапа тренд дескриптор - соотв.тренд дата
            IDictionary<int, ITrendData3> descriptorTrendMap = new Dictionary<int, ITrendData3>(trendFile.TrendCount);
            //проставляем всем общее время(равное времени первого тренда в файле, кроме времени) - это упрощает алгоритм добавления параметров за время.
            //Однако это неправильно, т.к. для разных трендов время регистрации может будет отличаться,
            //поэтому в случаях, когда отличается больше чем на время шага тренда, алгоритм будет работать некорректно.
            long stepedTime = -1;
            // With no trends, stepedTime stays -1 and the loop below does nothing.
            if (trendFile.TrendCount > 0)
            {
                stepedTime = trendFile.GetTrendDescriptor(0).TimeStep;
            }
            for (int i = 0; i < trendFile.TrendCount; i++)
            {

                //проверка есть ли что-нибудь в списке тегов
                if (m_TagsList.Count != 0)
                {
                    // Uses the same case-insensitive prefix match as DumpCSV, so the trends chosen
                    // here are the ones counted in the header.
                    string paramTagName = trendFile.ParamTags[i].Tag64.TagTextID;
                    bool skip = false;
                    foreach (string paramName in m_TagsList)
                    {
                        if (paramTagName.StartsWith(paramName, true, null))
                        {
                            skip = true;
                            break;
                        }
                    }
                    if (!skip)
                        continue;
                }
                else if (IsTimeTag(trendFile.ParamTags[i].Tag64.TagID))
                {
                    // Without a tag list, trends whose own tag IsTimeTag recognizes are not
                    // exported as columns.
                    continue;
                }

                ITrendDescriptor3 trendDescriptor = trendFile.GetTrendDescriptor(i);
                
                // Every selected trend must share the first trend's step because only one grid is
                // built from it. For example, a first step of 1 s and another trend's step of 2 s
                // throws Astd3DataFileException, after the header lines have already been written.
                if (stepedTime != trendDescriptor.TimeStep)
                {
                    throw new Astd3DataFileException("Time steps not equal.");
                }


                // Registers the column with the CSV dump before any rows are added.
                csvDump.AddTrend(trendDescriptor);
                // Keyed by trend index; the row loop walks this map to add each trend's value.
                descriptorTrendMap.Add(i, trendFile.GetTrendData(i));
                long timeTag = trendFile.ParamTags[i].TimeTag.TagID;
                // Each distinct time tag is loaded only once. Invalid_Tag_Value means the trend
                // has no separate time tag.
                if (timeTag != TagConverter.Invalid_Tag_Value && !timeMap.ContainsKey(timeTag))
                {
                    ITrendData3 trendData = null;
                    trendData = trendFile.GetTrendData(trendFile.GetIndexByTag(timeTag));
                    TimeArrayWithRange sourceWithRange = new TimeArrayWithRange(trendData.GetDateTimeValues(),
                                                                                trendData.GetValidities(),
                                                                                TimeArrayWithRange.ArrayType.Array);
                    timeMap.Add(timeTag, sourceWithRange);
                }


            }
            // The header is written only after all trends have been added, so it names every
            // column; RowCount is read after it.
            csvDump.WriteHeader(dumpTextWriter);
            int rowCount = csvDump.RowCount;


            List<long> sourseTimes = new List<long>();
            List<sbyte> sourseVailidities = new List<sbyte>();
            // The grid starts at the file's BeginTime as a UTC FILETIME, and each point adds
            // stepedTime. FILETIME values and TimeStep both count 100 ns, so a step of 10,000,000
            // gives start, +1 s and +2 s for 3 rows. Every grid point is marked Good.
            sourseTimes.Add(trendFile.BeginTime.ToFileTimeUtc());
            sourseVailidities.Add((sbyte)ValidityDataTypes.Good);
            // Starts at 1 because the first grid point was added above.
            for (int i = 1; i < rowCount; i++)
            {
                sourseTimes.Add(sourseTimes[i - 1] + stepedTime);
                sourseVailidities.Add((sbyte)ValidityDataTypes.Good);
            }
            // Pairs the generated grid with the time arrays in timeMap so each trend's value can
            // be found for a grid row.
            ParamTimeValueSelector csvWriter = new ParamTimeValueSelector(
                                                    new TimeArrayWithRange(sourseTimes, sourseVailidities,
                                                                           TimeArrayWithRange.ArrayType.List),
                                                    timeMap);
            for (int counter = 0; counter < rowCount; counter++)
            {
                // A row whose vibration rpm auto time is Stale is skipped completely, and no line
                // is written for it. The check applies only when that trend was found in the file.
                if (vibroIndex != -1 && timeMap[vibroRpmAutoTag].TimeValidities[counter] == (sbyte)ValidityDataTypes.Stale)
                {
                    continue;
                }
                // Each selected trend adds its value for this row before WriteRow writes the whole
                // row.
                foreach (KeyValuePair<int, ITrendData3> pair in descriptorTrendMap)
                {
                    ITrendDescriptor3 trendDescriptor = trendFile.GetTrendDescriptor(pair.Key);
                    csvDump.AddTrendItem(trendFile.ParamTags[pair.Key], trendDescriptor, pair.Value, csvWriter, counter);
                }

                csvDump.WriteRow(dumpTextWriter);
            }
        }

        /// <summary>
        /// Decides whether a tag is time-like by splitting it according to its prefix and comparing
        /// one ID per prefix. It matches the common rpm auto ID, the device machine regime ID, the
        /// regime parameter time ID, and the data-time ID for tacho and vibro tags. Any other
        /// prefix or ID returns false.
        /// </summary>
        public static bool IsTimeTag(long tagID)
        {
            TagPrefixes tagPrefix = TagConverter.ExtractTagPrefix(tagID);
            // These initial values exist only because C# requires arguments passed by ref to be
            // definitely assigned.
            CommonTagIDs commonTags = CommonTagIDs.eMachineRunningState;
            ushort objID = 0;
            DeviceTagIDs devTag = DeviceTagIDs.eReadPowerStateCount;
            ushort paramID = 0;
            ParameterTagIDs paramTag = ParameterTagIDs.eLastDCValue;
            ParameterTagIDs tachoParamTag = ParameterTagIDs.eLastDCValue;
            ParameterTagIDs vibroParamTag = ParameterTagIDs.eLastDCValue;
            byte channelID = 0;
            byte sourceChannelID = 0;
            switch (tagPrefix)
            {
                case TagPrefixes.TagPrefixCommon:
                    TagConverter.SplitCommonTag(tagID, ref commonTags);
                    if (commonTags == CommonTagIDs.eVibroRpmAuto)
                    {
                        return true;
                    }
                    break;
                case TagPrefixes.TagPrefixDevice:
                    TagConverter.SplitDeviceDataTag(tagID, ref objID, ref devTag);
                    if (devTag == DeviceTagIDs.eMachineRegime)
                    {
                        return true;
                    }
                    break;
                case TagPrefixes.TagPrefixRegime:
                    TagConverter.SplitRegimeParameterTag(tagID, ref objID, ref paramTag);
                    if (paramTag == ParameterTagIDs.tidParameterTime)
                    {
                        return true;
                    }
                    break;
                case TagPrefixes.TagPrefixTacho:
                    TagConverter.SplitTachoParameterTag(tagID, ref objID, ref tachoParamTag);
                    if (tachoParamTag == ParameterTagIDs.eShapegetDataTime)
                    {
                        return true;
                    }
                    break;
                case TagPrefixes.TagPrefixVibro:
                    TagConverter.SplitVibroParameterTag(tagID, ref objID, ref vibroParamTag, ref channelID,
                                                        ref sourceChannelID);
                    if (vibroParamTag == ParameterTagIDs.eShapegetDataTime)
                    {
                        return true;
                    }
                    break;
                // An unrecognized prefix is never treated as a time tag.
                default:
                    return false;
            }
            return false;
        }
        #endregion
    }
}
