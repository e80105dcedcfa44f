namespace Zenledor.Astd3DataFiles {

	using System;                           // Управляемые типы framework	
	using System.Runtime.InteropServices;	// Для интерфейсов
	using Zenledor.DomainObjects;

    /// <summary>
    /// Интерфейс для семейства тегов
    /// </summary>
    [Guid("DB9307FE-D04B-4a86-8952-6781C9BE605F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IFamily3 {
        /// <summary>
        /// Свойства семейства
        /// </summary>
        DomainObjects.Family FamilyProperties { get; }

        /// <summary>
        /// Все члены семейства
        /// </summary>
        Tag1[] FamilyMembers { get; }

        /// <summary>
        /// Создать список членов семейства указанного размера
        /// </summary>
        Tag1[] CreateFamilyMembers(int size);
    }
}
