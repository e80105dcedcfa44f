/*
 * Serializable transfer outcome: zero is success, -1 unknown, positive values are error kinds.
 */
namespace Zenledor.VDEConnectivity
{
    using System;

    [Serializable]
    public enum SQL2FileTransferResult
    {
        Unknown = -1,
        Successful = 0,
        DiscoveryMachineInspectionsError = 1,
        SQLError = 2,
        VDEFileError = 3,
    }
}
