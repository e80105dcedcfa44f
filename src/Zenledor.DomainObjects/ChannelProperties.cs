using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A measuring channel of a point: its direction, synchronisation group and angle.
	/// </summary>
	[Serializable]
	public class ChannelProperties : Description
	{
		private DirectionTypes m_Direction;
		private int m_SyncroId;
		private int m_Angle;

		public ChannelProperties()
		{
		}

		public DirectionTypes Direction
		{
			get { return m_Direction; }
			set { SetValue(ref m_Direction, value); }
		}

		/// <summary>
		/// Synchronisation group of the channel; channels of one group are measured together.
		/// </summary>
		public int SyncroId
		{
			get { return m_SyncroId; }
			set { SetValue(ref m_SyncroId, value); }
		}

		/// <summary>
		/// Mounting angle of the transducer, in degrees.
		/// </summary>
		public int Angle
		{
			get { return m_Angle; }
			set { SetValue(ref m_Angle, value); }
		}
	}
}
