namespace Zenledor.VDERealtime
{
  /// <summary>
  /// Connection state of an online device.
  /// </summary>
  public enum RTOnlineDeviceConnectionStates
  {
    Disconnected,
    Connected,
    Inoperable
  }

  /// <summary>
  /// Operating regime of a machine; Undefined is -1, so the remaining values start at 0.
  /// </summary>
  public enum RTMachineRegimeStates
  {
    Undefined = -1,
    Initialization,
    Stopped,
    Running
  }

  public enum RTMachineConnectionStates
  {
    Disconnected,
    Connected,
    Inoperable,
    WrongConfig
  }
}
