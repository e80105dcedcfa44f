namespace Zenledor.VDEOldDatabaseImport {
    public partial class OldModels : global::System.Data.DataSet {
        public delegate void TPOINTSRowChangeEventHandler(object sender, TPOINTSRowChangeEvent e);
        public delegate void TPOINT_SETTINGSRowChangeEventHandler(object sender, TPOINT_SETTINGSRowChangeEvent e);
        public delegate void TSPECTRUM_SETTINGSRowChangeEventHandler(object sender, TSPECTRUM_SETTINGSRowChangeEvent e);
        public delegate void TSUB_MODELSRowChangeEventHandler(object sender, TSUB_MODELSRowChangeEvent e);
        public delegate void TWAVE_SETTINGSRowChangeEventHandler(object sender, TWAVE_SETTINGSRowChangeEvent e);
    }
}
#pragma warning restore 1591
