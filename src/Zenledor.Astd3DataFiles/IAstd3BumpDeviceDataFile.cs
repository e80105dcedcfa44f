/*
 * Declares the COM contract that Astd3BumpDeviceDataFile implements: measurement identity,
 * frequency range, averaging, trigger and sensitivity settings, and the response, hammer and
 * spectrum arrays. It is marked IUnknown-based, so COM clients call it through its vtable rather
 * than through IDispatch.
 */
using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
    #region	IAstd3BumpDeviceDataFile interface
    /// <summary>
    /// COM Interface for Astd3BumpDeviceDataFile class
    /// </summary>
    /// <remarks>
    /// Контракт на объект для работы с файлами удара
    /// </remarks>
    [ComVisibleAttribute(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [GuidAttribute("7BA6A592-84F7-42a2-B9BF-E74A95D71C17")]
    internal interface IAstd3BumpDeviceDataFile
    {              

        #region IAstd3ChannelDataFile

        String MachineName
        {
            get;
            set;
        }

        uint MachineID
        {
            get;
            set;
        }

        String PointName
        {
            get;
            set;
        }

        Guid PointID
        {
            get;
            set;
        }

        /// <summary>
        /// Written as a file time and read back with UTC kind.
        /// </summary>
        DateTime MeashurmentTime
        {
            get;
            set;
        }

        float HighFreq
        {
            get;
            set;
        }

        float LowFreq
        {
            get;
            set;
        }

        Int32 SpectrumLinesToHighFreq
        {
            get;
            set;
        }

        /// <summary>
        /// When a file is opened, this value becomes the length of the wave arrays.
        /// </summary>
        Int32 WaveSamples
        {
            get;
            set;
        }

        bool HasHummerData
        {
            get;
            set;
        }

        float ResponseThreashold
        {
            get;
            set;
        }

        float HummerThreashold
        {
            get;
            set;
        }

        float ResponseTrsSensitivity
        {
            get;
            set;
        }

        float HummerTrsSensitivity
        {
            get;
            set;
        }

        UnitTypes UnitType
        {
            get;
            set;
        }

        AverageTypes AverageType
        {
            get;
            set;
        }

        Int16 AverageCount
        {
            get;
            set;
        }

        /// <summary>
        /// In the implementation, wave arrays hold the fixed sample count and spectrum arrays hold
        /// half of it.
        /// </summary>
        Single[] ResponseWave
        {
            get;
            set;
        }

        /// <summary>
        /// In the implementation, both accessors throw unless HasHummerData is true.
        /// </summary>
        Single[] HummerWave
        {
            get;
            set;
        }
        Single[] SpectrumAmpl
        {
            get;
            set;
        }

        Single[] SpectrumPhase
        {
            get;
            set;
        }        
        #endregion        
    }
    #endregion
}
