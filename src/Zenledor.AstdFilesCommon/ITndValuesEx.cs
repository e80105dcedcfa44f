/*
 * Exposes a trend's samples to COM clients as separate time, validity and value arrays, with
 * values as 16-bit words, compressed bytes or floats; each setter takes the time and validity
 * arrays with one value array.
 */
using System;
using System.Runtime.InteropServices;
using System.Data.SqlClient;

using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
{
    /// <summary>
    /// The fixed GUID identifies this interface to COM, and IUnknown-only means clients call
    /// through the vtable without late binding.
    /// </summary>
    [ComVisible(true),
    Guid("E01D3AB6-0254-4774-839E-538847EF170D"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITndValuesEx:ITndValues
    {
        uint TrendType
        { get;}
        DateTime[] TimeValues
        { get; }

        ValidityDataTypes[] ValidityValues
        { get; }

        ushort[] WordValues
        { get; }

        byte[] CompressedWordValues
        { get; }

        float[] FloatValues
        { get; }

        void SetWordValues(DateTime[] timeValues, ValidityDataTypes[] validityValues, ushort[] wordValues);

        void SetCompressedWordValues(DateTime[] timeValues, ValidityDataTypes[] validityValues, byte[] compressedWordValues);

        void SetFloatValues(DateTime[] timeValues, ValidityDataTypes[] validityValues, float[] floatValues);
    }
}
