using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv.RT.SCADADrivers
{
	/// <summary>
	/// Структура, содержащая информацию о сигнале
	/// </summary>
	internal class TagInfo
	{
		public ParameterProperties Parameter; // свойства параметра
		public ParamRegionProperties Regions; // шкалы

		public DeviceAPFData APFData;         // данные

		/// <summary>
		/// Stays false until values are received for this tag.
		/// </summary>
		public bool IsValuesReceived;         // флаг получения данных по тегу
		
		public TagInfo( string name, ValueTypes valueType, UnitTypes unitType, ParamRegionProperties regions )
		{
			Parameter = new ParameterProperties();
			Parameter.Name = name;
			Parameter.ParameterValueType = valueType;
			Parameter.UnitType = unitType;

			// The scale object is kept by reference, not copied.
			Regions = regions;

			APFData = null;

			IsValuesReceived = false;
		}
	}
}
