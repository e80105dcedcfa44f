namespace Zenledor.AstdFilesCommon.Astd2Inspection.Map
{
    /// <summary>
    /// Класс подготавливает мэп для ParameterChannelData
    /// </summary>
    public interface IParamChannelMap
    {
        /// <summary>
        /// Взять индекс в рамках обхода
        /// </summary>
        ushort ParamIdx
        {
            get;
        }

        /// <summary>
        /// Взять минимальное целое значение в рамках обхода
        /// </summary>
        int MinInt
        {
            get;
        }

        /// <summary>
        /// Взять максиимальное значение в рамках обхода
        /// </summary>
        int MaxInt
        {
            get;
        }
    }

    /// <summary>
    /// Класс подготавливает мэп для ParameterChannelData
    /// </summary>
    sealed class ParamChannelMap : IParamChannelMap
    {
        /// <summary>
        /// Immutable after construction; the index selects the parameter record within the
        /// inspection round.
        /// </summary>
        ushort m_ParamIdx;
        int m_MinInt;
        int m_MaxInt;

        internal ParamChannelMap(ushort paramIdx, int MinInt, int MaxInt)
        {
            m_ParamIdx = paramIdx;
            m_MinInt = MinInt;
            m_MaxInt = MaxInt;
        }

        ushort IParamChannelMap.ParamIdx
        {
            get
            {
                // The explicit interface member forwards to the internal property, so both paths
                // return the same field.
                return this.ParamIdx;
            }
        }

        int IParamChannelMap.MinInt
        {
            get
            {
                return m_MinInt;
            }
        }

        int IParamChannelMap.MaxInt
        {
            get
            {
                return m_MaxInt;
            }
        }

        internal ushort ParamIdx
        {
            get
            {
                return m_ParamIdx;
            }
        }

        /// <summary>
        /// Взять параметры
        /// </summary>
        /// <param name="ParamIdx">Взять индекс в рамках обхода</param>
        /// <param name="MinInt">Взять минимальное целое значение в рамках обхода</param>
        /// <param name="MaxInt">Взять максиимальное значение в рамках обхода</param>
        internal void GetParam(out ushort ParamIdx, out int MinInt, out int MaxInt)
        {
            // Hands back all three values at once, as they were given to the constructor.
            ParamIdx = m_ParamIdx;
            MinInt = m_MinInt;
            MaxInt = m_MaxInt;
        }
    }
}
