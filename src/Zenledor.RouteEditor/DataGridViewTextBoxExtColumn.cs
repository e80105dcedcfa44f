using System;
using System.Windows.Forms;

namespace Zenledor.RouteEditor
{
    #region DataGridViewTextBoxExtColumn
    /// <summary>
    /// Column whose cells are DataGridViewTextBoxExtCell, so values paint through
    /// DataGridViewDrawHelper (icons, stacked parts).
    /// </summary>
    internal class DataGridViewTextBoxExtColumn : DataGridViewColumn
    {
        public DataGridViewTextBoxExtColumn()
            : base(new DataGridViewTextBoxExtCell())
        {
        }
    }
    #endregion
}
