/*
 * COM-visible dual interface for a trend file, close to the BB file contract but holding
 * per-parameter trend series instead of indexed records. CreateTrend hands back both the parameter
 * metadata and its series through out parameters, and GetTrendDataByTag returns a series for a
 * uint tag ID the same way.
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
    [Guid("172462A7-0018-43a7-BF3B-2763E5BB95AB")]
    public interface IASTD3TndFile
    {
        ASTD3_SYSTEM_ID SystemID
        {
            get;
            set;
        }
        ITndID Identifier
        {
            get;
        }
        ITimeData TmData
        {
            get;
        }
        IASTD3IDTagLink[] IDLinks
        {
            get;
        }
        IParamASTD3Data[] TrendMetaData
        {
            get;
        }
        IFamily[] Families
        {
            get;
        }
        ITndValues[] TrendData
        {
            get;
        }
        void Open(string tndFileName, E_ASTD3_FILE_OPEN_MODE openMode);
        void Close();

        IASTD3IDTagLink[] CreateIDTagLinks(uint size);
        IFamily[] CreateFamilies(uint size);
        void CreateTrend(BandTypes bandType, out IParamASTD3Data paramData, out ITndValues trendData);
        void GetTrendDataByTag(uint tagID, out ITndValues trendData);
    }
}
