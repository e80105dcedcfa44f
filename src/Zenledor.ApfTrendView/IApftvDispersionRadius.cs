/*
 * COM-visible contract for a float value paired with a bool named Active.
 */
using System;

namespace Zenledor.ApfTrendView
{
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.Guid("6CEAC40F-9D1C-4c94-AF6E-0F5BD6E4DEAD")]
	public interface IApftvDispersionRadius
	{
		float Value{get; set;}
		bool Active{get; set;}
	}
}
