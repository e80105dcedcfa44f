/*
 * Holds the PERefTItem reference arrays for units, directions, average types, sync types and
 * window; the channel variant adds a DirectionTypes list and a BasePropertyObject reference.
 */
using System.Collections.Generic;
using Zenledor.DomainObjects;

namespace Zenledor.PointEditors
{
    internal class PropertiesInfoDO
    {
        public PERefTItem[] UnitsDic;
        public PERefTItem[] DirectionsDic;
        public PERefTItem[] AverageTypesDic;
        public PERefTItem[] SyncTypesDic;
        public PERefTItem[] WindowDic;
    }

    internal class PCEChannelPropertiesInfoDO : PropertiesInfoDO
    {
        public List<DirectionTypes> Directions;
        public BasePropertyObject RootObject;
    }
}
