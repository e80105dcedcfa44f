namespace Zenledor.Astd3DataFiles {

    using System;  // All of the various exceptions in C#
    using System.Collections.Generic;   // List<T>
    using System.Collections.ObjectModel;   // For Collection
	using System.Runtime.InteropServices;   // For Interfaces
	using Zenledor.DomainObjects;

    /// <summary>
    /// Базовый интерфейс для дескриптора полосы и дескриптора  регулируемой полосы
    /// </summary>
    [Guid("F7866BD3-19BC-4061-A1A3-EE9E9CB1C7AE")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
    public interface IBandDescriptor3 : ITrendDescriptor3 {
        /// <summary>
        /// Свойства полосы ASTDBANDPROPERTIES
        /// </summary>
        BandProperties BProperties { get; }
    }
}
