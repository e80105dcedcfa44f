namespace Zenledor.Astd3DataFiles
{
	/// <summary>
	/// The kind of a point of a VD inspection file, stored as an integer with the point (from
	/// version 3 on; older files give it through the signal type).
	/// </summary>
	internal enum ChannelTypes
	{
		Vibro = 0,
		Tacho = 1,
		SAU = 2
	}
}
