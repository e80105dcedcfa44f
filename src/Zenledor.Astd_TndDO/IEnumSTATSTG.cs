/*
 * Declares the COM enumerator over structured-storage element statistics, so managed code can step
 * through a storage's contents by way of an IUnknown-based interop interface.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace Zenledor.Astd_TndDO
{
    [ComImport]
    [Guid("0000000D-0000-0000-C000-000000000046")]
    [SuppressUnmanagedCodeSecurity]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumSTATSTG
    {
        /// <summary>
        /// The HRESULT is returned as is, and pceltFetched reports how many elements were actually
        /// written.
        /// </summary>
        [PreserveSig]
        int Next(
            int celt,
            out System.Runtime.InteropServices.ComTypes.STATSTG rgVar,
            out int pceltFetched);

        [PreserveSig]
        int Skip(int celt);

        [PreserveSig]
        int Reset();

        /// <summary>
        /// PreserveSig returns the raw HRESULT, so callers must check it.
        /// </summary>
        [PreserveSig]
        int Clone(out IEnumSTATSTG newEnum);

    } //IEnumSTATSTG
}
