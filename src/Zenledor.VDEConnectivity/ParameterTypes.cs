/*
 * Serializable three-valued kind; every other name aliases Undefined, Discrete or Continuous.
 */
namespace Zenledor.VDEConnectivity
{
    using System;

    [Serializable]
    public enum ParameterTypes
    {
        Undefined = 0,
        Discrete = 1,
        Continuous = 2,
        TND = Continuous, DTD = Discrete, Cn = Continuous, Dn = Discrete,
        None = Undefined,
        CONTINUOUS = Continuous,
    }
}
