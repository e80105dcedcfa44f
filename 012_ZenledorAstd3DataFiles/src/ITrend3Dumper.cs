namespace Zenledor.Astd3DataFiles {

    using System;   // All of the various exceptions in C#
    using System.Collections.Generic;   // List<T>
    using System.Collections.ObjectModel;   // For Collection
	using System.Runtime.InteropServices;   // For Interfaces

    /// <summary>
    /// Тип выдачи дампов помогает задать группу с выдачи определенный набор данных: только сопроводительную информацию,только данные в бинарном формате или в формате CSV
    /// </summary>
    public enum DumpType:short {
		/// <summary>
		/// Writes only the accompanying information and no trend values.
		/// </summary>
		MetaOnly = 0,	// Только сопроводительная информация
		/// <summary>
		/// Dumps every trend together with its tags.
		/// </summary>
		FullDump = 1,	// В файл выгружаются дампы для всех цепочек с их тегами
		/// <summary>
		/// Writes the dump as comma-separated values.
		/// </summary>
		CSVDump = 2		// выдается дамп в формате CSV
	}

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
