/*
 * Serializable pair of doubles holding a minimum and a maximum, both zero by default.
 */
namespace Zenledor.VDEConnectivity
{
    using System;

    [Serializable]
    public struct TrendMinMax
    {
        public double Min;

        public double Max;
    }
}
