namespace VdeMathLib
{
	/// <summary>
	/// The data of an envelope channel handed to formula scripts (VdfEnvelope.Data).
	/// </summary>
	public interface IVdeEnvelopeChannelData2
	{
	}
}
