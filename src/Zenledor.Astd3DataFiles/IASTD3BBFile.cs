/*
 * COM-visible contract for a BB file: system ID, time data, identifier, ID-tag links,
 * per-parameter metadata, families and indexed records, plus Open and Close with an open mode. As
 * a dual interface it can be called through its vtable or late-bound through IDispatch.
 */
namespace Zenledor.Astd3DataFiles
{
    using System;
    using System.Runtime.InteropServices;
    using Astd3DataFileLib;
    using Zenledor.AstdFilesCommon;
    using Zenledor.DomainObjects;

    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("B6EC44ED-95C5-43aa-A471-4AA72B758D1D")]
    public interface IASTD3BBFile
    {
        ASTD3_SYSTEM_ID SystemID
        {
            get;
            set;
        }
        ITimeData TmData
        {
            get;
        }
        IBBTimeData BBTmData
        {
            get;
        }
        ITndID Identifier
        {
            get;
        }
        IASTD3IDTagLink[] IDLinks
        {
            get;
        }
        /// <summary>
        /// DataRecord sizes its value array from the length of this array, so each record has one
        /// slot per entry.
        /// </summary>
        IParamASTD3Data[] BBMetaData
        {
            get;
        }
        IFamily[] Families
        {
            get;
        }
        void Open(string bbFileName, E_ASTD3_FILE_OPEN_MODE openMode);
        void Close();

        IASTD3IDTagLink[] CreateIDTagLinks(uint size);
        IFamily[] CreateFamilies(uint size);
        void CreateParameter(BandTypes bandType, out IParamASTD3Data paramData);
        void CreateRecord(out IDataRecord dataRecord);
        void GetRecord(uint index, out IDataRecord dataRecord);
        uint RecordsCount
        {
            get;
        }
    }
}
