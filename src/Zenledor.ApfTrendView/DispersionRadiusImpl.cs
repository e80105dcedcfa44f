/*
 * Holds a float value and a bool switch behind IApftvDispersionRadius, starting at zero and false,
 * and copies itself through ICloneable.
 */
using System;

namespace Zenledor.ApfTrendView
{
	[Serializable]
	[System.Runtime.InteropServices.Guid("F465C5A7-684C-4686-81D1-9C310EE42A07")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class DispersionRadiusImpl : IApftvDispersionRadius, System.ICloneable
	{
		private float m_Value = 0.0F;
		private bool m_Active = false;

		#region IApftvDispersionRadius-Members

		/// <summary>
		/// Explicit implementation: reachable only through an IApftvDispersionRadius reference, not
		/// through a DispersionRadiusImpl variable.
		/// </summary>
		float IApftvDispersionRadius.Value
		{
			get { return (m_Value); }
			set { m_Value = value; }
		}

		bool IApftvDispersionRadius.Active
		{
			get { return (m_Active); }
			set { m_Active = value; }
		}

		#endregion

		#region ICloneable-Members
		/// <summary>
		/// Both fields are value types, so the copy shares nothing with this instance.
		/// </summary>
		object ICloneable.Clone()
		{
			DispersionRadiusImpl neu = new DispersionRadiusImpl();

			neu.m_Value = m_Value;
			neu.m_Active = m_Active;

			return (neu);
		}
		#endregion
	}
}
