using System;
using System.Windows.Forms;

namespace Zenledor.RouteEditor
{
    #region DataGridViewImageExtColumn
    /// <summary>
    /// Image column of the route editor's grids; DataGridViewBehavior.AddImageColumn sets its
    /// style (blank null image, read only).
    /// </summary>
    internal class DataGridViewImageExtColumn : DataGridViewImageColumn
    {
    }
    #endregion
}
