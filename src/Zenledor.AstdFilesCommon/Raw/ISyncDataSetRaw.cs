namespace Zenledor.AstdFilesCommon.Raw
{
    using System;
    // ReSharper disable once UnusedImport
    using System.Runtime.InteropServices;


    using Zenledor.DomainObjects;

    /// <summary>
    /// COM interface for an additional synchronous signal linked to a waveform through its UniqID.
    /// </summary>
    [ComVisible(true)]
    [Guid("D2CD23B3-95DA-41e5-94F0-E93DFF715879")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISyncDataSetRaw
    {
        /// <summary>
        /// Уникальный идентификатор синхронного сигнала
        /// </summary>
        UInt32 UniqID
        {
            get;
        }

        /// <summary>
        /// Номер канала, от которого синхронно сигнал был зарегистрирован
        /// </summary>
        UInt16 ChannelNum
        {
            get;
        }

        /// <summary>
        /// Частота дискретизации синхронного сигнала
        /// </summary>
        UInt32 SamplesRate
        {
            // Sampling rate of this signal, independent of the main waveform's rate.
            get;
        }

        /// <summary>
        /// Количество элементов
        /// </summary>
        UInt32 Amount
        {
            get;
        }

        /// <summary>
        /// Returns the samples; the array length is expected to equal Amount.
        /// </summary>
        void Data(out UInt32[] subject);
    }
}
