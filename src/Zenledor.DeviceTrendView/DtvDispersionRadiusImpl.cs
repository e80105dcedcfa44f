/*
 * Holds a float radius value and an on/off flag, reachable only through the explicit
 * IDtvDispersionRadius members. Clone copies both fields into a new, independent instance.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.DeviceTrendView
{
    [Serializable()]
    [Guid("74E94657-62B1-43bc-BD64-7B4914CB0994")]
    [ComVisible(true)]
	public sealed class DtvDispersionRadiusImpl : IDtvDispersionRadius, ICloneable
	{
		float m_Value;

        float IDtvDispersionRadius.Value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}


		bool m_Active;

        bool IDtvDispersionRadius.Active
		{
			get { return m_Active; }
			set { m_Active = value; }
		}




        #region IClonable Members

        /// <summary>
        /// Both fields are value types, so the copy shares nothing with the source, and later
        /// changes to either object do not show in the other.
        /// </summary>
        object ICloneable.Clone()
        {
            DtvDispersionRadiusImpl temp = new DtvDispersionRadiusImpl();
            temp.m_Value = this.m_Value;
            temp.m_Active = this.m_Active;
            return temp;

        }

        #endregion
    }
}
