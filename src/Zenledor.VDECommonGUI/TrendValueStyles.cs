/*
 * Defines five trend value states, numbered from zero as unsigned integers.
 */
namespace Zenledor.VDECommonGUI
{
    public enum TrendValueStyles : uint
    {
        Doubtful = 0u,
        Good = 1u,
        Warning = 2u,
        Alarm = 3u,
        Undefined = 4u
    }
}
