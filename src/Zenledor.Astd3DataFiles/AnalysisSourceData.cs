/*
 * Holds one device's data inside an inspection file: inspection times, identifiers, status words,
 * per-channel states and the device's synchro waves and vibro, tacho and regime channels. Property
 * setters first call CheckModify, and the public Create methods first call CheckAddNewEntity;
 * synchro waves and vibro channels also get an index from the file before being appended to this
 * object's growing arrays. Channel states travel to and from a single long, two bits per channel,
 * through ParseChannelStates and MakeChannelStates. SetModifyFags passes the edit flags down to
 * every child object, and InspectionWave only accepts synchro waves that belong to its own device.
 */
using System;
using System.Text;

using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
	internal class DeviceData: InspectionRouteObjectBase, IDeviceData
	{
        /// <summary>
        /// 32 slots of two bits each fill all 64 bits of the long used by ParseChannelStates and
        /// MakeChannelStates.
        /// </summary>
        private int CHANNEL_STATES_SIZE = 32;
        private int VIBRO_CHANNEL_COUNT = 28;
        private int TACHO_CHANNEL_COUNT = 4;
        /// <summary>
        /// Upper limits on how many channels of each kind _CreateNew* will append before throwing.
        /// </summary>
        private int REGIME_CHANNEL_COUNT = 200;
    
		private Guid	m_InspID;
		private Astd3InspectionFile m_File;
        /// <summary>
        /// Handed to each vibro channel's InspectionWave so it can look this device up in the
        /// file's Devices.
        /// </summary>
        private uint m_DeviceID;

		private DateTime		m_BeginInspectionTime;
		private DateTime		m_EndInspectionTime;
		private uint			m_DeviceNumber;
		private DataSourceTypes	m_DeviceType;
		private ushort			m_InspectionStatus;
		private ushort			m_ConnectionStatus;
		private MachineRegimeTypes	m_MachineRegimeType;  
		private ChannelStateTypes[] m_ChannelStates;
		private ISynchroWave[] m_SynchroWaves;
		private IVibroChannelData[] m_VibroChannels;
		private IParameterChannelData[] m_TachoChannels;
		private IParameterChannelData[] m_RegimeChannels;

		internal DeviceData( Astd3InspectionFile file, uint deviceID )
		{
            m_File = file;
            m_DeviceID = deviceID;

            m_ChannelStates = new ChannelStateTypes[CHANNEL_STATES_SIZE];
		    for(int i = 0; i < CHANNEL_STATES_SIZE; i++)
                m_ChannelStates[i] = ChannelStateTypes.Undefined;

			// Arrays start empty rather than null, so the foreach loops and Length-based appends
			// work before anything is added.
			m_SynchroWaves = new ISynchroWave[0];
			m_VibroChannels = new IVibroChannelData[0];
			m_TachoChannels = new IParameterChannelData[0];
			m_RegimeChannels = new IParameterChannelData[0];

            // Begin and end times start at a fixed default rather than DateTime.MinValue until a
            // caller sets them.
            m_BeginInspectionTime = new DateTime(1900, 1, 1);
            m_EndInspectionTime = new DateTime(1900, 1, 1);
		}
		
		internal override void SetModifyFags(bool fCanModify, bool fCanAddNewEntity)
		{
			base.SetModifyFags (fCanModify, fCanAddNewEntity);

			// The casts require each element to be the concrete class this type creates; an
			// element of another type gives null from "as" and throws on the call.
			foreach( ISynchroWave synchroWave in m_SynchroWaves )
				(synchroWave as SynchroWave).SetModifyFags( fCanModify, fCanAddNewEntity );

			foreach( IVibroChannelData channel in m_VibroChannels )
				(channel.Signal as Signal).SetModifyFags( fCanModify, fCanAddNewEntity );
			
			foreach( IParameterChannelData channel in m_TachoChannels )
				(channel as ParameterChannelData).SetModifyFags( fCanModify, fCanAddNewEntity );
			
			foreach( IParameterChannelData channel in m_RegimeChannels )
				(channel as ParameterChannelData).SetModifyFags( fCanModify, fCanAddNewEntity );
		}

		/// <summary>
		/// Reads slot i from bits 2i and 2i+1, lowest bits first, and stores the two-bit value
		/// minus one as the enum. Example: 14 (binary 1110) gives slot 0 the value 2-1=1 and slot 1
		/// the value 3-1=2.
		/// </summary>
		internal void ParseChannelStates( long nChannelStates )
		{
		    for(int i = 0; i < CHANNEL_STATES_SIZE; i++)
		    {
                // Masking with 3 keeps only the current slot; the top slot is read correctly even
                // though its bits include the sign bit.
                long nState = nChannelStates & 3;
                if(i < VIBRO_CHANNEL_COUNT + TACHO_CHANNEL_COUNT + 1)
                    m_ChannelStates[i] = (ChannelStateTypes)(nState-1);
                else
                    m_ChannelStates[i] = ChannelStateTypes.Undefined;
                nChannelStates >>= 2;
		    }
		}

		/// <summary>
		/// Inverse of ParseChannelStates: walks from the highest slot down, shifting left before
		/// adding, so slot 0 ends in the lowest two bits. Example: states 1 and 2 in slots 0 and 1,
		/// the rest treated as 0, give (2+1)&lt;&lt;2... i.e. 3&lt;&lt;2 + 2 = 14.
		/// </summary>
		internal long MakeChannelStates()
		{
		    long nChannelStates = 0;
		    long nState = 0;
		    for(int i = CHANNEL_STATES_SIZE-1; i >= 0; i--)
		    {
                nChannelStates <<= 2;
			    if(i < VIBRO_CHANNEL_COUNT + TACHO_CHANNEL_COUNT + 1)
				    nState = (int)m_ChannelStates[i] + 1;
			    else 
				    nState = 0;
			    nChannelStates += nState;
		    }
        return nChannelStates;
		}
 
		/// <summary>
		/// Rebuilds the array without every wave whose Index equals index, keeping order, and
		/// lowers each later Index by one so indices stay contiguous. Example: indices 0,1,2 with
		/// index 1 become 0,1.
		/// </summary>
		internal void OnDeleteSynchroWave( int index )
		{
			ISynchroWave[] synchroWaves = m_SynchroWaves;
			m_SynchroWaves = new ISynchroWave[0];

			foreach( ISynchroWave synchroWave in synchroWaves )
			{
				int i = (synchroWave as SynchroWave).Index;
				if( i != index )
				{
					int length = m_SynchroWaves.Length;
					Array.Resize<ISynchroWave>( ref m_SynchroWaves, length + 1 );
					m_SynchroWaves[length] = synchroWave;

					if( i > index )
					{
						(synchroWave as SynchroWave).Index = i - 1;
					}
				}
			}
		}

		/// <summary>
		/// Appends with no count limit; the index is the one the file assigned in
		/// CreateNewSynchroWave.
		/// </summary>
		internal ISynchroWave _CreateNewSynchroWave( int synchroWaveIndex )
		{
			int length = m_SynchroWaves.Length;
			Array.Resize<ISynchroWave>( ref m_SynchroWaves, length + 1 );

			SynchroWave synchroWave = new SynchroWave( m_File, synchroWaveIndex );
			m_SynchroWaves[length] = synchroWave;

			return synchroWave;
		}
		
		internal IVibroChannelData _CreateNewVibroChannel( int waveIndex )
		{
			int length = m_VibroChannels.Length;
			
			// The check runs before the array grows, so a refused call leaves m_VibroChannels
			// unchanged.
			if( length >= VIBRO_CHANNEL_COUNT )
				throw new Astd3DataFileException(String.Format(ResourceLoaderStr.GetString("IncorrectChannelCount"),
				                                               VIBRO_CHANNEL_COUNT));				
				
			Array.Resize<IVibroChannelData>( ref m_VibroChannels, length + 1 );
			InspectionVibroChannelData vibroChannelData = new InspectionVibroChannelData( m_File, m_DeviceID, waveIndex );
			m_VibroChannels[length] = vibroChannelData;

			return vibroChannelData;
		}
		
		internal IParameterChannelData _CreateNewTachoChannel()
		{
			int length = m_TachoChannels.Length;
			
			// At most TACHO_CHANNEL_COUNT (4) tacho channels; the array is only grown after this
			// check passes.
			if( length >= TACHO_CHANNEL_COUNT )
				throw new Astd3DataFileException(String.Format(ResourceLoaderStr.GetString("IncorrectChannelCount"),
				                                               TACHO_CHANNEL_COUNT));				
				
			Array.Resize<IParameterChannelData>( ref m_TachoChannels, length + 1 );
            
            ParameterChannelData parameterChannelData = new ParameterChannelData(SignalTypes.Tacho);
			m_TachoChannels[length] = parameterChannelData;

			return parameterChannelData;
		}
		
		internal IParameterChannelData _CreateNewRegimeChannel()
		{
			int length = m_RegimeChannels.Length;
			
			// At most REGIME_CHANNEL_COUNT (200) regime channels.
			if( length >= REGIME_CHANNEL_COUNT )
				throw new Astd3DataFileException(String.Format(ResourceLoaderStr.GetString("IncorrectChannelCount"),
				                                               REGIME_CHANNEL_COUNT));				
				
			Array.Resize<IParameterChannelData>( ref m_RegimeChannels, length + 1 );
            
            ParameterChannelData parameterChannelData = new ParameterChannelData(SignalTypes.Regime);
			m_RegimeChannels[length] = parameterChannelData;

			return parameterChannelData;
		}
		
		
		#region IDeviceData Members

		public Guid InspID 
		{
			get 
            {
				return m_InspID;
			}
			set 
            {
				CheckModify();
				m_InspID = value;
			}
		}

		DateTime IDeviceData.BeginInspectionTime 
		{
			get 
            {
				return m_BeginInspectionTime;
			}
			set 
            {
				CheckModify();
				m_BeginInspectionTime = value;
			}
		}

		DateTime IDeviceData.EndInspectionTime 
		{
			get 
            {
				return m_EndInspectionTime;
			}
			set 
            {
				CheckModify();
				m_EndInspectionTime = value;
			}
		}

		uint IDeviceData.DeviceNumber 
		{
			get 
            {
				return m_DeviceNumber;
			}
			set 
            {
				CheckModify();
				m_DeviceNumber = value;
			}
		}

		DataSourceTypes IDeviceData.DeviceType 
		{
			get 
            {
				return m_DeviceType;
			}
			set 
            {
				CheckModify();
				m_DeviceType = value;
			}
		}

		ushort IDeviceData.InspectionStatus 
		{
			get 
            {
				return m_InspectionStatus;
			}
			set 
            {
				CheckModify();
				m_InspectionStatus = value;
			}
		}

		ushort IDeviceData.ConnectionStatus 
		{
			get 
            {
				return m_ConnectionStatus;
			}
			set 
            {
				CheckModify();
				m_ConnectionStatus = value;
			}
		}

		MachineRegimeTypes IDeviceData.MachineRegimeType 
		{
			get 
            {
				return m_MachineRegimeType;
			}
			set 
            {
				CheckModify();
				m_MachineRegimeType = value;
			}
		}

		ChannelStateTypes[] IDeviceData.ChannelStates 
		{
			get 
            {
				return m_ChannelStates;
			}
			set 
            {
				CheckModify();
                // The replacement must have exactly CHANNEL_STATES_SIZE entries, because
                // ParseChannelStates and MakeChannelStates index all 32 slots.
                if (value == null || value.Length != CHANNEL_STATES_SIZE)
					throw new ArgumentException();

				// Stores the caller's array itself, so later writes to its elements change this
				// device's states.
				m_ChannelStates = value;
			}
		}

		ISynchroWave[] IDeviceData.SynchroWaves 
		{
			get 
            {
				return m_SynchroWaves;
			}
		}


		IVibroChannelData[] IDeviceData.VibroChannels
		{
			get 
            {
				return m_VibroChannels;
			}
		}
		
		IParameterChannelData[] IDeviceData.TachoChannels
		{
			get 
            {
				return m_TachoChannels;
			}
		}

		IParameterChannelData[] IDeviceData.RegimeChannels
		{
			get 
            {
				return m_RegimeChannels;
			}				
		}

		ISynchroWave IDeviceData.CreateNewSynchroWave()
		{
			// The permission check comes before the file call, so a refused add leaves the file
			// without a new synchro wave.
			CheckAddNewEntity();
			
			// The file's returned number becomes the new SynchroWave's Index, which
			// OnDeleteSynchroWave later compares and renumbers.
			int effectId = m_File.AddNewSynchroWave();
			return _CreateNewSynchroWave( effectId );
		}

		IVibroChannelData IDeviceData.CreateNewVibroChannel()
		{
			CheckAddNewEntity();
            
            // The file allocates the wave slot, and its index goes to the channel's
            // InspectionWave.
            int waveIndex = m_File.AddNewWave();
			return _CreateNewVibroChannel(waveIndex);
		}

		IParameterChannelData IDeviceData.CreateNewTachoChannel()
		{
			CheckAddNewEntity();
			
			return _CreateNewTachoChannel();
		}

		IParameterChannelData IDeviceData.CreateNewRegimeChannel()
		{
			CheckAddNewEntity();
			
			return _CreateNewRegimeChannel();
		}

		#endregion
	}
	
	/// <summary>
	/// A vibro channel whose signal is an InspectionWave tied to one device and one wave index in
	/// the file.
	/// </summary>
	internal class InspectionVibroChannelData: VibroChannelData
	{		
		internal InspectionVibroChannelData(Astd3InspectionFile file, uint deviceID, int waveIndex)
		{			
			m_Signal = new InspectionWave(file, deviceID, waveIndex);
		}
	}
	
	/// <summary>
	/// A wave that knows its owning device, so synchro wave references can be limited to that
	/// device.
	/// </summary>
	internal class InspectionWave: Wave
	{				
		private uint m_DeviceID;
		
		internal InspectionWave(Astd3InspectionRouteFilesBase file, uint deviceID, int waveIndex): base(file, waveIndex)
		{
			m_DeviceID = deviceID;
		}

		internal override void _AddReferenceToSynchroWave( ISynchroWave synchroWave )
		{
			// Requires the file to be an Astd3InspectionFile with an entry for m_DeviceID; a
			// synchro wave from another device is rejected with an exception.
			ISynchroWave[] arSynchroWave = (m_File as Astd3InspectionFile).Devices[m_DeviceID].SynchroWaves;
            if (Array.IndexOf<ISynchroWave>(arSynchroWave, synchroWave) == -1)
				throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectSynchroWaveReference"));
			
			// Adding a wave that is already referenced does nothing, so its reference count is
			// raised only once per wave.
			if (Array.IndexOf<ISynchroWave>(m_SynchroWaves, synchroWave) == -1)
			{
				int length = m_SynchroWaves.Length;
                Array.Resize<ISynchroWave>(ref m_SynchroWaves, length + 1);
				m_SynchroWaves[length] = synchroWave;
				(synchroWave as SynchroWave).AddReferenceCount();
			}
		}
	}
}
