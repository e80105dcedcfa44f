using System;
using System.Runtime.InteropServices;

namespace Zenledor.Astd3DataFiles
{
	/// <summary>
	/// Контракт Astd3APFDeviceData
	/// </summary>
	[GuidAttribute("07BE2CA5-179F-4f22-BBB9-C30CAE539B20")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IAstd3APFDeviceData
	{
		/// <summary>
		/// Запись амплитудных значения вибраций в файл
		/// </summary>
		/// <param name="values">Диапазон амплитудных значения</param>
		/// <param name="type">Тимп амплитудных значений</param>
		/// <param name="channelNumber">Номер канала</param>
		void SetAmpl(float[] values, APFValueType type, int channelNumber);
		/// <summary>
		/// Запись фазы вибраций
		/// </summary>
		/// <param name="values">Диапазон значений фазы</param>
		/// <param name="type">Тимп значений фазы</param>
		/// <param name="channelNumber">Номер канала</param>
		void SetPhase(float[] values, APFValueType type, int channelNumber);
		/// <summary>
		/// Запись количество усреднений
		/// </summary>
		/// <param name="values">Диапазон количества усреднений</param>
		void SetAveraging(ushort[] values);
		/// <summary>
		/// Запись отсчетов частоты
		/// </summary>
		/// <param name="values">Диапазон отсчетов частоты</param>
		void SetFrequency(ushort[] values);
		/// <summary>
		/// Чтение амплитудных значения вибраций из файла
		/// </summary>
		/// <param name="type">Тип амплитудыны</param>
		/// <param name="channelNumber">Номер канала</param>
		/// <returns></returns>
		float[] GetAmpl(APFValueType type, int channelNumber);
		/// <summary>
		/// Чтение фазы вибраций
		/// </summary>
		/// <param name="type">Тип фазы</param>
		/// <param name="channelNumber">Номер канала</param>
		/// <returns></returns>
		float[] GetPhase(APFValueType type, int channelNumber);
		/// <summary>
		/// Чтение количество усреднений
		/// </summary>
		/// <returns></returns>
		ushort[] GetAveraging();
		/// <summary>
		/// Чтение отсчетов частоты
		/// </summary>
		/// <returns></returns>
		ushort[] GetFrequency();
	}
}
