using System;
using System.Drawing;
using System.Reflection;

using Excel = Microsoft.Office.Interop.Excel;

namespace Zenledor.VDEReports
{
	/// <summary>
	/// An Excel workbook the inspection report is written into: a new one (its first sheet named
	/// "1"), or one opened from a file. Rows and columns are one-based, as in Excel. Sheets are
	/// named by their number ("1" is the first sheet).
	/// </summary>
	public class ExcelDocument
	{
		private readonly Excel.Application m_App;
		private readonly Excel.Workbook m_Book;
		private Excel.Worksheet m_Sheet;
		private string m_Path;

		public ExcelDocument()
		{
			m_App = new Excel.Application();
			m_Book = m_App.Workbooks.Add(Missing.Value);
			m_Sheet = (Excel.Worksheet)m_Book.Sheets[1];
			m_Sheet.Name = "1";
		}

		public ExcelDocument(string path)
		{
			m_App = new Excel.Application();
			m_Book = m_App.Workbooks.Open(path);
			m_Sheet = (Excel.Worksheet)m_Book.Sheets[1];
			m_Path = path;
		}

		private Excel.Range Cell(int row, int col)
		{
			return (Excel.Range)m_Sheet.Cells[row, col];
		}

		public void SaveAs(string path)
		{
			m_Book.SaveAs(path, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value,
				Excel.XlSaveAsAccessMode.xlExclusive, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
			m_Path = path;
		}

		/// <summary>
		/// Closes the workbook, saving it to its file when save is true, and quits Excel.
		/// </summary>
		public void Close(bool save)
		{
			if (save)
				m_Book.Close(true, m_Path, Missing.Value);
			else
				m_Book.Close(false, Missing.Value, Missing.Value);
			m_App.Quit();
		}

		public void SetWorkSheet(string sheet)
		{
			m_Sheet = (Excel.Worksheet)m_Book.Sheets[int.Parse(sheet)];
		}

		public void SetWorksheetName(string sheet, string name)
		{
			((Excel.Worksheet)m_Book.Sheets[int.Parse(sheet)]).Name = name;
		}

		/// <summary>
		/// Inserts a whole row at the given row; the rows below move down.
		/// </summary>
		public void SetCellAdd(int row, int col)
		{
			Cell(row, col).EntireRow.Insert(Missing.Value, Missing.Value);
		}

		public void SetCellMerge(int row1, int col1, int row2, int col2)
		{
			m_Sheet.get_Range(m_Sheet.Cells[row1, col1], m_Sheet.Cells[row2, col2]).Merge(Missing.Value);
		}

		public void SetCellValue(string value, int row, int col)
		{
			Cell(row, col).Value2 = value;
		}

		public void SetCellValueToLeft(string value, int row, int col)
		{
			Excel.Range cell = Cell(row, col);
			cell.Value2 = value;
			cell.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;
		}

		public void SetCellFormatValue(string value, string format, int row, int col)
		{
			Excel.Range cell = Cell(row, col);
			cell.NumberFormat = format;
			cell.Value2 = value;
		}

		public void SetCellColor(int row, int col, Color color)
		{
			Cell(row, col).Interior.Color = ColorTranslator.ToOle(color);
		}

		public string GetCellValue(int row, int col)
		{
			object value = Cell(row, col).Value2;
			return value == null ? null : value.ToString();
		}

		/// <summary>
		/// True when a cell of the current sheet holds the given date text.
		/// </summary>
		public bool FindDateValue(string value)
		{
			return m_Sheet.UsedRange.Find(value) != null;
		}
	}
}
