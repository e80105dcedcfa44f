namespace Zenledor.AstdFilesCommon.Raw
{
    using System;
    // ReSharper disable once UnusedImport
    using System.Runtime.InteropServices;

    /// <summary>
    /// List of linked bands for a Type 1 band; indices refer to other bands.
    /// </summary>
    [ComVisible(true)]
    [Guid("3F381202-F2BE-4d23-8144-4B5291BAB38B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IRelativeBandsRaw
    {
        /// <summary>
        /// Общее кол-во связанных полос
        /// </summary>
        UInt16 Amount
        {
            get;
        }

        /// <summary>
        /// Индекс полосы с номером Idx
        /// </summary>
        UInt16 RelativeBandRef(UInt16 Idx);

        /// <summary>
        /// Получить Индексы связанных полос как единый массив
        /// </summary>
        void RelativeBandsRefs(out UInt16[] subject);
    }
}
