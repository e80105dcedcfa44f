namespace Zenledor.Astd3DataFiles {

	using System;                           // Управляемые типы framework
	using System.Runtime.InteropServices;	// Для интерфейсов
	using Zenledor.DomainObjects;			// Tag1

    /// <summary>
    /// Интерфейс для дескриптора регулируемой полосы
    /// </summary>
    [Guid("C96FAF2B-541E-4fb2-BC46-EEA054AB770F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IRelBandDescriptor3 : IBandDescriptor3, ITrendDescriptor3 {
        /// <summary>
        /// Свойства регулируемой полосы
        /// </summary>
        RelBandProperties RBProperties { get; }

        /// <summary>
        /// Тег параметра, изменение которого
        /// приводит к изменению порогов
        /// </summary>
        Tag1 TachoParameterTag { get; }
        
        /// <summary>
        /// Тег фазы изменения порога
        /// </summary>
        Tag1 PhaseTag { get; }

        /// <summary>
        /// Создать тег фазы изменения порога
        /// </summary>
        void CreatePhaseTag();
    }
}
