using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    #region InspMeasurement
    /// <summary>
    /// Master-class for some of the measurements
    /// </summary>
    public class InspMeasurement
    {
        /// <summary>Measure time</summary>
        public DateTime MeasurementTime;
        /// <summary>Full identifier of the parameter for that measurement</summary>
        public InspParameterFullIDDO FullID = new InspParameterFullIDDO();
    }

    /// <summary>
    /// Synchro-wave values with their time precision, tied to a tachometer point. TachoPointID
    /// stays Guid.Empty when no point is set.
    /// </summary>
    public class InspSynchroWaveDataDO
    {
        public Guid TachoPointID = Guid.Empty;

        /// <summary>Time Precision for Synchro-Waves</summary>
        public uint TimePrecision;

        /// <summary> uint value </summary>
        public uint[] Values;
    }

    /// <summary>
    /// Master-class for the classes: InspDataWaveDO and InspDataEnvelopeDO
    /// </summary>
    public class InspVibroDataDO : InspMeasurement
    {
        /// <summary>
        /// Starts as an empty array, not null, so callers can iterate without a null check.
        /// </summary>
        public InspSynchroWaveDataDO[] SynchroWaves = new InspSynchroWaveDataDO[0];

        /// <summary>Actual array of data</summary>
        public float[] Data;
    }

    public class InspDataWaveDO : InspVibroDataDO
    {
        /// <summary>Description(metadata) for the measurement</summary>
        public InspWaveDO Meta = new InspWaveDO();
    }

    public class InspDataEnvelopeDO : InspVibroDataDO
    {
        /// <summary>Description(metadata) for the measurement</summary>
        public InspEnvelopeDO Meta = new InspEnvelopeDO();
    }

    public class InspDataLongSignalDO : InspMeasurement
    {
        /// <summary>Description(metadata) for the measurement</summary>
        public InspLongSignalPointDO Meta = new InspLongSignalPointDO();

        /// <summary>
        /// Empty by default, as in InspVibroDataDO.
        /// </summary>
        public InspSynchroWaveDataDO[] SynchroWaves = new InspSynchroWaveDataDO[0];

        /// <summary>Actual array of data</summary>
        public float[] Data;
    }

    public class InspDataAPFDO : InspMeasurement
    {
        /// <summary>Description(metadata) for the measurement</summary>
        public InspAPFPointDO Meta = new InspAPFPointDO();
    }

    public class InspDataParameterDO : InspMeasurement
    {
        /// <summary>Description(metadata) for the measurement</summary>
        public InspParameterDO Meta = new InspParameterDO();

        /// <summary>Measurement's value</summary>
        public float Value;

        /// <summary>Phase value</summary>
        public float PhaseValue;
    }
    #endregion

    #region InspMachineDO
    #region InspPointDO
    /// <summary>
    /// Class for the information about some measurement-point at machinery
    /// </summary>
    public class InspPointDO
    {
        /// <summary>Channels for the Point</summary>
        public ChannelProperties[] Channels;

        /// <summary>Properties for that point</summary>
        public MachinePoint Properties = new MachinePoint();

        public ModelPointProperties ModelProperties = new ModelPointProperties();

        /// <summary>Channel type that point has got (only one channel for each point)</summary>
        public ChannelTypes ChannelType = ChannelTypes.NotAssigned;

    }
    #endregion

    public class InspChannelDO
    {
        /// <summary>Channel properties</summary>
        public ChannelProperties Properties = new ChannelProperties();
    }

    public class InspLongSignalPointDO
    {
        /// <summary>Point for the Channel</summary>
        public InspPointDO Point = new InspPointDO();

        /// <summary>Channel that has been measured</summary>
        public InspChannelDO Channel = new InspChannelDO();

        /// <summary>Properties of the Long Signal</summary>
        public LongSignalProperties LongSignal = new LongSignalProperties();
    }

    public class InspAPFPointDO
    {
        public InspPointDO Point = new InspPointDO();
    }

    #region WShop Data Objects
    public class InspWShopDO
    {
        public Organization ParentOrganization = new Organization();
        public Plant ParentPlant = new Plant();
        public WorkShop Properties = new WorkShop();
    }
    #endregion

    public class InspMachineDO : ICloneable
    {
        public Machine Properties = new Machine();
        /// <summary>
        /// -1 means no short machine ID has been assigned.
        /// </summary>
        public int ShortMachineID = -1;
        public bool MustSend;

        #region ICloneable Members

        /// <summary>
        /// Copies only ShortMachineID and MustSend. Properties is a fresh Machine object, not a
        /// copy of the source's.
        /// </summary>
        public object Clone()
        {
            return new InspMachineDO()
                       {ShortMachineID = ShortMachineID, MustSend = MustSend};
        }

        #endregion
    }
    #endregion

    #region InspFullIDDO
    /// <summary>
    /// Each ID is Guid.Empty until the parameter has been resolved against the database.
    /// </summary>
    public class InspParameterFullIDDO
    {
        public Guid MachineID = Guid.Empty;
        public Guid PointID = Guid.Empty;
        public Guid ChannelID = Guid.Empty;
        public Guid ParameterID = Guid.Empty;

        public bool IsUnconditionalHavePhaseData;
    }
    #endregion

    #region InspParameterDO
    #region InspBandDO
    #region InspBandData Subclasses
    public class InspParameterDO
    {
        public ParameterProperties Properties;
    }

    public class InspBandDO : InspParameterDO
    {
    }

    public class InspDeviceChannel
    {
        /// <summary>Number for the Device</summary>
        public int DeviceNumber = -1;

        /// <summary>Number of channel at the current Device</summary>
        public int ChannelNumber = -1;
    }

    #endregion

    public class InspRelBandDO : InspBandDO
    {
        /// <summary>Described Phase for relative band</summary>
        public ParameterProperties Phase;

        /// <summary>Describes (gives a number to) tachometer channels</summary>
        public InspDeviceChannel TachoChannelDevice;

        public Guid TachoChannelID = Guid.Empty;

        /// <summary>
        /// -1 marks the tachometer point fields as unset. TachoChannelID uses Guid.Empty for the
        /// same purpose.
        /// </summary>
        public int TachoChannelShortPointID = -1;
        public int TachoChannelPointNumber = -1;
    }
    #endregion InspBandDO

    #region InspRemBandDO
    public class InspRemBandDO : InspBandDO
    {
        public List<InspRelBandDO> RBands;
    }
    #endregion InspRemBandDO

    #region InspWaveDO
    public sealed class InspWaveDO : InspParameterDO
    {
    }
    #endregion
    #region InspEnvelopeDO
    public sealed class InspEnvelopeDO : InspParameterDO
    {
    }
    #endregion
    #endregion
}
