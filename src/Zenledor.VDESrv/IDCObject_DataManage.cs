using Zenledor.DomainObjects;
using Zenledor.VDEDataArrayFilesManager;
using Zenledor.VDESrv.Operations.StoreInspection2DB;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Interface for managing database objects(volumes)
    /// </summary>
    interface IDCObject_DataManage
    {
        /// <summary>
        /// The volumes manager of signals
        /// </summary>
        IFloatDataArrayFileManager WavesDataManager { get; }

        /// <summary>
        /// Meta-manager of inspection Astd3 files
        /// </summary>
        DBMetaProvider MetaDataForInspections { get; }
    }
}
