namespace Zenledor.RouteEditor
{
    /// <summary>
    /// Columns of the editor's header grid (the static columns' caption above the main grid)
    /// </summary>
    internal enum REHeaderColumns
    {
        /// <summary>Route points caption column, spanning the static columns</summary>
        RoutePoints
    }
}
