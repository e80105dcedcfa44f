/*
 * Defines the device connection, machine regime and machine connection states; several members are
 * aliases that share a value with another member.
 */
namespace Zenledor.VDERealtime
{
  public enum RTOnlineDeviceConnectionStates
  {
    Disconnected,
    Connected,
    Inoperable,
    ODCS_Online = Connected,
    ODCS_Offline = Disconnected,
    NotConnected = Disconnected,
    ConnectionError = Inoperable,
    /// <summary>
    /// Numbering resumes after the last assigned value, Inoperable (2), so Connecting is 3,
    /// Undefined 4 and UnsupportedFirmware 5.
    /// </summary>
    Connecting,
    Undefined,
    UnsupportedFirmware,
  }

  public enum RTMachineRegimeStates
  {
    Undefined = -1,
    Initialization,
    Stopped,
    Running,
    Seance = Running,
  }

  public enum RTMachineConnectionStates
  {
    Disconnected,
    Connected,
    Inoperable,
    WrongConfig,
    Online = Connected,
    Offline = Disconnected,
    ErrorConnect = Inoperable,
    WrongCfg = WrongConfig,
    StartWork,
    Working,
  }
}
