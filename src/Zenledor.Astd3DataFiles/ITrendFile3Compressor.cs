/*
 * Declares an internal, COM-visible dual interface with one method that takes a source file name
 * and a destination file name.
 */
namespace Zenledor.Astd3DataFiles {

    using System;                           // Управляемые типы framework
    using System.Collections.Generic;       // List<T>
    using System.Collections.ObjectModel;   // Для Collection

	using System.Runtime.InteropServices;   // For Interfaces


    [Guid("716F1062-BEE7-48e2-9F0E-8C80B29451BD")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    internal interface ITrendFile3Compressor   {
        /// <summary>
        /// Both arguments are file paths, so callers pass whole files by name rather than open
        /// streams or trend objects.
        /// </summary>
        void Compress(string srcFileName, string dstFileName);
    }
}
