using System;
using System.Windows.Forms;

namespace Zenledor.RouteEditor
{
    #region DataGridViewComboBoxExtColumn
    /// <summary>
    /// Combo column whose cells are DataGridViewComboBoxExtCell: they paint like the text cell and
    /// commit as soon as an entry is chosen.
    /// </summary>
    internal class DataGridViewComboBoxExtColumn : DataGridViewComboBoxColumn
    {
        public DataGridViewComboBoxExtColumn()
        {
            CellTemplate = new DataGridViewComboBoxExtCell();
        }
    }
    #endregion
}
