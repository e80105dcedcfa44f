using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
{
	[Guid("5360E609-A338-4c13-8AF1-248142CF7815")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IEnvelope
	{
		DateTime MeasurementTime {get; set;}
		EnvelopeProperties Properties {get; set;}
		float MinValue {get; set;}
		float MaxValue {get; set;}
        /// <summary>
        /// Read-only array; entries are added only through AddReferenceToSynchroWave.
        /// </summary>
        ISynchroWave[] SynchroWaves { get; }
        IWaveData Data { get; }
        ValidityDataTypes Validity { get; set; }

        /// <summary>
        /// The argument order is high frequency first, then low; swapping them would reverse the
        /// filter band.
        /// </summary>
        void AddFilter(float HighFrequency, float LowFrequency);
        void AddReferenceToSynchroWave(ISynchroWave synchroWave);
	}
}
