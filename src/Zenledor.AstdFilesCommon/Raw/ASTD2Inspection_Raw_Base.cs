using System;
using Zenledor.DomainObjects;
using TMap = Zenledor.AstdFilesCommon.Astd2Inspection.Map;

namespace Zenledor.AstdFilesCommon.Raw
{
    /// <summary>
    /// Позиция и размер структур в файле.
    /// </summary>
    public struct BINARY_DATA
    {
        /// <summary>
        /// Смещение в байтах от начала файла.
        /// </summary>
        public Int64 Position;

        /// <summary>
        /// Размер в байтах.
        /// </summary>
        public UInt32 Size;

		/// <summary>
		/// Size is 32-bit, so one block can describe at most UInt32.MaxValue bytes; scanners check
		/// element counts against this limit.
		/// </summary>
		public BINARY_DATA(Int64 lPosition, UInt32 nSize)
		{
			this.Position = lPosition;
			this.Size = nSize;
		}
    }

	/// <summary>
	/// Pairs a point number with a float value.
	/// </summary>
	public struct ROTATION_FREQ_DATA
	{
		public UInt16 m_PointNumber;
		public float m_Value;

		public ROTATION_FREQ_DATA(UInt16 PointNumber, float Value)
		{
			m_PointNumber = PointNumber;
			m_Value	= Value;
		}

		/// <summary>
		/// Copies both fields from the referenced source; passing by ref avoids copying the struct
		/// argument.
		/// </summary>
		public ROTATION_FREQ_DATA(ref ROTATION_FREQ_DATA source)
		{
			m_PointNumber = source.m_PointNumber;
			m_Value	= source.m_Value;
		}
	}

	/// <summary>
	/// Структура идентификации системы.
	/// </summary>
	public struct SYSTEM_ID
	{
		/// <summary>
		/// Версия структуры.
		/// </summary>
		public UInt32 Version;

		/// <summary>
		/// Код системы.
		/// </summary>
		public UInt32 SystemCode;

		/// <summary>
		/// Код предприятия.
		/// </summary>
		public UInt32 CompanyCode;

		/// <summary>
		/// Код завода.
		/// </summary>
		public UInt32 PlantCode;

		/// <summary>
		/// Код цеха.
		/// </summary>
		public UInt32 DivisionCode;
  
		/// <summary>
		/// Код участка.
		/// </summary>
		public UInt32 WorkShopCode;

		/// <summary>
		/// Наименование системы.
		/// </summary>
		public String SystemName;

		/// <summary>
		/// Наименование предприятия.
		/// </summary>
		public String CompanyName;

		/// <summary>
		/// Наименование завода
		/// </summary>
		public String PlantName;

		/// <summary>
		/// Наименование цеха.
		/// </summary>
		public String DivisionName;

		/// <summary>
		/// Наименование участка.
		/// </summary>
		public String WorkShopName;
  
		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="version">Версия структуры.</param>
		/// <param name="systemCode">Код системы.</param>
		/// <param name="companyCode">Код предприятия.</param>
		/// <param name="plantCode">Код завода.</param>
		/// <param name="divisionCode">Код цеха.</param>
		/// <param name="workShopCode">Код участка.</param>
		/// <param name="systemName">Наименование системы.</param>
		/// <param name="companyName">Наименование предприятия.</param>
		/// <param name="plantName">Наименование завода.</param>
		/// <param name="divisionName">Наименование цеха.</param>
		/// <param name="workShopName">Наименование участка.</param>
		public SYSTEM_ID(UInt32 version, UInt32 systemCode, UInt32 companyCode, UInt32 plantCode, 
			UInt32 divisionCode, UInt32 workShopCode, String systemName, String companyName, 
			String plantName, String divisionName, String workShopName) 
		{
			// All eleven fields are assigned, as a struct constructor requires; codes and names
			// are stored as passed, without checks.
			Version = version;
			SystemCode = systemCode;
			CompanyCode = companyCode;
			PlantCode = plantCode;
			DivisionCode = divisionCode;
			WorkShopCode = workShopCode;
			SystemName = systemName;
			CompanyName = companyName;
			PlantName = plantName;
			DivisionName = divisionName;
			WorkShopName = workShopName;
		}
	}
}
