/*
 * Defines serializable, COM-visible value structs that carry node identifiers and OPC HDA
 * attribute and item results across COM.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.VDEFacade
{
    [Serializable]
    [Guid("28DA3BED-3427-43c8-AE42-292578622758")]
    [ComVisible(true)]
    public struct StructNodeID
    {
        public Guid ID1;
        public Guid ID2;
        public Guid ID3;
        public Guid ID4;
        public bool IsRegion;
    };

    [Serializable]
    [Guid("31F344B6-3CE6-4ab9-AAC7-3A0F7B3BC27E")]
    [ComVisible(true)]
    public struct OPCHDA_ATTRIBUTE
    {
        public uint attributeID;
        public long[] timeStamps;
        public object[] atttributeValues;
    }

    [Serializable]
    [Guid("FE7AAFDF-4B49-459b-804B-DB7E318E587C")]
    [ComVisible(true)]
    public struct OpcHDAItem
    {
        public uint haAggregate;
        /// <summary>
        /// pftTimeStamps, pdwQualities and pvDataValues are read index by index, with one entry per
        /// returned value, as in OPC HDA item results.
        /// </summary>
        public long[] pftTimeStamps;
        public uint[] pdwQualities;
        public object[] pvDataValues;
    }
}
