/*
 * Writes the trends held by the base class to text files whose cells are separated by the
 * culture's list separator, split into files of at most splitCount data rows each when splitCount
 * is not 0. ExportData runs on the base class's worker thread and hands off to ExportToFile. For
 * each part, ExportToFile creates a file, writes a family header and six column-header rows, then
 * writes one line per row index. Each trend owns three columns (time, value, validity).
 * CheckNewUnit adds an empty column wherever the unit grouping changes, so the header rows and the
 * data rows line up.
 */
using System;
using System.Text;
using System.IO;
using System.Threading;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;
using Zenledor.VdeTndVOCommon;
using Zenledor.ASTDMessages;

namespace Zenledor.VdeTndVOCommon
{
	/// <summary>
	/// Export CSV file.
	/// </summary>
	public class FastTrendViewerExportCSV : FastTrendViewerExportBase
	{
		const int m_cMinColWidth = 10;

		/// <summary>
		/// Taken from the culture of the thread that builds the exporter, for example "," for
		/// en-US. It ends every cell, including the last cell of a line.
		/// </summary>
		private string m_ListSep;
		/// <summary>
		/// Holds the part being written. ExportData's finally block can close it when an exception
		/// leaves a part half written.
		/// </summary>
		private FileStream m_File = null;

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="dialogOwner">Dlg owner</param>
		/// <param name="refTable">Reference table</param>
		public FastTrendViewerExportCSV(System.Windows.Forms.IWin32Window dialogOwner, RefTable refTable)
			: base(dialogOwner, refTable)
		{
			m_ListSep = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
		}

