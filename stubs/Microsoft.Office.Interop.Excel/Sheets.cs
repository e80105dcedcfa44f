// Stand-in for the Excel primary interop assembly (Microsoft.Office.Interop.Excel), which no package
// registry serves: only the members the callers use. No Excel is behind it.
namespace Microsoft.Office.Interop.Excel
{
	using System.Collections.Generic;

	/// <summary>
	/// The worksheets of a workbook, numbered from 1.
	/// </summary>
	public class Sheets
	{
		private readonly List<_Worksheet> m_Sheets = new List<_Worksheet>();

		public int Count
		{
			get { return m_Sheets.Count; }
		}

		public object this[object Index]
		{
			get { return m_Sheets[(int)Index - 1]; }
		}

		/// <summary>
		/// Adds Count new worksheets after the sheet After (at the end when it is not given) and
		/// returns the last one added.
		/// </summary>
		public object Add(object Before, object After, object Count, object Type)
		{
			int position = After is _Worksheet ? m_Sheets.IndexOf((_Worksheet)After) + 1 : m_Sheets.Count;
			int count = Count is int ? (int)Count : 1;
			_Worksheet sheet = null;
			for (int i = 0; i < count; i++)
			{
				sheet = new Worksheet();
				sheet.Parent = this;
				sheet.Name = "Sheet" + (m_Sheets.Count + 1);
				m_Sheets.Insert(position + i, sheet);
			}
			return sheet;
		}

		internal void Remove(_Worksheet sheet)
		{
			m_Sheets.Remove(sheet);
		}
	}
}
