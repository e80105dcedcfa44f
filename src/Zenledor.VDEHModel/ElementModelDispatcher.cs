/*
 * Keeps one element model's measurement points, with their channels, signals, monitoring formulas,
 * bands, phases, calculation parameters and parameter regions, in Guid-keyed dictionaries so
 * callers can look any of them up by identifier. Each Set method attaches the new object to its
 * owner in the domain graph, such as a point's Channels, a signal's Formulas, Bands or
 * CalcParameters, or a band's Phase, and also registers it in the matching dictionary. When the
 * element model's IsSameBands flag is set, formulas and calculation parameters are copied to the
 * same-typed signal of every other point. When IsSameMeasures is set, signal properties are copied
 * the same way. Unload serializes the model and every dictionary into a temporary file for this
 * instance and then drops all references; Load reads them back, so the other members are meant to
 * be used only between Load and Unload.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization.Formatters.Binary;

using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;

namespace Zenledor.VDEHModel
{
	/// <summary>
	/// Summary description for ElementModelDispatcher.
	/// </summary>
	internal class ElementModelDispatcher: CommonNodeDispatcher
	{
		/// <summary>
		/// The element model whose Properties flags IsSameMeasures and IsSameBands decide how
		/// signals, formulas and parameters are shared between points; it is null between Unload
		/// and Load.
		/// </summary>
		private ElementModelDO m_ElementModelDO;

		/// <summary>
		/// Path of this instance's cache file, which Unload writes and Load reads; it is set once
		/// in the constructor from a client-mode FileCache and deleted by the finalizer.
		/// </summary>
		private readonly string m_TemporaryFileName = "";
		/// <summary>
		/// Wave signals keyed by DOIdentifier; filled when channels are registered through
		/// SetModelPoint or SetChannel.
		/// </summary>
		private Dictionary<Guid, WaveDO> m_ODWavesArray = new Dictionary<Guid, WaveDO>();
		/// <summary>
		/// Envelope signals keyed by DOIdentifier; filled the same way as the wave dictionary.
		/// </summary>
		private Dictionary<Guid, EnvelopeDO> m_ODEnvelopesArray = new Dictionary<Guid, EnvelopeDO>();
		/// <summary>
		/// Bands keyed by DOIdentifier and filled by SetBand; SetPhase and SetRegion look up their
		/// parent band here.
		/// </summary>
		private Dictionary<Guid, BandDO> m_ODBandsArray = new Dictionary<Guid, BandDO>();
		/// <summary>
		/// Phase parameters keyed by DOIdentifier; SetPhase removes a band's previous phase from
		/// here before it registers the new one.
		/// </summary>
		private Dictionary<Guid, CalcParameterDO> m_ODPhaseArray = new Dictionary<Guid, CalcParameterDO>();
		/// <summary>
		/// Calculation parameters keyed by DOIdentifier; the public SetCalcParameter passes this
		/// dictionary as the target of the private overload.
		/// </summary>
		private Dictionary<Guid, CalcParameterDO> m_ODCalcParametersArray = new Dictionary<Guid, CalcParameterDO>();

		/// <summary>
		/// Bundles the element model and every lookup dictionary into one object graph so
		/// BinaryFormatter can write and read them in a single call; BinaryFormatter requires the
		/// [Serializable] attribute here and on every domain object the graph reaches.
		/// </summary>
		[Serializable]
		private sealed class StructForSave
		{
			public ElementModelDO       SvElementModelDO;
			//устанавливается сюда всё, что будет отслежено в HierarchivalModel, и создано выше компонентой.
			public Dictionary<Guid, ModelPointDO> SvODModelPoints;
			public Dictionary<Guid, ChannelDO> SvODChannels;
			public Dictionary<Guid, MonitoringFormulaDO> SvODMFormulasArray;
			public Dictionary<Guid, WaveDO> SvODWavesArray;
			public Dictionary<Guid, EnvelopeDO> SvODEnvelopesArray;
			public Dictionary<Guid, BandDO> SvODBandsArray;
			public Dictionary<Guid, CalcParameterDO> SvODPhaseArray;
			public Dictionary<Guid, CalcParameterDO> SvODCalcParametersArray;
			public Dictionary<Guid, ParamRegionDO> SvODPRegionsArray;
		}
		/// <summary>
		/// Holds the snapshot from LinkDataForSaved or LoadDataFromFile until CacheDataToFile
		/// serializes it and resets it to null.
		/// </summary>
		private StructForSave m_sSave;
		//record structure for save struct and save the struct into the temperory file.

		#region Methods implementing for save and load functions
		private void LinkDataForSaved()
		{
			// Stores the current field references, not copies of the dictionaries, so entries
			// added later are still seen by the snapshot; any code that assigns a new object to
			// one of these fields must call this again, or Unload will save the old object.
			m_sSave = new StructForSave();
			m_sSave.SvElementModelDO = m_ElementModelDO;
			m_sSave.SvODModelPoints = m_ODModelPoints;
			m_sSave.SvODChannels = m_ODChannels;
			m_sSave.SvODMFormulasArray = m_ODMFormulasArray;
			m_sSave.SvODWavesArray = m_ODWavesArray;
			m_sSave.SvODEnvelopesArray = m_ODEnvelopesArray;
			m_sSave.SvODBandsArray = m_ODBandsArray;
			m_sSave.SvODPhaseArray = m_ODPhaseArray;
			m_sSave.SvODCalcParametersArray = m_ODCalcParametersArray;
			m_sSave.SvODPRegionsArray = m_ODPRegionsArray;
		}

		/// <summary>
		/// Writes the snapshot to the temporary file, truncating any earlier content
		/// (FileMode.Create) and allowing no other access while the stream is open.
		/// </summary>
		private void CacheDataToFile()
		{
			//ОЧень нужный кусок - сохранить в бинарный формат так, как есть!!!
			Stream fs = new FileStream( m_TemporaryFileName, FileMode.Create,
				FileAccess.Write, FileShare.None );
			BinaryFormatter bf = new BinaryFormatter(); 
			//Binary
			bf.Serialize( fs, m_sSave );
			// Closing flushes the serialized bytes, so the file is complete on disk before the
			// in-memory references are dropped.
			fs.Close();
			// we don't need that details - just as well may delete - file
			// should be deleted with unloading of the OwnerModelDispatcher
			m_sSave = null;
			// From here until Load, the model and every dictionary field are null, and the
			// temporary file is this dispatcher's only copy of the state; any member that reads
			// these fields throws or returns null.
			m_ElementModelDO = null;
			m_ODModelPoints = null;
			m_ODChannels = null;
			m_ODMFormulasArray = null;
			m_ODWavesArray = null;
			m_ODEnvelopesArray = null;
			m_ODBandsArray = null;
			m_ODPhaseArray = null;
			m_ODCalcParametersArray = null;
			m_ODPRegionsArray = null;
		}
		//Save the struct into the temperory file.

		private void LoadDataFromFile( )
		{
			// Reads back the object written by CacheDataToFile; if the file holds another type,
			// the as cast gives null and the assignments below throw NullReferenceException.
			using ( Stream fs = File.OpenRead( m_TemporaryFileName ) ) 
			{
				BinaryFormatter bf = new BinaryFormatter();
				m_sSave = bf.Deserialize( fs ) as StructForSave;
				fs.Close();
			}
			// Restores every field from the snapshot; m_sSave keeps pointing to the same
			// dictionaries, so the next Unload saves their current contents.
			m_ElementModelDO = m_sSave.SvElementModelDO;
			m_ODModelPoints = m_sSave.SvODModelPoints;
			m_ODChannels = m_sSave.SvODChannels;
			m_ODMFormulasArray = m_sSave.SvODMFormulasArray;
			m_ODWavesArray = m_sSave.SvODWavesArray;
			m_ODEnvelopesArray = m_sSave.SvODEnvelopesArray;
			m_ODBandsArray = m_sSave.SvODBandsArray;
			m_ODPhaseArray = m_sSave.SvODPhaseArray;
			m_ODCalcParametersArray = m_sSave.SvODCalcParametersArray;
			m_ODPRegionsArray = m_sSave.SvODPRegionsArray;
		}
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="elementModelDO">Domain Element Model</param>
		public ElementModelDispatcher(ElementModelDO elementModelDO)
		{
			m_ElementModelDO = elementModelDO;

			// Every dispatcher gets its own file name from the client cache; it is traced with the
			// same [Hmodel][Load/Unload] tag that Load and Unload use.
			FileCache fileCache = new FileCache( VDECommon.CacheMode.Client );
			m_TemporaryFileName = fileCache.GetTempFileNameInCache;
			Trace.WriteLine( String.Format( "[Hmodel][Load/Unload] ElementModelDispatcher::TmpFileName = {0}", m_TemporaryFileName ) );

			// Binds the snapshot to the fields right away, so the first Unload has something to
			// serialize even if Load was never called.
			LinkDataForSaved();
		}
		/// <summary>
		/// Deletes the cache file when the garbage collector finalizes this instance; File.Delete
		/// does not throw when the file does not exist.
		/// </summary>
		~ElementModelDispatcher()
		{
			System.IO.File.Delete( m_TemporaryFileName );
		}

		#region CommonNodeDispatcher methods implementation
		/// <summary>
		/// The state is restored before base.Load runs, so the base class sees the filled
		/// dictionaries, and the trace reads the name from the restored model.
		/// </summary>
		public override void Load()
		{
			LoadDataFromFile();

			base.Load ();
			Trace.WriteLine( String.Format( "[Hmodel][Load/Unload] ElementModelDispatcher::Load() Name = {0}", m_ElementModelDO.Properties.Name ) );
		}

		/// <summary>
		/// The name is logged first because CacheDataToFile nulls m_ElementModelDO; base.Unload
		/// runs only after the state is on disk.
		/// </summary>
		public override void Unload()
		{
			Trace.WriteLine( String.Format( "[Hmodel][Load/Unload] ElementModelDispatcher::Unload() Name = {0}", m_ElementModelDO.Properties.Name ) );
			CacheDataToFile();
			base.Unload();
		}
		#endregion

		#region Interface
		/// <summary>
		/// Get Dispather ElementModelDO
		/// </summary>
		/// <returns></returns>
		public ElementModelDO GetElementModelDO()
		{
			return m_ElementModelDO;
		}

		/// <summary>
		/// Create and set model point dispatcher
		/// </summary>
		/// <param name="pointId">Dispatcher point identifier</param>
		/// <param name="pointDO">Domain Model Point</param>
		public override ModelPointDO SetModelPoint(Guid pointId, ModelPointDO pointDO)
		{
			// Looks for an entry whose point has the same Properties.Identifier as the new point,
			// under any key; Guid.Empty means none was found.
			Guid identifier = Guid.Empty;
			foreach( KeyValuePair<Guid, ModelPointDO> kvp in m_ODModelPoints )
			{
				if( kvp.Value.Properties.Identifier == pointDO.Properties.Identifier )
				{
					identifier = kvp.Key;
					break;
				}
			}
			// Removing the old entry lets one Properties.Identifier map to only one key. For
			// example, registering point P with Identifier X under key B while X sits under key A
			// removes A and adds B. A pointId already used by a point with a different Identifier
			// makes Add throw ArgumentException.
			if( identifier != Guid.Empty )
			{
				m_ODModelPoints.Remove( identifier );
			}
			m_ODModelPoints.Add( pointId, pointDO );

			// Registers each channel and its signal. A channel whose DOIdentifier is already known
			// is not replaced, but its signal is still processed.
			foreach( ChannelDO channel in pointDO.Channels )
			{
				if( m_ODChannels.ContainsKey( channel.DOIdentifier ) == false )
					m_ODChannels.Add( channel.DOIdentifier, channel );

				// Every channel must be a VibroChannelDO. Any other type throws
				// NullReferenceException after the point and the earlier channels have already
				// been registered.
				VibroChannelDO vchannel = channel as VibroChannelDO;
				if( vchannel == null )
					throw new NullReferenceException( "Type of object is not VibroChannelDO" ); 

				// With IsSameMeasures set, this channel's signal properties are pushed to every
				// same-typed signal of the registered points.
				if( m_ElementModelDO.Properties.IsSameMeasures )
				{
					CopySignalProperties( vchannel );
				}

				// A wave is registered, and its Properties and Spectrum handlers attached, only
				// the first time its DOIdentifier is seen, so the handlers are not attached twice
				// through this path.
				if( ( m_ODWavesArray.ContainsKey( vchannel.SignalDO.DOIdentifier ) == false ) && ( vchannel.SignalDO is WaveDO ) )
				{
					WaveDO wave = vchannel.SignalDO as WaveDO;
					if( wave != null )
					{
						m_ODWavesArray.Add( wave.DOIdentifier, wave );
						wave.Properties.PropertyChanged += new Zenledor.DomainObjects.Description.PropertyChangedEventHandler( WavePropertyChanged );
						wave.Properties.Spectrum.PropertyChanged += new Zenledor.DomainObjects.Description.PropertyChangedEventHandler(SpectrumPropertyChanged);
					}
				}
				if( ( m_ODEnvelopesArray.ContainsKey( vchannel.SignalDO.DOIdentifier ) == false ) && ( vchannel.SignalDO is EnvelopeDO ) )
				{
					EnvelopeDO envelope = vchannel.SignalDO as EnvelopeDO;
					if( envelope != null )
					{
						m_ODEnvelopesArray.Add( envelope.DOIdentifier, envelope );
						envelope.Properties.PropertyChanged += new Zenledor.DomainObjects.Description.PropertyChangedEventHandler( EnvelopePropertyChanged );
						envelope.Properties.EnvelopeSpectrum.PropertyChanged += new Zenledor.DomainObjects.Description.PropertyChangedEventHandler(SpectrumPropertyChanged);
					}	
				}
			}
			// Returns the entry just stored, which is pointDO itself.
			return m_ODModelPoints[ pointId ];
		}

		/// <summary>
		/// Get model point dispatcher by identifier
		/// </summary>
		/// <param name="pointId">Dispatcher point identifier</param>
		/// <returns></returns>
		public override ModelPointDO GetModelPoint( Guid pointId )
		{
			ModelPointDO pointDO;
			// TryGetValue leaves pointDO null for an unknown id, so null means the point is not
			// registered.
			m_ODModelPoints.TryGetValue( pointId, out pointDO );
			return pointDO;
		}


		/// <summary>
		/// Set Channel to ModelPoint by Id
		/// </summary>
		/// <param name="pointID"></param>
		/// <param name="channelDO"></param>
		/// <returns></returns>
		public override ChannelDO SetChannel(Guid pointID, ChannelDO channelDO )
		{
			// A new channel is appended to the point's Channels and registered. pointID must be a
			// registered point, or the indexer throws KeyNotFoundException.
			if( m_ODChannels.ContainsKey( channelDO.DOIdentifier ) == false )
			{
				m_ODModelPoints[ pointID ].Channels.Add( channelDO );
				m_ODChannels.Add( channelDO.DOIdentifier, channelDO );
				VibroChannelDO vchannel = channelDO as VibroChannelDO;
				if( vchannel == null )
					throw new NullReferenceException( "Type of object is not VibroChannelDO" ); 

				if( m_ElementModelDO.Properties.IsSameMeasures ) 
				{
					CopySignalProperties( vchannel );
				}

				// Signals are registered by their runtime type, but the handlers below are chosen
				// by the channel's SignalType.
				if( m_ODWavesArray.ContainsKey( vchannel.SignalDO.DOIdentifier ) == false )
				{
					if( vchannel.SignalDO is WaveDO )
						m_ODWavesArray.Add( vchannel.SignalDO.DOIdentifier, vchannel.SignalDO as WaveDO ); 
				}
				if( m_ODEnvelopesArray.ContainsKey( vchannel.SignalDO.DOIdentifier ) == false )
				{
					if( vchannel.SignalDO is EnvelopeDO )
						m_ODEnvelopesArray.Add( vchannel.SignalDO.DOIdentifier, vchannel.SignalDO as EnvelopeDO );
				}	
				// Only Wave and DemMod get change handlers; any other SignalTypes value attaches
				// nothing.
				switch( channelDO.SignalType )
				{
					case SignalTypes.Wave:
					{
						WaveDO wave = vchannel.SignalDO as WaveDO;
						if( null != wave )
						{
							wave.Properties.PropertyChanged += new Zenledor.DomainObjects.Description.PropertyChangedEventHandler( WavePropertyChanged );
							wave.Properties.Spectrum.PropertyChanged += new Zenledor.DomainObjects.Description.PropertyChangedEventHandler(SpectrumPropertyChanged);
						} 
					}
						break;
					case SignalTypes.DemMod:
					{
						EnvelopeDO env = vchannel.SignalDO as EnvelopeDO;
						if( null != env )
						{
							env.Properties.PropertyChanged += new Zenledor.DomainObjects.Description.PropertyChangedEventHandler( EnvelopePropertyChanged );
							env.Properties.EnvelopeSpectrum.PropertyChanged += new Zenledor.DomainObjects.Description.PropertyChangedEventHandler(SpectrumPropertyChanged);
						}
					}
						break;
				}
				return m_ODChannels[ channelDO.DOIdentifier ];
			}

			// For an already known channel nothing is added. Only the IsSameMeasures propagation
			// runs again, and the stored channel is returned, which may be a different object from
			// channelDO.
			VibroChannelDO vchann = channelDO as VibroChannelDO;
			if( vchann == null )
				throw new NullReferenceException( "Type of object is not VibroChannelDO" ); 
			if( m_ElementModelDO.Properties.IsSameMeasures )
			{
				CopySignalProperties( vchann );
			}
			return m_ODChannels[ channelDO.DOIdentifier ];
		}
		/// <summary>
		/// Get channelDO by channelID
		/// </summary>
		/// <param name="channelID"></param>
		/// <returns></returns>
		public override ChannelDO GetChannel(Guid channelID)
		{
			ChannelDO channelDO;
			m_ODChannels.TryGetValue( channelID, out channelDO );
			return channelDO;
		}
		#region Spectra Functions
		/// <summary>
		/// Set Wave for dispatcher point
		/// </summary>
		/// <param name="pointId"></param>
		/// <param name="waveDO"></param>
		/// <returns></returns>
		public WaveDO SetWave( Guid pointId, WaveDO waveDO )
		{
			// Returns the wave already registered under waveDO's DOIdentifier. An identifier that
			// was not registered through SetModelPoint or SetChannel throws KeyNotFoundException.
			return m_ODWavesArray[ waveDO.DOIdentifier ];
		}

		/// <summary>
		/// Get Wave dispatcher by identifier
		/// </summary>
		/// <param name="waveId"></param>
		/// <returns></returns>
		public WaveDO GetWave( Guid waveId )
		{
			WaveDO waveDO;
			m_ODWavesArray.TryGetValue( waveId, out waveDO );
			return waveDO;
		}

		/// <summary>
		/// Set Envelope for dispatcher point
		/// </summary>
		/// <param name="pointId"></param>
		/// <param name="envelopeDO"></param>
		/// <returns></returns>
		public EnvelopeDO SetEnvelope( Guid pointId, EnvelopeDO envelopeDO )
		{
			// Returns the envelope already registered under envelopeDO's DOIdentifier; an
			// unregistered identifier throws KeyNotFoundException.
			return m_ODEnvelopesArray[ envelopeDO.DOIdentifier ];
		}

		/// <summary>
		/// Get Envelope dispatcher by identifier
		/// </summary>
		/// <param name="envelopeID"></param>
		/// <returns></returns>
		public EnvelopeDO GetEnvelope( Guid envelopeID )
		{
			EnvelopeDO envelopeDO;
			m_ODEnvelopesArray.TryGetValue( envelopeID, out envelopeDO );
			return envelopeDO;
		}
		#endregion
		/// <summary>
		/// Set Formula for scpecific dispatcher point
		/// </summary>
		/// <param name="pointId"></param>
		/// <param name="formulaDO"></param>
		/// <returns></returns>
		public override MonitoringFormulaDO SetFormula( Guid pointId, MonitoringFormulaDO formulaDO, SignalTypes signalType )
		{
			// A point with no channels has no signal to hold a formula, so null is returned; an
			// unknown pointId throws KeyNotFoundException.
			if ( m_ODModelPoints[ pointId ].Channels.Count == 0 )
				return null;
			// A formula already registered by DOIdentifier is returned as stored, and no signal is
			// touched.
			if ( m_ODMFormulasArray.ContainsKey( formulaDO.DOIdentifier ) )
			{
				return m_ODMFormulasArray[ formulaDO.DOIdentifier ];
			}

			// Without shared bands, the formula goes only onto the first signal of the requested
			// type at this point.
			if ( !m_ElementModelDO.Properties.IsSameBands )
			{
				SignalDO signalDO = null;
				foreach ( ChannelDO channelDO in m_ODModelPoints[ pointId ].Channels )
				{
					VibroChannelDO vchannelDO = channelDO as VibroChannelDO;
					if ( vchannelDO.SignalType == signalType )
					{
						signalDO = vchannelDO.SignalDO;
						break;
					}
				}

				// If no channel of the point has signalType, signalDO is still null here and this
				// line throws NullReferenceException.
				if( signalDO.Formulas == null)
					signalDO.Formulas = new List< MonitoringFormulaDO >();

				// FindFormulaIndex decides which formula counts as the same one; -1 means no
				// match, so the formula is appended and its regions are registered.
				int indOfFormula = FindFormulaIndex( signalDO.Formulas, formulaDO);
				if ( indOfFormula == -1 )
				{
					signalDO.Formulas.Add( formulaDO );
					m_ODMFormulasArray.Add( formulaDO.DOIdentifier, formulaDO );
					AddRegionsToArray( formulaDO.ParamRegion );
				}
				else
				{
					// When a matching formula exists, it is swapped in the signal's own Formulas
					// list, the lookup dictionary and the regions.
					MonitoringFormulaDO removedFormula = FindFormula( signalDO.Formulas, formulaDO );
					m_ODMFormulasArray.Remove( removedFormula.DOIdentifier );
					signalDO.Formulas[ indOfFormula ] = formulaDO;

					m_ODMFormulasArray.Add( formulaDO.DOIdentifier, formulaDO );

					DeleteRegionsFromArray(removedFormula.ParamRegion);
					AddRegionsToArray(formulaDO.ParamRegion);
				}
				return formulaDO;
			}
			else
			{
				// With shared bands, the loop keeps the last point, in dictionary order, that has
				// a channel of signalType, because the break leaves only the inner loop; that
				// point's signal is the source for the copies below.
				ModelPointDO findPoint = null;
				foreach ( ModelPointDO modelPoint in m_ODModelPoints.Values )
				{
					foreach ( ChannelDO channelDO in modelPoint.Channels )
					{
						VibroChannelDO vchannelDO = channelDO as VibroChannelDO;
						if ( vchannelDO.SignalType == signalType )
						{
							findPoint = modelPoint;
							break;
						}
					}
				}

				// currentSignal is the last channel of signalType on the chosen point, since this
				// loop does not break.
				SignalDO currentSignal = null;
				foreach ( ChannelDO channelDO in findPoint.Channels )
				{
					VibroChannelDO vchannelDO = channelDO as VibroChannelDO;
					if ( vchannelDO.SignalType == signalType )
					{
						currentSignal = vchannelDO.SignalDO;
					}
				}

				int indOfFormula = FindFormulaIndex(currentSignal.Formulas, formulaDO);
				if ( indOfFormula == -1 )
				{
					if ( currentSignal.Formulas == null)
						currentSignal.Formulas = new List< MonitoringFormulaDO >();

					currentSignal.Formulas.Add( formulaDO );
					m_ODMFormulasArray.Add( formulaDO.DOIdentifier, formulaDO );
					AddRegionsToArray(formulaDO.ParamRegion);
				}
				else
				{
					MonitoringFormulaDO originalFormula = FindFormula(currentSignal.Formulas, formulaDO);
					m_ODMFormulasArray.Remove(originalFormula.DOIdentifier);

					m_ODMFormulasArray.Add(formulaDO.DOIdentifier, formulaDO);

					DeleteRegionsFromArray(originalFormula.ParamRegion);
					AddRegionsToArray(formulaDO.ParamRegion);
				}

				// Propagation: each other point with a channel of signalType gets the formula that
				// FindFormulaIndex finds on currentSignal, either replacing the matching entry in
				// that point's list or appended to it.
				foreach ( ModelPointDO modelPoint in m_ODModelPoints.Values )
				{
					if( modelPoint.Channels.Count != 0)
					{
						VibroChannelDO vchannel = null;
						foreach ( ChannelDO channelDO in modelPoint.Channels )
						{
							VibroChannelDO vchannelDO = channelDO as VibroChannelDO;
							if ( vchannelDO.SignalType == signalType )
							{
								vchannel = vchannelDO;
							}
						}
						if( ( null != vchannel ) && ( vchannel.DOIdentifier != currentSignal.DOIdentifier) )
						{
							List< MonitoringFormulaDO > formulas = currentSignal.Formulas;
					
							indOfFormula = FindFormulaIndex(formulas, formulaDO);
							int indOfformula2 = FindFormulaIndex( vchannel.SignalDO.Formulas, formulaDO );

							if ( indOfFormula != -1 )
							{
								if( vchannel.SignalDO.Formulas == null )
									vchannel.SignalDO.Formulas = new List< MonitoringFormulaDO >();

								if ( indOfformula2 != -1 )
									vchannel.SignalDO.Formulas[indOfformula2] = formulas[indOfFormula];
								else
									vchannel.SignalDO.Formulas.Add( formulas[indOfFormula] );
							}
						}
					}
				}
				// Returns the entry that FindFormula matches on currentSignal, which can be a
				// formula already in the list rather than formulaDO.
				return FindFormula( currentSignal.Formulas, formulaDO );
			}
		}

		/// <summary>
		/// Get monitoring formula dispatcher by identifier
		/// </summary>
		/// <param name="mformulaId"></param>
		/// <returns></returns>
		public override MonitoringFormulaDO GetFormula( Guid mformulaId )
		{
			MonitoringFormulaDO formulaDO;
			m_ODMFormulasArray.TryGetValue( mformulaId, out formulaDO );
			return formulaDO;
		}

		#region CalcParameters functions
		/// <summary>
		/// Set Band for dispatcher point
		/// </summary>
		/// <param name="pointId"></param>
		/// <param name="bandDO"></param>
		/// <returns></returns>
		public BandDO SetBand( SignalTypes signalType, Guid pointId, BandDO bandDO )
		{
			// Keeps the first channel of signalType from the last point, in dictionary order, that
			// has one; only the shared-bands branch uses it.
			VibroChannelDO vchannelDO = null;
			foreach ( KeyValuePair< Guid, ModelPointDO > pair in m_ODModelPoints )
			{
				foreach ( ChannelDO channelDO in pair.Value.Channels )
				{
					if ( channelDO.SignalType == signalType )
					{
						vchannelDO = channelDO as VibroChannelDO;
						break;
					}
				}
			}

			// Same early exits as SetFormula: a point without channels gives null, and a band
			// already registered is returned unchanged.
			if ( m_ODModelPoints[ pointId ].Channels.Count == 0 )
				return null;
			if ( m_ODBandsArray.ContainsKey( bandDO.DOIdentifier ) )
			{
				return m_ODBandsArray[ bandDO.DOIdentifier ];
			}

			if ( !m_ElementModelDO.Properties.IsSameBands )
			{
				// Without shared bands the band goes onto the point's first channel of signalType.
				VibroChannelDO vchannel = null;
				foreach ( ChannelDO channelDO in m_ODModelPoints[ pointId ].Channels )
				{
					if ( channelDO.SignalType == signalType )
					{
						vchannel = channelDO as VibroChannelDO;
						break;
					}
				}
				// Throws ArgumentException when the point has no channel of signalType; a channel
				// of that type that is not a VibroChannelDO also arrives here as null from the
				// cast.
				if ( vchannel == null )                    
					throw new ArgumentException( "Object is not vibrochannel.") ;

				if( vchannel.SignalDO.Bands == null )
					vchannel.SignalDO.Bands = new List< BandDO >();

				vchannel.SignalDO.Bands.Add( bandDO ); 

				m_ODBandsArray.Add( bandDO.DOIdentifier, bandDO );
				AddRegionsToArray( bandDO.ParamRegion );
				// The ContainsKey check above rules out a duplicate DOIdentifier, so Add cannot
				// throw for a repeated band.
				return m_ODBandsArray[ bandDO.DOIdentifier ];
			}
			else
			{
				// With shared bands, the band is added to the one signal picked in the first loop
				// and is not copied to the other points.
				if(vchannelDO.SignalDO.Bands==null)
					vchannelDO.SignalDO.Bands = new List< BandDO >();

				List<BandDO> bands = vchannelDO.SignalDO.Bands;
				bands.Add( bandDO );
				m_ODBandsArray.Add( bandDO.DOIdentifier, bandDO );
				AddRegionsToArray( bandDO.ParamRegion );
				return m_ODBandsArray[ bandDO.DOIdentifier ];
			}
		}
		/// <summary>
		/// Get BandDO by bandId
		/// </summary>
		/// <param name="bandId"></param>
		/// <returns></returns>
		public BandDO GetBand( Guid bandId )
		{
			BandDO bandDO;
			m_ODBandsArray.TryGetValue( bandId, out bandDO );
			return bandDO;
		}

		/// <summary>
		/// Set Phase for scpecific dispatcher Band
		/// </summary>
		/// <param name="bandId"></param>
		/// <param name="phase"></param>
		/// <returns></returns>
		public CalcParameterDO SetPhase( Guid bandId, CalcParameterDO phase )
		{
			// A phase already registered is returned as is, even if bandId names another band; an
			// unknown bandId throws KeyNotFoundException below.
			if ( m_ODPhaseArray.ContainsKey( phase.DOIdentifier ) )
				return m_ODPhaseArray[ phase.DOIdentifier ];

			// A new phase replaces the band's current one, which is dropped from the phase
			// dictionary before the new phase is registered.
			if ( m_ODBandsArray[ bandId ].Phase != null )
			{
				m_ODPhaseArray.Remove( m_ODBandsArray[ bandId ].Phase.DOIdentifier );
			}
			m_ODBandsArray[ bandId ].Phase = phase;
			CalcParameterDO parameter = m_ODBandsArray[ bandId ].Phase;
			m_ODPhaseArray.Add( parameter.DOIdentifier, parameter );
			return parameter;
		}

		/// <summary>
		/// Get ClcParameterDO by parameterId
		/// </summary>
		/// <param name="phaseId"></param>
		/// <returns></returns>
		public CalcParameterDO GetPhase( Guid phaseId )
		{
			CalcParameterDO parameterDO;
			m_ODPhaseArray.TryGetValue( phaseId, out parameterDO );
			return parameterDO;
		}
		/// <summary>
		/// Set calc parameter for scpecific dispatcher point
		/// </summary>
		/// <param name="pointId"></param>
		/// <param name="calcParameter"></param>
		/// <param name="signalType"></param>
		/// <returns></returns>
		public CalcParameterDO SetCalcParameter( Guid pointId, CalcParameterDO calcParameter, SignalTypes signalType)
		{
			// The parameter's ParameterValueType, not its DOIdentifier, is what the overload uses
			// to find an existing parameter of the same kind on a signal.
			return SetCalcParameter( pointId, calcParameter, m_ODCalcParametersArray, calcParameter.Properties.ParameterValueType, signalType);
		}

		/// <summary>
		/// Get ClcParameterDO by parameterId
		/// </summary>
		/// <param name="parameterID"></param>
		/// <returns></returns>
		public CalcParameterDO GetCalcParameter( Guid parameterID )
		{
			CalcParameterDO parameterDO;
			m_ODCalcParametersArray.TryGetValue( parameterID, out parameterDO );
			return parameterDO;
		}
		#endregion
		/// <summary>
		/// Set Region for spesifed parent
		/// </summary>
		/// <param name="parentId"></param>
		/// <param name="paramRegion"></param>
		/// <returns></returns>
		public override ParamRegionDO SetRegion( Guid parentId, ParamRegionDO paramRegion )
		{
			// do not add existing region
			if( m_ODPRegionsArray.ContainsKey( paramRegion.DOIdentifier ) )
				return m_ODPRegionsArray[ paramRegion.DOIdentifier ];

			// The parent is searched in a fixed order: formulas, bands, phases, then calculation
			// parameters, and the first dictionary that holds parentId owns the region. For
			// example, a Guid present as both a band and a phase attaches the region to the band.
			if ( m_ODMFormulasArray.ContainsKey( parentId ) )
			{
				m_ODMFormulasArray[ parentId ].ParamRegion.Add( paramRegion );
				m_ODPRegionsArray.Add( paramRegion.DOIdentifier, paramRegion );
				return paramRegion;
			}
			else 
				if ( m_ODBandsArray.ContainsKey( parentId ) )
				{
					m_ODBandsArray[ parentId ].ParamRegion.Add( paramRegion );
					m_ODPRegionsArray.Add( paramRegion.DOIdentifier, paramRegion );
					return paramRegion;
				}
				else 
					if ( m_ODPhaseArray.ContainsKey( parentId ) )
					{
						m_ODPhaseArray[ parentId ].ParamRegion.Add( paramRegion );
						m_ODPRegionsArray.Add( paramRegion.DOIdentifier, paramRegion );
						return paramRegion;
					}
					else 
						if ( m_ODCalcParametersArray.ContainsKey( parentId ) )
						{
							m_ODCalcParametersArray[ parentId ].ParamRegion.Add( paramRegion );
							m_ODPRegionsArray.Add( paramRegion.DOIdentifier, paramRegion );
							return paramRegion;
						}
			// An unknown parentId adds nothing and returns null.
			return null;
		}

		/// <summary>
		/// Get Region by identifier 
		/// </summary>
		/// <param name="regionId"></param>
		/// <returns></returns>
		public override ParamRegionDO GetRegion( Guid regionId )
		{
			ParamRegionDO paramRegion;
			m_ODPRegionsArray.TryGetValue( regionId, out paramRegion );
			return paramRegion;
		}

		/// <summary>
		/// Get All hmodel points
		/// </summary>
		/// <returns></returns>
		public ModelPointDO[] GetAllPoints()
		{
			// Builds a new array on each call, in dictionary enumeration order; changing the array
			// leaves the dictionary alone, but the point objects are shared.
			List<ModelPointDO> pointDOarr = new List<ModelPointDO>();
			foreach( Guid key in m_ODModelPoints.Keys )
			{
				pointDOarr.Add( m_ODModelPoints[ key ] );
			}
			return pointDOarr.ToArray();
		}

		/// <summary>
		/// Get points which not confirm
		/// </summary>
		/// <returns></returns>
		public ModelPointDO[] GetPointsToCommit()
		{
			List<ModelPointDO> pointDOarr = new List<ModelPointDO>();
			foreach( KeyValuePair<Guid, ModelPointDO> pdo in m_ODModelPoints )
			{
				// Only points whose IsGlobalChanged flag is set are returned.
				if( pdo.Value.IsGlobalChanged )
				{
					pointDOarr.Add( m_ODModelPoints[ pdo.Key ] );
				}
			}
			return pointDOarr.ToArray();
		}

		public void ClearModelPoints()
		{
			// Empties the dictionaries but keeps the dictionary objects, so the snapshot still
			// refers to them and the next Unload writes empty collections; the element model and
			// the domain objects are left unchanged.
			m_ODModelPoints.Clear();
			m_ODChannels.Clear();
			m_ODWavesArray.Clear();
			m_ODEnvelopesArray.Clear();
			m_ODMFormulasArray.Clear();
			m_ODBandsArray.Clear();
			m_ODPhaseArray.Clear();
			m_ODCalcParametersArray.Clear();
			m_ODPRegionsArray.Clear();
		}

		public void ClearControlParameters()
		{
			// Drops formulas, bands, phases, calculation parameters and regions from the lookups,
			// then empties the matching lists on every registered signal; points, channels and
			// signals stay registered.
			m_ODMFormulasArray.Clear();
			m_ODBandsArray.Clear();
			m_ODPhaseArray.Clear();
			m_ODCalcParametersArray.Clear();
			m_ODPRegionsArray.Clear();
			foreach( ChannelDO channelDO in m_ODChannels.Values )
			{
				VibroChannelDO vchannelDO = channelDO as VibroChannelDO;
				// A non-vibro channel throws ApplicationException after the dictionaries are
				// cleared, so the signals visited earlier are emptied and later ones are left as
				// they were.
				if ( vchannelDO == null )
					throw new ApplicationException( "Need Vibrochannel" );
				if ( vchannelDO.SignalDO != null )
				{
					if ( vchannelDO.SignalDO.CalcParameters != null )
					{
						vchannelDO.SignalDO.CalcParameters.Clear();
					}
					if ( vchannelDO.SignalDO.Formulas != null )
					{
						vchannelDO.SignalDO.Formulas.Clear();
					}
					if ( vchannelDO.SignalDO.Bands != null )
					{
						vchannelDO.SignalDO.Bands.Clear();
					}
				}
			}
		}

		/// <summary>
		/// Returns array of dispatchers points/channels/signals 
		/// </summary>
		/// <returns></returns>
		public ModelPointDO[] GetElementModelPoints()
		{
			// Holds the same points as GetAllPoints, written through an index counter into an
			// array sized from Count.
			ModelPointDO[] pointsArray = new ModelPointDO[ m_ODModelPoints.Count ];
			int counter = 0;
			foreach ( KeyValuePair<Guid, ModelPointDO> pair in m_ODModelPoints )
			{
				pointsArray[ counter ] = pair.Value;
				counter++;
			}
			return pointsArray;
		}

		#endregion Interface

		#region Events
		public delegate void WaveChangedEventHandler( object sender, WaveChangedEventArgs e );
		
		/// <summary>
		/// Carries no data; the event only reports that a change happened.
		/// </summary>
		public class WaveChangedEventArgs : EventArgs
		{
			public WaveChangedEventArgs()
			{
			}
		}

		public event ElementModelDispatcher.WaveChangedEventHandler WaveChanged;

		/// <summary>
		/// Raises WaveChanged with this dispatcher as sender; does nothing when no handler is
		/// subscribed.
		/// </summary>
		public void OnWaveChanged( WaveChangedEventArgs e )
		{
			ElementModelDispatcher.WaveChangedEventHandler waveChanged = WaveChanged;
			if( waveChanged != null )
				WaveChanged( this, e );
		}

		public delegate void FormulasChangedEventHandler( object sender, FormulasChangedEventArgs e );
		
		public class FormulasChangedEventArgs : EventArgs
		{
			public FormulasChangedEventArgs()
			{
			}
		}
		
		public event ElementModelDispatcher.FormulasChangedEventHandler FormulasChanged;

		/// <summary>
		/// Raises FormulasChanged with this dispatcher as sender; does nothing when no handler is
		/// subscribed.
		/// </summary>
		public void OnFormulasChanged( FormulasChangedEventArgs e )
		{
			ElementModelDispatcher.FormulasChangedEventHandler formulasChanged = FormulasChanged;
			if( formulasChanged != null )
				FormulasChanged( this, e );
		}

		public delegate void BandsChangedEventHandler( object sender, BandsChangedEventArgs e );
		
		public class BandsChangedEventArgs : EventArgs
		{
			public BandsChangedEventArgs()
			{
			}
		}
		public event ElementModelDispatcher.BandsChangedEventHandler BandsChanged;

		/// <summary>
		/// Raises BandsChanged with this dispatcher as sender; does nothing when no handler is
		/// subscribed.
		/// </summary>
		public void OnBandsChanged( BandsChangedEventArgs e )
		{
			ElementModelDispatcher.BandsChangedEventHandler bandsChanged = BandsChanged;
			if( bandsChanged != null )
				BandsChanged( this, e );
		}
		#endregion Events

		#region signals handlers
		/// <summary>
		/// Subscribed by SetModelPoint and SetChannel to the PropertyChanged event of each
		/// registered wave's Properties.
		/// </summary>
		private void WavePropertyChanged( object sender, System.EventArgs e )
		{
			if( m_ElementModelDO.Properties.IsSameMeasures )
			{
				if( ! m_ElementModelDO.Properties.IsSameBands )
				{
				}
			}
		}

		/// <summary>
		/// Subscribed by SetModelPoint and SetChannel to the PropertyChanged event of each
		/// registered envelope's Properties.
		/// </summary>
		private void EnvelopePropertyChanged( object sender, System.EventArgs e )
		{
			if( m_ElementModelDO.Properties.IsSameMeasures )
			{
				if( ! m_ElementModelDO.Properties.IsSameBands )
				{
				}
			}
		}

		/// <summary>
		/// Shared handler for both a wave's Spectrum and an envelope's EnvelopeSpectrum
		/// PropertyChanged events.
		/// </summary>
		private void SpectrumPropertyChanged( object sender, EventArgs e )
		{
			if( m_ElementModelDO.Properties.IsSameMeasures )
			{
				if( ! m_ElementModelDO.Properties.IsSameBands )
				{
				}
			}
		}
		#endregion

		#region General methods
		/// <summary>
		/// Pushes the properties of vchannelDO's signal to every registered channel with the same
		/// SignalType, across all points; this keeps same-typed signals identical when
		/// IsSameMeasures is set. A matching channel of any type other than Wave or DemMod throws
		/// ArgumentException, and any non-vibro channel throws NullReferenceException.
		/// </summary>
		private void CopySignalProperties( VibroChannelDO vchannelDO )
		{
			foreach( ModelPointDO mpdo in m_ODModelPoints.Values )
			{
				foreach( ChannelDO chdo in mpdo.Channels )
				{
					VibroChannelDO vch = chdo as VibroChannelDO;
					if( vch == null )
						throw new NullReferenceException( "Type of object is not VibroChannelDO" ); 
					if( vch.SignalType == vchannelDO.SignalType )
						switch( vch.SignalType )
						{
							case SignalTypes.Wave:
								WaveDO waveDO = vch.SignalDO as WaveDO;
								if( waveDO != null )
								{
									// The source channel meets itself in this loop as well; the
									// copy helpers return early when the source and target share
									// an Identifier.
									WaveProperties sourceProps = vchannelDO.SignalDO.SProperties as WaveProperties;
									CopyWaveProperties( sourceProps, waveDO.Properties );
								}
								break;
							case SignalTypes.DemMod:
								EnvelopeDO envDO  = vch.SignalDO as EnvelopeDO;
								if( envDO != null )
								{
									EnvelopeProperties envSigProps = 
										vchannelDO.SignalDO.SProperties as EnvelopeProperties;
									CopyEnvelopeProperties( envSigProps, envDO.Properties );
								}
								break;
							default:
								throw new ArgumentException( "Unknown signal type" );
						}
				 
				}
			}
		}
		/// <summary>
		/// Copies the domain properties and then the spectrum settings. Equal Identifiers stop the
		/// copy, which covers a channel being copied onto itself.
		/// </summary>
		private static void CopyWaveProperties( WaveProperties sourceWaveProperties, WaveProperties destinationWaveProperties )
		{
			if( sourceWaveProperties.Identifier == destinationWaveProperties.Identifier )
				return;
			destinationWaveProperties.CopyDomainProperties( sourceWaveProperties ); 
			destinationWaveProperties.Spectrum.CopyDomainProperties( sourceWaveProperties.Spectrum );
		}
		private static void CopyEnvelopeProperties( EnvelopeProperties sourceWaveProperties, EnvelopeProperties destinationWaveProperties)
		{
			// Also skips when the source Identifier is empty and the target's is not; && binds
			// tighter than ||. Examples: source Empty with target X means no copy; Empty with
			// Empty is equal, so no copy; X with Y copies.
			if( sourceWaveProperties.Identifier == destinationWaveProperties.Identifier || sourceWaveProperties.Identifier == Guid.Empty && destinationWaveProperties.Identifier != Guid.Empty)
				return;
			destinationWaveProperties.CopyDomainProperties( sourceWaveProperties );
			destinationWaveProperties.EnvelopeSpectrum.CopyDomainProperties( sourceWaveProperties.EnvelopeSpectrum );
			return;
		}

		/// <summary>
		/// Add(replace if necessary) calc parameter to point
		/// </summary>
		/// <param name="pointId"></param>
		/// <param name="parameter"></param>
		/// <param name="parametersDictionary"></param>
		/// <param name="parameterValueType"></param>
		/// <param name="signalType"></param>
		/// <returns></returns>
		private CalcParameterDO SetCalcParameter( Guid pointId,
			CalcParameterDO parameter,
			System.Collections.Generic.IDictionary< Guid, CalcParameterDO > parametersDictionary,
			ValueTypes parameterValueType,
			SignalTypes signalType)
		{
			// Follows the same pattern as SetFormula, but a parameter on a signal is matched by
			// parameterValueType rather than by DOIdentifier.
			if ( m_ODModelPoints[ pointId ].Channels.Count == 0 )
				return null;
			// The caller's dictionary decides what counts as already registered.
			if ( parametersDictionary.ContainsKey( parameter.DOIdentifier ) )
			{
				return parametersDictionary[ parameter.DOIdentifier ];
			}

			
			if ( !m_ElementModelDO.Properties.IsSameBands )
			{
				SignalDO signalDO = null;
				foreach ( ChannelDO channelDO in m_ODModelPoints[ pointId ].Channels )
				{
					VibroChannelDO vchannelDO = channelDO as VibroChannelDO;
					if ( vchannelDO.SignalType == signalType )
					{
						signalDO = vchannelDO.SignalDO;
						break;
					}
				}

				int indOfParameter = FindCalcParameterIndex( signalDO.CalcParameters, parameterValueType );

				if( signalDO.CalcParameters == null)
					signalDO.CalcParameters = new List< CalcParameterDO >();

				// Example: the signal holds a parameter of type V under id A, and id B of type V
				// is set. B replaces A at the same index, A leaves the dictionary, and A's regions
				// are swapped for B's.
				if ( indOfParameter == -1 )
				{
					signalDO.CalcParameters.Add( parameter );
					parametersDictionary.Add( parameter.DOIdentifier, parameter );
					AddRegionsToArray( parameter.ParamRegion );
				}
				else
				{
					// The replacement updates the signal's CalcParameters list, the dictionary and
					// the regions.
					CalcParameterDO removedParameter = FindCalcParameter( signalDO.CalcParameters, parameterValueType );
					parametersDictionary.Remove( removedParameter.DOIdentifier ); 
					signalDO.CalcParameters[ indOfParameter ] = parameter;

					parametersDictionary.Add( parameter.DOIdentifier, parameter );

					DeleteRegionsFromArray(removedParameter.ParamRegion);
					AddRegionsToArray(parameter.ParamRegion);
				}
				return parameter;
			}
			else
			{
				// Here the outer loop also stops, so the first point in dictionary order with a
				// channel of signalType holds the source copy.
				ModelPointDO findPoint = null;
				foreach ( ModelPointDO ptDO in m_ODModelPoints.Values )
				{
					foreach ( ChannelDO channelDO in ptDO.Channels )
					{
						VibroChannelDO vchannelDO = channelDO as VibroChannelDO;
						if ( vchannelDO.SignalType == signalType )
						{
							findPoint = ptDO;
							break;
						}
					}
					if ( findPoint != null )
						break;
				}

				SignalDO currentSignalSDO = null;
				foreach ( ChannelDO channelDO in findPoint.Channels )
				{
					VibroChannelDO vchannelDO = channelDO as VibroChannelDO;
					if ( vchannelDO.SignalType == signalType )
					{
						currentSignalSDO = vchannelDO.SignalDO;
						break;
					}
				}

				int idx = FindCalcParameterIndex( currentSignalSDO.CalcParameters, parameterValueType );
				// If a parameter of this value type is already on the source signal, it is kept,
				// and the passed parameter is neither added to the signal nor registered.
				if ( idx == -1 )
				{
					if ( currentSignalSDO.CalcParameters == null)
						currentSignalSDO.CalcParameters = new List< CalcParameterDO >();

					currentSignalSDO.CalcParameters.Add( parameter );
					parametersDictionary.Add( parameter.DOIdentifier, parameter );
					AddRegionsToArray( parameter.ParamRegion );
				}

				// Copies the source signal's parameter of this value type to the first same-typed
				// channel of every other point, either replacing a same-type entry there or
				// appending it.
				foreach ( ModelPointDO modelPoint in m_ODModelPoints.Values )
				{
					if( modelPoint.Channels.Count != 0)
					{
						VibroChannelDO vchannel = null;
						foreach ( ChannelDO channelDO in modelPoint.Channels )
						{
							VibroChannelDO vchannelDO = channelDO as VibroChannelDO;
							if ( vchannelDO.SignalType == signalType )
							{
								vchannel = vchannelDO;
								break;
							}
						}
						if( ( null != vchannel ) && ( vchannel.SignalDO.DOIdentifier != currentSignalSDO.DOIdentifier ) )
						{
							List< CalcParameterDO > parameters = currentSignalSDO.CalcParameters;

							idx = FindCalcParameterIndex( parameters, parameterValueType );
							int idx2 = FindCalcParameterIndex( vchannel.SignalDO.CalcParameters, parameterValueType );

							if ( idx != -1 )
							{
								if( vchannel.SignalDO.CalcParameters == null )
									vchannel.SignalDO.CalcParameters = new List< CalcParameterDO >();

								if ( idx2 != -1 )
									vchannel.SignalDO.CalcParameters[ idx2 ] = parameters[ idx ];
								else
									vchannel.SignalDO.CalcParameters.Add( parameters[ idx ] );
                                            
							}
						}
					}
				}
				// Returns the source signal's entry, which is the passed parameter only when no
				// parameter of its value type existed before.
				idx = FindCalcParameterIndex( currentSignalSDO.CalcParameters, parameterValueType );
				return currentSignalSDO.CalcParameters[ idx ];
			}
		}
		#endregion
	}
}
