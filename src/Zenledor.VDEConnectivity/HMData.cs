/*
 * Keeps one data group and moves it to and from files by binary serialization. Load replaces the
 * held group with the one read from a file, binding only the group's own types through
 * HMDataBinder. Store writes the held group, and StoreToTmp writes it under a new random name in
 * the temp folder and returns that path. DataGroupDO creates an empty group when none is held, so
 * a caller may fill it before storing.
 */
using System;
using System.Runtime.Serialization.Formatters;
using System.IO;
using System.Runtime.Serialization;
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

		public void Load(string fileName)
		{
			if( String.IsNullOrEmpty(fileName) )
			{
				throw new ArgumentException("ErrorFileNameIsNotInitialised");
			}

            BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new HMDataBinder();

			using ( FileStream src = new FileStream(fileName, FileMode.Open, FileAccess.Read) )
			{
				// If reading or the cast fails, the exception leaves the previously held group in
				// place.
				m_DataGroup = (HMDataGroupDO)bf.Deserialize(src); 

				src.Close();
			}
		}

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

		/// <summary>
		/// Admits only the types a stored data group holds; a file naming any other type fails to load.
		/// </summary>
		private sealed class HMDataBinder : SerializationBinder
		{
			private static readonly Type[] s_AllowedTypes = new Type[] {
				typeof(HMDataGroupDO), typeof(HMDataGroupDO[]),
				typeof(HMMachineDataDO), typeof(HMMachineDataDO[]),
				typeof(HMDataDO), typeof(HMDataDO[]),
				typeof(Guid)
			};

			public override Type BindToType(string assemblyName, string typeName)
			{
				// Only the simple assembly name is kept, so version and culture do not affect
				// binding; an unresolved name gives null, which is not in the list and is refused
				// as well.
				Type type = Type.GetType(typeName + ", " + new System.Reflection.AssemblyName(assemblyName).Name, false);
				if( Array.IndexOf(s_AllowedTypes, type) < 0 )
				{
					throw new SerializationException(typeName);
				}
				return type;
			}
		}
	}
}
