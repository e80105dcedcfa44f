namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Which measurements an inspection report takes.
	/// </summary>
	public enum InspRepTimeIntervalFilter
	{
		/// <summary>The last inspection (and the one before it).</summary>
		LastInspection = 0,
		LastInspect = LastInspection,
		CurrentAndPreviousInspections = LastInspection,
		/// <summary>The most recent data of each machine.</summary>
		LastMachineData = 1,
		LastMachDataRecv = LastMachineData,
		MostRecent = LastMachineData,
		/// <summary>The data of a time interval.</summary>
		LastDataInterval = 2,
		CurrentByDate = LastDataInterval,
		TimeInterval = LastDataInterval,
		/// <summary>The data of a time interval and the data before it.</summary>
		AllDataInIntervalBeforeLastDataTime = 3,
		CurrentAndPreviousByDate = AllDataInIntervalBeforeLastDataTime,
		AfterLastInspect = 4,
		BeforeIncrement = 5,
		QuarterHourCount = 6
	}
}
