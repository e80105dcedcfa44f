/*
 * Writes the trends as delimited text, split across several files when a row limit is given. Each
 * part file gets a header, made of the family names, the trend count and six rows of names,
 * thresholds and column units. Data rows follow, in which every trend takes three cells: time,
 * value and validity. Wherever UnitTypeIsChanged marks a new group, an extra empty cell is
 * inserted in header and data rows alike, so the columns line up. Cancellation is checked after
 * each row and after each file.
 */
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Threading;
using Zenledor.Astd_TndDO;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;


namespace Zenledor.VdeTndVOCommon
{
	public class TrendViewerExportCSV : TrendViewerExportBase
	{
		const int m_cMinColWidth = 10;
		/// <summary>
		/// Captured once in the constructor from the constructing thread's culture, not from the
		/// worker's.
		/// </summary>
		string m_ListSep;

		#region Members

		FileStream m_File = null;

		#endregion

		#region Public Methods

		public TrendViewerExportCSV(IWin32Window dialogOwner, RefTable refTable)
			: base(dialogOwner, refTable)
		{
			m_ListSep = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
		}

		/// <summary>
		/// Ceiling of row count over splitCount. 150000 rows with splitCount 65000 gives
		/// 150000/65000 = 2, and because 2*65000 &lt; 150000 one is added, for 3 parts. A zero
		/// splitCount, or a row count not above it, gives 1.
		/// </summary>
		public override int GetPartsCount(int splitCount) //0 - do not split
		{
			int result = 1;

			if ((splitCount != 0) && (GetRowCount() > splitCount))
			{
				result = GetRowCount() / splitCount;
				if (result * splitCount < GetRowCount())
					result += 1;
			}

			return result;
		}

		protected override void ExportData(string fileName, int splitCount)
		{
			try
			{
				ExportToFile(fileName, splitCount);
			}
			finally
			{
				// Closes a part file that is still open when ExportToFile throws.
				if (m_File != null)
				{
					m_File.Close();
					m_File = null;
				}
			}
		}

		void UpdateMessage(string id)
		{
			base.UpdateMessage(ResourceLoaderStr.GetString(id));
		}

		void ExportToFile(string fileName, int splitCount)
		{
			int percentCur = 0;

			string fn;
			fn = fileName;
			// rowNdx carries over between parts, so each part resumes at the first row the
			// previous part did not write.
			int rowNdx = 0;
			int rowCount = GetRowCount();
			int trendsCount = GetTrendsCount();
			for (int splitIndex = 0, partsCount = GetPartsCount(splitCount); splitIndex < partsCount; splitIndex++)
			{
				UpdateMessage("ExportCreateFile");
				m_File = new FileStream(fn, FileMode.Create, FileAccess.Write, FileShare.Read);

				UpdateMessage("ExportWriteHeader");
				WriteHeader(m_File);

				UpdateMessage("ExportWriteData");
				// Last row index this part may write. Without a split it is the final row, so one
				// part holds everything.
				int endNdx = rowCount - 1;

				if (splitCount != 0)
					endNdx = rowNdx + splitCount - 1;

				while (rowNdx < rowCount)
				{
					string strTmp = string.Empty;
					for (int trendNdx = 0; trendNdx < trendsCount; trendNdx++)
					{
						Trend trend = GetTrend(trendNdx);

						CheckNewUnit(trendNdx, ref strTmp);
						// A trend shorter than the current row gets three empty cells, so later
						// trends stay in their own columns.
						if (rowNdx >= GetTrendDataCount(trend))
						{
							strTmp = strTmp + m_ListSep + m_ListSep + m_ListSep;
						}
						else
						{
							double[] data = GetTrendData(trend, rowNdx);
							for (int i = 0; i < data.Length; i++)
								strTmp = strTmp + data[i].ToString() + m_ListSep;
						}
					}
					WriteString(m_File, strTmp, true);

					// On the part's last row, rowNdx is advanced before leaving, so the next part
					// starts on the following row. With splitCount 65000 the first part writes
					// rows 0 to 64999.
					if (rowNdx >= endNdx)
					{
						rowNdx++;
						break;
					}

					if (OperationCanceled()) break;

					// Percent of rows done, sent to the dialog only when the whole-number value
					// changes.
					int percent = rowNdx * 100 / rowCount;

					if (percentCur != percent)
					{
						percentCur = percent;
						UpdatePercent(percentCur);
					}
					rowNdx++;
				}

				UpdateMessage("ExportCloseFile");
				if (m_File != null)
				{
					m_File.Close();
					m_File = null;
				}

				// After a cancel, the file just closed is kept and no further parts are created.
				if (OperationCanceled()) return;

				// Later parts insert the part number before the extension: report.csv, then
				// report1.csv, report2.csv.
				fn = GetNextFileName(fileName, splitIndex + 1);
			}
		}

		string GetNextFileName(string fileName, int index)
		{
			string strExt = Path.GetExtension(fileName);
			string strName = Path.ChangeExtension(fileName, null);
			return string.Format("{0}{1}{2}", strName, index, strExt);
		}

