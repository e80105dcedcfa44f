namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Overload state of a channel as stored in a route file (16-bit value kept as read).
	/// </summary>
	public enum ChannelOverloadKinds
	{

	}
}
