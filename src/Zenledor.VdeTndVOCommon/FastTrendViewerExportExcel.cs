/*
 * Writes the same trend data into a single Excel workbook through COM automation. When splitCount
 * is not 0, each part of at most splitCount rows goes on its own worksheet instead of into its own
 * file. ExportToFile preloads the progress and header strings, switches the worker thread to
 * en-US, starts Excel and sizes the sheet collection. For each sheet it then writes a family
 * header, a two-row caption per trend, and each trend's rows with one range assignment. The
 * workbook is saved to fileName at the end, even after a cancel. DisconnectExcel quits and
 * releases Excel from the finally block when an exception occurs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Excel = Microsoft.Office.Interop.Excel;
using System.IO;
using Zenledor.VDEFacade;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;

namespace Zenledor.VdeTndVOCommon
{
    /// <summary>
    /// Excel export operations.
    /// </summary>
    public class FastTrendViewerExportExcel : FastTrendViewerExportBase
    {
        /// <summary>
        /// Minimum column width, in Excel character units, for the time, value and validity
        /// columns.
        /// </summary>
        const int m_cMinColWidth = 10;

        /// <summary>
        /// Created by ConnectExcel. DisconnectExcel sets it back to null, so calling it again does
        /// nothing.
        /// </summary>
        private Excel.Application m_ExcelApp;
        private Excel.Workbook m_Workbook;
        /// <summary>
        /// The worker thread's culture from before the switch to en-US. GetDateTimeRangeFormat uses
        /// it to choose the date pattern.
        /// </summary>
        private CultureInfo m_VdeCulture;
        /// <summary>
        /// Filled before the culture switch. ResourceManager looks strings up in the current UI
        /// culture, so loading them first keeps the progress and header text in the installed
        /// culture.
        /// </summary>
        private readonly SortedDictionary<string, string> m_ResourceStrings;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="dialogOwner">Dialog owner</param>
        /// <param name="refTable">Reference table</param>
        public FastTrendViewerExportExcel(System.Windows.Forms.IWin32Window dialogOwner, RefTable refTable)
            : base(dialogOwner, refTable)
        {
            m_ExcelApp = null;
            m_Workbook = null;
            m_VdeCulture = null;
            m_ResourceStrings = new SortedDictionary<string, string>();
        }

        /// <summary>
        /// Get split page count in one excel file.
        /// </summary>
        /// <param name="splitCount">Split count</param>
        /// <returns>Page count</returns>
        public override int GetPartsCount(int splitCount)
        {
            int count = 1;
            // Gives the number of worksheets, rounded up. 150 rows with splitCount 60 gives 3
            // sheets, and splitCount 0 gives 1.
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
        /// Export to file.
        /// </summary>
        /// <param name="fileName">File name</param>
        protected override void ExportData(string fileName, int splitCount)
        {
            try
            {
                ExportToFile(fileName, splitCount);
            }
            finally
            {
                // Runs after a successful save too. By then the fields are null and it does
                // nothing.
                DisconnectExcel();
            }
        }

        private void LoadResourceString(string key)
        {
            // Add throws ArgumentException for a key already present, so each key can be loaded
            // only once into this dictionary.
            m_ResourceStrings.Add(key, ResourceLoaderStr.GetString(key));
        }

        private void LoadResourceStrings()
        {
            LoadResourceString("ExportValidity");

            LoadResourceString("ExportFamily");
            LoadResourceString("ExportCompany");
            LoadResourceString("ExportPlant");
            LoadResourceString("ExportShop");
            LoadResourceString("ExportModel");
            LoadResourceString("ExportMachine");
            LoadResourceString("ExportArgument");
            LoadResourceString("ExportData");
            LoadResourceString("ExportTrendCount");

            LoadResourceString("ExportWriteHeader");
            LoadResourceString("ExportSetData");

            LoadResourceString("ExportStartExcel");
            LoadResourceString("ExportSaveBook");
            LoadResourceString("ExportQuitExcel");
        }

        /// <summary>
        /// Update progress message.
        /// </summary>
        /// <param name="id">Resource ID</param>
        private void UpdateMessage(string id)
        {
            // Throws KeyNotFoundException for an id that LoadResourceStrings did not load.
            base.UpdateMessage(m_ResourceStrings[id]);
        }

        /// <summary>
        /// Export to file.
        /// </summary>
        private void ExportToFile(string fileName, int splitCount)
        {
            m_VdeCulture = Thread.CurrentThread.CurrentCulture;
            LoadResourceStrings();
            // From here on, Excel calls and any later resource lookups run under LCID 1033
            // (en-US). The thread's original culture is kept in m_VdeCulture.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo(1033);
            Excel.Sheets sheets = ConnectExcel();

            // create sheet
            int splitSheetCount = GetPartsCount(splitCount);
            // A new workbook's default sheet count depends on Excel's settings, so it is brought
            // to exactly one sheet per part.
            CreateSheets(sheets, splitSheetCount);

            int beginIndex = 0;
            int trendsCount = GetTrendsCount();
            // write data to every sheets.
            for (int splitIndex = 0; splitIndex < splitSheetCount; splitIndex++)
            {
                // get current sheet.
                Excel.Worksheet sheet = (Excel.Worksheet)sheets[splitIndex + 1];

                // WriteHeader sets this to 17. Each trend caption then starts at row 18, leaving
                // row 17 blank.
                int topOffset = 0;

                // write header.
                UpdateMessage("ExportWriteHeader");
                WriteHeader(sheet, out topOffset);

                // write data
                int left = 1;

                UpdateMessage("ExportSetData");
                for (int i = 0; i < trendsCount; i++)
                {
                    FastTrend trend = GetTrend(i);
                    if (UnitTypeIsChanged(i))
                    {
                        // set empty unit row
                        Excel.Range emptyRange = GetRange(sheet, 1, left);
                        // Setting the width of one cell sets it for the whole column, making a
                        // narrow gap column between unit groups.
                        emptyRange.ColumnWidth = 1;
                        left++;
                    }

                    #region Write Unit and Index offset name with custom style
                    int offset = topOffset + 1;
                    string trendName = trend.ParamDO.ParamProps.Name;
                    string unitArgName = m_Family.ArgUnitName;
                    string unitTendencyName = GetTrendUnitName(trend);
                    string strValidity = m_ResourceStrings["ExportValidity"];
                    string dateTimeFormat = GetDateTimeRangeFormat();
                    // tendency name
                    Excel.Range range = GetRange(sheet, offset++, left);
                    range.Value2 = trendName;
                    MakeRangeCustom(range);
                    // acquire time unit
                    range = GetRange(sheet, offset, left);
                    range.Value2 = unitArgName;
                    MakeRangeCustom(range);
                    // The time column is as wide as the longest of the name, the unit name, the
                    // date pattern and the minimum. For example, "Pressure" (8), "bar" (3) and
                    // "mm/dd/yy h:mm AM/PM" (19) give a width of 19.
                    int maxWidth = Math.Max(trendName == null ? 0 : trendName.Length,
                        unitTendencyName == null ? 0 : unitTendencyName.Length);
                    maxWidth = Math.Max(maxWidth, dateTimeFormat.Length);
                    maxWidth = Math.Max(maxWidth, m_cMinColWidth);
                    range.ColumnWidth = maxWidth;

                    // tendency unit
                    range = GetRange(sheet, offset, left + 1);
                    range.Value2 = unitTendencyName;
                    MakeRangeCustom(range);
                    int unitWidth = unitTendencyName == null ? 0 : unitTendencyName.Length;
                    range.ColumnWidth = Math.Max(m_cMinColWidth, unitWidth);

                    // trend validity
                    range = GetRange(sheet, offset++, left + 2);
                    range.Value2 = strValidity;
                    MakeRangeCustom(range);
                    int valWidth = strValidity == null ? 0 : strValidity.Length;
                    range.ColumnWidth = Math.Max(m_cMinColWidth, valWidth);
                    #endregion


                    #region write data
                    int trendCount = GetTrendDataCount(trend);
                    // When beginIndex equals trendCount, count is 0 and no data range is written. A
                    // trend shorter than beginIndex writes no block and does not advance left.
                    if (beginIndex <= trendCount)
                    {
                        // Clips the block to one sheet. With 150 samples, splitCount 60 and
                        // beginIndex 60 on the second sheet, 90 is cut to 60 rows.
                        int count = trendCount - beginIndex;
                        if (splitCount != 0 && count > splitCount)
                        {
                            count = splitCount;
                        }

                        if (count > 0)
                        {
                            // acquire time 
                            range = GetRange(sheet, offset, left, offset + count - 1, left);
                            // The time column gets a date format because the values written are
                            // OLE Automation date numbers.
                            range.NumberFormat = dateTimeFormat;
                            // write timestamp, tendency, validity.
                            range = GetRange(sheet, offset, left, offset + count - 1, left + 2);
                            // A whole double[count,3] array goes in one range assignment, with
                            // rows for samples and columns for time, value and validity, instead
                            // of one COM call per cell.
                            range.Value2 = GetTrendData(trend, beginIndex, count);
                        }

                        // cancel operation.
                        if (OperationCanceled())
                        {
                            break;
                        }
                        // Progress counts trends over all sheets. For 3 sheets and 4 trends, trend
                        // i=1 on sheet index 1 gives (2+4)*100/12 = 50.
                        int progress = ((i + 1) + splitIndex * trendsCount) * 100 / (splitSheetCount * trendsCount);
                        UpdatePercent(progress);
                        left += 3;
                    }
                    #endregion
                }

                // cancel operation.
                if (OperationCanceled())
                {
                    // A cancel still falls through to the save below, so the workbook keeps what
                    // was written so far.
                    break;
                }

                // next sheet;
                beginIndex += splitCount;
            }

            // save book and disconnect excel.
            DisconnectExcel(fileName);
        }

        private void WriteHeader(Excel.Worksheet sheet, out int rowCount)
        {
            WriteHeader(sheet, 1, m_ResourceStrings["ExportFamily"], m_Family.FamilyName);
            WriteHeader(sheet, 3, m_ResourceStrings["ExportCompany"], m_Family.CompanyName);
            WriteHeader(sheet, 5, m_ResourceStrings["ExportPlant"], m_Family.PlantName);
            WriteHeader(sheet, 7, m_ResourceStrings["ExportShop"], m_Family.ShopName);
            WriteHeader(sheet, 9, m_ResourceStrings["ExportModel"], m_Family.ModelName);
            WriteHeader(sheet, 11, m_ResourceStrings["ExportMachine"], m_Family.MachineName);
            WriteHeader(sheet, 13, m_ResourceStrings["ExportArgument"], m_Family.ArgUnitName);
            WriteHeader(sheet, 15, m_ResourceStrings["ExportData"], string.Format(m_ResourceStrings["ExportTrendCount"], GetTrendsCount()));

            // Eight label/value pairs fill rows 1 to 16. The returned 17 is the row after them.
            rowCount = 17;
        }

        private void WriteHeader(Excel.Worksheet sheet, int top, string header, string value)
        {
            // The label is merged across columns A and B. The value goes in column A on the next
            // row.
            Excel.Range headerRange = GetRange(sheet, top, 1, top, 2);
            headerRange.Merge(true);
            headerRange.Value2 = header;
            MakeRangeCustom(headerRange);

            headerRange = GetRange(sheet, top + 1, 1);
            headerRange.Value2 = value;
        }

        /// <summary>
        /// Connect excel, and set update message.
        /// </summary>
        /// <returns>Excel.Sheets</returns>
        private Excel.Sheets ConnectExcel()
        {
            UpdateMessage("ExportStartExcel");
            m_ExcelApp = new Excel.Application();
            m_Workbook = m_ExcelApp.Workbooks.Add();
            return m_Workbook.Sheets;
        }

        /// <summary>
        /// Save book and disconnect excel.
        /// </summary>
        /// <param name="fileName">File name, save as it</param>
        private void DisconnectExcel(string fileName)
        {
            // Removes any existing file first, so SaveAs writes to a path that is free.
            // File.Delete does not throw when the file is absent.
            File.Delete(fileName);

            UpdateMessage("ExportSaveBook");
            m_Workbook.SaveAs(fileName, System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                System.Reflection.Missing.Value, Excel.XlSaveAsAccessMode.xlExclusive,
                Excel.XlSaveConflictResolution.xlLocalSessionChanges,
                System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                System.Reflection.Missing.Value, System.Reflection.Missing.Value);

            DisconnectExcel();
        }

        private void DisconnectExcel()
        {
            if (m_Workbook != null)
            {
                // Marking the book as saved lets Quit close Excel without a save prompt, which
                // matters on the error path where nothing was saved.
                m_Workbook.Saved = true;
                m_Workbook = null;
            }

            if (m_ExcelApp != null)
            {
                UpdateMessage("ExportQuitExcel");
                m_ExcelApp.Quit();
                // Releases the application's COM wrapper completely, so the Excel process can end
                // after Quit.
                Marshal.FinalReleaseComObject(m_ExcelApp);
                m_ExcelApp = null;
            }
        }

        private void CreateSheets(Excel.Sheets sheets, int pageCount)
        {                      
            // COM sheet indexes start at 1, so deleting runs from the last sheet down to
            // pageCount+1. Otherwise one sheet at a time is added until there are pageCount
            // sheets.
            if (sheets.Count > pageCount)
            {
                for (int i = sheets.Count; i > pageCount; i--)
                {
                    ((Excel.Worksheet)sheets[i]).Delete();
                }
            }
            else
            {
                for (int i = sheets.Count; i < pageCount; i++)
                {
                    sheets.Add(System.Reflection.Missing.Value, System.Reflection.Missing.Value, 1, System.Reflection.Missing.Value);
                }
            }
            return;
        }

        /// <summary>
        /// Update range style.
        /// </summary>
        /// <param name="range">Excel range</param>
        private void MakeRangeCustom(Excel.Range range)
        {
            // The caption style is a grey background, a blue bold font and a thin border.
            MakeRangeCustom(range, Color.FromArgb(192, 192, 192), Color.FromArgb(0, 0, 255), true);
        }

        /// <summary>
        /// Update range style.
        /// </summary>
        /// <param name="range">Excel range</param>
        /// <param name="backGroundColor">Back ground color</param>
        /// <param name="fontColor">Font color</param>
        /// <param name="bold">Is font bold</param>
        private void MakeRangeCustom(Excel.Range range, Color backGroundColor, Color fontColor, bool bold)
        {
            // ColorTranslator.ToWin32 gives the BGR integer that Excel's Color properties take.
            range.Font.Color = ColorTranslator.ToWin32(fontColor);
            range.Font.Bold = bold;
            range.Interior.Color = ColorTranslator.ToWin32(backGroundColor);
            range.BorderAround(Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
                Excel.XlColorIndex.xlColorIndexAutomatic, System.Reflection.Missing.Value);
        }

        private string GetDateTimeRangeFormat()
        {
            // Only LCID 0x419 gets the day-first 24-hour pattern. Every other culture gets the
            // month-first AM/PM pattern.
            if (m_VdeCulture.LCID == 0x419)
            {
                return "dd.mm.yy h:mm";
            }
            return "mm/dd/yy h:mm AM/PM";
        }

        private Excel.Range GetRange(Excel.Worksheet sheet, int top, int left)
        {
            return GetRange(sheet, top, left, top, left);
        }

        private Excel.Range GetRange(Excel.Worksheet sheet, int top, int left, int bottom, int right)
        {
            // Rows and columns start at 1. The range spans the rectangle from the first corner
            // cell to the second.
            Excel.Range first = (Excel.Range)sheet.Cells[top, left];
            Excel.Range last = (Excel.Range)sheet.Cells[bottom, right];
            return sheet.get_Range(first, last);
        }
    }
}
