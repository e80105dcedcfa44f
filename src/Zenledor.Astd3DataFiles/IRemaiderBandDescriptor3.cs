namespace Zenledor.Astd3DataFiles {

	using System;                           // Управляемые типы framework    
	using System.Runtime.InteropServices;	// Для интерфейсов
	using Zenledor.DomainObjects;

    /// <summary>
    /// Интерфейс для дескриптора остаточной полосы
    /// </summary>
    [Guid("21222B19-8441-48d3-AB70-77A73B9F680F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IRemaiderBandDescriptor3 : IBandDescriptor3, ITrendDescriptor3 {
        /// <summary>
        /// Регулируемые полосы, исключенные из остаточной полосы
        /// </summary>
        IRelBandDescriptor3[] ExcludedBands { get; }


        /// <summary>
        /// Создать список для полос, исключенных из остаточной полосы
        /// </summary>
        void CreateBandTagsList(int size);
    }
}
