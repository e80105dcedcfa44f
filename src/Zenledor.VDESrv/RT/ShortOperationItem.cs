/*
 * Value-type record that pairs a device number and name with a device operation and a command
 * count.
 */
using Zenledor.OnlineDevices;

namespace Zenledor.VDESrv.RT
{
    internal struct ShortOperationItem
    {
        public uint DevNumber;
        public string DeviceName;
        public IAstdDevOperation Operation;
        public uint CmdCount;

        /// <summary>
        /// Being a struct, every copy carries its own CmdCount, while Operation remains a shared
        /// reference.
        /// </summary>
        public ShortOperationItem(
            uint devNumber,
            string deviceName,
            IAstdDevOperation operation,
            uint cmdCount)
        {
            DevNumber = devNumber;
            DeviceName = deviceName;
            Operation = operation;
                                    CmdCount = cmdCount;
        }
    }
}
