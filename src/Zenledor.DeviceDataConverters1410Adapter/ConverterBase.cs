using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Zenledor.AstdDeviceLib.t1410;
using Zenledor.VDEConnectivity;
using Zenledor.TagConversionUtilsLib;

namespace Zenledor.DeviceDataConverters1410Adapter
{
    /// <summary>
    /// Represents a base data converter for data blocks.
    /// Provide the implementation of most common tasks related with the data block.
    /// </summary>
    public abstract partial class ConverterBase
    {
        #region const values

        /// <summary>
        /// Represents the common chunk id of unknown chunk type.
        /// </summary>
        protected static uint CHUNK_UNKNOWN = 0;

        /// <summary>
        /// Represents the common chunk id of BPRM chunk type.
        /// </summary>
        protected static uint CHUNK_BPRM = 0x4D525042; // BPRM
        /// <summary>
        /// Represents the common chunk id of PRED chunk type.
        /// </summary>
        protected static uint CHUNK_PRED = 0x44455250; // PRED

        /// <summary>
        /// Represents the common chunk id of PRTC chunk type.
        /// </summary>
        protected static uint CHUNK_PRTC = 0x43545250; // PRTC

        /// <summary>
        /// Represents the common chunk id of PRVC chunk type.
        /// </summary>
        protected static uint CHUNK_PRVC = 0x43565250; // PRVC

        /// <summary>
        /// Represents the common chunk id of DATA chunk type.
        /// </summary>
        protected static uint CHUNK_DATA = 0x41544144; // DATA
        #endregion

        #region std const values

        /// <summary>
        /// Represents the register to indicate state.
        /// </summary>
        protected static uint REGISTER_STATE = 2;

        /// <summary>
        /// Represents the register to indicate state value to normal.
        /// </summary>
        protected static byte STATE_PIN_NORMAL = 1;

        /// <summary>
        /// Represents the register to indicate state value to warning.
        /// </summary>
        protected static byte STATE_PIN_WARNING = 2;

        /// <summary>
        /// Represents the register to indicate state value to failure.
        /// </summary>
        protected static byte STATE_PIN_FAILURE = 4;

        /// <summary>
        /// Represents the register to indicate state value to invalid.
        /// </summary>
        protected static byte STATE_PIN_INVALID = 8;

        /// <summary>
        /// Represents the register to indicate state mask.
        /// </summary>
        protected static byte STATE_PIN_MASK = 15;

        /// <summary>
        /// Represents the register to indicate the regime.
        /// </summary>
        protected static uint REGISTER_REGIME = 4;

        /// <summary>
        /// Represents the regime value of the machine when it is running(production)
        /// </summary>
        protected static ushort MACHINE_REGIME_RUNNING = 0;

        /// <summary>
        /// Represents the regime value of the machine when it is stopped
        /// </summary>
        protected static ushort MACHINE_REGIME_STOPPED = 1;

        //32 bits splitted in 8 sessions
        /// <summary>
        /// Represents the size in bits of channel State in the reg file
        /// </summary>
        protected static byte STATE_BITS_SIZE = 4;

        /// <summary>
        /// Represents the year shift in the data date.
        /// </summary>
        protected static ushort YEAR_SHIFT = 2000;

        /// <summary>
        /// Represents the month shift in the data date.
        /// </summary>
        protected static byte MONTH_SHIFT = 0;

        #endregion

        /// <summary>
        /// Indicates if the param value is invalid.
        /// </summary>
        private static uint INVALID_PARAM_VALUE = 0xFFFFFFFF;

        /// <summary>
        /// Delegate to implement the methods to manage the differents
        /// chunks defined for the data frame.
        /// </summary>
        /// <param name="pBegin">Pointer to beging to the chunk data.</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        protected unsafe delegate void FillDataFromChunk_Delegate(byte* pBegin);

        protected readonly Dictionary <uint, FillDataFromChunk_Delegate> m_ImplementationForChunk =
            new Dictionary<uint, FillDataFromChunk_Delegate>();   // Chunk methods implementation

        protected readonly Dictionary<uint, FillDataFromChunk_Delegate> m_ImplementationForSubChunk =
            new Dictionary<uint, FillDataFromChunk_Delegate>();   // SubChunk methods implementation

        protected uint m_HeadChunkIdForData;

        protected ConverterBase()
        {
        }

        protected void Init()
        {
            m_HeadChunkIdForData = 0;
        }

        /// <summary>
        /// Proccess the register and return if it is invalid.
        /// </summary>
        /// <param name="reg">register state data to check</param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        protected bool IsChannelInvalid(byte reg) 
        {
            return ((reg & STATE_PIN_INVALID) == STATE_PIN_INVALID) ? true : false;
        }


        /// <summary>
        /// Process the data packet.
        /// </summary>
        /// <param name="pBegin">Pointer to the begin of the data packet.</param>
        /// <param name="size">Size of the data packet.</param>
        protected unsafe void Process(byte* pBegin, uint size)
        {
            SChunk* pChunk = (SChunk*)pBegin;
            if (size < 12 || pChunk->DataSize > size - 12)
            {
                throw (new System.ArgumentException("pHeader->ChunkSize > size"));
            }
            ProcessChunk(pChunk, size);
        }

        private unsafe uint ProcessChunk(SChunk* pChunk, uint available)
        {
            byte* pNext;
            uint shift;

            if (available < 12 || pChunk->DataSize > available - 12)
            {
                throw (new System.ArgumentException("pHeader->ChunkSize > size"));
            }

            pNext = (byte*)pChunk + 12;
            FillDataFromChunk(pChunk->ID, pNext);
            shift = pChunk->SubChunkOffset;
            while (pChunk->DataSize > shift)
            {
                shift += ProcessChunk((SChunk*)(pNext + shift), pChunk->DataSize - shift);
            }
            shift = pChunk->DataSize + 12;
            return shift;
        }

        protected unsafe void AddCommonChunk(uint commonChunk)
        {
            m_ImplementationForChunk[commonChunk] = ProcessCommonChunk;
        }

        private unsafe void ProcessCommonChunk(byte* pBegin)
        {
            if (m_ImplementationForSubChunk.ContainsKey(m_HeadChunkIdForData))
            {
                m_ImplementationForSubChunk[m_HeadChunkIdForData](pBegin);
            }
            m_HeadChunkIdForData = 0;
        }

        private unsafe void FillDataFromChunk(uint uiChunkId, byte* pBegin)
        {
            if (m_ImplementationForChunk.ContainsKey(uiChunkId))
            {
                m_ImplementationForChunk[uiChunkId](pBegin);
            }
        }
    }
}
