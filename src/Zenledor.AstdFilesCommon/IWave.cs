/*
 * Describes one measured waveform to COM clients: its time, properties, value bounds, validity and
 * read-only sample data. Synchro waves can't be assigned as an array; references are added one at
 * a time.
 */
using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
{
    [ComVisible(true),
    Guid("2C21C874-4B55-4DC5-B4F0-B7771F4C88DE"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IWave
    {
        DateTime MeasurementTime
        {
            get;
            set;
        }

        WaveProperties Properties
        {
            get;
            set;
        }

        /// <summary>
        /// The two bounds have separate setters, so nothing in this interface ties MinValue to
        /// MaxValue.
        /// </summary>
        Single MinValue
        {
            get;
            set;
        }

        Single MaxValue
        {
            get;
            set;
        }
        ISynchroWave[] SynchroWaves
        {
            get;
        }
        IWaveData Data
        {
            get;
        }
        ValidityDataTypes Validity
        {
            get;
            set;
        }

        void AddReferenceToSynchroWave(ISynchroWave synchroWave);
    }
}
