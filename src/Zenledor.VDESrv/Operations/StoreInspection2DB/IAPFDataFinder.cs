using Zenledor.VDFObjects;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    /// <summary>
    /// Поиск и обработка информации о точках АПФ файлов инспекции.
    /// </summary>
    public interface IAPFDataFinder
    {
        /// <summary>
        /// Searching APF Data in a database arranged on cached data if necessary to create a record in a database.
        /// </summary>
        /// <param name="apfPoint">APF ticks parameters to look</param>
        /// <param name="inspectionID">The parameter indent ON which the entries and further work</param>
        /// <returns>The results of the search controlled on the object exists metaslopes parameters file inspection</returns>
        bool FindAPFData(InspAPFPointDO apfPoint, out InspParameterFullIDDO inspectionID);

        /// <summary>
        /// After creating the APF points meta-points for matching controlled object have to reproduce the change in the incremental data cache, which is stored operation.
        /// </summary>
        /// <param name="addedAPFData">APF point data, which are located in the cache of the controlled object</param>
        void AddAPFPointToMachineCache(InspAPFPointDO addedAPFData);
    }
}
