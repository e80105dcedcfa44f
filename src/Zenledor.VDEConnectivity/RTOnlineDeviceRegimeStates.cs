/*
 * Serializable device regime states numbered -1 through 7.
 */
namespace Zenledor.VDEConnectivity
{
    using System;

    [Serializable]
    public enum RTOnlineDeviceRegimeStates
    {
        Undefined = -1,
        Initialization = 0,
        Stopped = 1,
        Running = 2,
        ConnectionLost = 3,
        RunPreparation = 4,
        StopPreparation = 5,
        WaitRestart = 6,
        Error = 7,
        /// <summary>
        /// Seance, Listening and Reconnected reuse the Running, Stopped and Initialization numbers,
        /// so they compare equal to them.
        /// </summary>
        Seance = Running,
        Listening = Stopped,
        Reconnected = Initialization,
    }
}
