using System;
using System.Runtime.Serialization.Formatters;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;


namespace Zenledor.VDEConnectivity
{
	public sealed class HMData
	{
		#region Construction
		
		public HMData()
		{
			m_DataGroup = null;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The file must hold a serialized HMDataGroupDO, or the cast throws. FileMode.Open throws
		/// if the file is missing. The loaded group replaces the current one.
		/// </summary>
		public void Load(string fileName)
		{
			if( String.IsNullOrEmpty(fileName) )
			{
				throw new ArgumentException("ErrorFileNameIsNotInitialised");
			}

            BinaryFormatter bf = new BinaryFormatter();

			using ( FileStream src = new FileStream(fileName, FileMode.Open, FileAccess.Read) )
			{
				m_DataGroup = (HMDataGroupDO)bf.Deserialize(src); 

				src.Close();
			}
		}

		/// <summary>
		/// Nothing here deletes the temp file, and the returned path is the only reference to it.
		/// </summary>
		public string StoreToTmp()
		{
			string sTmpPath = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName();

			if( String.IsNullOrEmpty(sTmpPath) )
			{
				throw new InvalidDataException("ErrorCannotGetTmpFileName");
			}

			Store(sTmpPath);

			return sTmpPath;
		} 

		/// <summary>
		/// FileMode.Create overwrites any existing file.
		/// </summary>
		public void Store(string fileName)
		{
            BinaryFormatter bf = new BinaryFormatter();

			using ( FileStream dst = new FileStream(fileName, FileMode.Create, FileAccess.Write) )
			{
				bf.Serialize(dst, m_DataGroup);

                dst.Close();
			}
		}

		#endregion

		#region Public Properties

		public IHMDataGroupDO DataGroupDO
		{
			get 
			{ 
				// Lazily creates an empty group, so this getter never returns null.
				if( null == m_DataGroup )
				{
					m_DataGroup = new HMDataGroupDO();		
				}

				return m_DataGroup;
			}
		}
		#endregion

		#region Private Data Members

		private HMDataGroupDO  m_DataGroup;
		#endregion
	}
}
