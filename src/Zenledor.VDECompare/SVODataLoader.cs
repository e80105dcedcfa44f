/*
 * Keeps a tree of machines, elements, points, channels and wave signals inside a COM signal view
 * object in step with SignalTransferDO objects, and can read a signal back out of that tree.
 * Loading walks machine, then element, then point, reusing a node whose identifiers match or
 * adding and filling a new one. It then appends a wave signal under the channel whose direction
 * matches, tags it with a fresh numeric id, and records it in two maps, one keyed by WaveId and
 * one keyed by that id. Removal follows the same path, deletes the signal and prunes points,
 * elements and machines left empty, while reading back rebuilds a transfer object for the signal
 * the view last reported as active. Public methods wrap their edits in one beginUpdate/Commit
 * context, and LoadLocalizationData must run before machines are created so their prefixes are
 * set.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Zenledor.DomainObjects;

namespace Zenledor.VDECompare
{
	class SVODataLoader
	{
		/// <summary>
		/// Signals loaded by this instance, keyed by WaveId. Its keys decide what counts as loaded
		/// for CheckSignalInSVO, for duplicate rejection and for removal, and its Count is
		/// SignalsCount.
		/// </summary>
		private Dictionary<Guid, SignalInfo >	m_MapOfSignalsByGuid = new Dictionary<Guid,SignalInfo>();
		/// <summary>
		/// The same SignalInfo objects, keyed by the id written into each view signal's DataId.
		/// Both maps are added to together in InternalLoadSignalToSVO and removed from together in
		/// InternalRemoveSignalFromSVO, so they always hold the same entries.
		/// </summary>
		private Dictionary<int,  SignalInfo>	m_MapOfSignalsByLong = new Dictionary<int, SignalInfo>( );

		/// <summary>
		/// DataId of the signal the view last reported as active. GetNewSignalId never issues 0, so
		/// until the first ActiveSignalChangedEventHandler call every GetCurrent* lookup misses.
		/// </summary>
		private		int			m_nCurrentSignalId = 0;
		/// <summary>
		/// Static, so ids keep counting across all loader instances in the process rather than
		/// restarting at 1 for each new loader.
		/// </summary>
		static int				m_LastSignalId = 0;

		public int SignalsCount
		{
			get { return m_MapOfSignalsByGuid.Count; }
		}

		/// <summary>
		/// Runs one load inside its own update context. It returns false when the WaveId is already
		/// loaded, and Commit still runs in that case. An exception from the load skips both Commit
		/// and the release.
		/// </summary>
		public bool	LoadSignalToSVO( SignalTransferDO wdo, ASTD_SVO.IAstd_SignalViewObject svo )
		{
			ASTD_SVO.ISvo_Update updateContext = svo.beginUpdate();
			bool res = InternalLoadSignalToSVO( wdo, svo );
			updateContext.Commit();
			System.Runtime.InteropServices.Marshal.ReleaseComObject( updateContext );
			return res;
		}	//	LoadSignalToSVO

		/// <summary>
		/// Loads the whole sequence inside one update context. A rejected item, meaning its WaveId
		/// is already loaded, sets the result to false but does not stop the remaining items from
		/// loading. For an empty sequence no context is opened and the result is true. The MoveNext
		/// call only tests for emptiness, so the sequence is enumerated twice.
		/// </summary>
		public bool	LoadSignalSetToSVO( IEnumerable <SignalTransferDO> wdoList, ASTD_SVO.IAstd_SignalViewObject svo )
		{
			bool		res		=	true;

			if (wdoList.GetEnumerator().MoveNext())
			{
				ASTD_SVO.ISvo_Update updateContext = svo.beginUpdate();
				foreach (SignalTransferDO wdonce in wdoList)
				{
					if (!InternalLoadSignalToSVO(wdonce, svo))
					{
						res = false;
					}
				}
				updateContext.Commit();
				System.Runtime.InteropServices.Marshal.ReleaseComObject(updateContext);
			}
			return res;
		}	//	LoadSignalSetToSVO

		/// <summary>
		/// Returns false without touching the view when the WaveId is unknown. Once the WaveId is
		/// known it returns true, whether or not the tree walk actually found and deleted the
		/// signal.
		/// </summary>
		public bool RemoveSignalFromSVO( SignalDescriptor sd, ASTD_SVO.IAstd_SignalViewObject svo )
		{
			SignalInfo	si;
			if ( !m_MapOfSignalsByGuid.TryGetValue( sd.WaveId, out si ) )
				return false;

			ASTD_SVO.ISvo_Update updateContext = svo.beginUpdate();
			InternalRemoveSignalFromSVO( si, svo );
			updateContext.Commit();
			System.Runtime.InteropServices.Marshal.ReleaseComObject( updateContext );

			return	true;
		}	//	RemoveSignalFromSVO

		/// <summary>
		/// The first pass only counts the descriptors. The second pass keeps those whose WaveId is
		/// loaded. For example, with 3 descriptors of which 2 are loaded, both loaded signals are
		/// removed in one update and the method returns false.
		/// </summary>
		public bool RemoveSignalSetFromSVO( IEnumerable <SignalDescriptor> sdList, ASTD_SVO.IAstd_SignalViewObject svo )
		{
			int					nCount = 0;
			foreach ( SignalDescriptor sd in sdList )
				nCount++;

			List <SignalInfo>	siList = new List <SignalInfo>(nCount);
			foreach( SignalDescriptor sd in sdList )
			{
				SignalInfo	si;
				if ( m_MapOfSignalsByGuid.TryGetValue( sd.WaveId, out si ) )
					siList.Add( si );
			}

			if ( siList.Count > 0 )
			{
				ASTD_SVO.ISvo_Update updateContext = svo.beginUpdate();

				foreach( SignalInfo si in siList )
					InternalRemoveSignalFromSVO( si, svo );

				updateContext.Commit();
				System.Runtime.InteropServices.Marshal.ReleaseComObject( updateContext );
			}

			return	siList.Count == nCount;
		}	//	RemoveSignalSetFromSVO

		public void RemoveAllDataFromSVO( ASTD_SVO.IAstd_SignalViewObject svo )
		{
			// Takes a snapshot of the values first, because InternalRemoveSignalFromSVO removes
			// entries from m_MapOfSignalsByGuid, and changing a Dictionary while enumerating its
			// Values throws.
			SignalInfo[]	cpMapOfSignalsByGuid = new SignalInfo[m_MapOfSignalsByGuid.Count];
			m_MapOfSignalsByGuid.Values.CopyTo( cpMapOfSignalsByGuid, 0);

			if ( cpMapOfSignalsByGuid.Length > 0 )
			{
				ASTD_SVO.ISvo_Update updateContext = svo.beginUpdate();

				foreach( SignalInfo si in cpMapOfSignalsByGuid )
					InternalRemoveSignalFromSVO( si, svo );

				updateContext.Commit();
				System.Runtime.InteropServices.Marshal.ReleaseComObject( updateContext );
			}
		}

		/// <summary>
		/// Consults only this loader's map, not the view, so a signal added to the view by other
		/// means reads as absent.
		/// </summary>
		public bool CheckSignalInSVO( SignalDescriptor sd )
		{
			return m_MapOfSignalsByGuid.ContainsKey( sd.WaveId );
		}	//	CheckSignalInSVO

		/// <summary>
		/// Resolves the active DataId through m_MapOfSignalsByLong. An id not issued by this
		/// loader, or one already removed, yields null and false.
		/// </summary>
		public bool GetCurrentSignalDescriptor( out SignalDescriptor sd )
		{
			SignalInfo	si;
			if ( m_MapOfSignalsByLong.TryGetValue( m_nCurrentSignalId, out si ) )
			{
				sd = si.SignalDescriptor;
				return true;
			}
			else
			{
				sd = null;
				return false;
			}
		}	//	GetCurrentSignalDescriptor

		public bool GetCurrentSignalName( out string signalName )
		{
			SignalInfo	si;
			if ( m_MapOfSignalsByLong.TryGetValue( m_nCurrentSignalId, out si ) )
			{
				signalName = si.Name;
				return true;
			}
			else
			{
				// On a miss the out value is an empty string rather than null.
				signalName = "";
				return false;
			}
		}	//	GetCurrentSignalName

		/// <summary>
		/// Reads the data back out of the view, not from a cached copy. It returns false either
		/// when the active id is unknown or when the tree walk could not find the signal, in which
		/// case wdo comes back null.
		/// </summary>
		public bool GetCurrentSignalData( out SignalTransferDO wdo, ASTD_SVO.IAstd_SignalViewObject svo )
		{
			SignalInfo	si;
			if ( m_MapOfSignalsByLong.TryGetValue( m_nCurrentSignalId, out si ) )
			{
				InternalSaveSignalFromSVO( si, svo, out wdo );
				return wdo != null;
			}
			else
			{
				wdo = null;
				return false;
			}
		}	//	GetCurrentSignalData

		/// <summary>
		/// Only records the id. The GetCurrent* methods resolve it later, so the handler itself
		/// never touches the maps or the view.
		/// </summary>
		public void ActiveSignalChangedEventHandler( ASTD_SVO.ISvo_Signal svoSignal )
		{
			m_nCurrentSignalId = svoSignal.Attributes.DataId;
		}	//	ActiveSignalChangedEventHandler

		/// <summary>
		/// Holds the localized prefixes LoadMachineProp copies onto each new machine. They stay
		/// null until LoadLocalizationData runs.
		/// </summary>
		static private string	m_OrganizationPrefix;
		static private string	m_PlantPrefix;
		static private string	m_WorkShopPrefix;
		static private string	m_MachinePrefix;
		/// <summary>
		/// Static, so a single call sets the prefixes for every loader instance. Call it before any
		/// load that may create a machine.
		/// </summary>
		static public void LoadLocalizationData()
		{
			m_OrganizationPrefix	=	ResourceLoaderStr.GetString( "pfxOrganizationPrefix" );
			m_PlantPrefix			=	ResourceLoaderStr.GetString( "pfxPlantPrefix" );
			m_WorkShopPrefix		=	ResourceLoaderStr.GetString( "pfxWorkShopPrefix" );
			m_MachinePrefix			=	ResourceLoaderStr.GetString( "pfxMachinePrefix" );
		}	//	LoadLocalizationData

		/// <summary>
		/// Adds one signal to the tree, or returns false if its WaveId is already loaded. Each
		/// level is found by identifier or else created: machine by its full path, element by order
		/// number, point by number, and channel by direction. The signal then goes into that
		/// channel's signal array.
		/// </summary>
		private bool InternalLoadSignalToSVO( SignalTransferDO wdo, ASTD_SVO.IAstd_SignalViewObject svo )
		{
			bool							res;
			// The data root is fetched before the duplicate check, so the early return has to
			// release it itself.
			ASTD_SVO.ISvo_MachineArray		svoMachineArray			= svo.getData();

			if ( m_MapOfSignalsByGuid.ContainsKey( wdo.SignalDescriptor.WaveId ) )
			{
				System.Runtime.InteropServices.Marshal.ReleaseComObject( svoMachineArray );
				return	false;
			}

			ASTD_SVO.ISvo_Machine			svoMachine;

			// An unmatched path gets a new machine, filled with exactly the fields
			// FindMachineInArray compares, so later signals for the same path reuse it.
			if ( !FindMachineInArray( wdo, svoMachineArray, out svoMachine ) )
			{
				svoMachineArray.Add( out svoMachine );
				LoadMachineProp( wdo, svoMachine );
			}

			ASTD_SVO.ISvo_ElementArray		svoElementArray			= svoMachine.Elements;
			ASTD_SVO.ISvo_Element			svoElement;

			// A new element receives the signal's rotations as run speed properties. An existing
			// element only gets the rotations it lacks, matched by number.
			if ( !FindElementInArray( wdo, svoElementArray, out svoElement ) )
			{
				svoElementArray.Add( out svoElement );
				LoadElementProp( wdo, svoElement.settings );
				LoadElementRunSpeedPropArray( wdo, svoElement.RunSpeeds );
			}
			else
				CheckElementRunSpeedPropArray( wdo, svoElement.RunSpeeds );

			ASTD_SVO.ISvo_PointArray		svoPointArray			= svoElement.Points;
			ASTD_SVO.ISvo_Point				svoPoint;
			int								nNumberOfChannelsBefore;

			// A new point starts with zero channels and gets the bands and feature frequencies. An
			// existing point keeps its channel count and only gains bands it lacks.
			if ( !FindPointInArray( wdo, svoPointArray, out svoPoint ) )
			{
				svoPointArray.Add( out svoPoint );
				nNumberOfChannelsBefore = 0;

				LoadPointProp( wdo, svoPoint.settings );
				LoadPointBandPropArray( wdo, svoPoint.Bands );
				// Feature frequencies are stored on the element; a new point adds only the bearing
				// groups and gear frequencies that the element does not hold yet.
				LoadPointFeatureFreqs( wdo, svoElement.FeatureFreqs );
			}
			else
			{
				nNumberOfChannelsBefore = svoPoint.settings.Channels;
				CheckPointBandPropArray( wdo, svoPoint.Bands );
			}

			int							nChannel				= 0;
			WaveOrbitTransferBaseDO.ChannelInfo Channel					= wdo.Channel;
			bool						bFound					= false;
			// Picks the first existing channel whose stored direction equals this signal's
			// direction. Example: a point with channels [X, Y] and a signal with direction Y gives
			// nChannel 1. With direction Z nothing matches, so the code below makes nChannel 2 and
			// sets Channels to 3.
			for ( int i = 0;  i < nNumberOfChannelsBefore && !bFound;  i++ )
			{
				if ( ComparePointChannelDirection( Channel, svoPoint.settings, i ) )
				{
					bFound = true;
					nChannel = i;
				}
			}

			if ( !bFound  )
			{
				// Post-increment: nChannel takes the old count as its index, and the count grows
				// by one before being written to Channels.
				nChannel = nNumberOfChannelsBefore++;
				svoPoint.settings.Channels = nNumberOfChannelsBefore;
				// The direction must be stored on the new index so that later signals with the
				// same direction find this channel instead of adding another.
				LoadPointChannelDirection( Channel, svoPoint.settings, nChannel );
			}

			// Pushes this channel's record length, spectrum lines, overlap, averaging count and
			// window type to the view on every load, so the last signal loaded sets these
			// defaults.
			LoadDefaultFourierProps( Channel, svo );

			ASTD_SVO.ISvo_SignalArray		svoSignalArray			= svoPoint.get_Signals( nChannel );
			ASTD_SVO.ISvo_Signal			svoSignal;
			ASTD_SVO.ISvo_Wave				svoWave;
			// The id is taken before anything is added, because it keys the map entry and is
			// written into the signal's DataId and descriptions.
			int								nSignalId				= GetNewSignalId();

			SignalInfo					siSignal				= new SignalInfo(nSignalId, wdo, Channel);

			// Dictionary.Add throws on a duplicate key. The WaveId was checked at the top of the
			// method, and GetNewSignalId does not repeat an id until it wraps.
			m_MapOfSignalsByGuid.Add( wdo.SignalDescriptor.WaveId, siSignal );
			m_MapOfSignalsByLong.Add( nSignalId, siSignal );

			svoSignalArray.Add( 1/*Wave*/, out svoSignal );
			svoSignal.SignalType.OLE_SetValue(1 /*Wave*/);
			// The rest of the load works through ISvo_Wave. The as cast yields null if the new
			// signal does not expose that interface.
			svoWave = svoSignal as ASTD_SVO.ISvo_Wave;

			LoadWaveSettings( wdo, Channel, svoWave, nSignalId );
			LoadWaveData( Channel, svoWave );
			LoadSignalRunSpeedsAndSynchroWaves( wdo, svoWave.RunSpeeds, svoWave.Synchro );

			// Releases go from the innermost object out to the data root. They happen only on the
			// success path, so an exception thrown above leaves these wrappers to the garbage
			// collector.
			System.Runtime.InteropServices.Marshal.ReleaseComObject( svoWave );
			System.Runtime.InteropServices.Marshal.ReleaseComObject( svoSignal );
			System.Runtime.InteropServices.Marshal.ReleaseComObject( svoSignalArray );
			System.Runtime.InteropServices.Marshal.ReleaseComObject( svoPoint );
			System.Runtime.InteropServices.Marshal.ReleaseComObject( svoPointArray );
			System.Runtime.InteropServices.Marshal.ReleaseComObject( svoElement );
			System.Runtime.InteropServices.Marshal.ReleaseComObject( svoElementArray );
			System.Runtime.InteropServices.Marshal.ReleaseComObject( svoMachine );
			System.Runtime.InteropServices.Marshal.ReleaseComObject( svoMachineArray );

			res = true;

			return	res;
		}	//	InternalLoadSignalToSVO

		/// <summary>
		/// Returns silently when the channel, its wave, the wave properties or the view is null.
		/// Spectrum itself is not checked, and the enum values are passed to the view as plain
		/// ints.
		/// </summary>
		public void LoadDefaultFourierProps(WaveOrbitTransferBaseDO.ChannelInfo channelNode, ASTD_SVO.IAstd_SignalViewObject svo)
		{
			if (channelNode == null || channelNode.Wave == null || channelNode.Wave.Properties == null || svo == null)
				return;
			int vRecordLength = 0;
			int vSpecLines = 0;
			int vOverlap = 0;
			int vNumAvg = 0;
			int vWindowType = 0;

			vRecordLength = channelNode.Wave.Properties.Samples;
			vSpecLines = channelNode.Wave.Properties.Spectrum.Lines;
			vOverlap = (int)channelNode.Wave.Properties.Spectrum.OverlapValue;
			vNumAvg = channelNode.Wave.Properties.Spectrum.AverageNumber;
			vWindowType = (int)channelNode.Wave.Properties.Spectrum.WindowType;
			try
			{
				svo.loadDefaultFourierProps(vRecordLength, vSpecLines, vOverlap, vNumAvg, vWindowType);
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				throw;
			}
		}

		/// <summary>
		/// Locates machine, element and point using the numbers stored in SignalInfo, then scans
		/// every channel's signal array for the stored DataId. The first match is deleted from the
		/// view and both maps are cleared. Afterwards, a point with no signals left in any channel
		/// is deleted, then an element with no points, then a machine with no elements.
		/// </summary>
		private void InternalRemoveSignalFromSVO( SignalInfo siSignal, ASTD_SVO.IAstd_SignalViewObject svo )
		{
			bool						bRemSignal				= false;
			ASTD_SVO.ISvo_MachineArray	svoMachineArray			= svo.getData();
			ASTD_SVO.ISvo_Machine		svoMachine;
			UInt32						nMachineOrder;

			if ( FindMachineInArray( siSignal, svoMachineArray, out svoMachine, out nMachineOrder ) )
			{
				ASTD_SVO.ISvo_ElementArray	svoElementArray			= svoMachine.Elements;
				ASTD_SVO.ISvo_Element		svoElement;
				UInt32						nElementOrder;
				if ( FindElementInArray( siSignal, svoElementArray, out svoElement, out nElementOrder ) )
				{
					ASTD_SVO.ISvo_PointArray	svoPointArray			= svoElement.Points;
					ASTD_SVO.ISvo_Point			svoPoint;
					UInt32						nPointOrder;
					if ( FindPointInArray( siSignal, svoPointArray, out svoPoint, out nPointOrder ) )
					{
						UInt32						nCountSignals = 0;
						// The loop keeps running after a removal so it can total the signals left
						// across all channels. Example: two channels with one signal each,
						// removing one leaves a total of 1, so the point stays.
						for ( int i = 0, im = svoPoint.settings.Channels;  i < im;  i++ )
						{
							ASTD_SVO.ISvo_SignalArray	svoSignalArray			= svoPoint.get_Signals( i );
							ASTD_SVO.ISvo_Signal		svoSignal;
							UInt32						nSignalOrder;

							// The !bRemSignal guard limits deletion to the first matching signal,
							// while the count below still covers every channel.
							if ( !bRemSignal && FindSignalInArray( siSignal, svoSignalArray, out svoSignal, out nSignalOrder ) )
							{
								// Both maps are cleared only when the signal is actually found in
								// the tree. A failed walk leaves the entries in place.
								m_MapOfSignalsByGuid.Remove( siSignal.SignalDescriptor.WaveId );
								m_MapOfSignalsByLong.Remove( siSignal.SignalId );

								svoSignalArray.DeleteAt( nSignalOrder );
								bRemSignal = true;
							
								System.Runtime.InteropServices.Marshal.ReleaseComObject( svoSignal );
							}
							nCountSignals += svoSignalArray.Count();
							System.Runtime.InteropServices.Marshal.ReleaseComObject( svoSignalArray );
						}

						// The point's Channels count is never reduced. A point goes away only when
						// all of its channels are empty.
						if ( nCountSignals == 0 )
							svoPointArray.DeleteAt( nPointOrder );
					
						System.Runtime.InteropServices.Marshal.ReleaseComObject( svoPoint );
					}	//	FindPointInArray

					// Requiring bRemSignal means a walk that found nothing never deletes an
					// element or machine that merely happened to be empty. The order indexes are
					// those recorded by the Find calls before any deletion.
					if ( bRemSignal && svoPointArray.Count() == 0 )
						svoElementArray.DeleteAt( nElementOrder );

					System.Runtime.InteropServices.Marshal.ReleaseComObject( svoPointArray );
					System.Runtime.InteropServices.Marshal.ReleaseComObject( svoElement );
				}	//	FindElementInArray

				if ( bRemSignal && svoElementArray.Count() == 0 )
					svoMachineArray.DeleteAt( nMachineOrder );

				System.Runtime.InteropServices.Marshal.ReleaseComObject( svoElementArray );
				System.Runtime.InteropServices.Marshal.ReleaseComObject( svoMachine );
			}	//	FindMachineInArray

			System.Runtime.InteropServices.Marshal.ReleaseComObject( svoMachineArray );

		}	//	InternalRemoveSignalFromSVO

		/// <summary>
		/// Builds a fresh transfer object. WaveId and DataSource come from SignalInfo. Path numbers
		/// also come from SignalInfo, while names, suffix, bands, feature frequencies and wave data
		/// are read from the view. If the walk fails at any level, the partly filled object is
		/// dropped and wdo is set to null.
		/// </summary>
		private void InternalSaveSignalFromSVO( SignalInfo siSignal, ASTD_SVO.IAstd_SignalViewObject svo, out SignalTransferDO wdo )
		{
			bool						bSaveSignal				= false;
			wdo = new SignalTransferDO();

			wdo.SignalDescriptor.WaveId = siSignal.SignalDescriptor.WaveId;
			wdo.SignalDescriptor.DataSource = siSignal.SignalDescriptor.DataSource;

			ASTD_SVO.ISvo_MachineArray	svoMachineArray			= svo.getData();
			ASTD_SVO.ISvo_Machine		svoMachine;
			UInt32						nMachineOrder;

			if ( FindMachineInArray( siSignal, svoMachineArray, out svoMachine, out nMachineOrder ) )
			{
				// Path numbers come from SignalInfo, not the view. Only the shop and display names
				// are read from the view nodes.
				wdo.Point.MachinePath.OrganizationNumber	=	siSignal.OrganizationNumber;
				wdo.Point.MachinePath.PlantNumber			=	siSignal.PlantNumber;
				wdo.Point.MachinePath.WorkShopNumber		=	siSignal.WorkShopNumber;
				wdo.Point.MachinePath.WorkShopFullName		=	svoMachine.ShopName;
				wdo.Point.Machine.Name						=	svoMachine.settings.Description.VisibleName;
				wdo.Point.Machine.Number					=	siSignal.MachineNumber;

				ASTD_SVO.ISvo_ElementArray	svoElementArray			= svoMachine.Elements;
				ASTD_SVO.ISvo_Element		svoElement;
				UInt32						nElementOrder;
				if ( FindElementInArray( siSignal, svoElementArray, out svoElement, out nElementOrder ) )
				{
					wdo.Point.MachineElement.Name						=	svoElement.settings.Description.VisibleName;
					wdo.Point.MachineElement.OrderNumer					=	siSignal.ElementNumber;

					ASTD_SVO.ISvo_PointArray	svoPointArray			= svoElement.Points;
					ASTD_SVO.ISvo_Point			svoPoint;
					UInt32						nPointOrder;
					if ( FindPointInArray( siSignal, svoPointArray, out svoPoint, out nPointOrder ) )
					{
						wdo.Point.MachinePoint.Name						=	svoPoint.settings.Description.VisibleName;
						wdo.Point.MachinePoint.Number					=	siSignal.PointNumber;
						wdo.Point.ModelPointProperties.Suffix			=	svoPoint.settings.Suffix;

						SaveBands( wdo, svoPoint.Bands );
						// Feature frequencies live on the element, so the result also contains
						// groups and gears added there by other points' signals.
						SaveFeatureFreqs( wdo, svoElement.FeatureFreqs );

						// Stops at the first channel that holds the signal. Its index i chooses
						// which stored direction is read back.
						for ( int i = 0, im = svoPoint.settings.Channels;  i < im  &&  !bSaveSignal;  i++ )
						{
							ASTD_SVO.ISvo_SignalArray	svoSignalArray			= svoPoint.get_Signals( i );
							ASTD_SVO.ISvo_Signal		svoSignal;
							UInt32						nSignalOrder;

							if ( FindSignalInArray( siSignal, svoSignalArray, out svoSignal, out nSignalOrder ) )
							{
								wdo.DateTime									=	svoSignal.Attributes.DataTime;
								wdo.Channel.Properties.Direction				=	(DirectionTypes)(int) 
																						svoPoint.settings.get_Direction(i).OLE_GetValue();

								ASTD_SVO.ISvo_Wave			svoWave			= svoSignal as ASTD_SVO.ISvo_Wave;

								wdo.Channel.Wave.Properties.Name				=	svoWave.settings.Description.Name;
								wdo.Channel.Wave.Properties.UnitType			=	(UnitTypes) (int) svoWave.settings.UnitType.OLE_GetValue();
								wdo.Channel.Wave.Properties.HighFrequency		=	svoWave.settings.HighFrequency;
								wdo.Channel.Wave.Properties.LowFrequency		=	svoWave.settings.LowFrequency;
								int								nSamples				=	svoWave.settings.Samples;
								wdo.Channel.Wave.Properties.Samples				=	nSamples;
								wdo.Channel.Wave.WaveData						=	new WaveData();
								wdo.Channel.Wave.WaveData.AsFloat				=	SaveFloatArray( svoWave.Data );
								// Arguments follow the method's order: synchro array, this
								// signal's run speeds, then the element's run speed properties.
								SaveRunSpeedsAndSynchroWaves( wdo, 
															  svoWave.Synchro,
															  svoSignal.RunSpeeds,
															  svoElement.RunSpeeds );
								System.Runtime.InteropServices.Marshal.ReleaseComObject( svoWave );
								System.Runtime.InteropServices.Marshal.ReleaseComObject( svoSignal );
								bSaveSignal = true;
							}

							System.Runtime.InteropServices.Marshal.ReleaseComObject( svoSignalArray );
						}

						System.Runtime.InteropServices.Marshal.ReleaseComObject( svoPoint );
					}	//	FindPointInArray

					System.Runtime.InteropServices.Marshal.ReleaseComObject( svoPointArray );
					System.Runtime.InteropServices.Marshal.ReleaseComObject( svoElement );
				}	//	FindElementInArray

				System.Runtime.InteropServices.Marshal.ReleaseComObject( svoElementArray );
				System.Runtime.InteropServices.Marshal.ReleaseComObject( svoMachine );
			}	//	FindMachineInArray

			System.Runtime.InteropServices.Marshal.ReleaseComObject( svoMachineArray );

			if ( !bSaveSignal )
				wdo = null;
		}	//	InternalSaveSignalFromSVO

		/// <summary>
		/// Matching overload for loading: the path comes from the transfer object, and the element
		/// index is dropped because loading never deletes.
		/// </summary>
		private bool FindMachineInArray( SignalTransferDO wdo, ASTD_SVO.ISvo_MachineArray svoMachineArray, out ASTD_SVO.ISvo_Machine svoMachine )
		{
			UInt32	nMachineOrder;
			if ( FindMachineInArray( wdo.Point.MachinePath.OrganizationNumber,
									 wdo.Point.MachinePath.PlantNumber,
									 wdo.Point.MachinePath.WorkShopNumber,
									 wdo.Point.Machine.Number, 
									 svoMachineArray,  
									 out svoMachine,
									 out nMachineOrder))
				return true;
			else
				return false;
		}	//	FindMachineInArray

		private bool FindMachineInArray( SignalInfo siSignal, ASTD_SVO.ISvo_MachineArray svoMachineArray, out ASTD_SVO.ISvo_Machine svoMachine, out UInt32 nMachineOrder )
		{
			return	FindMachineInArray( siSignal.OrganizationNumber,
										 siSignal.PlantNumber,
										 siSignal.WorkShopNumber,
										 siSignal.MachineNumber, 
										 svoMachineArray, 
										 out svoMachine,
										 out nMachineOrder);
		}	//	FindMachineInArray

		/// <summary>
		/// A machine matches only when Description.Ident and MachineCode both equal the machine
		/// number and the three path codes match. The first match is returned and the caller
		/// releases it. Every non-matching wrapper is released inside the loop.
		/// </summary>
		private bool FindMachineInArray( UInt32 organizationNumber, 
										 UInt32 plantNumber,
										 UInt32 workShopNumber,
										 int machineNumber, 
										 ASTD_SVO.ISvo_MachineArray svoMachineArray, 
										 out ASTD_SVO.ISvo_Machine svoMachine, 
										 out UInt32 nMachineOrder )
		{
			for ( UInt32 i = 0, im = svoMachineArray.Count();  i < im;  i++ )
			{
				ASTD_SVO.ISvo_Machine	machineOnce	= svoMachineArray.GetAt( i );

				// The path codes map across as PlantCode to organization number, StationCode to
				// plant number, and ShopCode to workshop number, the same mapping LoadMachineProp
				// writes.
				if ( machineOnce.settings.Description.Ident == machineNumber )
					if ( ( int ) machineOnce.MachineCode == machineNumber )
						if ( machineOnce.PlantCode == organizationNumber )
							if ( machineOnce.StationCode == plantNumber )
								if ( machineOnce.ShopCode == workShopNumber )
								{
									svoMachine = machineOnce;
									nMachineOrder = i;
									return true;	//////////////////////////////////////////////
								}

				System.Runtime.InteropServices.Marshal.ReleaseComObject( machineOnce );
			}

			svoMachine = null;
			nMachineOrder = 0;
			return false;
		}	//	FindMachineInArray

		/// <summary>
		/// Writes the prefixes from the static fields, so they are null if LoadLocalizationData has
		/// not run. The machine number goes into both MachineCode and Description.Ident because the
		/// finder compares both.
		/// </summary>
		private void LoadMachineProp( SignalTransferDO wdo, ASTD_SVO.ISvo_Machine svoMachine )
		{
			svoMachine.ShopName						= wdo.Point.MachinePath.WorkShopFullName;
			svoMachine.PlantPrefix					= m_OrganizationPrefix;
			svoMachine.PlantCode					= wdo.Point.MachinePath.OrganizationNumber;
			svoMachine.StationPrefix				= m_PlantPrefix;
			svoMachine.StationCode					= wdo.Point.MachinePath.PlantNumber;
			svoMachine.ShopPrefix					= m_WorkShopPrefix;
			svoMachine.ShopCode						= wdo.Point.MachinePath.WorkShopNumber;
			svoMachine.MachinePrefix				= m_MachinePrefix;
			svoMachine.MachineCode					= ( UInt32 ) wdo.Point.Machine.Number;
			svoMachine.settings.Description.VisibleName		= wdo.Point.Machine.Name;
			svoMachine.settings.Description.Name		= wdo.Point.Machine.Name;
			svoMachine.settings.Description.Ident			= wdo.Point.Machine.Number;
		}	//	LoadMachineProp

		private bool FindElementInArray( SignalTransferDO wdo, ASTD_SVO.ISvo_ElementArray svoElementArray, out ASTD_SVO.ISvo_Element svoElement )
		{
			UInt32	nElementOrder;
			if ( FindElementInArray( wdo.Point.MachineElement.OrderNumer, svoElementArray, out svoElement, out nElementOrder ) )
				return true;
			else
				return false;
		}	//	FindElementInArray

		private bool FindElementInArray( SignalInfo siSignal, ASTD_SVO.ISvo_ElementArray svoElementArray, out ASTD_SVO.ISvo_Element svoElement, out UInt32 nElementOrder )
		{
			return	FindElementInArray( siSignal.ElementNumber, svoElementArray, out svoElement, out nElementOrder );
		}	//	FindElementInArray

		/// <summary>
		/// An element is matched by Description.Ident alone, against the order number. The first
		/// match wins and the caller releases it.
		/// </summary>
		private bool FindElementInArray( int nElementNumber, ASTD_SVO.ISvo_ElementArray svoElementArray, out ASTD_SVO.ISvo_Element svoElement, out UInt32 nElementOrder )
		{
			for ( UInt32 i = 0, im = svoElementArray.Count();  i < im;  i++ )
			{
				ASTD_SVO.ISvo_Element	elementOnce	= svoElementArray.GetAt( i );

				if ( elementOnce.settings.Description.Ident == nElementNumber )
				{
					svoElement = elementOnce;
					nElementOrder = i;
					return true;	//////////////////////////////////////////////
				}

				System.Runtime.InteropServices.Marshal.ReleaseComObject( elementOnce );
			}

			svoElement = null;
			nElementOrder = 0;
			return false;
		}	//	FindElementInArray

		private void LoadElementProp( SignalTransferDO wdo, ASTD_SVO.IAstdDict_MachineElementProp machineElementProp )
		{
			machineElementProp.Description.VisibleName		= wdo.Point.MachineElement.Name;
			machineElementProp.Description.Name		= wdo.Point.MachineElement.Name;
			machineElementProp.Description.Ident		= wdo.Point.MachineElement.OrderNumer;
		}	//	LoadElementProp

		/// <summary>
		/// Adds one run speed property per rotation. Repeated rotation numbers in the input are all
		/// added, because this path does not check for them.
		/// </summary>
		private void LoadElementRunSpeedPropArray( SignalTransferDO wdo, ASTD_SVO.ISvo_RunSpeedPropArray svoRunSpeedPropArray )
		{
			foreach( WaveOrbitTransferBaseDO.RotationInfo rotationInfo in wdo.RotationInfoCollection )
			{
				ASTD_SVO.ISvo_RunSpeedProp	rsOnce;
				
				svoRunSpeedPropArray.Add( out rsOnce );
				rsOnce.Description.VisibleName		= rotationInfo.RotationName;
				rsOnce.Description.Name			= rotationInfo.RotationName;
				rsOnce.Description.Ident			= rotationInfo.RotationNumber;

				System.Runtime.InteropServices.Marshal.ReleaseComObject( rsOnce );
			}
		}	//	LoadElementRunSpeedPropArray

		/// <summary>
		/// Adds only rotations whose number is not yet an Ident in the element's list. Existing
		/// entries keep their old names, and the inner loop ends at the first match.
		/// </summary>
		private void CheckElementRunSpeedPropArray( SignalTransferDO wdo, ASTD_SVO.ISvo_RunSpeedPropArray svoRunSpeedPropArray )
		{
			foreach( WaveOrbitTransferBaseDO.RotationInfo rotationInfo in wdo.RotationInfoCollection )
			{
				bool		bFound = false;
				for ( UInt32 i = 0, m = svoRunSpeedPropArray.Count(); i < m && !bFound; i++ )
				{
					ASTD_SVO.ISvo_RunSpeedProp	runSpeedProp = svoRunSpeedPropArray.GetAt( i );
					
					if ( runSpeedProp.Description.Ident == rotationInfo.RotationNumber )
						bFound = true;

					System.Runtime.InteropServices.Marshal.ReleaseComObject( runSpeedProp );
				}

				if ( bFound == false )
				{
					ASTD_SVO.ISvo_RunSpeedProp	rsOnce;
					
					svoRunSpeedPropArray.Add( out rsOnce );
					rsOnce.Description.VisibleName		= rotationInfo.RotationName;
					rsOnce.Description.Name			= rotationInfo.RotationName;
					rsOnce.Description.Ident			= rotationInfo.RotationNumber;

					System.Runtime.InteropServices.Marshal.ReleaseComObject( rsOnce );
				}
			}
		}	//	CheckElementRunSpeedPropArray

		private bool FindPointInArray( SignalTransferDO wdo, ASTD_SVO.ISvo_PointArray svoPointArray, out ASTD_SVO.ISvo_Point svoPoint )
		{
			UInt32	nPointOrder;
			if ( FindPointInArray( wdo.Point.MachinePoint.Number, svoPointArray, out svoPoint, out nPointOrder ) )
				return true;
			else
				return false;
		}	//	FindPointInArray

		private bool FindPointInArray( SignalInfo siSignal, ASTD_SVO.ISvo_PointArray svoPointArray, out ASTD_SVO.ISvo_Point svoPoint, out UInt32 nPointOrder )
		{
			return	FindPointInArray( siSignal.PointNumber, svoPointArray, out svoPoint, out nPointOrder );
		}	//	FindPointInArray

		/// <summary>
		/// A point is matched by Description.Ident, which LoadPointProp sets to the point number.
		/// </summary>
		private bool FindPointInArray( int nPointNumber, ASTD_SVO.ISvo_PointArray svoPointArray, out ASTD_SVO.ISvo_Point svoPoint, out UInt32 nPointOrder )
		{
			for ( UInt32 i = 0, im = svoPointArray.Count();  i < im;  i++ )
			{
				ASTD_SVO.ISvo_Point	pointOnce	= svoPointArray.GetAt( i );

				if ( pointOnce.settings.Description.Ident == nPointNumber )
				{
					svoPoint = pointOnce;
					nPointOrder = i;
					return true;	//////////////////////////////////////////////
				}

				System.Runtime.InteropServices.Marshal.ReleaseComObject( pointOnce );
			}

			svoPoint = null;
			nPointOrder = 0;
			return false;
		}	//	FindPointInArray

		/// <summary>
		/// The point number is written both to Description.Ident, which is used for matching, and
		/// to PointNumber.
		/// </summary>
		private void LoadPointProp( SignalTransferDO wdo, ASTD_SVO.IAstdDict_PointProp pointProp )
		{
			pointProp.Description.VisibleName		= wdo.Point.MachinePoint.Name;
			pointProp.Description.Name		= wdo.Point.MachinePoint.Name;
			pointProp.Description.Ident		= wdo.Point.MachinePoint.Number;
			pointProp.PointNumber			= wdo.Point.MachinePoint.Number;
			pointProp.Suffix				= wdo.Point.ModelPointProperties.Suffix;
		}	//	LoadPointProp

		/// <summary>
		/// Reads the direction object for the channel, sets its value, and then writes it back with
		/// set_Direction.
		/// </summary>
		private void LoadPointChannelDirection( WaveOrbitTransferBaseDO.ChannelInfo channel, ASTD_SVO.IAstdDict_PointProp pointProp, int nChannel )
		{
			ASTD_SVO.IEN_DIRECTION_TYPES	dirOnce			= pointProp.get_Direction(nChannel);
			UInt32							nDirectionType	= (UInt32) channel.Properties.Direction;
			dirOnce.OLE_SetValue( nDirectionType );
			pointProp.set_Direction( nChannel, dirOnce );
			System.Runtime.InteropServices.Marshal.ReleaseComObject( dirOnce );
		}	//	LoadPointChannelDirection

		/// <summary>
		/// Compares the stored raw value with the transfer direction cast to UInt32.
		/// </summary>
		private bool ComparePointChannelDirection( WaveOrbitTransferBaseDO.ChannelInfo channel, ASTD_SVO.IAstdDict_PointProp pointProp, int nChannel )
		{			
			UInt32							nDirectionType	= (UInt32) channel.Properties.Direction;

			return pointProp.get_Direction(nChannel).OLE_GetValue() == nDirectionType;
		}	//	ComparePointChannelDirection

		/// <summary>
		/// Every band gets its alarm and warning levels. A band that is neither AbsBandProp nor
		/// RelBandProp gets nothing else.
		/// </summary>
		private void LoadPointBandPropArray( SignalTransferDO wdo, ASTD_SVO.ISvo_BandPropArray svoBandPropArray )
		{
			foreach ( SignalTransferDO.BandPropBase band  in  wdo.BandPropCollection )
			{
				ASTD_SVO.ISvo_BandProp	bpOnce;

				svoBandPropArray.Add( out bpOnce );
				bpOnce.alarmLevel		=	band.AlarmLevel;
				bpOnce.warnLevel		=	band.WarningLevel;

				if ( band is SignalTransferDO.AbsBandProp )
					LoadPointAbsBand( band as SignalTransferDO.AbsBandProp, bpOnce );
				else if ( band is SignalTransferDO.RelBandProp )
					LoadPointRelBand( band as SignalTransferDO.RelBandProp, bpOnce );

				System.Runtime.InteropServices.Marshal.ReleaseComObject( bpOnce );
			}
		}	//	LoadPointBandPropArray

		/// <summary>
		/// Matches existing bands only by order number against Description.Ident, for either
		/// subtype, so an absolute band and a relative band with equal order numbers count as the
		/// same. Bands already present keep their old levels.
		/// </summary>
		private void CheckPointBandPropArray( SignalTransferDO wdo, ASTD_SVO.ISvo_BandPropArray svoBandPropArray )
		{
			foreach ( SignalTransferDO.BandPropBase band  in  wdo.BandPropCollection )
			{
				bool			bFound = false;
				for (UInt32 i = 0, m = svoBandPropArray.Count(); i < m && !bFound; i++)
				{
					ASTD_SVO.ISvo_BandProp	bandProp = svoBandPropArray.GetAt(i);

					if (band is SignalTransferDO.AbsBandProp)
					{
						SignalTransferDO.AbsBandProp absband = band as SignalTransferDO.AbsBandProp;
						if ( absband.Properties.OrderNumer == bandProp.Description.Ident)
						{
							bFound = true;
						}
					}
					else if ( band is SignalTransferDO.RelBandProp )
					{
						SignalTransferDO.RelBandProp relband = band as SignalTransferDO.RelBandProp;

						if ( relband.Properties.OrderNumer == bandProp.Description.Ident )
						{
							bFound = true;
						}
					}

					System.Runtime.InteropServices.Marshal.ReleaseComObject( bandProp );
				}

				if ( bFound == false )
				{
					ASTD_SVO.ISvo_BandProp	bpOnce;

					svoBandPropArray.Add( out bpOnce );
					bpOnce.alarmLevel		=	band.AlarmLevel;
					bpOnce.warnLevel		=	band.WarningLevel;

					if ( band is SignalTransferDO.AbsBandProp )
						LoadPointAbsBand( band as SignalTransferDO.AbsBandProp, bpOnce );
					else if ( band is SignalTransferDO.RelBandProp )
						LoadPointRelBand( band as SignalTransferDO.RelBandProp, bpOnce );

					System.Runtime.InteropServices.Marshal.ReleaseComObject( bpOnce );
				}
			}
		}	//	CheckPointBandPropArray

		/// <summary>
		/// SaveBands reads BandType back through EN_BAND_TYPES_tag, so the code written here
		/// decides which branch rebuilds the band later.
		/// </summary>
		private void LoadPointAbsBand( SignalTransferDO.AbsBandProp absBandProp, ASTD_SVO.ISvo_BandProp svoBandProp )
		{
			svoBandProp.Description.VisibleName				=	absBandProp.Properties.Name;
			svoBandProp.Description.Name					=	absBandProp.Properties.Name;
			svoBandProp.Description.Ident					=	absBandProp.Properties.OrderNumer;
			svoBandProp.BandType.OLE_SetValue( 1 );
			svoBandProp.HighBandRange						=	absBandProp.Properties.HighBandRange;
			svoBandProp.LowBandRange						=	absBandProp.Properties.LowBandRange;
			svoBandProp.OrderNumber							=	absBandProp.Properties.OrderNumer;
			svoBandProp.UnitType.OLE_SetValue( (UInt32) absBandProp.Properties.UnitType );
			svoBandProp.ValueType.OLE_SetValue( (UInt32) absBandProp.Properties.ParameterValueType );
			svoBandProp.CentralFreqType.OLE_SetValue( 1 );
		}	//	LoadPointAbsBand

		private void LoadPointRelBand( SignalTransferDO.RelBandProp relBandProp, ASTD_SVO.ISvo_BandProp svoBandProp )
		{
			svoBandProp.Description.VisibleName				=	relBandProp.Properties.Name;
			svoBandProp.Description.Name					=	relBandProp.Properties.Name;
			svoBandProp.Description.Ident					=	relBandProp.Properties.OrderNumer;
			
			// Only Tachometer and Relative set a band type. Any other BandTypes value leaves the
			// view's default in place.
			switch ( relBandProp.Properties.BandType )
			{
				case BandTypes.Tachometer :
					svoBandProp.BandType.OLE_SetValue( 2 );
					break;
				case BandTypes.Relative :
					svoBandProp.BandType.OLE_SetValue( 3 );
					break;
			}
			
			svoBandProp.HighBandRange						=	relBandProp.Properties.HighBandRange;
			svoBandProp.LowBandRange						=	relBandProp.Properties.LowBandRange;
			svoBandProp.OrderNumber							=	relBandProp.Properties.OrderNumer;
			svoBandProp.UnitType.OLE_SetValue( (UInt32) relBandProp.Properties.UnitType );
			svoBandProp.ValueType.OLE_SetValue( (UInt32) relBandProp.Properties.ParameterValueType );
			svoBandProp.CentralFreqType.OLE_SetValue( 3 );
			// The multiplier and rotation number go into CentralFreqValue and TachoPointId, which
			// is where SaveBands reads them back from.
			svoBandProp.CentralFreqValue					=	relBandProp.Properties.Multiplier;
			svoBandProp.TachoPointId						=	relBandProp.RotationNumber;
		}	//	LoadPointRelBand

		/// <summary>
		/// Each bearing becomes a group of four frequencies in fixed order, BPFI, BPFO, BSF, FTF,
		/// all tied to the bearing's rotation. SaveFeatureFreqs reads them back by index 0 to 3, so
		/// that order must be kept. Gears become loose frequencies whose coefficient is the tooth
		/// count. Entries already present on the element are skipped.
		/// </summary>
		private void LoadPointFeatureFreqs( SignalTransferDO wdo, ASTD_SVO.ISvo_FeatureFreqCollection ffc )
		{
			ASTD_SVO.ISvo_FeatureFreqGroup	ffg = null;
			ASTD_SVO.ISvo_FeatureFreq		ff = null;
			
			foreach ( SignalTransferDO.RollingBearingProp rbProp in wdo.BearingPropCollection )
			{
				if ( HasFeatureFreqGroup( ffc.Groups, rbProp.Properties.Name, rbProp.RotationNumber ) )
					continue;
				// Add takes ffg and ff by ref, and the lines after each Add fill the new item
				// through that reference.
				ffc.Groups.Add( ref ffg );
				ffg.groupName				=	rbProp.Properties.Name;

				ffg.Freqs.Add( ref ff );
				ff.freqName					=	ResourceLoaderStr.GetString("RollingBearingBPFI");
				ff.freqCoeff				=	rbProp.Properties.BPFI;
				ff.freqRunSpeedIdent		=	rbProp.RotationNumber;

				ffg.Freqs.Add( ref ff );
				ff.freqName					=	ResourceLoaderStr.GetString("RollingBearingBPFO");
				ff.freqCoeff				=	rbProp.Properties.BPFO;
				ff.freqRunSpeedIdent		=	rbProp.RotationNumber;

				ffg.Freqs.Add( ref ff );
				ff.freqName					=	ResourceLoaderStr.GetString("RollingBearingBSF");
				ff.freqCoeff				=	rbProp.Properties.BSF;
				ff.freqRunSpeedIdent		=	rbProp.RotationNumber;
				
				ffg.Freqs.Add( ref ff );
				ff.freqName					=	ResourceLoaderStr.GetString("RollingBearingFTF");
				ff.freqCoeff				=	rbProp.Properties.FTF;
				ff.freqRunSpeedIdent		=	rbProp.RotationNumber;
			}

			foreach ( SignalTransferDO.GearingProp gProp in wdo.GearingPropCollection )
			{
				if ( HasFeatureFreq( ffc.Freqs, gProp.Properties.Name, gProp.RotationNumber ) )
					continue;
				ffc.Freqs.Add( ref ff );
				ff.freqName					=	gProp.Properties.Name;
				ff.freqCoeff				=	gProp.Properties.TeethNumber;
				ff.freqRunSpeedIdent		=	gProp.RotationNumber;
			}
		}	//	LoadPointFeatureFreqs

		/// <summary>
		/// A bearing group is matched by its name and the run speed of its first frequency.
		/// </summary>
		private static bool HasFeatureFreqGroup( ASTD_SVO.ISvo_FeatureFreqGroupArray groups, string groupName, int runSpeedIdent )
		{
			for ( UInt32 i = 0, im = groups.Count();  i < im;  i++ )
			{
				ASTD_SVO.ISvo_FeatureFreqGroup	ffg	= groups.GetAt( i );
				// A group with no frequencies never matches, so an empty group with the same name
				// does not block adding a full one.
				if ( ffg.groupName == groupName  &&  ffg.Freqs.Count() > 0  &&  ffg.Freqs.GetAt( 0 ).freqRunSpeedIdent == runSpeedIdent )
					return true;
			}
			return false;
		}	//	HasFeatureFreqGroup

		/// <summary>
		/// A gear frequency counts as present when both its name and its run speed ident match.
		/// </summary>
		private static bool HasFeatureFreq( ASTD_SVO.ISvo_FeatureFreqArray freqs, string freqName, int runSpeedIdent )
		{
			for ( UInt32 i = 0, im = freqs.Count();  i < im;  i++ )
			{
				ASTD_SVO.ISvo_FeatureFreq	ff	= freqs.GetAt( i );
				if ( ff.freqName == freqName  &&  ff.freqRunSpeedIdent == runSpeedIdent )
					return true;
			}
			return false;
		}	//	HasFeatureFreq

		/// <summary>
		/// Rebuilds each band from its type code. Names come from VisibleName and order numbers
		/// from OrderNumber, not Ident. The RelBandProp constructor flag is false for tacho bands
		/// and true for relative ones, and bands with any other type code are skipped.
		/// </summary>
		private void SaveBands( SignalTransferDO wdo, ASTD_SVO.ISvo_BandPropArray svoBandPropArray )
		{
			for ( UInt32 i = 0, im = svoBandPropArray.Count();  i < im;  i++ )
			{
				ASTD_SVO.ISvo_BandProp	band	= svoBandPropArray.GetAt( i );

				switch ( ( ASTD_SVO.EN_BAND_TYPES_tag ) band.BandType.OLE_GetValue() )
				{
				case ASTD_SVO.EN_BAND_TYPES_tag.EN_BAND_TYPES_ABSOLUTE :
					SignalTransferDO.AbsBandProp		absBandProp	=	new SignalTransferDO.AbsBandProp();
					
					absBandProp.AlarmLevel							=	band.alarmLevel;
					absBandProp.WarningLevel						=	band.warnLevel;
					absBandProp.Properties.Name						=	band.Description.VisibleName;
					absBandProp.Properties.OrderNumer				=	band.OrderNumber;
					absBandProp.Properties.ParameterValueType		=	(ValueTypes)(int) band.ValueType.OLE_GetValue();
					absBandProp.Properties.UnitType					=	(UnitTypes)(int) band.UnitType.OLE_GetValue();
					absBandProp.Properties.BandType					=	BandTypes.Absolute;
					absBandProp.Properties.HighBandRange			=	band.HighBandRange;
					absBandProp.Properties.LowBandRange				=	band.LowBandRange;

					wdo.BandPropCollection.Add( absBandProp );
					break;	//	EN_BAND_TYPES_ABSOLUTE

				case ASTD_SVO.EN_BAND_TYPES_tag.EN_BAND_TYPES_TACHO :
					SignalTransferDO.RelBandProp		relBandProp	=	new SignalTransferDO.RelBandProp(false);

					relBandProp.AlarmLevel							=	band.alarmLevel;
					relBandProp.WarningLevel						=	band.warnLevel;
					relBandProp.Properties.Name						=	band.Description.VisibleName;
					relBandProp.Properties.OrderNumer				=	band.OrderNumber;
					relBandProp.Properties.ParameterValueType		=	(ValueTypes)(int) band.ValueType.OLE_GetValue();
					relBandProp.Properties.UnitType					=	(UnitTypes)(int) band.UnitType.OLE_GetValue();
					relBandProp.Properties.HighBandRange			=	band.HighBandRange;
					relBandProp.Properties.LowBandRange				=	band.LowBandRange;
					relBandProp.Properties.Multiplier				=	band.CentralFreqValue;
					relBandProp.RotationNumber						=	band.TachoPointId;

					wdo.BandPropCollection.Add( relBandProp );
					break;	//	EN_BAND_TYPES_TACHO

				case ASTD_SVO.EN_BAND_TYPES_tag.EN_BAND_TYPES_REL :
					SignalTransferDO.RelBandProp		relLoadBandProp	=	new SignalTransferDO.RelBandProp(true);

					relLoadBandProp.AlarmLevel							=	band.alarmLevel;
					relLoadBandProp.WarningLevel						=	band.warnLevel;
					relLoadBandProp.Properties.Name						=	band.Description.VisibleName;
					relLoadBandProp.Properties.OrderNumer				=	band.OrderNumber;
					relLoadBandProp.Properties.ParameterValueType		=	(ValueTypes)(int) band.ValueType.OLE_GetValue();
					relLoadBandProp.Properties.UnitType					=	(UnitTypes)(int) band.UnitType.OLE_GetValue();
					relLoadBandProp.Properties.HighBandRange			=	band.HighBandRange;
					relLoadBandProp.Properties.LowBandRange				=	band.LowBandRange;
					relLoadBandProp.Properties.Multiplier				=	band.CentralFreqValue;
					relLoadBandProp.RotationNumber						=	band.TachoPointId;

					wdo.BandPropCollection.Add( relLoadBandProp );
					break;	//	EN_BAND_TYPES_REL
				}

				System.Runtime.InteropServices.Marshal.ReleaseComObject( band );
			}
		}	//	SaveBands

		/// <summary>
		/// Groups with fewer than four frequencies are skipped. For the rest, indexes 0 to 3 are
		/// taken as BPFI, BPFO, BSF and FTF, and the rotation comes from the first. Every loose
		/// frequency becomes a gear. The int cast truncates its coefficient, so 37.9 gives 37
		/// teeth.
		/// </summary>
		private void SaveFeatureFreqs( SignalTransferDO wdo, ASTD_SVO.ISvo_FeatureFreqCollection ffc )
		{
			for( UInt32 i = 0, im = ffc.Groups.Count(); i < im; i++ )
			{
				if ( ffc.Groups.GetAt( i ).Freqs.Count() >= 4 )
				{
					ASTD_SVO.ISvo_FeatureFreqGroup		ffg		=	ffc.Groups.GetAt( i );
					SignalTransferDO.RollingBearingProp	rb		=	new SignalTransferDO.RollingBearingProp();

					rb.Properties.Name						=	ffg.groupName;
					rb.Properties.BPFI						=	ffg.Freqs.GetAt(0).freqCoeff;
					rb.Properties.BPFO						=	ffg.Freqs.GetAt(1).freqCoeff;
					rb.Properties.BSF						=	ffg.Freqs.GetAt(2).freqCoeff;
					rb.Properties.FTF						=	ffg.Freqs.GetAt(3).freqCoeff;
					rb.RotationNumber						=	ffg.Freqs.GetAt(0).freqRunSpeedIdent;
					wdo.BearingPropCollection.Add( rb );

					System.Runtime.InteropServices.Marshal.ReleaseComObject( ffg );
				}
			}

			for ( UInt32 i = 0, im = ffc.Freqs.Count(); i < im; i++ )
			{
				SignalTransferDO.GearingProp	g				=	new SignalTransferDO.GearingProp();

				g.Properties.Name								=	ffc.Freqs.GetAt(i).freqName;
				g.Properties.TeethNumber						=	(int) ffc.Freqs.GetAt(i).freqCoeff;
				g.RotationNumber								=	ffc.Freqs.GetAt(i).freqRunSpeedIdent;
				wdo.GearingPropCollection.Add( g );
			}
		}	//	SaveFeatureFreqs

		private bool FindSignalInArray( SignalInfo siSignal, ASTD_SVO.ISvo_SignalArray svoSignalArray, out ASTD_SVO.ISvo_Signal svoSignal, out UInt32 nSignalOrder )
		{
			return	FindSignalInArray( siSignal.SignalId, svoSignalArray, out svoSignal, out nSignalOrder );
		}	//	FindSignalInArray

		/// <summary>
		/// Matches by Attributes.DataId, which LoadWaveSettings sets to the loader's id. The first
		/// match wins and the caller releases it.
		/// </summary>
		private bool FindSignalInArray( int nSignalId, ASTD_SVO.ISvo_SignalArray svoSignalArray, out ASTD_SVO.ISvo_Signal svoSignal, out UInt32 nSignalOrder )
		{
			for ( UInt32 i = 0, im = svoSignalArray.Count();  i < im;  i++ )
			{
				ASTD_SVO.ISvo_Signal	signalOnce	= svoSignalArray.GetAt( i );

				if ( signalOnce.Attributes.DataId == nSignalId )
				{
					svoSignal = signalOnce;
					nSignalOrder = i;
					return true;	//////////////////////////////////////////////
				}

				System.Runtime.InteropServices.Marshal.ReleaseComObject( signalOnce );
			}

			svoSignal = null;
			nSignalOrder = 0;
			return false;
		}	//	FindSignalInArray

		/// <summary>
		/// The same id goes into DataId, which is what FindSignalInArray and the active-signal
		/// handler compare, and into both description Idents.
		/// </summary>
		private void LoadWaveSettings( SignalTransferDO wdo, WaveOrbitTransferBaseDO.ChannelInfo channel, ASTD_SVO.ISvo_Wave svoWave, int nSignalId )
		{
			svoWave.Attributes.DataId								=	nSignalId;
			svoWave.Attributes.DataTime								=	wdo.DateTime;

			svoWave.SignalSettings.Description.VisibleName					=	channel.Wave.Properties.Name;
			svoWave.SignalSettings.Description.Name					=	channel.Wave.Properties.Name;
			svoWave.SignalSettings.Description.Ident					=	nSignalId;
			svoWave.SignalSettings.UnitType.OLE_SetValue( (UInt32) channel.Wave.Properties.UnitType );

			svoWave.settings.Description.VisibleName						=	channel.Wave.Properties.Name;
			svoWave.settings.Description.Name							=	channel.Wave.Properties.Name;
			svoWave.settings.Description.Ident							=	nSignalId;
			svoWave.settings.HighFrequency								=	channel.Wave.Properties.HighFrequency;
			svoWave.settings.LowFrequency								=	channel.Wave.Properties.LowFrequency;
			svoWave.settings.Samples									=	channel.Wave.Properties.Samples;
			svoWave.settings.UnitType.OLE_SetValue( (UInt32) channel.Wave.Properties.UnitType );
		}	//	LoadWaveSettings

		private void LoadWaveData( WaveOrbitTransferBaseDO.ChannelInfo сhannel, ASTD_SVO.ISvo_Wave svoWave )
		{
			LoadFloatArray( сhannel.Wave.WaveData.AsFloat, svoWave.Data );
		}	//	LoadWaveData

		/// <summary>
		/// Only rotations with a value get a run speed entry and, when present, a synchro wave. The
		/// synchro wave is tagged with TachoNum set to the rotation number, which
		/// SaveRunSpeedsAndSynchroWaves matches on.
		/// </summary>
		private void LoadSignalRunSpeedsAndSynchroWaves( SignalTransferDO wdo, ASTD_SVO.ISvo_RunSpeedArray svoRunSpeedArray, ASTD_SVO.ISvo_SynchroArray svoSynchroArray )
		{
			foreach( WaveOrbitTransferBaseDO.RotationInfo rotationInfo in wdo.RotationInfoCollection )
				if ( rotationInfo.HasValue() )
				{
					ASTD_SVO.ISvo_RunSpeed	rsOnce;
					svoRunSpeedArray.Add( out rsOnce );
					rsOnce.Ident			= rotationInfo.RotationNumber;
					rsOnce.RunSpeed			= rotationInfo.RotationValue;
					System.Runtime.InteropServices.Marshal.ReleaseComObject( rsOnce );

					if ( rotationInfo.SynchroWaveData != null )
					{
						ASTD_SVO.IAstdDict_SynhroWave_Data synWave;
						svoSynchroArray.Add( out synWave );
						synWave.Resolution	= (int)rotationInfo.SynchroWaveData.Resolution;
						synWave.TachoNum	= rotationInfo.RotationNumber;
						LoadUIntArray( rotationInfo.SynchroWaveData.Values, synWave.Val );
						System.Runtime.InteropServices.Marshal.ReleaseComObject( synWave );
					}
				}
		}	//	LoadSignalRunSpeedsAndSynchroWaves

		/// <summary>
		/// The element's run speed properties produce the RotationInfo list, including rotations
		/// this signal has no value for. The signal's run speeds then fill in RotationValue, and
		/// synchro waves attach by TachoNum. Entries with no matching rotation are dropped, and
		/// each one updates only the first matching RotationInfo.
		/// </summary>
		private void SaveRunSpeedsAndSynchroWaves( SignalTransferDO wdo,
												   ASTD_SVO.ISvo_SynchroArray svoSynchroArray,
												   ASTD_SVO.ISvo_RunSpeedArray svoRunSpeedArray,
												   ASTD_SVO.ISvo_RunSpeedPropArray svoRunSpeedPropArray )
		{
			for( UInt32 i = 0, im = svoRunSpeedPropArray.Count(); i < im; i++ )
			{
				WaveOrbitTransferBaseDO.RotationInfo ri = new WaveOrbitTransferBaseDO.RotationInfo();
				ASTD_SVO.ISvo_RunSpeedProp	runSpeedProp = svoRunSpeedPropArray.GetAt( i );
				ri.RotationNumber = runSpeedProp.Description.Ident;
				ri.RotationName = runSpeedProp.Description.VisibleName;
				System.Runtime.InteropServices.Marshal.ReleaseComObject( runSpeedProp );
				wdo.RotationInfoCollection.Add( ri );
			}
			for( UInt32 i = 0, im = svoRunSpeedArray.Count(); i < im; i++ )
			{
				ASTD_SVO.ISvo_RunSpeed	runSpeed = svoRunSpeedArray.GetAt( i );
				foreach ( WaveOrbitTransferBaseDO.RotationInfo ri in wdo.RotationInfoCollection )
				{
					if ( ri.RotationNumber == runSpeed.Ident )
					{
						ri.RotationValue = runSpeed.RunSpeed;
						break;
					}
				}

				System.Runtime.InteropServices.Marshal.ReleaseComObject( runSpeed );
			}

			for ( UInt32 i = 0, im = svoSynchroArray.Count(); i < im; i++ )
			{
				ASTD_SVO.IAstdDict_SynhroWave_Data synWave;
				synWave = svoSynchroArray.GetAt(i);
				foreach ( WaveOrbitTransferBaseDO.RotationInfo ri in wdo.RotationInfoCollection )
				{
					if ( ri.RotationNumber == synWave.TachoNum )
					{
						ri.SynchroWaveData = new SynchroWaveData();
						ri.SynchroWaveData.Values = SaveUIntArray( synWave.Val );
						ri.SynchroWaveData.Resolution = (uint)synWave.Resolution;
						
						break;
					}
				}

				System.Runtime.InteropServices.Marshal.ReleaseComObject( synWave );
			}
		}

		/// <summary>
		/// Example: the call after 2147483646 would reach int.MaxValue and is reset to 1, so
		/// neither 0 nor int.MaxValue is ever issued.
		/// </summary>
		static private int GetNewSignalId()
		{
			m_LastSignalId++;
			if ( m_LastSignalId == int.MaxValue )
				m_LastSignalId = 1;

			return	m_LastSignalId;
		}
		
	
		/// <summary>
		/// Starts the target with OLE_Alloc(0) and then appends every value in source order. A null
		/// source throws at source.Length before anything is added.
		/// </summary>
		static private void LoadFloatArray( float[] source, ASTD_SVO.IOLEFloatArray target )
		{
			target.OLE_Alloc( 0 );
			target.OLE_SetAutoExpandDelta( source.Length );

			foreach ( float element in source )
			{
				float	fooFloat	=	(float) element;
				target.OLE_Add( fooFloat );
			}
		}	//	LoadFloatArray
		
		/// <summary>
		/// Copies OLE_GetCount items by index, so an empty view array yields an empty float array
		/// rather than null.
		/// </summary>
		static private float[] SaveFloatArray( ASTD_SVO.IOLEFloatArray source )
		{
			int			nCount	=	source.OLE_GetCount();
			float[]		targArr	=	new float [nCount];

			for( int i = 0; i < nCount; i++ )
				targArr[i]	=	(float) source.OLE_GetAt( i );

			return	targArr;
		}	//	SaveFloatArray

		/// <summary>
		/// Same pattern as LoadFloatArray, applied to the synchro values.
		/// </summary>
		static private void LoadUIntArray( uint[] source, ASTD_SVO.IOLEIntArray target )
		{
			target.OLE_Alloc( 0 );
			target.OLE_SetAutoExpandDelta( source.Length );

			foreach ( uint element in source )
			{
				uint	foo	=	(uint) element;
				target.OLE_Add( foo );
			}
		}	//	LoadUIntArray

		/// <summary>
		/// Copies each view value into a uint array by index. An empty source gives an empty array.
		/// </summary>
		static private uint[] SaveUIntArray( ASTD_SVO.IOLEIntArray source )
		{
			int			nCount	=	source.OLE_GetCount();
			uint[]		targArr	=	new uint [nCount];
			for( int i = 0; i < nCount; i++ )
			{
				targArr[i]	=	(uint) source.OLE_GetAt( i );
			}
			return	targArr;
		}	//	SaveUIntArray

		/// <summary>
		/// Snapshot taken at load time. The path numbers let removal and read-back find the
		/// signal's nodes without the caller's object, and the SignalId matches the view signal's
		/// DataId.
		/// </summary>
		private class SignalInfo
		{
			int					m_nSignalId;
			UInt32				m_OrganizationNumber;
			UInt32				m_PlantNumber;
			UInt32				m_WorkShopNumber;
			int					m_MachineNumber;
			int					m_ElementNumber;
			int					m_PointNumber;
			SignalDescriptor	m_SignalDescriptor = null;
			string				m_Name;

			public int SignalId
			{
				get	{ return	m_nSignalId; }
				set { m_nSignalId = value; }
			}

			public UInt32 OrganizationNumber
			{
				get	{ return	m_OrganizationNumber; }
				set { m_OrganizationNumber = value; }
			}

			public UInt32 PlantNumber
			{
				get	{ return	m_PlantNumber; }
				set { m_PlantNumber = value; }
			}

			public UInt32 WorkShopNumber
			{
				get	{ return	m_WorkShopNumber; }
				set { m_WorkShopNumber = value; }
			}

			public int MachineNumber
			{
				get	{ return	m_MachineNumber; }
				set { m_MachineNumber = value; }
			}

			public int ElementNumber
			{
				get	{ return	m_ElementNumber; }
				set { m_ElementNumber = value; }
			}

			public int PointNumber
			{
				get	{ return	m_PointNumber; }
				set { m_PointNumber = value; }
			}

			public SignalDescriptor SignalDescriptor
			{
				get	{ return	m_SignalDescriptor; }
				set { m_SignalDescriptor = value; }
			}

			public string Name
			{
				get	{ return	m_Name; }
				set { m_Name = value; }
			}

			public SignalInfo( int nSignalId, SignalTransferDO wdo, WaveOrbitTransferBaseDO.ChannelInfo Channel )
			{
				SignalId			=	nSignalId;
				OrganizationNumber	=	wdo.Point.MachinePath.OrganizationNumber;
				PlantNumber			=	wdo.Point.MachinePath.PlantNumber;
				WorkShopNumber		=	wdo.Point.MachinePath.WorkShopNumber;
				MachineNumber		=	wdo.Point.Machine.Number;
				ElementNumber		=	wdo.Point.MachineElement.OrderNumer;
				PointNumber			=	wdo.Point.MachinePoint.Number;
				// Stores a Clone of the caller's descriptor rather than the caller's reference.
				// Name is the channel's wave name, which GetCurrentSignalName returns.
				m_SignalDescriptor	=	(SignalDescriptor) wdo.SignalDescriptor.Clone();
				Name				=	Channel.Wave.Properties.Name;
			}	//	SignalInfo

		}	//	SignalInfo
	}
}
