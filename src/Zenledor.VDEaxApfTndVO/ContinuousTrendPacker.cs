/*
 * Reduces consecutive ranges of raw continuous samples to one aggregated point each. The
 * constructor sizes seven parallel output arrays, each PackValues call fills the next slot from a
 * half-open source index range, and GetResultData returns the filled slots. Calls must come in
 * output order, because m_Count is the single cursor the methods share. Per range, only samples of
 * the highest validity level present count toward the minimum, maximum, first and last value, the
 * peak-magnitude time and the highest state.
 */
using System;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDEaxApfTndVO
{
    internal class ContinuousTrendPacker
    {
        private readonly ContinuousTrendRawDataDO m_SourceData;
        private readonly ContinuousTrendDataDO m_Result;
        /// <summary>
        /// Counts the slots filled so far and is the index the next PackValues writes. A non-empty
        /// range passed after all slots are filled throws IndexOutOfRangeException.
        /// </summary>
        private Int32 m_Count;

        /// <summary>
        /// targetDataLength bounds how many non-empty ranges can be packed.
        /// </summary>
        public ContinuousTrendPacker(ContinuousTrendRawDataDO rawData, Int32 targetDataLength)
        {
            m_SourceData = rawData;
            m_Count = 0;
            m_Result = new ContinuousTrendDataDO();
            m_Result.FirstValues = new Single[targetDataLength];
            m_Result.LastValues = new Single[targetDataLength];
            m_Result.MinValues = new Single[targetDataLength];
            m_Result.MaxValues = new Single[targetDataLength];
            m_Result.Times = new Int64[targetDataLength];
            m_Result.Validities = new SByte[targetDataLength];
            m_Result.States = new SByte[targetDataLength];
        }

        public void PackValues(Int32 startSourceIdx, Int32 endSourceIdx, Int32 resultId)
        {
            // An empty range leaves m_Count unchanged, so it gets no output slot and later points
            // move down one place.
            if (startSourceIdx >= endSourceIdx)
            {
                return;
            }

            // These are reset together with the slot whenever a sample of a higher level appears.
            Int64 minTime = 0;
            Int64 maxTime = 0;
            Single maxAbsVal = 0;

            m_Result.Validities[m_Count] = TrendCommon.VALIDITY_NOT_SET;
            Byte prevValidityLevel = GetValidityLevel(m_Result.Validities[m_Count]);

            for (Int32 srcIdx = startSourceIdx; srcIdx < endSourceIdx; srcIdx++)
            {
                Int64 srcTime = m_SourceData.Times[srcIdx];
                Single srcVal = m_SourceData.Values[srcIdx];
                Single srcAbsVal = Math.Abs(srcVal);
                SByte srcValidity = m_SourceData.Validities[srcIdx];
                Byte srcValidityLevel = GetValidityLevel(srcValidity);
                SByte srcState = m_SourceData.States[srcIdx];

                // A higher level discards what was aggregated so far and restarts from this
                // sample, and a lower level is skipped. Example: levels 5, 6, 5 with values 1, 3,
                // -4 give min = max = first = last = 3.
                if (srcValidityLevel != prevValidityLevel)
                {
                    if (srcValidityLevel > prevValidityLevel)
                    {
                        // Vyssi validity nahradi nizsi.
                        prevValidityLevel = srcValidityLevel;
                        m_Result.Validities[m_Count] = srcValidity;
                        m_Result.States[m_Count] = srcState;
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

                // With >=, a later sample of equal magnitude takes the time. Example on one level,
                // values 2, -7, 5 at rising times: time of -7, min -7, max 5, first 2, last 5.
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
                // First and last follow sample time, not index order, so an unordered range still
                // yields its earliest and latest values.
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
                // The slot keeps the largest state code among samples of the winning level.
                if (srcState > m_Result.States[m_Count])
                {
                    m_Result.States[m_Count] = srcState;
                }
            }

            m_Count++;
        }

        /// <summary>
        /// Uroven validity:
        /// - 0: Nenastavena
        /// - 1: Smazana
        /// - 2: Nepouzita
        /// - 3: Archivovana
        /// - 4: Ulozena
        /// - 5: Normalni
        /// - 6: Validni
        /// </summary>
        protected Byte GetValidityLevel(SByte validity)
        {
            // These ranks drive the replacement in PackValues. Any other code throws
            // ArgumentOutOfRangeException and aborts packing of the whole trend.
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

        public ContinuousTrendDataDO GetResultData()
        {
            // When every slot was filled, the internal arrays are returned as they are, so the
            // caller and the packer share them.
            if (m_Count == m_Result.Times.Length)
            {
                return m_Result;
            }
            
            // Otherwise the filled prefix is copied into arrays of length m_Count. For example, 10
            // slots with 7 non-empty ranges give arrays of 7 entries, in call order.
            ContinuousTrendDataDO data = new ContinuousTrendDataDO();
            data.FirstValues = new Single[m_Count];
            data.LastValues = new Single[m_Count];
            data.MinValues = new Single[m_Count];
            data.MaxValues = new Single[m_Count];
            data.Times = new Int64[m_Count];
            data.Validities = new SByte[m_Count];
            data.States = new SByte[m_Count];

            Array.Copy(m_Result.FirstValues, data.FirstValues, m_Count);
            Array.Copy(m_Result.LastValues, data.LastValues, m_Count);
            Array.Copy(m_Result.MinValues, data.MinValues, m_Count);
            Array.Copy(m_Result.MaxValues, data.MaxValues, m_Count);
            Array.Copy(m_Result.Times, data.Times, m_Count);
            Array.Copy(m_Result.Validities, data.Validities, m_Count);
            Array.Copy(m_Result.States, data.States, m_Count);

            return data;
        }
    }
}
