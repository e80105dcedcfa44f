/*
 * A serializable, COM-visible pair of uint bounds, stored exactly as given; both fields stay
 * publicly writable.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.VD_SCADA_Facade
{
	[Guid("BD278AD2-EF9E-49ba-BA6E-AC4EAE7757BB")]
	[ComVisible(true)]
	[Serializable]
	public class TagInterval
	{
		public uint Begin;
		public uint End;

		public TagInterval(uint begin, uint end)
		{
			Begin = begin;
			End = end;
		}
	}
}
