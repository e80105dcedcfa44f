using System;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Zenledor.VDEFacade
{
    using ASTDCommonInterfaces;
    using DomainObjects;

    public partial class VDEFacadeImpl : MarshalByRefObject, IDisposable,
        IKeepAlive, ICommonAsyncOperation, IDbManager, IExportImportDBStructureOperation,
        IDiagRep, IImportASTD2BBFile, IVDEFileOperations, IFacadeStructureConfig, IOPCSyncRead, IOPCHDA_Server
    {
    }
}
