namespace Zenledor.RouteEditor
{
    /// <summary>
    /// Interface to manage reference tables within RouteEditor.
    /// </summary>
    public interface IRERefTables
    {
        /// <summary>
        /// Loads/overrides units reference table.
        /// Units table is represented in route data as a combo box within UnitType column.
        /// </summary>
        /// <param name="items">Items to be loaded</param>
        void LoadUnits(RERefTItem[] items);

        /// <summary>
        /// Loads/overrides directions reference table.
        /// Directions table is represented in route data as a combo box within Direction column.
        /// </summary>
        /// <param name="items">Items to be loaded</param>
        void LoadDirections(RERefTItem[] items);

        /// <summary>
        /// Loads/overrides average types reference table.
        /// </summary>
        /// <param name="items">Items to be loaded</param>
        void LoadAverageTypes(RERefTItem[] items);

        /// <summary>
        /// Loads/overrides synchronization types reference table.
        /// </summary>
        /// <param name="items">Items to be loaded</param>
        void LoadSyncTypes(RERefTItem[] items);
    }
}
