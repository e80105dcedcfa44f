namespace Zenledor.VDE
{
    /// <summary>
    /// The kinds of view a data page shows, as named in DataPageInfoAttribute.
    /// </summary>
    internal static class DataPagesConstants
    {
        /// <summary>A page of properties.</summary>
        public const int PROP_PAGE_VIEW_COM = 1;

        /// <summary>A page of trends.</summary>
        public const int TEND_PAGE_VIEW_COM = 2;
    }
}
