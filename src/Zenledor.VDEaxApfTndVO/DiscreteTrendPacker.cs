/*
 * Aggregates integer-valued raw samples into one point per source index range, with six parallel
 * output arrays and no state. Each PackValues call fills the next slot from a half-open range,
 * keeping only samples of the highest validity level found there, and GetResultData returns the
 * slots filled so far. Ranges must be passed in output order, because m_Count is the single cursor
 * across calls.
 */
using System;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDEaxApfTndVO
{
    internal class DiscreteTrendPacker
    {
        private const Byte MIN_VALIDITY_LEVEL = 0;

        private readonly DiscreteTrendRawDataDO m_SourceData;
        private readonly DiscreteTrendDataDO m_Result;
        /// <summary>
        /// The next slot to write. It moves only when a range holds at least one sample.
        /// </summary>
        private Int32 m_Count;

        /// <summary>
        /// The arrays are sized for the most ranges the caller expects to be non-empty.
        /// </summary>
        public DiscreteTrendPacker(DiscreteTrendRawDataDO rawData, Int32 targetDataLength)
        {
            m_SourceData = rawData;
            m_Count = 0;
            m_Result = new DiscreteTrendDataDO();
            m_Result.FirstValues = new Int32[targetDataLength];
            m_Result.LastValues = new Int32[targetDataLength];
            m_Result.MinValues = new Int32[targetDataLength];
            m_Result.MaxValues = new Int32[targetDataLength];
            m_Result.Times = new Int64[targetDataLength];
            m_Result.Validities = new SByte[targetDataLength];
        }

        public void PackValues(Int32 startSourceIdx, Int32 endSourceIdx, Int32 resultId)
        {
            // No slot is produced for an empty range, so the output can be shorter than
            // targetDataLength.
            if (startSourceIdx >= endSourceIdx)
            {
                return;
            }

            Int64 minTime = 0;
            Int64 maxTime = 0;
            Single maxAbsVal = 0;

            // The slot starts at the lowest rank, so the first sample with any higher level takes
            // it over.
            m_Result.Validities[m_Count] = TrendCommon.VALIDITY_NOT_SET;
            Byte prevValidityLevel = GetValidityLevel(m_Result.Validities[m_Count]);

            for (Int32 srcIdx = startSourceIdx; srcIdx < endSourceIdx; srcIdx++)
            {
                Int64 srcTime = m_SourceData.Times[srcIdx];
                Int32 srcVal = m_SourceData.Values[srcIdx];
                // Math.Abs throws OverflowException for Int32.MinValue. The result is widened to
                // Single, so magnitudes above 2^24 can round and compare as equal.
                Single srcAbsVal = Math.Abs(srcVal);
                SByte srcValidity = m_SourceData.Validities[srcIdx];
                Byte srcValidityLevel = GetValidityLevel(srcValidity);

                // A sample of higher level restarts every aggregate from itself, and lower levels
                // are ignored. Example: levels 6, 5, 6 with values 4, 9, -1 give min -1, max 4.
                if (srcValidityLevel != prevValidityLevel)
                {
                    if (srcValidityLevel > prevValidityLevel)
                    {
                        // Vyssi validity nahradi nizsi.
                        prevValidityLevel = srcValidityLevel;
                        m_Result.Validities[m_Count] = srcValidity;
                        m_Result.MinValues[m_Count] = srcVal;
                        m_Result.MaxValues[m_Count] = srcVal;
                        maxAbsVal = srcAbsVal;
                        m_Result.FirstValues[m_Count] = srcVal;
                        m_Result.LastValues[m_Count] = srcVal;
                        minTime = srcTime;
                        maxTime = srcTime;
                        m_Result.Times[m_Count] = srcTime;
                    }
                    continue;
                }

                // Times records when the largest magnitude occurred, and a tie goes to the later
                // sample in index order.
                if (srcAbsVal >= maxAbsVal)
                {
                    m_Result.Times[m_Count] = srcTime;
                    maxAbsVal = srcAbsVal;
                }
                if (srcVal < m_Result.MinValues[m_Count])
                {
                    m_Result.MinValues[m_Count] = srcVal;
                }
                if (srcVal > m_Result.MaxValues[m_Count])
                {
                    m_Result.MaxValues[m_Count] = srcVal;
                }
                // First and last are picked by timestamp, not by position in the range.
                if (srcTime < minTime)
                {
                    minTime = srcTime;
                    m_Result.FirstValues[m_Count] = srcVal;
                }
                if (srcTime > maxTime)
                {
                    maxTime = srcTime;
                    m_Result.LastValues[m_Count] = srcVal;
                }
            }

            m_Count++;
        }

        /// <summary>
        /// Uroven validity:
        /// <list type="bullet">
        /// <item> 0: Nenastavena </item>
        /// <item> 1: Smazana </item>
        /// <item> 2: Nepouzita </item>
        /// <item> 3: Archivovana </item>
        /// <item> 4: Ulozena </item>
        /// <item> 5: Normalni </item>
        /// <item> 6: Validni </item>
        /// </list>
        /// </summary>
        protected Byte GetValidityLevel(SByte validity)
        {
            // The rank order decides which samples PackValues keeps. An unknown code throws and
            // stops the packing of the whole trend.
            switch (validity)
            {
                case TrendCommon.VALIDITY_NOT_SET:
                    return 0;
                case TrendCommon.VALIDITY_DELETED:
                    return 1;
                case TrendCommon.VALIDITY_UNUSED:
                    return 2;
                case TrendCommon.VALIDITY_ARCHIVED:
                    return 3;
                case TrendCommon.VALIDITY_STORED:
                    return 4;
                case TrendCommon.VALIDITY_NORMAL_POINT:
                    return 5;
                case TrendCommon.VALIDITY_VALID_POINT:
                    return 6;
                default:
                    throw new System.ArgumentOutOfRangeException("validity = " + validity);
            }
        }

        public DiscreteTrendDataDO GetResultData()
        {
            // A full result is handed out without copying, so the caller receives the packer's own
            // arrays.
            if (m_Count == m_Result.Times.Length)
            {
                return m_Result;
            }
            // A partial result is trimmed to m_Count entries. Slots are in call order, so the
            // stored times, not array positions, locate each point.
            DiscreteTrendDataDO data = new DiscreteTrendDataDO();
            data.FirstValues = new Int32[m_Count];
            data.LastValues = new Int32[m_Count];
            data.MinValues = new Int32[m_Count];
            data.MaxValues = new Int32[m_Count];
            data.Times = new Int64[m_Count];
            data.Validities = new SByte[m_Count];

            Array.Copy(m_Result.FirstValues, data.FirstValues, m_Count);
            Array.Copy(m_Result.LastValues, data.LastValues, m_Count);
            Array.Copy(m_Result.MinValues, data.MinValues, m_Count);
            Array.Copy(m_Result.MaxValues, data.MaxValues, m_Count);
            Array.Copy(m_Result.Times, data.Times, m_Count);
            Array.Copy(m_Result.Validities, data.Validities, m_Count);

            return data;
        }
    }
}
