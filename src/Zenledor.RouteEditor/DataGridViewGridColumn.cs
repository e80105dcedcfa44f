using System;
using System.Windows.Forms;

namespace Zenledor.RouteEditor
{
    #region DataGridViewGridColumn
    /// <summary>
    /// Column whose cells hold one value per channel (DataGridViewGridCell) and edit them in an
    /// inner grid.
    /// </summary>
    internal class DataGridViewGridColumn : DataGridViewColumn
    {
        public DataGridViewGridColumn()
            : base(new DataGridViewGridCell())
        {
        }
    }
    #endregion
}
