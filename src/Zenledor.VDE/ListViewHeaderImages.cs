using System;
using System.Windows.Forms;

namespace Zenledor.VDE
{
    /// <summary>
    /// Marks the column a list is sorted by: the column's header ends with an arrow up for an
    /// ascending order and an arrow down for a descending one.
    /// </summary>
    class ListViewHeaderImages
    {
        private const string c_Ascending = " \u25B2";
        private const string c_Descending = " \u25BC";

        public static void SetHeaderSortImage(ListView listView, int column, bool ascending)
        {
            ColumnHeader header = listView.Columns[column];
            string text = header.Text;
            if (text.EndsWith(c_Ascending) || text.EndsWith(c_Descending))
            {
                text = text.Substring(0, text.Length - c_Ascending.Length);
            }
            header.Text = text + (ascending ? c_Ascending : c_Descending);
        }
    }
}
