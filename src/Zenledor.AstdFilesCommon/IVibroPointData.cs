/*
 * Describes one machine measurement point to COM clients: its point properties, overload state,
 * measurement time, machine identity and a string payload. Vibration channels and the tacho
 * channel are read-only here and are obtained through the two create methods.
 */
using System;
using System.Runtime.InteropServices;
using System.Data.SqlClient;
using Zenledor.DomainObjects;


namespace Zenledor.AstdFilesCommon
{
    [ComVisible(true),
    Guid("F2FC9363-7794-464D-9348-B3AB1254CDC6"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVibroPointData
    {
        ModelPointProperties ModelPointProperties
        { get; set; }
        MachinePoint MachinePoint
        { get; set; }
        ChannelOverloadKinds ChannelOverloadKind
        { get; set; }
        DateTime MeasurementTime
        { get; set; }
        uint MachineID
        { get; set; }
        String MachineName
        { get; set; }
        string Data
        { get; set; }

        IVibroChannelData[] VibroChannels
        { get; }

        IParameterChannelData TachoChannel
        { get; }

        /// <summary>
        /// The signal type is the only input a caller supplies when creating a channel.
        /// </summary>
        IVibroChannelData CreateNewVibroChannel(SignalTypes signalType);

        IParameterChannelData CreateTachoChannel();
    }
}
