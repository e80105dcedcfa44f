namespace Zenledor.AstdFilesCommon.Astd2Inspection
{
	/// <summary>
	/// Структура идентификации системы.
	/// </summary>
	public struct ASTD2_SYSTEM_ID
	{
		/// <summary>
		/// Код предприятия.
		/// </summary>
		public uint OrganizationCode;

		/// <summary>
		/// Наименование предприятия.
		/// </summary>
		public string OrganizationName;

		/// <summary>
		/// Код завода.
		/// </summary>
		public uint PlantCode;

		/// <summary>
		/// Наименование завода
		/// </summary>
		public string PlantName;

		/// <summary>
		/// Код цеха.
		/// </summary>
		public uint WorkShopCode;
  
		/// <summary>
		/// Наименование участка.
		/// </summary>
		public string WorkShopName;
  
		/// <summary>
		/// Конструктор.
		/// </summary>
		public ASTD2_SYSTEM_ID(
			uint companyID, uint plantID, uint workShopID, 
			string companyName, string plantName, string workShopName) 
		{
			// Parameters come as three codes then three names; the company values land in the
			// Organization fields. Every field is assigned here, as a struct constructor requires.
			OrganizationCode = companyID;
			PlantCode = plantID;
			WorkShopCode = workShopID;
			OrganizationName = companyName;
			PlantName = plantName;
			WorkShopName = workShopName;
		}
	
	}
}
