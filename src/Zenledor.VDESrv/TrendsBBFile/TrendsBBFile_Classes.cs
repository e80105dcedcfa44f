/*
 * Defines interchangeable predicates that decide whether a parameter tag ID belongs to a
 * selection, each answering through the one abstract IsParameterSuitable method. One filter
 * matches configured tag ranges, another decodes the tag into its parts and matches one vibration
 * channel, and a third checks an explicit tag list. Each filter only keeps the data it was given
 * and holds no other state.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDESrv.RT.Cache;

namespace Zenledor.VDESrv.TrendsBBFile
{
    abstract class ParamFilter
    {
        public abstract bool IsParameterSuitable(long tagID);
    }

    class VibroChannelParamFilter32 : ParamFilter
    {
        public VibroChannelParamFilter32(IEnumerable<KeyValuePair<uint, uint>> tagIDRanges)
        {
            m_TagIDRanges = tagIDRanges;
        }

        /// <summary>
        /// Tacho channel parameters are accepted first, whatever the ranges hold; with an empty
        /// range list only they pass.
        /// </summary>
        public override bool IsParameterSuitable(long tagID)
        {
            if (RTTagConverter.IsTagTachoChannelParam((int) tagID))
            {
                return true;
            }
            foreach (KeyValuePair<uint, uint> range in m_TagIDRanges)
            {
                // Ranges are inclusive at both ends: the range 100–200 accepts 100 and 200 but
                // rejects 201.
                if (range.Key <= (uint) tagID && (uint) tagID <= range.Value)
                {
                    return true;
                }
            }
            return false;
        }

        readonly IEnumerable<KeyValuePair<uint, uint>> m_TagIDRanges;
    }

    class VibroChannelParamFilter64 : ParamFilter
    {
        public VibroChannelParamFilter64(PointNumberAndDirectionDO vibroChannel)
        {
            m_VibroChannel = vibroChannel;
        }

        /// <summary>
        /// Decodes the tag by its prefix. Tacho tags pass for any point if they carry the absolute
        /// value. Vibration tags pass only for the configured point and direction and only for
        /// absolute value or gap. The unit of measurement is ignored, and any other prefix is
        /// rejected.
        /// </summary>
        public override bool IsParameterSuitable(long tagID)
        {
            ushort pointNum = 0;
            Zenledor.TagConversionUtilsLib.ParameterTagIDs paramTag = 0;
            byte directionID = 0;
            byte measUnitID = 0;

            Zenledor.TagConversionUtilsLib.TagPrefixes prefix = Zenledor.TagConversionUtilsLib.TagConverter.ExtractTagPrefix(tagID);
            switch (prefix)
            {
                case Zenledor.TagConversionUtilsLib.TagPrefixes.T:
                    Zenledor.TagConversionUtilsLib.TagConverter.SplitTachoParameterTag(tagID, ref pointNum, ref paramTag);
                    return paramTag == Zenledor.TagConversionUtilsLib.ParameterTagIDs.tpAbsoluteVal;

                case Zenledor.TagConversionUtilsLib.TagPrefixes.V:
                    Zenledor.TagConversionUtilsLib.TagConverter.SplitVibroParameterTag(tagID,
                        ref pointNum, ref paramTag, ref directionID, ref measUnitID);
                    // Point number and direction must both match before the parameter kind is
                    // checked.
                    if (m_VibroChannel.PointNumber != pointNum ||
                        m_VibroChannel.DirectionID != (DirectionTypes)directionID)
                    {
                        return false;
                    }
                    switch (paramTag)
                    {
                        case Zenledor.TagConversionUtilsLib.ParameterTagIDs.tpAbsoluteVal:
                        case Zenledor.TagConversionUtilsLib.ParameterTagIDs.tpGap:
                            return true;

                        default:
                            return false;
                    }

                default:
                    return false;
            }
        }

        readonly PointNumberAndDirectionDO m_VibroChannel;
    }

    class FamilyParamFilter : ParamFilter
    {
        public FamilyParamFilter(IEnumerable<long> tagIDs)
        {
            m_TagIDs = tagIDs;
        }

        /// <summary>
        /// Scans the list linearly for an exact match, so an empty list rejects every tag.
        /// </summary>
        public override bool IsParameterSuitable(long tagID)
        {
            foreach (long paramTagID in m_TagIDs)
            {
                if (paramTagID == tagID)
                {
                    return true;
                }
            }
            return false;
        }

        readonly IEnumerable<long> m_TagIDs;
    }
}
