/*
 * Supplies small helper types for trend processing: a point-number and direction pair, a holder
 * for per-parameter fast-trend lookups, and a converter hierarchy that remaps discrete parameter
 * values before they are averaged. Callers get a converter through the static GetConverter64 or
 * GetConverter32 lookups. Each lookup returns one of two shared instances: the machine-regime
 * converter when the tag matches, otherwise the base converter, which returns values unchanged.
 */
#region using

using System.Collections.Generic;
using Astd3DataFileLib;
using Zenledor.DomainObjects;
using Zenledor.TagConversionUtilsLib;

#endregion

namespace Zenledor.VDESrv.TrendsBBFile
{
    /// <summary>
    /// Plain data pair with public fields and no behaviour; callers set both fields directly.
    /// </summary>
    internal class PointNumberAndDirectionDO
    {
        #region Public Fields
        public int PointNumber;
        public DirectionTypes DirectionID;
        #endregion
    }
    
    /// <summary>
    /// The constructor creates the dictionaries and the list, and they are never replaced, so
    /// callers fill them through the getters; only the base-time array can be swapped.
    /// </summary>
    internal class FastTrendParametersInfo
    {
        private readonly System.Collections.Generic.List<uint> m_CheckForTimeCompressionParams;
        private readonly System.Collections.Generic.Dictionary<uint, uint> m_ParamOrderNumbers;
        private readonly System.Collections.Generic.Dictionary<uint, long> m_ParamTags;

        /// <summary>
        /// Starts as an empty array rather than null, so readers can use its Length before any
        /// setter call; the setter replaces the whole array.
        /// </summary>
        private long[] m_TimeCompressedParamBaseTimes;

        public System.Collections.Generic.Dictionary<uint, long> ParamTags
        {
            get { return m_ParamTags; }
        }

        public System.Collections.Generic.Dictionary<uint, uint> ParamOrderNumbers
        {
            get { return m_ParamOrderNumbers; }
        }

        public long[] TimeCompressedParamBaseTimes
        {
            get { return m_TimeCompressedParamBaseTimes; }
            set { m_TimeCompressedParamBaseTimes = value; }
        }

        public System.Collections.Generic.List<uint> CheckForTimeCompressionParams
        {
            get { return m_CheckForTimeCompressionParams; }
        }

        public FastTrendParametersInfo()
        {
            this.m_ParamTags = new System.Collections.Generic.Dictionary<uint, long>();
            this.m_ParamOrderNumbers = new System.Collections.Generic.Dictionary<uint, uint>();
            this.m_TimeCompressedParamBaseTimes = new long[0];
            this.m_CheckForTimeCompressionParams = new System.Collections.Generic.List<uint>();
        }
    }

    internal class DiscreteParamValueConverter
    {
        // method returns converted discrete value of parameter trend (to be used as source value of trend average),
        // default implementation returns source value unconverted
        public virtual int GetConvertedDiscreteValue(int srcValue)
        {
            return srcValue;
        }

        /// <summary>
        /// Built once during type initialization and compared by value in GetConverter64.
        /// </summary>
        protected static readonly long s_MachineRegimeTag =
            TagConverter.MakeMachineIntTag(MachineTagIDs.MachineRegime, 0);

        /// <summary>
        /// Both lookups return these shared instances; neither converter type holds instance
        /// fields, so one object per type serves every caller.
        /// </summary>
        private static readonly DiscreteParamValueConverter
            s_DiscreteParamValueConverter = new DiscreteParamValueConverter();

        private static readonly MachineRegimeParamValueConverter
            s_MachineRegimeParamValueConverter = new MachineRegimeParamValueConverter();

        // methods return DiscreteParamValueConverter used to convert paramer's trends,
        // parameters not in list return default converter

        public static DiscreteParamValueConverter GetConverter64(long tagID)
        {
            if (tagID == s_MachineRegimeTag)
                return s_MachineRegimeParamValueConverter;
            return s_DiscreteParamValueConverter;
        }

        public static DiscreteParamValueConverter GetConverter32(uint tagID)
        {
            // Compares against the literal 202 rather than against a value derived from
            // s_MachineRegimeTag.
            if (tagID == 202u)
                return s_MachineRegimeParamValueConverter;
            return s_DiscreteParamValueConverter;
        }
    }

    internal class MachineRegimeParamValueConverter : DiscreteParamValueConverter
    {
        // converts RMCalc values into charts' ordering
        // -1 - unknown
        // 0  - shutdown
        // 1  - idle
        // 2  - production
        public override int GetConvertedDiscreteValue(int srcValue)
        {
            // The cast does not check its range, so a value that matches none of the four cases
            // reaches default and yields -1, the same result as Unknown.
            MachineRegimeTypes machineRegime = (MachineRegimeTypes)srcValue;
            switch (machineRegime)
            {
            case MachineRegimeTypes.Unknown:
                return -1;
            case MachineRegimeTypes.Shutdown:
                return 0;
            case MachineRegimeTypes.Idle:
                return 1;
            case MachineRegimeTypes.Production:
                return 2;
            default:
                return -1;
            }
        }
    }
    
}
