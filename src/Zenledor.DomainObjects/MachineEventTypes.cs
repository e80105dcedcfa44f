namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Kind of a machine event (TMACHINE_EVENTS.TYPE_EVENT_ID): 3 inspection, 6 trend saving, 7 coast
	/// down recording, 8 out of route measurement, 10 long signal, 11 run up and 12 coast down of a
	/// portable device, 13 bump test.
	/// </summary>
	public enum MachineEventTypes
	{
		/// <summary>Event type not known.</summary>
		Unknown = -1,
		/// <summary>Inspection.</summary>
		Inspection = 3,
		InspectionsData = Inspection,
		/// <summary>Trend saving.</summary>
		CMTFast = 6,
		RtTrendsFile = CMTFast,
		t_evnTrend = CMTFast,
		ACTIVE_DATA = CMTFast,
		TrendRecording = CMTFast,
		/// <summary>Coast down recording of the machine.</summary>
		StopWay = 7,
		RtTrendsStopWaysFile = StopWay,
		Shutdown = StopWay,
		/// <summary>Out of route measurement.</summary>
		OutOfRoute = 8,
		OutOfRoute8 = OutOfRoute,
		ORT = OutOfRoute,
		OutRoutePointsData = OutOfRoute,
		Measurement = OutOfRoute,
		/// <summary>Long signal recording.</summary>
		LongSignal = 10,
		Long = LongSignal,
		LongSignalMeasurement = LongSignal,
		LongSignalsPoint = LongSignal,
		/// <summary>Run up recorded by a portable device.</summary>
		APF_Run_Up = 11,
		APFRunUpPoint = APF_Run_Up,
		OperatorRunUp = APF_Run_Up,
		PTStartAPF = APF_Run_Up,
		CoastDownInitiating = APF_Run_Up,
		RundownStartData = APF_Run_Up,
		/// <summary>Coast down recorded by a portable device.</summary>
		APF_Coast_Down = 12,
		APFCoastDownPoint = APF_Coast_Down,
		OperatorCoastDown = APF_Coast_Down,
		PTCoastAPF = APF_Coast_Down,
		CoastDownDestroying = APF_Coast_Down,
		RundownData = APF_Coast_Down,
		/// <summary>Bump test.</summary>
		BumpTest = 13,
		BumpTestPoint = BumpTest,
		/// <summary>Black box recording.</summary>
		BLACK_BOX = 14,
		BlackBoxMeasurement = BLACK_BOX,
		t_evnBB = BLACK_BOX,
		CB = BLACK_BOX,
		APFRunUpCoastDown = 15,
		APFSurvey = 16,
		AccelerometerIn = 17,
		AlertActivation = 18,
		Continuously = 19,
		Metrological = 20,
		OscillogrammData = 21,
		PeriodicRawData = 22,
		Regime = 23,
		RegimeSliceOTFD = 24,
		Resource = 25,
		SpectrumMeasurement = 26,
		meOnline = 27,
		LongSignalsData = LongSignal,
		StopWaysChartData = APF_Run_Up,
		StopWaysCurveData = APF_Coast_Down,
		FastTrend = BumpTest,
		OpShortTermData = OutOfRoute
	}
}
