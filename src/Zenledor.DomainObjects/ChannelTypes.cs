namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Kind of a measuring channel (vibration 0, tacho 1, control system 2, as the point kinds of the
	/// inspection files).
	/// </summary>
	public enum ChannelTypes
	{
		/// <summary>Channel type not set.</summary>
		None = -1,
		NotAssigned = None,
		/// <summary>Vibration channel.</summary>
		Vibro = 0,
		Vibration = Vibro,
		VibroChannel = Vibro,
		VibroMeter = Vibro,
		vt_OMMMvibration = Vibro,
		/// <summary>Tacho channel.</summary>
		Tacho = 1,
		Tachometer = Tacho,
		Tachometr = Tacho,
		Tachometric = Tacho,
		Taho = Tacho,
		/// <summary>Control system (SAU) channel.</summary>
		SAU = 2,
		vt_SAU = SAU,
		/// <summary>Regime channel.</summary>
		Regime = 3,
		AV = 4,
		AdditionalData = 5,
		ETransImpulse = 6,
		Envelope = 7,
		Frequency = 8,
		IDEN_REGIME_EVENT = 9,
		IDEN_SENSOR = 10,
		IDEN_TACHO_EVENT = 11,
		LongSignal = 12,
		LongTimeSignal = 13,
		Main = 14,
		Param = 15,
		Parameter = 16,
		Regime_T = 17,
		SPU = 18,
		Temperature = 19,
		Vector = 20,
		Velocity = 21,
		Wave = 22
	}
}
