namespace VdeMathLib
{
	/// <summary>
	/// Data of an envelope channel for formula scripts (the ENV and ENVPARAMS objects).
	/// </summary>
	public class VdeEnvelopeChannelDataClass : VdeChannelData, IVdeEnvelopeChannelData2
	{
	}
}