		/// <summary>
		/// Get split row count.
		/// </summary>
		/// <param name="splitCount">Split count</param>
		/// <returns>Split row count</returns>
		public override int GetPartsCount(int splitCount)
		{
			// Rounds the row count up to whole parts: 150 rows with splitCount 60 gives 150/60 =
			// 2, and 2*60 = 120 < 150 raises it to 3. A splitCount of 0, or rows that fit into one
			// part, gives 1.
			int count = 1;
            if (splitCount != 0 && GetRowCount() > splitCount)
			{
                count = GetRowCount() / splitCount;
                if (count * splitCount < GetRowCount())
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Export data to file.
		/// </summary>
		protected override void ExportData(string fileName, int splitCount)
		{
			// The finally block closes the open part on failure. After a normal run ExportToFile
			// has already set m_File to null, so the block does nothing.
			try
			{
				ExportToFile(fileName, splitCount);
			}
			finally
			{
                if (m_File != null)
                {
                    m_File.Close();
                    m_File = null;
                }
			}
		}

		/// <summary>
		/// Update UI message.
		/// </summary>
		/// <param name="id">Resource id</param>
		private void UpdateMessage(string id)
		{
			// This overload hides the base method, so calls in this class pass a resource id and
			// the base receives the looked-up text.
			base.UpdateMessage(ResourceLoaderStr.GetString(id));
		}

        /// <summary>
        /// Export data to file.
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <param name="splitCount">Split count</param>
        private void ExportToFile(string fileName, int splitCount)
		{
			int progress = 0;
            string realName = fileName;
            
            int beginIndex = 0;
            // The longest trend sets the row count. Shorter trends fill their columns with empty
            // cells once their data runs out.
            int dataRowCount = GetRowCount();			
			int trendsCount = GetTrendsCount();

            int splitParts = GetPartsCount(splitCount);
            for (int splitIndex = 0; splitIndex < splitParts; splitIndex++)
            {
                UpdateMessage("ExportCreateFile");
                // FileMode.Create overwrites an existing file. FileShare.Read lets other readers
                // open it while it is being written.
                m_File = new FileStream(realName, FileMode.Create,
                    FileAccess.Write, FileShare.Read);

                UpdateMessage("ExportWriteHeader");
                WriteHeader(m_File);

                UpdateMessage("ExportWriteData");
                // beginIndex carries over from the previous part. With 150 rows and splitCount 60,
                // the parts cover rows 0..59, 60..119, and then 120..149. The last part's endIndex
                // of 179 is never reached, and the while test ends that part instead.
                int endIndex = dataRowCount - 1;
				if (splitCount != 0)
				{
                    endIndex = beginIndex + splitCount - 1;
				}

                while (beginIndex < dataRowCount)
                {
                    string line = string.Empty;
                    for (int i = 0; i < trendsCount; i++)
                    {
                        FastTrend trend = GetTrend(i);
                        // Run before each trend's cells, so the line gets the same extra column as
                        // the header rows.
                        CheckNewUnit(i, ref line);
                        if (beginIndex < GetTrendDataCount(trend))
                        {
                            double[] data = GetTrendData(trend, beginIndex);
                            for (int j = 0; j < data.Length; j++)
                            {
                                // The time is written as its OLE Automation date number, not as
                                // formatted text. The value and validity follow it, and all three
                                // use the thread culture's number format.
                                line += data[j].ToString() + m_ListSep;
                            }
                        }
                        else
                        {
                            // Three empty cells keep later trends in their columns when this trend
                            // has no sample at this row.
                            line += m_ListSep + m_ListSep + m_ListSep;
                        }
                    }
                    WriteString(m_File, line, true);

                    // The last row of a part still advances beginIndex, so the next part starts
                    // one row further on.
                    if (beginIndex >= endIndex)
                    {
                        beginIndex++;
                        break;
                    }

                    if (OperationCanceled())
                        break;

                    // The percent is measured over all rows, not per part. The form is updated
                    // only when the whole-number percent changes.
                    int curProgress = beginIndex * 100 / dataRowCount;
                    if (progress != curProgress)
                    {
                        progress = curProgress;
                        UpdatePercent(progress);
                    }

                    beginIndex++;
                }

                UpdateMessage("ExportCloseFile");
                if (m_File != null)
                {
                    m_File.Close();
                    m_File = null;
                }

                // A cancel stops the loop before the next file name is made, so no further part is
                // created.
                if (OperationCanceled())
                    break;

                // Part 0 uses fileName as given. Later parts get the part index before the
                // extension, so out.csv is followed by out1.csv, out2.csv and so on.
                realName = GetNextFileName(fileName, splitIndex + 1);    
            }
        }

        private string GetNextFileName(string fileName, int index)
        {
            // Path.ChangeExtension with null strips the extension, including its dot, so it can be
            // put back after the index.
            string ext = Path.GetExtension(fileName);
            string path = Path.ChangeExtension(fileName, null);
            return string.Format("{0}{1}{2}", path, index, ext);
        }

		#region Write Header
		private void WriteHeader(Stream stream)
		{
			WriteHeader(stream, ResourceLoaderStr.GetString("ExportFamily"), m_Family.FamilyName);
			WriteHeader(stream, ResourceLoaderStr.GetString("ExportCompany"), m_Family.CompanyName);
			WriteHeader(stream, ResourceLoaderStr.GetString("ExportPlant"), m_Family.PlantName);
			WriteHeader(stream, ResourceLoaderStr.GetString("ExportShop"), m_Family.ShopName);
			WriteHeader(stream, ResourceLoaderStr.GetString("ExportModel"), m_Family.ModelName);
			WriteHeader(stream, ResourceLoaderStr.GetString("ExportMachine"), m_Family.MachineName);
			WriteHeader(stream, ResourceLoaderStr.GetString("ExportArgument"), m_Family.ArgUnitName);
			WriteHeader(stream, ResourceLoaderStr.GetString("ExportData"), string.Format(ResourceLoaderStr.GetString("ExportTrendCount"), GetTrendsCount()));
			WriteString(stream, "", true);
			
			// Six rows are built side by side: trend names, warning labels, warning values, alarm
			// labels, alarm values, and units. Each trend takes three cells in every row.
			string row1 = string.Empty;
			string row2 = string.Empty;
			string row3 = string.Empty;
			string row4 = string.Empty;
			string row5 = string.Empty;
			string row6 = string.Empty;

			// get tendency name, unit, thresholds...
			int count = GetTrendsCount();
			for (int i = 0; i < count; i++)
			{
				FastTrend trend = GetTrend(i);
				CheckNewUnit(i, ref row1);
				// The name fills the time column. The two separators after it leave the value and
				// validity cells empty.
				row1 += trend.ParamDO.ParamProps.Name + m_ListSep + m_ListSep + m_ListSep;
				if (trend.ParamDO.ParamType == ParameterTypes.Continuous)
				{
					// The cast relies on every Continuous parameter being a
					// ContinuousFastTrendParamDO.
					ParamRegionProperties region = ((ContinuousFastTrendParamDO)trend.ParamDO).ParamRegion;
					CheckNewUnit(i, ref row2);
					row2 += ResourceLoaderStr.GetString("ExportLowWarningLevel") + m_ListSep;
					row2 += ResourceLoaderStr.GetString("ExportHighWarningLevel") + m_ListSep + m_ListSep;
					CheckNewUnit(i, ref row3);
					// Each threshold line has low and high values followed by an empty third cell,
					// matching the three data columns.
					row3 += GetThrsLeveText(region.HaveLowWarningLevel, region.LowWarningLevel) + m_ListSep;
					row3 += GetThrsLeveText(region.HaveHighWarningLevel, region.HighWarningLevel) + m_ListSep + m_ListSep;

					CheckNewUnit(i, ref row4);
					row4 += ResourceLoaderStr.GetString("ExportLowAlarmLevel") + m_ListSep;
					row4 += ResourceLoaderStr.GetString("ExportHighAlarmLevel") + m_ListSep + m_ListSep;

					CheckNewUnit(i, ref row5);
					row5 += GetThrsLeveText(region.HaveLowAlarmLevel, region.LowAlarmLevel) + m_ListSep;
					row5 += GetThrsLeveText(region.HaveHighAlarmLevel, region.HighAlarmLevel) + m_ListSep + m_ListSep;
				}
				else
				{
					CheckNewUnit(i, ref row2);
					row2 += m_ListSep + m_ListSep + m_ListSep;
					CheckNewUnit(i, ref row3);
					row3 += m_ListSep + m_ListSep + m_ListSep;
					CheckNewUnit(i, ref row4);
					row4 += m_ListSep + m_ListSep + m_ListSep;
					CheckNewUnit(i, ref row5);
					row5 += m_ListSep + m_ListSep + m_ListSep;
				}

                // Row 6 is written for every trend; rows 2 to 5 hold thresholds for tendencies
                // and empty cells for discrete params, so they line up with the data columns.
                CheckNewUnit(i, ref row6);
				row6 += m_Family.ArgUnitName + m_ListSep;
				row6 += GetTrendUnitName(trend) + m_ListSep;
				row6 += ResourceLoaderStr.GetString("ExportValidity") + m_ListSep;
            }

			// write rows.
			WriteString(m_File, row1, true);
			// These rows go to m_File rather than to stream. They are the same object when called
			// from ExportToFile.
			WriteString(m_File, row2, true);
			WriteString(m_File, row3, true);
			WriteString(m_File, row4, true);
			WriteString(m_File, row5, true);
			WriteString(m_File, row6, true);
		}

        private void WriteHeader(Stream stream, string header, string value)
		{
			WriteString(stream, header, true);
			WriteString(stream, value, true);
		}
		#endregion

		#region Write String
        private void WriteString(Stream stream, string str)
		{
			WriteString(stream, str, false);
		}
        private void WriteString(Stream stream, string str, bool bLine)
		{
            // Encoding.Default is the system's ANSI code page on the .NET Framework, so the bytes
            // depend on the machine.
            byte[] bytes = Encoding.Default.GetBytes(str);
			stream.Write(bytes, 0, bytes.Length);

			if (bLine)
			{
				// Lines end with CRLF whatever the platform.
				WriteString(stream, "\r\n", false);
			}
		}
		#endregion

		#region WriteText
		private string GetThrsLeveText(bool have, float value)
		{
			if (have)
			{
				return value.ToString();
			}
			else
			{
				// A dash marks a threshold that is not set, so it is not mistaken for a value of
				// 0.
				return "-";
			}
		}

		private void CheckNewUnit(int tndNdx, ref string str)
		{
			// Puts one separator ahead of the trend's cells when it starts a new unit group. Index
			// 0 never does.
			if (UnitTypeIsChanged(tndNdx))
			{
				str += m_ListSep;
			}
		}
		#endregion
	}
}
