namespace Zenledor.Astd3DataFiles {

    using System;   // All of the various exceptions in C#
    using System.Collections.Generic;   // List<T>
    using System.Collections.ObjectModel;   // For Collection
	using System.Runtime.InteropServices;   // For Interfaces

    /// <summary>
    /// Интерфейс для службы выдачи дампов (Trend3Dumper)
    /// </summary>
    [Guid("9A4E9C9F-3D40-4333-BAF6-F56599DF07A1")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface ITrend3Dumper {
        /// <summary>
        /// Выдает указанного типа дамп файл по имени
        /// </summary>
        void DumpFile(
            string trendFileName,
			string dumpFileName,
			DumpType dumpType, 
			string[] tagsList, 
			DateTime dateFrom,
			DateTime dateTo);

        /// <summary>
        /// Выдает указанного типа дамп в TextWriter
        /// </summary>
        void DumpFile(
			string trendFileName, 
			System.IO.TextWriter dumpTextWriter,
			DumpType dumpType, 
			string[] tagsList, 
			DateTime dateFrom, 
			DateTime dateTo);
    }
}
