/*
 * Exports trend data into a new Excel workbook through COM interop, with one worksheet per part
 * when the rows are split. ExportData drives ExportToFile, which loads localized messages,
 * switches the thread to the en-US culture and starts Excel. It then sizes the sheet collection
 * and, on each sheet, writes a header block followed by three columns per trend holding that
 * part's slice of data. The Excel application, the workbook and the caller's original culture are
 * kept in fields between these steps. Saving and shutdown go through the DisconnectExcel
 * overloads, and the finally block in ExportData quits Excel even if writing throws.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using System.Drawing;

using Excel = Microsoft.Office.Interop.Excel;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VdeTndVOCommon
{
    /// <summary>
    /// Excel-specific exporter whose parts are worksheets of a single workbook rather than separate
    /// files.
    /// </summary>
    public class TrendViewerExportExcel : TrendViewerExportBase
    {
        /// <summary>
        /// Lower bound, in Excel character units, for every column width this class sets.
        /// </summary>
        private const int c_MinColWidth = 10;

        /// <summary>
        /// Set by ConnectExcel and cleared by DisconnectExcel, so a null value means no Excel
        /// instance is running.
        /// </summary>
        private Excel.Application m_ExcelApp;
        private Excel.Workbook m_Workbook;
        /// <summary>
        /// Culture in effect before the export switched the thread to en-US; it selects the date
        /// format in GetDateTimeRangeFormat.
        /// </summary>
        private CultureInfo m_VdeCulture;
		/// <summary>
		/// Maps resource keys to localized text, filled once per export by LoadResourceStrings.
		/// </summary>
		private readonly SortedDictionary<string, string> m_ResourceStrings;

        public TrendViewerExportExcel(IWin32Window dialogOwner, RefTable refTable) : base(dialogOwner, refTable)
        {
            m_ExcelApp = null;
            m_Workbook = null;
            m_VdeCulture = null;
			m_ResourceStrings = new SortedDictionary<string, string>();
        }

        /// <summary>
        /// Ceiling division of the row count by splitCount; zero means no split. Example: 250 rows
        /// with splitCount 100 gives 250 / 100 = 2, and 2 * 100 &lt; 250 raises it to 3.
        /// </summary>
        public override int GetPartsCount(int splitCount)
        {
            int pageCount = 1;

            if (splitCount != 0 && GetRowCount() > splitCount)
            {
                pageCount = GetRowCount() / splitCount;

                if (pageCount * splitCount < GetRowCount())
                {
                    pageCount++;
                }
            }

            return pageCount;
        }

        protected override void ExportData(string fileName, int splitCount)
        {
            try
            {
                ExportToFile(fileName, splitCount);
            }
            finally
            {
                // Runs after success too; there the fields are already null, so the second call
                // does nothing.
                DisconnectExcel();
            }
        }

		private void LoadResourceString(string key)
		{
			// Add throws on a duplicate key, so each key can be loaded only once per instance.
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
		/// Indexes the dictionary directly, so LoadResourceStrings must have run first or the
		/// lookup throws.
		/// </summary>
		private void UpdateMessage(string id)
		{
			base.UpdateMessage(m_ResourceStrings[id]);
		}

        private void ExportToFile(string fileName, int splitCount)
        {
            // Saved before the switch below so GetDateTimeRangeFormat can still use the caller's
            // culture.
            m_VdeCulture = Thread.CurrentThread.CurrentCulture;
            LoadResourceStrings();

            // LCID 1033 is en-US, so the interop calls that follow run under that culture instead
            // of the caller's.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(1033);
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;

            Excel.Sheets sheets = ConnectExcel();

            int pageCount = GetPartsCount(splitCount);
            CreateSheets(sheets, pageCount);

            int rowOffset = 0;
            int trendsCount = GetTrendsCount();

            for (int pageIndex = 0; pageIndex < pageCount; pageIndex++)
            {
                // Excel sheet collections are 1-based, hence the + 1.
                Excel.Worksheet sheet = (Excel.Worksheet)sheets[pageIndex + 1];
                int topOffset = 0;

                UpdateMessage("ExportWriteHeader");
                WriteHeader(sheet, out topOffset);

                int leftOffset = 1;

                UpdateMessage("ExportSetData");

                for (int trendIndex = 0; trendIndex < trendsCount; trendIndex++)
                {
                    Trend trend = GetTrend(trendIndex);

                    // Inserts a width-1 spacer column between trends of different unit types;
                    // ColumnWidth applies to the whole column even though only row 1 is addressed.
                    if (UnitTypeIsChanged(trendIndex))
                    {
                        Excel.Range splitRange = GetRange(sheet, 1, leftOffset);
                        splitRange.ColumnWidth = 1;
                        leftOffset++;
                    }

                    // Write parameter and argument names.

                    int trendTopOffset = topOffset + 1;
                    string parameterName = ((Description)trend.ParamDO.ParamProps).Name;
                    string argumentName = m_Family.ArgUnitName;
                    string valueUnitName = GetTrendUnitName(trend);
                    string validityName = m_ResourceStrings["ExportValidity"];
                    string format = GetDateTimeRangeFormat();

                    Excel.Range parameterRange = GetRange(sheet, trendTopOffset++, leftOffset);
                    parameterRange.Value2 = parameterName;
                    MakeRangeCustom(parameterRange);

                    Excel.Range argumentRange = GetRange(sheet, trendTopOffset, leftOffset);
                    argumentRange.Value2 = argumentName;
                    MakeRangeCustom(argumentRange);

                    // Example: a parameter name of 11 characters, a 4-character unit and the
                    // 19-character "mm/dd/yy h:mm AM/PM" format give a width of 19.
                    int colWidth = Math.Max(string.IsNullOrEmpty(parameterName) ? 0 : parameterName.Length,
                                            string.IsNullOrEmpty(valueUnitName) ? 0 : valueUnitName.Length);
                    colWidth = Math.Max(colWidth, format.Length);
                    colWidth = Math.Max(colWidth, c_MinColWidth);
                    argumentRange.ColumnWidth = colWidth;

                    // Write unit and validity names.

                    Excel.Range unitRange = GetRange(sheet, trendTopOffset, leftOffset + 1);
                    unitRange.Value2 = valueUnitName;
                    MakeRangeCustom(unitRange);
                    colWidth = valueUnitName == null ? 0 : valueUnitName.Length;
                    unitRange.ColumnWidth = Math.Max(c_MinColWidth, colWidth);

                    Excel.Range validityRange = GetRange(sheet, trendTopOffset++, leftOffset + 2);
                    validityRange.Value2 = validityName;
                    MakeRangeCustom(validityRange);
                    colWidth = validityName == null ? 0 : validityName.Length;
                    validityRange.ColumnWidth = Math.Max(c_MinColWidth, colWidth);

                    // Write data.

                    int trendDataCount = GetTrendDataCount(trend);

                    // A page whose start lies past this trend's data writes no data, and
                    // leftOffset advances by three only for trends that reach this branch.
                    if (rowOffset <= trendDataCount)
                    {
                        int exportRowCount = trendDataCount - rowOffset;

                        // Example: splitCount 100 and 250 points give 100, 100 and then 50 rows on
                        // pages 0, 1 and 2.
                        if (splitCount != 0 && exportRowCount > splitCount)
                        {
                            exportRowCount = splitCount;
                        }

                        if (exportRowCount > 0)
                        {
                            // Only the first of the three columns gets the date/time number
                            // format; the block below fills all three from GetTrendData.
                            Excel.Range validityBlock = GetRange(sheet, trendTopOffset, leftOffset, trendTopOffset + exportRowCount - 1, leftOffset);
                            validityBlock.NumberFormat = format;
                            Excel.Range dataBlock = GetRange(sheet, trendTopOffset, leftOffset, trendTopOffset + exportRowCount - 1, leftOffset + 2);
                            dataBlock.Value2 = GetTrendData(trend, rowOffset, exportRowCount);
                        }

                        if (OperationCanceled())
                        {
                            break;
                        }

                        // Counts finished trends across all pages. Example: 2 pages and 4 trends,
                        // at page 1 and trend 1, gives (2 + 4) * 100 / 8 = 75.
                        int percent = (trendIndex + 1 + pageIndex * trendsCount) * 100 / (pageCount * trendsCount);
                        UpdatePercent(percent);

                        leftOffset += 3;
                    }
                }

                // Leaving the inner loop on cancel does not stop the page loop, so the check is
                // repeated here; the partly filled workbook is still saved below.
                if (OperationCanceled())
                {
                    break;
                }

                // With splitCount 0 there is only one page, so the zero step is never used.
                rowOffset += splitCount;
            }

            DisconnectExcel(fileName);
        }

        /// <summary>
        /// Writes eight label/value pairs in rows 1–16 and reports 17, which leaves row 17 blank
        /// above the trend blocks.
        /// </summary>
        private void WriteHeader(Excel.Worksheet sheet, out int rowCount)
        {
            WriteHeader(sheet, 1, m_ResourceStrings["ExportFamily"], m_Family.FamilyName);
            WriteHeader(sheet, 3, m_ResourceStrings["ExportCompany"], m_Family.CompanyName);
            WriteHeader(sheet, 5, m_ResourceStrings["ExportPlant"], m_Family.PlantName);
            WriteHeader(sheet, 7, m_ResourceStrings["ExportShop"], m_Family.ShopName);
            WriteHeader(sheet, 9, m_ResourceStrings["ExportModel"], m_Family.ModelName);
            WriteHeader(sheet, 11, m_ResourceStrings["ExportMachine"], m_Family.MachineName);
            WriteHeader(sheet, 13, m_ResourceStrings["ExportArgument"], m_Family.ArgUnitName);
            WriteHeader(sheet, 15, m_ResourceStrings["ExportData"], String.Format(m_ResourceStrings["ExportTrendCount"], GetTrendsCount()));

            rowCount = 17;
        }

        private void WriteHeader(Excel.Worksheet sheet, int top, string header, string value)
        {
            // The label is merged across columns 1 and 2 and styled; the value goes unstyled into
            // column 1 of the next row.
            Excel.Range headerRange = GetRange(sheet, top, 1, top, 2);
            headerRange.Merge(true);
            headerRange.Value2 = header;
            MakeRangeCustom(headerRange);

            Excel.Range validityRange = GetRange(sheet, top + 1, 1);
            validityRange.Value2 = value;
        }

        private Excel.Sheets ConnectExcel()
        {
			UpdateMessage("ExportStartExcel");

            // Always starts a new Excel instance with a blank workbook; DisconnectExcel is what
            // releases it.
            m_ExcelApp = new Excel.Application();
            m_Workbook = m_ExcelApp.Workbooks.Add(Type.Missing);

            return m_Workbook.Sheets;
        }

        private void DisconnectExcel(string fileName)
        {
            // Any existing file is removed first so SaveAs writes to a fresh path.
            File.Delete(fileName);

			UpdateMessage("ExportSaveBook");

            m_Workbook.SaveAs(
                fileName,
                Type.Missing,
                Type.Missing,
                Type.Missing,
                Type.Missing,
                Type.Missing,
                Excel.XlSaveAsAccessMode.xlExclusive,
                Excel.XlSaveConflictResolution.xlLocalSessionChanges,
                Type.Missing,
                Type.Missing,
                Type.Missing,
                Type.Missing);

            DisconnectExcel();
        }

        private void DisconnectExcel()
        {
            if (m_Workbook != null)
            {
                // Marking the workbook as saved lets Quit close it without asking to save changes.
                m_Workbook.Saved = true;
                m_Workbook = null;
            }

            if (m_ExcelApp != null)
            {
				UpdateMessage("ExportQuitExcel");

                m_ExcelApp.Quit();
                // Only the application object is released through COM here; the workbook reference
                // is just dropped.
                Marshal.FinalReleaseComObject(m_ExcelApp);
                m_ExcelApp = null;
            }
        }

        private void CreateSheets(Excel.Sheets sheets, int pageCount)
        {
            // Deletes surplus sheets from the end, or appends one at a time until the workbook has
            // exactly pageCount sheets.
            if (sheets.Count > pageCount)
            {
                for (int sheetIndex = sheets.Count; sheetIndex > pageCount; sheetIndex--)
                {
                    ((Excel._Worksheet)sheets[sheetIndex]).Delete();
                }
            }
            else
            {
                for (int sheetIndex = sheets.Count; sheetIndex < pageCount; sheetIndex++)
                {
                    sheets.Add(Type.Missing, Type.Missing, 1, Type.Missing);
                }
            }
        }

        /// <summary>
        /// Default style for labels: grey background, blue bold text and a thin border.
        /// </summary>
        private void MakeRangeCustom(Excel.Range range)
        {
            MakeRangeCustom(range, Color.FromArgb(192, 192, 192), Color.FromArgb(0, 0, 255), true);
        }

        private void MakeRangeCustom(Excel.Range range, Color backGroundColor, Color fontColor, bool bold)
        {
            // ColorTranslator.ToWin32 produces the BGR integer that Excel color properties expect.
            range.Font.Color = ColorTranslator.ToWin32(fontColor);
            range.Font.Bold = bold;

            range.Interior.Color = ColorTranslator.ToWin32(backGroundColor);
            range.BorderAround(
                Excel.XlLineStyle.xlContinuous, 
                Excel.XlBorderWeight.xlThin,
                Excel.XlColorIndex.xlColorIndexAutomatic);
        }

        /// <summary>
        /// Returns an Excel number format in which mm after h means minutes. It depends on
        /// m_VdeCulture, so it is valid only after ExportToFile has set that field.
        /// </summary>
        private string GetDateTimeRangeFormat()
        {
            if (0x419 == m_VdeCulture.LCID) // RUSSIAN_CULTURE
            {
                return "dd.mm.yy h:mm";
            }

            return "mm/dd/yy h:mm AM/PM";
        }

        private Excel.Range GetRange(Excel.Worksheet sheet, int top, int left)
        {
            return GetRange(sheet, top, left, top, left);
        }

        /// <summary>
        /// Rows and columns are 1-based, and the range spans the two corner cells inclusively.
        /// </summary>
        private Excel.Range GetRange(Excel.Worksheet sheet, int top, int left, int bottom, int right)
        {
            Excel.Range topLeftRange = (Excel.Range)sheet.Cells[top, left];
            Excel.Range botRightRange = (Excel.Range)sheet.Cells[bottom, right];

            return sheet.get_Range(topLeftRange, botRightRange);
        }
    }
}
