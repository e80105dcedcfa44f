/*
 * Declares two COM-visible, serializable value holders, one for a ushort and one for a float, each
 * paired with an event status and a validity flag typed from Zenledor.DomainObjects; all fields
 * are public and start at their defaults.
 */
using System;
using System.Runtime.InteropServices;

using Zenledor.DomainObjects;

namespace Zenledor.VD_SCADA_Facade
{
	#region WordParam, FloatParam
	[Guid("00ACB206-AFFA-410e-9FA8-E296886AD9E8")]
	[ComVisible(true)]
	[Serializable]
	public class WordParam
	{
		public ushort Value;
		public EventStatusTypes EventStatus;		//Статус события	
		public ValidityDataTypes Validity;			//Валидность данных

		public WordParam()
		{
		}
	}


	[Guid("B17D347D-772E-4224-BB96-AE2D93327216")]
	[ComVisible(true)]
	[Serializable]
	public class FloatParam
	{
		public float Value;
		public EventStatusTypes EventStatus;		//Статус события	
		public ValidityDataTypes Validity;			//Валидность данных

		public FloatParam()
		{
		}
	}
	#endregion
}
