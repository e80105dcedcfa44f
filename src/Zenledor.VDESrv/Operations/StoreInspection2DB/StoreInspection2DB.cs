/*
 * Declares a progress callback delegate and several enums. Apart from RouteType, each enum numbers
 * its members up from zero in declaration order, so reordering or inserting a member shifts every
 * later value.
 */
using System.Xml.Serialization;
using ICSharpCode;

using Zenledor.VDECommon;
using Zenledor.DomainObjects;

using System.Xml.Schema;
using System.IO.Compression;
using Zenledor.VDECommonSrv;

using Zenledor.VDESrv.RT;

using Astd3DataFileLib;
using Zenledor.AstdFilesCommon;
namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
	internal delegate void ProgressReporter(int subject);

    /// <summary>
    /// Other is 0, so a default RouteType value is Other, not Undefined.
    /// </summary>
    enum RouteType { Undefined = -1, Other, OurRegular, OurLongSignals, OurLongSignalsMultiplex };

    enum RBLIndexes
    {
        BandSettingID = 0          
    }

    /// <summary>
    /// Runs from OrderID at 0 to RotationNumber at 16, while BandSettingID is 9 here but 0 in
    /// RBLIndexes.
    /// </summary>
    enum ParameterIndexes
    {
        OrderID = 0,
        ParameterSettingID,
        Name,
        Comment,
        IsCalculated,
        DataTypeID,
        DataSizeID,
        ValueTypeID,
        UnitTypeID,
        BandSettingID,
        BandTypeID,
        HighBandRange,
        LowBandRange,
        Koefficient,
        ParentChannelID,
        RemBandSettingID,
        RotationNumber
    }

    enum VibroLSIndexes
    {
        PointID = 0,
        ChannelSettingID,
        ParameterSetingID,
        Samples,
        HighFrequency,
        LowFrequency,
        UnitType
    }

    /// <summary>
    /// SrcParameterSettingID takes 0, so each shared name sits one higher than in ParameterIndexes;
    /// for example, UnitTypeID is 9 here and 8 there.
    /// </summary>
    enum PhaseIndexes
    {
        SrcParameterSettingID = 0,
        OrderID,
        ParameterSettingID,
        Name,
        Comment,
        IsCalculated,
        DataTypeID,
        DataSizeID,
        ValueTypeID,
        UnitTypeID
    }

    enum PassBandIndexes
    {
        HighFrequency = 0,
        LowFrequency
    }

    enum PointModelIndexes
    {
        OrderID = 0,
        PointSettingID,
        Name,
        Suffix,
        Comment
    }

    /// <summary>
    /// Three groups of four, in the order UId, OrderNum, Name, Comment: organization 0 to 3, plant
    /// 4 to 7 and shop 8 to 11.
    /// </summary>
    enum ShopContextIndexes
    {
        OrgUId = 0,
        OrgOrderNum,
        OrgName,
        OrgComment,
        PlantUId,
        PlantOrderNum,
        PlantName,
        PlantComment,
        ShopUId,
        ShopOrderNum,
        ShopName,
        ShopComment
    }
}