		void WriteHeader(Stream stream)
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

			string strParamUnitName = string.Empty;
			string strWarningMin = string.Empty;
			string strWarningMax = string.Empty;
			string strAlarmMin = string.Empty;
			string strAlarmMax = string.Empty;
			string strTime = string.Empty;

			int countTrends = GetTrendsCount();
			for (int i = 0; i < countTrends; i++)
			{
				Trend trend = GetTrend(i);

				CheckNewUnit(i, ref strParamUnitName);

				// Each trend owns three columns here, matching the time, value and validity cells
				// of the data rows.
				strParamUnitName = strParamUnitName + trend.ParamDO.ParamProps.Name + m_ListSep + m_ListSep + m_ListSep;

				// Only continuous trends have thresholds; for a discrete trend these four rows get
				// its group separator and three empty cells.
				if (trend.ParamDO.ParamType == ParameterTypes.Continuous)
				{
					ContinuousTrendParamDO pdo = (ContinuousTrendParamDO)trend.ParamDO;

					ParamRegionProperties prp = pdo.ParamRegion;

					CheckNewUnit(i, ref strWarningMin);
					strWarningMin = strWarningMin + ResourceLoaderStr.GetString("ExportLowWarningLevel") + m_ListSep;
					strWarningMin = strWarningMin + ResourceLoaderStr.GetString("ExportHighWarningLevel") + m_ListSep + m_ListSep;

					CheckNewUnit(i, ref strWarningMax);
					strWarningMax = strWarningMax + GetThrsLeveText(prp.HaveLowWarningLevel, prp.LowWarningLevel) + m_ListSep;
					strWarningMax = strWarningMax + GetThrsLeveText(prp.HaveHighWarningLevel, prp.HighWarningLevel) + m_ListSep + m_ListSep;

					CheckNewUnit(i, ref strAlarmMin);
					strAlarmMin = strAlarmMin + ResourceLoaderStr.GetString("ExportLowAlarmLevel") + m_ListSep;
					strAlarmMin = strAlarmMin + ResourceLoaderStr.GetString("ExportHighAlarmLevel") + m_ListSep + m_ListSep;

					CheckNewUnit(i, ref strAlarmMax);
					strAlarmMax = strAlarmMax + GetThrsLeveText(prp.HaveLowAlarmLevel, prp.LowAlarmLevel) + m_ListSep;
					strAlarmMax = strAlarmMax + GetThrsLeveText(prp.HaveHighAlarmLevel, prp.HighAlarmLevel) + m_ListSep + m_ListSep;
				}
				else
				{
					CheckNewUnit(i, ref strWarningMin);
					strWarningMin = strWarningMin + m_ListSep + m_ListSep + m_ListSep;

					CheckNewUnit(i, ref strWarningMax);
					strWarningMax = strWarningMax + m_ListSep + m_ListSep + m_ListSep;

					CheckNewUnit(i, ref strAlarmMin);
					strAlarmMin = strAlarmMin + m_ListSep + m_ListSep + m_ListSep;

					CheckNewUnit(i, ref strAlarmMax);
					strAlarmMax = strAlarmMax + m_ListSep + m_ListSep + m_ListSep;
				}

				CheckNewUnit(i, ref strTime);
				// Units row: the argument unit sits above time, the trend's unit (empty for
				// discrete) above value, and the validity label above validity.
				strTime = strTime + m_Family.ArgUnitName + m_ListSep;
				strTime = strTime + GetTrendUnitName(trend) + m_ListSep;
				strTime = strTime + ResourceLoaderStr.GetString("ExportValidity") + m_ListSep;
			}

			WriteString(m_File, strParamUnitName, true);
			WriteString(m_File, strWarningMin, true);
			WriteString(m_File, strWarningMax, true);
			WriteString(m_File, strAlarmMin, true);
			WriteString(m_File, strAlarmMax, true);
			WriteString(m_File, strTime, true);
		}

		void WriteHeader(Stream stream, string header, string value)
		{
			WriteString(stream, header, true);
			WriteString(stream, value, true);
		}

		void WriteString(Stream stream, string str)
		{
			WriteString(stream, str, false);
		}

		void WriteString(Stream stream, string str, bool bLine)
		{
			// Text is encoded with the system default encoding, and bLine appends CRLF.
			byte[] bytes = System.Text.Encoding.Default.GetBytes(str);
			stream.Write(bytes, 0, bytes.Length);
			if (bLine) WriteString(stream, "\r\n", false);
		}

		string GetThrsLeveText(bool have, float value)
		{
			// An absent threshold shows as a dash, and a present one is formatted with the current
			// culture.
			if (have) return value.ToString();
			return "-";
		}

		void CheckNewUnit(int tndNdx, ref string str)
		{
			if (UnitTypeIsChanged(tndNdx))
				str = str + m_ListSep;
		}
		#endregion
	}
}
