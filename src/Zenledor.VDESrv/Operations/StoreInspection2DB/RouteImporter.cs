/*
 * Imports a portable-device route file into the inspection database, one machine event per
 * machine. Import accepts exactly one route, groups its points by machine number, fixes the
 * workshop in m_dbImportContext, then for each machine resolves the machine and its points and
 * fills a new InspDBMEvent. Four writers run in a fixed order: WriteVibroPoints,
 * WriteTachoChannels, WriteNewRotationsData, WriteExtraData. The event is then committed and its
 * ID recorded in m_Result. m_dbImportContext is stateful and must be set top-down: workshop, then
 * machine, then point, then channel. The writers also share the usedTachoChannels list and the
 * IsHaveData flags of the extra data.
 */
namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
	using System;
	using System.Collections.Generic;
	using Zenledor.Astd3DataFiles;
	using Zenledor.AstdFilesCommon;
	using Zenledor.DomainObjects;
	using Zenledor.VDEConnectivity;
	using Zenledor.VDEDataArrayFilesManager;
	using Zenledor.VDEFacade;
	using Zenledor.VdeMath;
	using ResourceLoaderStr = Zenledor.VDESrv.ResourceLoaderStr;

	internal sealed class RouteImporter:
		ImporterBase
	{
		public RouteImporter(SQLTransactConnection sqlConnection, DBMetaProvider dbMetaProvider,
			RefTableUnits refTableUnits, RefTableDirections refTableDirections, MessageWriter mWriter, StoreInspection2DBOperation thisOperation,
			IFloatDataArrayFileManager fm):
			base(sqlConnection, dbMetaProvider, refTableUnits, refTableDirections, mWriter, thisOperation, fm)
		{
		}

		/// <summary>
		/// Returns false when the file has other than one route, when points cannot be grouped,
		/// when the workshop or a machine cannot be set, or when the route has no points. Machines
		/// handled before a failing machine keep their committed events and result entries.
		/// </summary>
		public bool Import(Astd3RouteFile data, IHMDataGroupDO extraData)
		{
			m_ThisOperation.ReportProgress(0, m_MWriter.Source);
			IHMDataGroupDO groupExtraData = null;

			Astd3DataFileLib.ASTD3_SYSTEM_ID systemId = data.SystemID;

			IRouteData[] thisRoutes = data.Routes;
			
			// Result lists are cleared first, so they only ever describe the current call,
			// including an early false return.
			m_Result.Clear();

			if(thisRoutes.Length != 1)
			{
				m_MWriter.WriteWarning(ResourceLoaderStr.GetString("StoreInspection2DBOperation_OnlyOneRoute"), "", "");
				return false;
			}

			IRouteData thisRoute = thisRoutes[0];

			IVibroPointData[] thisMachinesPointsData = thisRoute.VibroPoints;

			SortedDictionary<uint, List<IVibroPointData>> PointsByMachine;
			
			// The grouping is a SortedDictionary keyed by machine number, so machines are imported
			// in ascending key order.
			if(!SeparatePoints4Machines(thisMachinesPointsData, out PointsByMachine)) return false;

			// Without extra data groupExtraData stays null, and every machine then gets a null
			// machineExtraData.
			if(extraData != null)
			{
				groupExtraData = extraData.Locate(1);
			}

			InspWShopDO currWShop = new InspWShopDO();
			currWShop.ParentOrganization.Code = (int) systemId.OrganizationCode;
			currWShop.ParentPlant.Code = (int) systemId.PlantCode;
			currWShop.Properties.Code = (int) systemId.WorkShopCode;

			// The workshop must be current before SetCurrentMachine and SetCurrentPoint can
			// resolve anything beneath it.
			if(!m_dbImportContext.SetCurrentWShop(currWShop)) return false;

			int nPointsCount = thisRoutes[0].VibroPoints.Length;

			if(nPointsCount == 0)
			{
				m_MWriter.WriteWarning(ResourceLoaderStr.GetString("StoreInspection2DBOperation_NoDataPortableDevice"), "", "");
				return false;
			}

			// The increment is added once per channel in WriteVibroPoints; for example, 4 points
			// give 25.0 per channel.
			double dPointProgressIncrement = 100.0 / nPointsCount;

			foreach(KeyValuePair<uint, List<IVibroPointData>> p in PointsByMachine)
			{
				// Declared outside the try so the finally block can dispose it even on the early
				// return below.
				InspDBMEvent m_MachineEvent = null;
				try
				{
					List<IVibroPointData> thisMachinePoints = p.Value;

					InspMachineDO thisMachine = new InspMachineDO();
					thisMachine.Properties.Number = -1;
					thisMachine.ShortMachineID = (int) p.Key;

					// SetCurrentMachine fills thisMachine by ref, including Properties.Identifier
					// and MustSend, which are used later in this iteration.
					if(!m_dbImportContext.SetCurrentMachine(ref thisMachine)) return false;
					
					// First pass over the points: each one found by its order number gets its
					// database GUID written back into MachinePoint.Identifier. WriteVibroPoints
					// clones that identifier, and WriteNewRotationsData passes it on. Points not
					// found keep their previous identifier.
					foreach(IVibroPointData p2 in thisMachinePoints)
					{
						InspPointDO thisPoint = new InspPointDO();
						thisPoint.Properties.Number = p2.MachinePoint.OrderNumer;

						bool bRet = m_dbImportContext.SetCurrentPoint(ref thisPoint);
						if(bRet) p2.MachinePoint.Identifier = m_dbImportContext.GetCurrentPointGuid();
					}

					IHMMachineDataDO machineExtraData = groupExtraData != null ? 
						groupExtraData.MachineData.Locate(thisMachine.Properties.Identifier) : null;

					DateTime eventMeasuringTimeFirst;
					DateTime eventMeasuringTimeLast;

					GetEventTimeRange(thisMachinePoints, out eventMeasuringTimeFirst, out eventMeasuringTimeLast);

					m_MachineEvent = new InspDBMEvent(m_dbConnection, thisMachine.Properties.Identifier, eventMeasuringTimeFirst,
						eventMeasuringTimeLast, Guid.Empty, MachineRegimeTypes.New,
						m_MetaProvider, m_MWriter, m_WaveDataManager);

					// Filled by WriteVibroPoints and read by WriteTachoChannels, so the two calls
					// must stay in this order.
					List<IParameterChannelData> UsedTachoChannels = new List<IParameterChannelData>();

					WriteVibroPoints(thisMachinePoints, dPointProgressIncrement, m_MachineEvent, UsedTachoChannels);

					WriteTachoChannels(m_MachineEvent, UsedTachoChannels, machineExtraData);

					// Receives every point of the route, not just this machine's; the method
					// filters them by machine number itself.
					WriteNewRotationsData(m_MachineEvent, thisMachinesPointsData, thisMachine.Properties.Identifier, thisMachine.ShortMachineID);

					// Runs after WriteTachoChannels, which clears IsHaveData on the extra values
					// it has already used, so those values are not written a second time here.
					WriteExtraData(m_MachineEvent, machineExtraData);

					// The ID is listed before the commit, so it is recorded whether or not the
					// commit succeeds.
					m_Result.MachineEventIDList.Add(m_MachineEvent.ID);

					bool bCommittedEvent = m_MachineEvent.CommitEvent(true);

					// Only a committed event goes on the send list, and only for a machine marked
					// MustSend on a route flagged for auto-send.
					if(bCommittedEvent && thisMachine.MustSend)
					{
						if(thisMachine.MustSend && thisRoute.Properties.IsAutoSendRouteFile)
						{
							m_Result.MachineEventIDListForSend.Add(m_MachineEvent.ID);
						}
					}
				}
				finally
				{
					// Disposed at the end of every iteration, including after an exception or an
					// early return.
					if(m_MachineEvent != null) m_MachineEvent.Dispose();
				}
			}

			return true;
		}

		/// <summary>
		/// For each point that the context resolves, walks its channels. Wave and envelope signals
		/// are stored as arrays. Then, for every channel type, calculated parameters and bands are
		/// stored. Progress is reported once per channel that reaches the end of the loop.
		/// </summary>
		private void WriteVibroPoints(IEnumerable<IVibroPointData> thisMachinePoints,
			double progressIncrement, InspDBMEvent machineEvent, ICollection<IParameterChannelData> usedTachoChannels)
		{
			int nRes;
			double dProgress = 0;

			foreach(IVibroPointData thisPointData in thisMachinePoints)
			{
				InspPointDO thisPoint = new InspPointDO();
				thisPoint.Properties = thisPointData.MachinePoint.Clone() as MachinePoint;
				thisPoint.ModelProperties = thisPointData.ModelPointProperties.Clone() as ModelPointProperties;

				bool bPointSet = m_dbImportContext.SetCurrentPoint(ref thisPoint);

				// An unresolved point is skipped with all of its channels, and those channels add
				// nothing to dProgress.
				if(!bPointSet) continue;

				foreach(IVibroChannelData thisChannelData in thisPointData.VibroChannels)
				{
					// Added before the channel check, so a skipped channel still advances
					// dProgress, even though it skips the ReportProgress call at the end.
					dProgress += progressIncrement;

					InspChannelDO thisChannel = new InspChannelDO();
					thisChannel.Properties = thisChannelData.Properties.Clone() as ChannelProperties;

					bool bChannelSet = m_dbImportContext.SetCurrentChannel(thisChannelData.Signal.SignalType, ref thisChannel);

					if(!bChannelSet) continue;
	
					// Every continue in the wave and envelope branches leaves the whole channel,
					// so its calculated parameters and bands are also skipped.
					if(thisChannelData.Signal.SignalType == SignalTypes.Wave)
					{
						InspWaveDO thisWave = new InspWaveDO();
						thisWave.Properties = ((thisChannelData.Signal as IWave).Properties.Clone() as WaveProperties);
						UnitTypes originalDesiredUnitType = thisWave.Properties.UnitType;

						WaveProperties waveUnitMatch;
						InspParameterFullIDDO waveID;

						// Spectrum_f is looked up only as-is. Any other unit is tried against the
						// database as acceleration, then velocity, then displacement, and the
						// first match wins. For example, a velocity wave whose machine stores only
						// acceleration ends with UnitType Acceleration_a.
						if(originalDesiredUnitType == UnitTypes.Spectrum_f)
						{
							bool ret = m_dbDataFinder.FindWave(thisWave, out waveUnitMatch, out waveID);
							if(!ret)
							{
								continue;
							}
						}
						else
						{
							thisWave.Properties.UnitType = UnitTypes.Acceleration_a;
							bool bRet = m_dbDataFinder.FindWave(thisWave, out waveUnitMatch, out waveID);
							if(!bRet)
							{
								thisWave.Properties.UnitType = UnitTypes.Velocity_v;
								bRet = m_dbDataFinder.FindWave(thisWave, out waveUnitMatch, out waveID);
								if(!bRet)
								{
									thisWave.Properties.UnitType = UnitTypes.Displacement_s;
									bRet = m_dbDataFinder.FindWave(thisWave, out waveUnitMatch, out waveID);
									if(!bRet)
									{
										continue;
									}
								}
							}
						}

						// Starts as the raw samples and is replaced below when the matched unit
						// differs from the recorded one.
						float[] waveData = (thisChannelData.Signal as IWave).Data.AsFloat;

						// When the unit changed, the waveform is converted with a 10 Hz high-pass
						// filter. Cut lengths at both ends are computed first, and the channel is
						// dropped if any wrapper call returns a negative value or no valid samples
						// remain.
						if(originalDesiredUnitType != thisWave.Properties.UnitType)
						{
							WaveProps originalWaveProps = new WaveProps();
							originalWaveProps.fHighFrequency = ((IWave) thisChannelData.Signal).Properties.HighFrequency;
							originalWaveProps.fLowFrequency = ((IWave) thisChannelData.Signal).Properties.LowFrequency;
						
							originalWaveProps.nSamplesCount = waveData.Length;
							originalWaveProps.nUnitType = (int) originalDesiredUnitType;

							int startRemove, endRemove;

							nRes = FunctionCallWrapper.GetWaveCuttingSides(originalWaveProps, (int)thisWave.Properties.UnitType, originalWaveProps.fLowFrequency,
								originalWaveProps.fHighFrequency, WaveFilterType.Hi_Pass_10Hz, out startRemove,
								out endRemove);

							if(nRes < 0) continue;

							int remaining = 0;

							nRes = FunctionCallWrapper.IsValidityRemainingSamples(originalWaveProps.nSamplesCount - startRemove - endRemove,
								originalWaveProps, ref remaining);

							if(nRes < 0 || remaining == 0) continue;
							
							float[] origWaveData = waveData;
							// The output buffer has the original length; ConvertAndFilterWave
							// writes into it.
							waveData = new float[origWaveData.Length];

							nRes = FunctionCallWrapper.ConvertAndFilterWave(origWaveData, originalWaveProps,
								originalWaveProps.fLowFrequency, originalWaveProps.fHighFrequency,
								WaveFilterType.Hi_Pass_10Hz, (int)thisWave.Properties.UnitType, waveData);
									
							if(nRes < 0)
							{
								continue;
							}
						}

						// Scales from the unit the wave now has to the unit of the matched
						// database wave; on failure the channel is dropped.
						bool bRes = VectorConvertUnits(waveData, thisWave.Properties.UnitType, waveUnitMatch.UnitType);

						if(!bRes) continue;

						InspDataWaveDO waveData2 = new InspDataWaveDO();
						waveData2.FullID = waveID;
						waveData2.Data = waveData;
						waveData2.MeasurementTime = (thisChannelData.Signal as IWave).MeasurementTime;
						waveData2.Meta = thisWave;
						// Sized to the source synchro waves; every entry is tagged with this
						// point's tacho channel identifier.
						waveData2.SynchroWaves = new InspSynchroWaveDataDO[(thisChannelData.Signal as IWave).SynchroWaves.Length];

						int nCount = 0;
						foreach(ISynchroWave syncWave in (thisChannelData.Signal as IWave).SynchroWaves)
						{
							waveData2.SynchroWaves[nCount] = new InspSynchroWaveDataDO();
							waveData2.SynchroWaves[nCount].TachoPointID = thisPointData.TachoChannel.Properties.Identifier;
							waveData2.SynchroWaves[nCount].TimePrecision = syncWave.Data.Resolution;
							waveData2.SynchroWaves[nCount].Values = syncWave.Data.Values;
							nCount++;
						}

						bool bResult = machineEvent.AddWaveData(waveData2);
						// The same tacho channel can be added once per accepted wave or envelope;
						// WriteTachoChannels writes each identifier only once.
						if(bResult && thisPointData.TachoChannel != null) usedTachoChannels.Add(thisPointData.TachoChannel);
					}
					else if(thisChannelData.Signal.SignalType == SignalTypes.Envelope)
					{
						// Envelopes get a single lookup, with no unit fallback.
						InspEnvelopeDO thisEnvelope = new InspEnvelopeDO();
						thisEnvelope.Properties = ((thisChannelData.Signal as IEnvelope).Properties.Clone() as EnvelopeProperties);
						EnvelopeProperties envelopeUnitMatch;
						InspParameterFullIDDO waveID;
						bool bRet = m_dbDataFinder.FindEnvelope(thisEnvelope, out envelopeUnitMatch, out waveID);
						if(!bRet) continue;

						float[] envelopeData = (thisChannelData.Signal as IEnvelope).Data.AsFloat;

						bool bRes = VectorConvertUnits(envelopeData, thisEnvelope.Properties.UnitType, envelopeUnitMatch.UnitType);

						if(!bRes) continue;

						InspDataEnvelopeDO envelopeData2 = new InspDataEnvelopeDO();
						envelopeData2.FullID = waveID;
						envelopeData2.Data = envelopeData;
						envelopeData2.MeasurementTime = (thisChannelData.Signal as IEnvelope).MeasurementTime;
						envelopeData2.Meta = thisEnvelope;
						envelopeData2.SynchroWaves = new InspSynchroWaveDataDO[(thisChannelData.Signal as IEnvelope).SynchroWaves.Length];

						int nCount = 0;
						foreach(ISynchroWave syncWave in (thisChannelData.Signal as IEnvelope).SynchroWaves)
						{
							envelopeData2.SynchroWaves[nCount] = new InspSynchroWaveDataDO();
							envelopeData2.SynchroWaves[nCount].TachoPointID = thisPointData.TachoChannel.Properties.Identifier;
							envelopeData2.SynchroWaves[nCount].TimePrecision = syncWave.Data.Resolution;
							envelopeData2.SynchroWaves[nCount].Values = syncWave.Data.Values;
							nCount++;
						}

						bool bResult;

						bResult = machineEvent.AddEnvelopeData(envelopeData2);
						if(bResult && thisPointData.TachoChannel != null) usedTachoChannels.Add(thisPointData.TachoChannel);
					}

					// parameters

					InspParameterDO thisParameter = new InspParameterDO();

					ICalcParameterData[] cps = thisChannelData.Signal.CalcParameters;

					foreach(ICalcParameterData calcParameter in cps)
					{
						// Null entries are skipped. Parameters with no database match are dropped,
						// and matched values are converted to the database unit.
						if(calcParameter != null)
						{
							thisParameter = new InspParameterDO();
							thisParameter.Properties = calcParameter.Properties.Clone() as ParameterProperties;
							ParameterProperties unitMatchCp;
							InspParameterFullIDDO cpID;
							bool bRetControlParam = m_dbDataFinder.FindControlParameter(thisParameter, out unitMatchCp, out cpID);

							if(bRetControlParam)
							{
								float calcParameterValue = 
									ScalarConvertUnits(calcParameter.Value, thisParameter.Properties.UnitType, unitMatchCp.UnitType, thisParameter.Properties.ParameterValueType);			
								InspDataParameterDO paramData;
								paramData = new InspDataParameterDO();
								paramData.FullID = cpID;
								paramData.MeasurementTime = calcParameter.MeasurementTime;
								paramData.Meta = thisParameter;
								paramData.Value = calcParameterValue;
								machineEvent.AddControlParameterData(paramData);
							}
						}
					}

					// bands

					IBandData[] bands = thisChannelData.Signal.Bands;

					if(bands != null)
					{
						foreach(IBandData b in bands)
						{
							ParameterProperties unitMatch;
							InspDataParameterDO dataParam;

							// A relative band needs a tacho channel with properties and is skipped
							// otherwise. It carries that channel's identifier into the lookup.
							if(b is IRelativeBandData)
							{
								if(thisPointData.TachoChannel == null || thisPointData.TachoChannel.Properties == null) continue;

								IRelativeBandData b2 = (b as IRelativeBandData);

								InspRelBandDO thisBand = new InspRelBandDO();
								thisBand.Properties = (b2.Properties.Clone() as RelBandProperties);
								thisBand.TachoChannelID = thisPointData.TachoChannel.Properties.Identifier;

								if(b2.Phase != null)
								{
									thisBand.Phase = b2.Phase.Properties.Clone() as ParameterProperties;
								}

								ParameterProperties relBandUnitMatch;
								InspParameterFullIDDO relBandID;
								// The second out value is the band unit used in the conversion
								// below. When the band has a phase, the first out value replaces
								// the phase metadata.
								bool bRes = m_dbDataFinder.FindBand(thisBand, out relBandUnitMatch, out unitMatch, out relBandID);
								if(!bRes) continue;

								dataParam = new InspDataParameterDO();
								dataParam.Value = b2.Value;
								dataParam.MeasurementTime = b2.MeasurementTime;

								if(b2.Phase != null)
								{
									thisBand.Phase = relBandUnitMatch;
									dataParam.PhaseValue = b2.Phase.Value;
								}

								dataParam.Meta = thisBand;	
								dataParam.FullID = relBandID;
							}
							else
							{
								InspBandDO thisBand = new InspBandDO();
								thisBand.Properties = (b.Properties.Clone() as BandProperties);
								ParameterProperties bandUnitMatch;
								InspParameterFullIDDO bandID;
								bool bRes = m_dbDataFinder.FindBand(thisBand, out bandUnitMatch, out unitMatch, out bandID);

								if(!bRes) continue;
								
								dataParam = new InspDataParameterDO();
								dataParam.Meta = thisBand;
								dataParam.Value = b.Value;
								dataParam.MeasurementTime = b.MeasurementTime;
								dataParam.FullID = bandID;
							}

							// Shared by both band kinds: the value is converted from the band's
							// own unit to the matched database unit.
							dataParam.Value = 
								ScalarConvertUnits(dataParam.Value, dataParam.Meta.Properties.UnitType, unitMatch.UnitType, dataParam.Meta.Properties.ParameterValueType);
								
							machineEvent.AddBandData(dataParam);
						}
					}

					// dProgress restarts at 0 for each machine. Convert.ToInt32 rounds to even, so
					// 12.5 is reported as 12.
					m_ThisOperation.ReportProgress(System.Convert.ToInt32(dProgress), m_MWriter.Source);
				}
			}
		}

		/// <summary>
		/// Averages the collected tacho channels by identifier and writes each one once as a
		/// parameter on its tacho point. A matching extra value, when present, replaces the
		/// average.
		/// </summary>
		private void WriteTachoChannels(InspDBMEvent machineEvent, List<IParameterChannelData> usedTachoChannels,
			IHMMachineDataDO machineExtraData)
		{
			SortedDictionary<Guid, AveragedTachoChannelData> AveragedData;
			AverageTachoChannels(usedTachoChannels, out AveragedData);

			foreach(IParameterChannelData tachoChannel in usedTachoChannels)
			{
				AveragedTachoChannelData averagedTachoData;
				// The entry is removed after a successful write, so later duplicates of the same
				// channel miss here and are not written again.
				if(AveragedData.TryGetValue(tachoChannel.Properties.Identifier, out averagedTachoData))
				{
					InspChannelDO thisChannel = new InspChannelDO();
					thisChannel.Properties.Direction = DirectionTypes.Combined;
					thisChannel.Properties.OrderNumer = -1;
					InspPointDO thisPoint = new InspPointDO();
					thisPoint.Properties = new MachinePoint();
					thisPoint.Properties.Identifier = tachoChannel.Properties.Identifier;
					thisPoint.Properties.Number = -1;
					thisPoint.Properties.OrderNumer = -1;

					// The tacho point is resolved by identifier alone; Number and OrderNumer are
					// set to -1.
					bool bPointSet = m_dbImportContext.SetCurrentTachoPoint(ref thisPoint);

					if(!bPointSet) continue;

					InspParameterDO thisParameter = new InspParameterDO();
					thisParameter.Properties = tachoChannel.Properties.Clone() as ParameterProperties;

					if (thisParameter.Properties != null)
					{
						ParameterProperties unitMatchCp;
						InspParameterFullIDDO paramID;
						bool bRetTachoParam = m_dbDataFinder.FindParameter(thisParameter, out unitMatchCp, out paramID);

						if (bRetTachoParam)
						{
							// The identifier is replaced with the matched database parameter's
							// identifier before it is stored as metadata.
							thisParameter.Properties.Identifier = unitMatchCp.Identifier;

							IHMDataDO machineDataDo = null;
							if (machineExtraData != null)
							{
								machineDataDo = machineExtraData.Data.Locate(paramID.PointID, paramID.ChannelID, paramID.ParameterID);
							}

							float paramValue = AveragedData[tachoChannel.Properties.Identifier].Value;
							// An extra value for the same point, channel and parameter takes
							// priority and is converted from its MeasuredUnits. Its IsHaveData
							// flag is cleared so WriteExtraData does not write it again.
							if (machineDataDo != null && machineDataDo.IsHaveData)
							{
								paramValue = machineDataDo.Value;
								machineDataDo.IsHaveData = false;

								paramValue = ScalarConvertUnits(paramValue, (UnitTypes)machineDataDo.MeasuredUnits,
									unitMatchCp.UnitType, thisParameter.Properties.ParameterValueType);
							}
							else
							{
								paramValue = ScalarConvertUnits(paramValue, thisParameter.Properties.UnitType,
									unitMatchCp.UnitType, thisParameter.Properties.ParameterValueType);
							}

							InspDataParameterDO paramData = new InspDataParameterDO();
							paramData.FullID = paramID;
							paramData.MeasurementTime = tachoChannel.MeasurementTime;
							paramData.Meta = thisParameter;
							paramData.Value = paramValue;
							machineEvent.AddParameterData(paramData);
							AveragedData.Remove(tachoChannel.Properties.Identifier);
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds rotation data for each route point of this machine that has a tacho channel.
		/// Casting MachineNumber back to uint recovers the dictionary key it was made from in
		/// Import.
		/// </summary>
		private void WriteNewRotationsData(InspDBMEvent machineEvent, IVibroPointData[] VibroPoints, Guid machineId, int MachineNumber)
		{
			for(int i = 0; i < VibroPoints.Length; i++)
			{
				IVibroPointData iPoints = VibroPoints[i];

				if(iPoints.MachineID.Equals((uint)MachineNumber) &&
					(iPoints.TachoChannel != null))
				{
					machineEvent.AddNewRotationData(
						m_RefTableUnits,
						machineId,
						iPoints.MachinePoint.Identifier,
						iPoints.VibroChannels,
						iPoints.TachoChannel.Properties.Identifier,
						iPoints.TachoChannel.Properties.UnitType,
						iPoints.TachoChannel.FloatValue);
				}
			}
		}

		/// <summary>
		/// Writes the remaining extra values, which still have IsHaveData set, as parameters, all
		/// stamped with the event's first measurement time. Nothing is written while that time
		/// equals DateTime.MaxValue or when there is no extra data.
		/// </summary>
		private void WriteExtraData(InspDBMEvent machineEvent, IHMMachineDataDO machineExtraData)
		{
			if(machineEvent.FirstMeasurementTimeWithData != DateTime.MaxValue)
			{
				for(int i = 0; (machineExtraData != null) && (i < machineExtraData.Data.Entrys); i++)
				{
					IHMDataDO machineDataDo = machineExtraData.Data[i];
					if(machineDataDo.IsHaveData)
					{
						InspPointDO thisPoint = new InspPointDO();
						thisPoint.Properties.Identifier = machineDataDo.PointId;
						thisPoint.Properties.Number = -1;
						thisPoint.Properties.OrderNumer = -1;

						// The point is tried as an SAU point first and falls back to a tacho
						// point.
						bool bPointSet = m_dbImportContext.SetCurrentSAUPoint(ref thisPoint);

						if(!bPointSet) bPointSet = m_dbImportContext.SetCurrentTachoPoint(ref thisPoint);

						if(bPointSet)
						{
							InspParameterDO thisParameter = new InspParameterDO();
							thisParameter.Properties = new ParameterProperties();
							// The parameter is matched by identifier and measured unit.
							thisParameter.Properties.Identifier = machineDataDo.ParameterId;
							thisParameter.Properties.ParameterValueType = (ValueTypes) (-1);
							thisParameter.Properties.UnitType = (UnitTypes) machineDataDo.MeasuredUnits;
							ParameterProperties unitMatchCp;
							InspParameterFullIDDO paramID;
							bool bRetTachoParam = m_dbDataFinder.FindParameter(thisParameter, out unitMatchCp, out paramID);

							if(bRetTachoParam)
							{
								InspDataParameterDO paramData = new InspDataParameterDO();
								paramData.FullID = paramID;
								paramData.MeasurementTime = machineEvent.FirstMeasurementTimeWithData;
								InspParameterDO param = new InspParameterDO();
								param.Properties = unitMatchCp;
								paramData.Meta = param;
								// The value is stored as delivered, with no unit conversion, under
								// the matched database metadata.
								paramData.Value = machineDataDo.Value;
								machineEvent.AddParameterData(paramData);
							}
						}
					}
				}
			}
		}
	}
}
