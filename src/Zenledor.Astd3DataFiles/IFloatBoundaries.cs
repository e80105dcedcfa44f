namespace Zenledor.Astd3DataFiles {
    using System;   // All of the various exceptions in C#
    using System.Collections.Generic;   // List<T>
    using System.Collections.ObjectModel;   // For Collection
    using System.Runtime.InteropServices;   // For Interfaces

    /// <summary>
    /// Граничные значения параметра для преобразования в целый тип
    /// </summary>
    [Guid("72789973-3EE7-4b63-836F-7166F282A435")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IFloatBoundaries { 
        /// <summary>
        /// Минимальное значение (максимальное по модулю отрицательное значение)
        /// </summary>
        float MinFloat { get; set; }

        /// <summary>
        /// Максимальное значение
        /// </summary>
        float MaxFloat { get; set; }
    }
}
