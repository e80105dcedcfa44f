/*
 * Holds two fixed Guid values as static readonly fields, created once when the class is first
 * used.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.VDEFacade
{
	public static class FacadeConsts
	{
		public static readonly Guid LongSignalParameterID = new Guid("{CD5A1C20-ECC7-42f4-8083-7BC3DCEE2C46}");
		public static readonly Guid ORPointSignalParameterID = new Guid("{5C57FBA3-307C-4227-860C-957F2106815A}");
	}
}
