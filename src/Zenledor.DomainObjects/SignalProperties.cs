using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A signal parameter (wave, envelope, long signal): adds the signal type.
	/// </summary>
	[Serializable]
	public class SignalProperties : ParameterProperties
	{
		private SignalTypes m_SignalType;

		public SignalProperties()
		{
		}

		public SignalTypes SignalType
		{
			get { return m_SignalType; }
			set { SetValue(ref m_SignalType, value); }
		}

		protected override void CopyTo(ParameterProperties target)
		{
			base.CopyTo(target);
			((SignalProperties)target).m_SignalType = m_SignalType;
		}

		/// <summary>
		/// Also takes the signal type when source is a signal.
		/// </summary>
		public override void CopyDomainProperties(ParameterProperties source)
		{
			base.CopyDomainProperties(source);
			SignalProperties signal = source as SignalProperties;
			if (signal != null)
			{
				SignalType = signal.m_SignalType;
			}
		}
	}
}
