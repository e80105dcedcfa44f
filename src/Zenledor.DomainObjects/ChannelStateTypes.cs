namespace Zenledor.DomainObjects
{
	/// <summary>
	/// State of a device channel.
	/// </summary>
	public enum ChannelStateTypes
	{
		Undefined = -1,
		/// <summary>Channel works normally.</summary>
		RegularChannel = 0,
		csNormal = RegularChannel,
		E_CHANNEL_STATE_VALID = RegularChannel,
		NotCalibrated = 1,
		ToolarChannel = 2
	}
}
