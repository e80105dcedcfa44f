/*
 * Groups the numeric codes the OPC HDA interface works with: HRESULT-style status codes, OPC
 * quality bit masks and values, and per-value OPC HDA quality flags. Only OpcHDA_Error carries COM
 * attributes.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.VDEFacade
{
    [Guid("1E38C543-7B09-4bd0-80DA-785E630CD0CA")]
    [ComVisible(true)]
    public static class OpcHDA_Error
    {
        // General Response codes 
        public const uint OPC_S_OK = 0x00000000;
	    public const uint OPC_S_NODATA = 0x40040002;
	    public const uint OPC_S_MOREDATA = 0x40040003;
	    public const uint OPC_S_CURRENTVALUE = 0x40040005;
	    public const uint OPC_S_EXTRADATA = 0x40040006;
	    public const uint OPC_S_INSERTED = 0x4004000E;
	    public const uint OPC_S_REPLACED = 0x4004000F;
        /// <summary>
        /// Only the S_ codes have the top bit clear. Every W_ and E_ code sets it, so a signed
        /// HRESULT test such as FAILED also treats the warning 0x80040007 as a failure.
        /// </summary>
        public const uint OPC_W_NOFILTER = 0x80040007;
	    public const uint OPC_E_MAXEXCEEDED = 0xC0040001;
	    // AddItems response codes 
	    public const uint OPC_E_UNKNOWNATTRID = 0xC0040008;
	    public const uint OPC_E_NOT_AVAIL = 0xC0040009;
	    public const uint OPC_E_INVALIDDATATYPE = 0xC004000A;
	    public const uint OPC_E_DATAEXISTS = 0xC004000B;
	    public const uint OPC_E_INVALIDATTRID = 0xC004000C;
	    // Aggragate filter response codes 
	    public const uint OPC_E_INVALIDAGGREGATE = 0xC0040004;
	    // Item Id response codes 
	    public const uint OPC_E_UNKNOWNITEMID = 0xC0040007;
	    // DB Edit/Update response codes 
	    public const uint E_DB_WRITE_MODE = 0xE0000001;
	    /// <summary>
	    /// These 0xE... codes set the HRESULT customer bit and use facility 0, unlike the 0xC004...
	    /// OPC codes.
	    /// </summary>
	    public const uint E_DB_EDIT_MODE = 0xE0000002;
	    // General VBA response codes 
	    public const uint OPC_E_INVALIDHANDLE = 0xE0000003;
        public const uint OPC_E_FAIL = 0xE0000004;
    }


    public static class OPC_QualityFlags
    {
        /// <summary>
        /// Quality is held in bits 6-7, so value &amp; 0xC0 yields BAD, UNCERTAIN or GOOD; for
        /// example, 0xD8 &amp; 0xC0 = 0xC0 makes LOCAL_OVERRIDE good.
        /// </summary>
        public const uint OPC_QUALITY_MASK = 0xC0;
        public const uint OPC_STATUS_MASK = 0xFC;
        public const uint OPC_LIMIT_MASK = 0x03;

        public const uint OPC_QUALITY_BAD = 0x00;
        public const uint OPC_QUALITY_UNCERTAIN = 0x40;
        public const uint OPC_QUALITY_GOOD = 0xC0;

        /// <summary>
        /// Substatus values already include the quality bits: 0x04-0x1C are bad and 0x44-0x58 are
        /// uncertain. Mask with OPC_STATUS_MASK before comparing against them.
        /// </summary>
        public const uint OPC_QUALITY_CONFIG_ERROR = 0x04;
        public const uint OPC_QUALITY_NOT_CONNECTED = 0x08;
        public const uint OPC_QUALITY_DEVICE_FAILURE = 0x0C;
        public const uint OPC_QUALITY_SENSOR_FAILURE = 0x10;
        public const uint OPC_QUALITY_LAST_KNOWN = 0x14;
        public const uint OPC_QUALITY_COMM_FAILURE = 0x18;
        public const uint OPC_QUALITY_OUT_OF_SERVICE = 0x1C;
        public const uint OPC_QUALITY_LAST_USABLE = 0x44;
        public const uint OPC_QUALITY_SENSOR_CAL = 0x50;
        public const uint OPC_QUALITY_EGU_EXCEEDED = 0x54;
        public const uint OPC_QUALITY_SUB_NORMAL = 0x58;
        public const uint OPC_QUALITY_LOCAL_OVERRIDE = 0xD8;
    }
}

namespace Zenledor.VDEFacade.OpcHDA
{
    public static class OpcHDA_Constants
    {
        /// <summary>
        /// These flags use bits 16-24, above the quality byte, so one word can hold both; for
        /// example, 0x00040000 | 0xC0 marks a raw, good value.
        /// </summary>
        public const uint OPCHDA_EXTRADATA = 0x00010000;
        public const uint OPCHDA_INTERPOLATED = 0x00020000;
        public const uint OPCHDA_RAW = 0x00040000;
        public const uint OPCHDA_CALCULATED = 0x00080000;
        public const uint OPCHDA_NOBOUND = 0x00100000;
        public const uint OPCHDA_NODATA = 0x00200000;
        public const uint OPCHDA_DATALOST = 0x00400000;
        public const uint OPCHDA_CONVERSION = 0x00800000;
        public const uint OPCHDA_PARTIAL = 0x01000000;
    }
}
