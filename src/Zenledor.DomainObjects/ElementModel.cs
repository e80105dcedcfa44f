using System;
using System.IO;
using System.Runtime.Serialization;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// An element model: the device type it is measured with, whether its points share measures
	/// and bands, manufacturer and scheme picture.
	/// </summary>
	[Serializable]
	public class ElementModel : Description
	{
		private DataSourceTypes m_DeviceType;
		private bool m_IsSameMeasures;
		private bool m_IsSameBands;
		private string m_Manufacturer = string.Empty;
		/// <summary>
		/// The stream itself is not serialized (a MemoryStream would cross Remoting as a reference to
		/// the other side's stream): its bytes are, and the copy gets a new stream at position 0.
		/// </summary>
		[NonSerialized]
		private MemoryStream m_Picture = new MemoryStream();
		private byte[] m_PictureData;

		public ElementModel(DataSourceTypes deviceType, bool isSameMeasures, bool isSameBands)
		{
			m_DeviceType = deviceType;
			m_IsSameMeasures = isSameMeasures;
			m_IsSameBands = isSameBands;
		}

		public DataSourceTypes DeviceType
		{
			get { return m_DeviceType; }
		}

		public bool IsSameMeasures
		{
			get { return m_IsSameMeasures; }
		}

		public bool IsSameBands
		{
			get { return m_IsSameBands; }
		}

		public string Manufacturer
		{
			get { return m_Manufacturer; }
			set { SetValue(ref m_Manufacturer, value); }
		}

		public MemoryStream Picture
		{
			get { return m_Picture; }
		}

		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
			m_PictureData = m_Picture.ToArray();
		}

		[OnSerialized]
		private void OnSerialized(StreamingContext context)
		{
			m_PictureData = null;
		}

		[OnDeserialized]
		private void OnDeserialized(StreamingContext context)
		{
			m_Picture = new MemoryStream();
			if (m_PictureData != null)
			{
				m_Picture.Write(m_PictureData, 0, m_PictureData.Length);
				m_Picture.Position = 0;
			}
			m_PictureData = null;
		}
	}
}
