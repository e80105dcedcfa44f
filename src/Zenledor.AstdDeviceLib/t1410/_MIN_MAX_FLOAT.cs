using System.Runtime.InteropServices;

namespace Zenledor.AstdDeviceLib.t1410
{
    /// <summary>
    /// A float range, e.g. the waveform frequency range of the device configuration.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct _MIN_MAX_FLOAT
    {
        public float fMin;
        public float fMax;
    }
}
