using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
	/// <summary>
	/// Контракт Astd3APFDeviceDataFile
	/// </summary>
	[GuidAttribute("03DDE448-676A-4780-ABF8-595023367AF4")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IAstd3APFDeviceDataFile
	{
		/// <summary>
		/// Имя прибора
		/// </summary>
		string MachineName { get; set; }
		/// <summary>
		/// Инвентарный номер прибора
		/// </summary>
		uint MachineID { get; set;}
		/// <summary>
		/// Имя точки контроля
		/// </summary>
		string PointName { get; set; }
		/// <summary>
		/// Идентификатор точки контроля
		/// </summary>
		Guid PointID { get; set; }
		/// <summary>
		/// Номер точки контроля
		/// </summary>
		int PointNumber { get; set;}
		/// <summary>
		/// Канал тахометра
		/// </summary>
		string TachoChannelName { get; set;}
		/// <summary>
		/// Время начала измерения
		/// </summary>
		DateTime FirstTime { get; set;}
		/// <summary>
		/// Количество значений в канале
		/// </summary>
		int ValuesCount { get; }
		/// <summary>
		/// Количество каналов в файле
		/// </summary>
		int ChannelsCount { get; }
		/// <summary>
		/// Направление виброметрии в каждом канале
		/// </summary>
		DirectionTypes[] Direction { get; }
		/// <summary>
		/// Верхняя граница полосы контроля
		/// </summary>
		float HighFreq { get; set;}
		/// <summary>
		/// Нижняя граница полосы контроля
		/// </summary>
		float LowFreq { get; set;}
		/// <summary>
		/// Чувствительность датчика в каждом канале
		/// </summary>
		float[] TransducerSensitivity { get; }
		/// <summary>
		/// Единицы измерения выходного сигнала датчиков
		/// </summary>
		UnitTypes TransducersUnitType { get; set;}
		/// <summary>
		/// Единицы измерения
		/// </summary>
		UnitTypes UnitType { get; set;}
		/// <summary>
		/// Тип измерений
		/// </summary>
		ValueTypes ValueType { get; set;}
		/// <summary>
		/// Синхронность данных по каналам
		/// </summary>
		SyncTypes SynchroType { get; set;}
		/// <summary>
		/// Тип ФИ: вибрации или анализ горлышек
		/// </summary>
		MachineEventTypes EventType { get; }
		/// <summary>
		/// Вибродиагностические параметры
		/// </summary>
		IAstd3APFDeviceData Data { get; }
		/// <summary>
		/// Создание массивов данных
		/// </summary>
		/// <param name="channelsCount">Количество каналов в файле</param>
		/// <param name="valuesCount">Количество значений в канале</param>
		void CreateData(int channelsCount, int valuesCount);
	}
}
