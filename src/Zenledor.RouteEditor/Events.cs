
/*
 * Delegate types for sub-cell validating and key events, each with its own argument type.
 */
namespace Zenledor.RouteEditor
{
    internal delegate void DataGridViewSubCellValidatingEventHandler(
        object sender, DataGridViewSubCellValidatingEventArgs e);

    internal delegate void DataGridViewSubCellKeyEventHandler(object sender, DataGridViewSubCellKeyEventArgs e);
}
