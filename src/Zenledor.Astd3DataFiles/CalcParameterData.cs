/*
 * Holds one calculated parameter (its value, measurement time, properties and validity), as
 * created by Signal.CreateCalcParameter and RelativeBandData._CreatePhase. Setters call
 * CheckModify first, so writes throw once the owner has locked the object.
 */
using System;

using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd3DataFiles
{
	internal class CalcParameterData : InspectionRouteObjectBase, ICalcParameterData
	{
        protected DateTime m_MeasurementTime;
        protected ParameterProperties m_Properties;
        protected float m_Value;
		protected ValidityDataTypes m_Validity;
 
		internal CalcParameterData()
		{
			m_Properties = new ParameterProperties();
            m_MeasurementTime = new DateTime(1900, 1, 1);
		}

        #region ICalcParameterData members

        public DateTime MeasurementTime
		{
			get
			{
				return m_MeasurementTime;
			}
			set
			{
				CheckModify();
				m_MeasurementTime = value;
			}
		}

		public ParameterProperties Properties
		{
			get
			{
				return m_Properties;
			}
			set
			{
				CheckModify();
				m_Properties = value;
			}
		}

		public float Value
		{
			get
			{
				return m_Value;
			}

			set
			{
				CheckModify();
				m_Value = value;
			}
		}

		public ValidityDataTypes Validity
		{
			get
			{
				return m_Validity;
			}
			set
			{
				// Unlike the other setters this skips CheckModify, so validity stays writable
				// after locking.
				m_Validity = value;
			}
		}
        #endregion

    }
}
