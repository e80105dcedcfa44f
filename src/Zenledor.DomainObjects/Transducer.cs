using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A transducer (sensor) of a channel or of a portable device, with its model.
	/// </summary>
	[Serializable]
	public class Transducer : Description
	{
		private TransducerModel m_Model;
		private float m_Sensitivity;
		private float m_Offset;
		private string m_SerialNumber = string.Empty;

		public TransducerModel Model
		{
			get { return m_Model; }
			set { SetValue(ref m_Model, value); }
		}

		public float Sensitivity
		{
			get { return m_Sensitivity; }
			set { SetValue(ref m_Sensitivity, value); }
		}

		public float Offset
		{
			get { return m_Offset; }
			set { SetValue(ref m_Offset, value); }
		}

		public string SerialNumber
		{
			get { return m_SerialNumber; }
			set { SetValue(ref m_SerialNumber, value); }
		}
	}
}
