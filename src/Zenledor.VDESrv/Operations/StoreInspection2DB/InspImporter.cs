/*
 * Imports every inspection from one vibration-data file into the database, building one machine
 * event per inspection. Import first resolves the workshop from the file's system ID. For each
 * inspection it then resolves the machine, opens an InspDBMEvent and walks the vibro, tacho and
 * SAU points. Each point, channel, signal, calculated parameter and band is matched against the
 * database through m_dbImportContext and m_dbDataFinder, converted to the stored unit and added to
 * the event. The event is then committed, its ID is recorded in m_Result, and it is disposed in a
 * finally block. Readings stamped before the year 2000 are reported as errors and skipped, and
 * progress is reported as a percentage of all points in the file.
 */
namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    using Astd3DataFileLib;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using Zenledor.Astd3DataFiles;
    using Zenledor.AstdFilesCommon;
    using Zenledor.DomainObjects;
    using Zenledor.VDEConnectivity;
    using Zenledor.VDEDataArrayFilesManager;
    using Zenledor.VDEFacade;
    using ResourceLoaderStr = Zenledor.VDESrv.ResourceLoaderStr;
    using InspFullIDDO = InspParameterFullIDDO;
    using MeasureUnitTypes = Zenledor.DomainObjects.UnitTypes;

	/// <summary>
	/// Holds no state of its own: the connection, metadata provider, reference tables, message
	/// writer, operation, data-array manager and the import context and finder it uses all belong
	/// to ImporterBase.
	/// </summary>
	internal sealed class InspImporter : ImporterBase
	{
		/// <summary>
		/// Hands every dependency unchanged to ImporterBase and does nothing else.
		/// </summary>
		public InspImporter(SQLTransactConnection sqlConnection, DBMetaProvider dbMetaProvider, RefTableUnits refTableUnits, RefTableDirections refTableDirections, MessageWriter mWriter, StoreInspection2DBOperation thisOperation, IFloatDataArrayFileManager fm)
			:base(sqlConnection, dbMetaProvider, refTableUnits, refTableDirections, mWriter, thisOperation, fm)
		{
		}

		/// <summary>
		/// Returns false at once when the file holds no inspections, the workshop is not known or
		/// the file holds no points at all. Otherwise it processes every inspection and returns
		/// m_Result.ErrorExists.
		/// </summary>
		public bool Import(Astd3VDInspectionFile data)
		{
			// Progress starts at 0 before any lookup, so the operation shows activity even if the
			// method returns early.
			m_ThisOperation.ReportProgress(0, m_MWriter.Source);

			IInspectionData[] inspections = data.Inspections;
			ASTD3_SYSTEM_ID systemID = data.SystemID;

			// Clears the result so that event IDs and error state from an earlier call do not mix
			// with this file's.
			m_Result.Clear();
			// An empty file is the only early exit that writes a warning; the other early exits
			// return false silently.
			if (inspections.Length <= 0)
			{// в файле вообще ничего нет
				m_MWriter.WriteWarning(ResourceLoaderStr.GetString("StoreInspection2DBOperation_NoDataInFile"),"","");
				return false;
			}
			
			// проверяем, известен ли нам наш щит и если да, запоминаем -----------------------------------------
			InspWShopDO shop = new InspWShopDO();
			// The workshop is identified only by organization, plant and workshop codes cast to
			// int. If SetCurrentWShop rejects it, no inspection is processed. The same shop object
			// supplies the names and codes in the out-of-date error messages below.
			shop.ParentOrganization.Code = (int)systemID.OrganizationCode;
			shop.ParentPlant.Code = (int)systemID.PlantCode;
			shop.Properties.Code = (int)systemID.WorkShopCode;
			if(!m_dbImportContext.SetCurrentWShop(shop)){
				return false;
			}

			// определим количество точек во всех измерениях...
			int PointCount = 0;
			// Counts the points of every inspection up front, including inspections whose machine
			// later proves unknown. The total is the denominator for the progress share of each
			// point.
			for (int InspectionIndex = 0; InspectionIndex < inspections.Length; InspectionIndex++)
			{
				IInspectionData insp = inspections[InspectionIndex];

				PointCount += insp.VibroPoints.Length;
				PointCount += insp.SAUPoints.Length;
				PointCount += insp.TachoPoints.Length;
			}

			// No points means nothing to store, so the method returns false. The check also keeps
			// the division below from producing an infinite share.
			if (PointCount == 0)
				return false;
			// Example: a file with 8 points in total gives 100 / 8 = 12.5 percent per point.
			double PointProgress = 100.0 / PointCount;

			// ...и начинаем считать прогресс...
			double Progress = 0.0;

			// просматриваем все измерения...
			for (int InspectionIndex = 0; InspectionIndex < inspections.Length; InspectionIndex++)
			{
				// Declared outside the try so that the finally block can dispose it. It stays null
				// when the machine is unknown, and the finally block checks for that.
				InspDBMEvent machineEvent = null;
				try
				{
					IInspectionData insp = inspections[InspectionIndex];

					// выделяем словарь всех тахо, чтобы потом быстренько искать их по номеру точки
					Dictionary<int, IInspTachoPointData> allTachos = new Dictionary<int, IInspTachoPointData>();
					// Indexes this inspection's tacho points by point number for the synchro-wave
					// check on wave signals. When two points share a number, the first is kept and
					// later ones are ignored.
					foreach (IInspTachoPointData tacho in insp.TachoPoints)
					{
						if (!allTachos.ContainsKey(tacho.MachinePoint.Number))
							allTachos.Add(tacho.MachinePoint.Number, tacho);
					}

					// проверяем, известна ли нам наша машина, и если да, запоминаем -------------------
					InspMachineDO machine = new InspMachineDO();
					machine.Properties.Number = (int)insp.MachineID;
					// An unknown machine skips the whole inspection: no event is created, nothing
					// is added to m_Result, and progress is not advanced for its points. The
					// machine is passed by ref, and its Identifier, Name and MustSend are read
					// later.
					if (!m_dbImportContext.SetCurrentMachine(ref machine))
					{
						continue;
					}

					// создаём запись БД измерения
					bool deviceEvent;
					// Creates the database record for this inspection and reports through
					// deviceEvent whether the inspection must be skipped.
					machineEvent = new InspDBMEvent(m_dbConnection, 
						machine.Properties.Identifier, 
						insp.BeginInspectionTime,
						insp.EndInspectionTime,
						insp.InspectionID,
						insp.MachineRegimeType,
						m_MetaProvider, m_MWriter, out deviceEvent,
						m_WaveDataManager);
					// When deviceEvent is set, the inspection is left without adding data or
					// committing, its ID is not recorded, and the finally block still disposes the
					// event.
					if (deviceEvent)
						continue;

					// если измерение сделано на остановленной машине без установки флажка, то пропускаем его
					bool checkOn = (insp.MachineRegimeType != MachineRegimeTypes.Stopped)
						|| WriteInspectionOnStoppedMachine;
					if (checkOn)
					{
						// проверяем все вибродатчики и соответствующие им каналы и создаём для него запись в БД
						for (int VibroPointIndex = 0; VibroPointIndex < insp.VibroPoints.Length; VibroPointIndex++)
						{
							// The share is added before the date check, so skipped and
							// unrecognised points still move the progress forward.
							Progress += PointProgress;

							IInspVibroPointData point = insp.VibroPoints[VibroPointIndex];
							
							// A point timestamp before 2000 is treated as out of range: an error
							// naming the point's path is written and the whole point with all its
							// channels is skipped.
							if (point.MeasurementTime.Year < 2000)
							{
								// Builds the path
								// Organization[code]\Plant[code]\Workshop[code]\Machine[number]\PointName
								// that the localized error message includes.
								string measurePointDescr = "{0}[{1}]\\{2}[{3}]\\{4}[{5}]\\{6}[{7}]\\{8}";
								string errMesg = string.Format(
									ResourceLoaderStr.GetString("StoreInspection2DBOperation_ParameterOutOfDateTime"),
									string.Format(
									measurePointDescr,
									shop.ParentOrganization.Name, shop.ParentOrganization.Code,
									shop.ParentPlant.Name, shop.ParentPlant.Code,
									shop.Properties.Name, shop.Properties.Code,
									machine.Properties.Name, machine.Properties.Number,
									point.ModelPoint.Name)
								);
								m_MWriter.WriteError(errMesg,
									string.Format(
									ResourceLoaderStr.GetString("StoreInspection2DBOperation_ParameterOutOfDateTimeReason"),
									point.MeasurementTime.ToString()),
									ResourceLoaderStr.GetString("StoreInspection2DBOperation_ParameterOutOfDateTimeRecom")
									);
								continue;//skip this point
							}
							
							InspPointDO currentPoint = new InspPointDO();
							currentPoint.Properties = point.MachinePoint.Clone() as MachinePoint;
							// The context receives a clone of the file's MachinePoint by ref. Only
							// when it accepts the point are its channels examined and progress
							// reported.
							if (m_dbImportContext.SetCurrentPoint(ref currentPoint))
							{
								// Channels are visited in file order.
								for (Int16 currentChannel = 0; currentChannel < point.VibroChannels.Length; currentChannel++)
								{
									IVibroChannelData channel = point.VibroChannels[currentChannel];

									InspChannelDO currentChannelPropertyes = new InspChannelDO();
									currentChannelPropertyes.Properties = channel.Properties.Clone() as ChannelProperties;
									// The channel is resolved according to its signal type. A
									// channel the context rejects contributes nothing: no signal,
									// calculated parameters or bands.
									if (m_dbImportContext.SetCurrentChannel(channel.Signal.SignalType, ref currentChannelPropertyes))
									{
										// сначала работаем с волной
										if (channel.Signal.SignalType == SignalTypes.Wave)
										{
											InspWaveDO waveMetaData = new InspWaveDO();
											waveMetaData.Properties = ((IWave)channel.Signal).Properties;

											// если время измерения сигнала раньше 2000 года, пишем это в протокол
											if (((IWave)channel.Signal).MeasurementTime.Year < 2000)
											{
												string measurePointDescr = "{0}[{1}]\\{2}[{3}]\\{4}[{5}]\\{6}[{7}]\\{8}";
												string errMesg = string.Format(
													ResourceLoaderStr.GetString("StoreInspection2DBOperation_ParameterOutOfDateTime"),
													string.Format(
													measurePointDescr,
													shop.ParentOrganization.Name, shop.ParentOrganization.Code,
													shop.ParentPlant.Name, shop.ParentPlant.Code,
													shop.Properties.Name, shop.Properties.Code,
													machine.Properties.Name, machine.Properties.Number,
													point.ModelPoint.Name)
												);
												m_MWriter.WriteError(errMesg,
													string.Format(
													ResourceLoaderStr.GetString("StoreInspection2DBOperation_ParameterOutOfDateTimeReason"),
													((IWave)channel.Signal).MeasurementTime.ToString()),
													ResourceLoaderStr.GetString("StoreInspection2DBOperation_ParameterOutOfDateTimeRecom")
													);
												// This continue leaves the whole channel, so its
												// calculated parameters and bands are skipped along
												// with the wave, not just the wave itself.
												continue;//skip this channel
											}


											// ищем волну в базе данных, нет - пропускаем канал
											WaveProperties waveProperties;
											InspFullIDDO waveDataId;
											// A wave with no matching database entry also skips
											// the rest of the channel, including its parameters
											// and bands.
											if (!m_dbDataFinder.FindWave(waveMetaData, out waveProperties, out waveDataId))
											{
												continue;
											}

											// создаем новый объект добавляемой волны и устанавливаем его поля
											InspDataWaveDO newWave = new InspDataWaveDO();
											newWave.FullID = waveDataId;
											newWave.MeasurementTime = ((IWave)channel.Signal).MeasurementTime;
											newWave.Meta = waveMetaData;
											float[] tempWaveData = ((IWave)channel.Signal).Data.AsFloat;


                                            // The array itself is passed and then stored as
                                            // newWave.Data, so whatever VectorConvertUnits leaves
                                            // in it is what gets saved. A false return drops the
                                            // whole channel.
                                            if (!VectorConvertUnits(tempWaveData, waveMetaData.Properties.UnitType, waveProperties.UnitType))
												continue;

											newWave.Data = tempWaveData;

											// рассматриваем все синхроволны и пишем их в датаобъект волны
											List<InspSynchroWaveDataDO> addedSynchroWaves = new List<InspSynchroWaveDataDO>();
											// A synchro wave is kept only if this inspection has a
											// tacho point with that channel number and that tacho
											// measures in RPM or Hertz. The stored TachoPointID
											// comes from a separate database lookup by the same
											// number.
											foreach (ISynchroWave syncWaveData in ((IWave)channel.Signal).SynchroWaves)
											{
												IInspTachoPointData tacho = null;
												if (allTachos.TryGetValue((int)syncWaveData.TachoChannelNumber, out tacho))
												{
													if (tacho.TachoChannelData.Properties.UnitType == MeasureUnitTypes.RPM ||
														tacho.TachoChannelData.Properties.UnitType == MeasureUnitTypes.Hertz)
													{
														InspSynchroWaveDataDO newSyncWave = new InspSynchroWaveDataDO();
														newSyncWave.TachoPointID = m_dbDataFinder.FindTachoByPointNumber(syncWaveData.TachoChannelNumber);
														newSyncWave.TimePrecision = syncWaveData.Data.Resolution;
														newSyncWave.Values = syncWaveData.Data.Values;
														addedSynchroWaves.Add(newSyncWave);
													}
												}
											}

											// This may be an empty array when no synchro wave
											// passed the filter; the wave is still added.
											newWave.SynchroWaves = addedSynchroWaves.ToArray();
											machineEvent.AddWaveData(newWave);

										} // if (channel.Signal.SignalType == SignalTypes.Wave)
										else if (channel.Signal.SignalType == SignalTypes.Envelope)
										{
											InspEnvelopeDO envelopeMetaData = new InspEnvelopeDO();
											// The envelope follows the same order of steps as the
											// wave: date check, database lookup, unit conversion,
											// then synchro waves.
											envelopeMetaData.Properties = ((IEnvelope)channel.Signal).Properties;


											// если время измерения сигнала раньше 2000 года, пишем это в протокол
											if (((IEnvelope)channel.Signal).MeasurementTime.Year < 2000)
											{
												string measurePointDescr = "{0}[{1}]\\{2}[{3}]\\{4}[{5}]\\{6}[{7}]\\{8}";
												string errMesg = string.Format(
													ResourceLoaderStr.GetString("StoreInspection2DBOperation_ParameterOutOfDateTime"),
													string.Format(measurePointDescr, shop.ParentOrganization.Name, shop.ParentOrganization.Code, shop.ParentPlant.Name, shop.ParentPlant.Code, shop.Properties.Name, shop.Properties.Code, machine.Properties.Name, machine.Properties.Number, point.ModelPoint.Name)
												);
												m_MWriter.WriteError(errMesg, 
													string.Format(
													ResourceLoaderStr.GetString("StoreInspection2DBOperation_ParameterOutOfDateTimeReason"), 
													((IEnvelope)channel.Signal).MeasurementTime.ToString()),
													ResourceLoaderStr.GetString("StoreInspection2DBOperation_ParameterOutOfDateTimeRecom")
												);
												// As with waves, an out-of-date envelope skips the
												// rest of the channel, including its parameters and
												// bands.
												continue;//skip this channel
											}

											// ищем огибающую в базе данных, если нет - пропускаем канал
											EnvelopeProperties envelopeProps;
											InspFullIDDO envelopeDataId;
											if (!m_dbDataFinder.FindEnvelope(envelopeMetaData, out envelopeProps, out envelopeDataId))
											{
												continue;
											}

											// создаем новый объект добавляемой огибающей и устанавливаем его поля
											InspDataEnvelopeDO newEnvelope = new InspDataEnvelopeDO();
											newEnvelope.FullID = envelopeDataId;
											newEnvelope.MeasurementTime = ((IEnvelope)channel.Signal).MeasurementTime;
											newEnvelope.Meta = envelopeMetaData;
											float[] tempEnvelopeData = ((IEnvelope)channel.Signal).Data.AsFloat;


                                            // As with waves, conversion works on the array that is
                                            // then stored, and a false return drops the whole
                                            // channel.
                                            if (!VectorConvertUnits(tempEnvelopeData, envelopeMetaData.Properties.UnitType, envelopeProps.UnitType))
												continue;

											newEnvelope.Data = tempEnvelopeData;

											// рассматриваем все синхроволны и пишем их в датаобъект огибающей
											newEnvelope.SynchroWaves = new InspSynchroWaveDataDO[((IEnvelope)channel.Signal).SynchroWaves.Length];

											int synchroCounter = 0;
											foreach (ISynchroWave syncWaveData in ((IEnvelope)channel.Signal).SynchroWaves)
											{
												newEnvelope.SynchroWaves[synchroCounter] = new InspSynchroWaveDataDO();
												newEnvelope.SynchroWaves[synchroCounter].TachoPointID = m_dbDataFinder.FindTachoByPointNumber(syncWaveData.TachoChannelNumber);
												newEnvelope.SynchroWaves[synchroCounter].TimePrecision = syncWaveData.Data.Resolution;
												newEnvelope.SynchroWaves[synchroCounter].Values = syncWaveData.Data.Values;

												synchroCounter++;
											}

											machineEvent.AddEnvelopeData(newEnvelope);
										}

										// проверяем все расчётные параметры и добавляем те, что нашлись в базе
										InspParameterDO controlParameter = new InspParameterDO();

										// The calculated parameters are copied into a local array;
										// null entries are skipped in the loop below.
										ICalcParameterData[] parameters = new ICalcParameterData[channel.Signal.CalcParameters.Length];
										for (int parameterIndex = 0; parameterIndex < channel.Signal.CalcParameters.Length; parameterIndex++)
										{
											parameters[parameterIndex] = channel.Signal.CalcParameters[parameterIndex];
										}

										foreach (ICalcParameterData calcParameter in parameters)
										{
											if(calcParameter == null)
												continue;

											// An out-of-date parameter skips only itself; the
											// remaining parameters and the bands of the channel
											// are still processed.
											if (calcParameter.MeasurementTime.Year < 2000)
											{
												string measurePointDescr = "{0}[{1}]\\{2}[{3}]\\{4}[{5}]\\{6}[{7}]\\{8}";
												string errMesg = string.Format(
													ResourceLoaderStr.GetString("StoreInspection2DBOperation_ParameterOutOfDateTime"),
													string.Format(measurePointDescr, shop.ParentOrganization.Name, shop.ParentOrganization.Code, shop.ParentPlant.Name, shop.ParentPlant.Code, shop.Properties.Name, shop.Properties.Code, machine.Properties.Name, machine.Properties.Number, point.ModelPoint.Name)
												);
												m_MWriter.WriteError(errMesg, 
													string.Format(
													ResourceLoaderStr.GetString("StoreInspection2DBOperation_ParameterOutOfDateTimeReason"), 
													calcParameter.MeasurementTime.ToString()),
													ResourceLoaderStr.GetString("StoreInspection2DBOperation_ParameterOutOfDateTimeRecom")
												);
												continue;//skip this parameter
											}

											InspDataParameterDO tempParameter = new InspDataParameterDO();
											// A fresh descriptor is built for each parameter
											// because it is stored as that parameter's Meta.
											controlParameter = new InspParameterDO();
											controlParameter.Properties = calcParameter.Properties.Clone() as ParameterProperties;
											ParameterProperties paramProps;
											InspFullIDDO controlParameterFullId;
											// A parameter with no matching control parameter in
											// the database is dropped without any message.
											if (m_dbDataFinder.FindControlParameter(controlParameter,
																				 out paramProps, out controlParameterFullId))
											{
												tempParameter.FullID = controlParameterFullId;
												tempParameter.MeasurementTime = calcParameter.MeasurementTime;
												tempParameter.Meta = controlParameter;

												//за необходимости конвертируем единицы измерения
												tempParameter.Value = ScalarConvertUnits(calcParameter.Value,
                                                                                                      calcParameter.Properties.UnitType,
													                                                  paramProps.UnitType,
													                                                  calcParameter.Properties.ParameterValueType);

                                                machineEvent.AddControlParameterData(tempParameter);
											}
										} // foreach (ICalcParameterData calcParameter in parameters)

										// осталось проверить все полосы параметров по очереди
										// и добавить те, что нашли в базе
										IBandData[] dataBands = channel.Signal.Bands;
										// A signal may have no bands; in that case the channel
										// ends after its parameters.
										if (dataBands != null)
										{
											foreach (IBandData dataBand in dataBands)
											{
												// если время измерения полосы раньше 2000 года, пишем это в протокол
												if (dataBand.MeasurementTime.Year < 2000)
												{

													string measurePointDescr = "{0}[{1}]\\{2}[{3}]\\{4}[{5}]\\{6}[{7}]\\{8}";
													string errMesg = string.Format(
													   ResourceLoaderStr.GetString("StoreInspection2DBOperation_ParameterOutOfDateTime"),
													   string.Format(
													   measurePointDescr,
													   shop.ParentOrganization.Name, shop.ParentOrganization.Code,
													   shop.ParentPlant.Name, shop.ParentPlant.Code,
													   shop.Properties.Name, shop.Properties.Code,
													   machine.Properties.Name, machine.Properties.Number,
													   point.ModelPoint.Name)
												   );
													m_MWriter.WriteError(errMesg,
													   string.Format(
													   ResourceLoaderStr.GetString("StoreInspection2DBOperation_ParameterOutOfDateTimeReason"),
													   dataBand.MeasurementTime.ToString()),
													   ResourceLoaderStr.GetString("StoreInspection2DBOperation_ParameterOutOfDateTimeRecom")
												   );
													continue;//skip this band
												}

												// Bands come in three kinds, each handled
												// differently: relative bands, remainder bands built
												// from relative bands, and plain bands matched by
												// their properties.
												if (dataBand is IRelativeBandData)
												{
													IRelativeBandData relBand = dataBand as IRelativeBandData;

													InspRelBandDO tempRelBand = new InspRelBandDO();
													tempRelBand.Properties = relBand.RelProperties.Clone() as RelBandProperties;
													tempRelBand.TachoChannelPointNumber = relBand.TachoChannelNumber;

													// для нулевых множителей ищем вал
													if (relBand.RelProperties.Multiplier == 0.0f)
													{

														machineEvent.AddNewRotationData(machine.Properties.Identifier,
															point.MachinePoint.Identifier,
															channel,
															(int)relBand.TachoChannelNumber,
														   relBand.Value);
														
													}
													else
													{
														InspDataParameterDO tempBand = new InspDataParameterDO();

														// A phase, when present, gives both its properties
														// for the lookup and its value for the stored
														// record. Without a phase, PhaseValue is left unset.
														if (relBand.Phase != null)
														{
															tempRelBand.Phase = relBand.Phase.Properties.Clone() as ParameterProperties;
															tempBand.PhaseValue = relBand.Phase.Value;
														}

														ParameterProperties relBandProperties, phaseProperties = null;
														InspFullIDDO dataBandId;
														// On a match, Phase is replaced by the phase
														// properties returned by FindBand, and the value is
														// converted to the database's unit for the band.
														if (m_dbDataFinder.FindBand(tempRelBand, out phaseProperties, out relBandProperties, out dataBandId))
														{
															tempRelBand.Phase = phaseProperties;
															tempBand.FullID = dataBandId;
															tempBand.MeasurementTime = dataBand.MeasurementTime;
															tempBand.Meta = tempRelBand;

															//за необходимости конвертируем единицы измерения
															tempBand.Value = ScalarConvertUnits(dataBand.Value,
                                                                 tempBand.Meta.Properties.UnitType,
																 relBandProperties.UnitType,
																 tempBand.Meta.Properties.ParameterValueType);

															machineEvent.AddBandData(tempBand);
														}
													}
												}
												else if (dataBand is IRemainderBandData)
												{
													// A remainder band is described by the relative
													// bands it consists of. Each of them is copied with
													// its properties and tacho channel number before the
													// lookup.
													InspRemBandDO remainderBand = new InspRemBandDO();
													remainderBand.RBands = new List<InspRelBandDO>();

													IRemainderBandData remData = dataBand as IRemainderBandData;
													remainderBand.Properties = remData.Properties.Clone() as BandProperties;

													foreach (IRelativeBandProperties relBand in remData.Bands)
													{
														InspRelBandDO tempRelBand = new InspRelBandDO();
														tempRelBand.Properties = relBand.RelProperties.Clone() as RelBandProperties;
														tempRelBand.TachoChannelPointNumber = relBand.TachoChannelNumber;
														remainderBand.RBands.Add(tempRelBand);
													}

													ParameterProperties remBandProperties, phaseProps;
													InspFullIDDO dataBandId;
													// The composed remainder band is matched in the
													// database; if there is no match, the band is
													// dropped without any message.
													if (m_dbDataFinder.FindBand(remainderBand, out phaseProps, out remBandProperties, out dataBandId))
													{
														InspDataParameterDO tempBand = new InspDataParameterDO();
														tempBand.FullID = dataBandId;
														tempBand.MeasurementTime = dataBand.MeasurementTime;
														tempBand.Meta = remainderBand;


                                                       //за необходимости конвертируем единицы измерения
														tempBand.Value = ScalarConvertUnits(dataBand.Value,
                                                               tempBand.Meta.Properties.UnitType,
															   remBandProperties.UnitType,
															   tempBand.Meta.Properties.ParameterValueType);

														machineEvent.AddBandData(tempBand);
													}
												}
												else
												{
													// проверяем, есть ли в базе полоса с таким наименованием
													InspBandDO tempBand = new InspBandDO();
													tempBand.Properties = dataBand.Properties.Clone() as BandProperties;

													ParameterProperties bandProperties;
													ParameterProperties phaseProps;
													InspFullIDDO dataBandId;
													if (m_dbDataFinder.FindBand(tempBand, out phaseProps, out bandProperties, out dataBandId))
													{
                                                        InspDataParameterDO tempBandData = new InspDataParameterDO();
                                                        tempBandData.FullID = dataBandId;
                                                        tempBandData.MeasurementTime = dataBand.MeasurementTime;
                                                        tempBandData.Meta = tempBand;

                                                        //за необходимости конвертируем единицы измерения
                                                        tempBandData.Value = ScalarConvertUnits(dataBand.Value,
                                                               tempBand.Properties.UnitType,
                                                               bandProperties.UnitType, 
															   tempBand.Properties.ParameterValueType);

                                                        machineEvent.AddBandData(tempBandData);
													}
												}
											} // foreach (IBandData dataBand in dataBands)
										}
									} // if (m_dbImportContext.SetCurrentChannel(channel.Signal.SignalType, ref currentChannelPropertyes))
								} // for (Int16 currentChannel=0; currentChannel<point.VibroChannels.Length; currentChannel++)

								// Progress is reported once per recognised vibro point, after all
								// its channels. Convert.ToInt32 rounds halves to even: with 12.5
								// per point, 1 point reports 12 and 3 points (37.5) report 38.
								m_ThisOperation.ReportProgress(Convert.ToInt32(Progress), m_MWriter.Source);
							}
						} // все вибро точки рассмотрены

						// проверяем все тахо-точки, записываем параметры из их каналов
						for (int TachoPointIndex = 0; TachoPointIndex < insp.TachoPoints.Length; TachoPointIndex++)
						{
							Progress += PointProgress;

							IInspTachoPointData point = insp.TachoPoints[TachoPointIndex];

							if (point.MeasurementTime.Year < 2000)
							{
								string measurePointDescr = "{0}[{1}]\\{2}[{3}]\\{4}[{5}]\\{6}[{7}]\\{8}";
								string errMesg = string.Format(
								  ResourceLoaderStr.GetString("StoreInspection2DBOperation_ParameterOutOfDateTime"),
								  string.Format(
								  measurePointDescr,
								  shop.ParentOrganization.Name, shop.ParentOrganization.Code,
								  shop.ParentPlant.Name, shop.ParentPlant.Code,
								  shop.Properties.Name, shop.Properties.Code,
								  machine.Properties.Name, machine.Properties.Number,
								  point.ModelPoint.Name)
							  );
								m_MWriter.WriteError(errMesg,
								  string.Format(
								  ResourceLoaderStr.GetString("StoreInspection2DBOperation_ParameterOutOfDateTimeReason"),
								  point.MeasurementTime.ToString()),
								  ResourceLoaderStr.GetString("StoreInspection2DBOperation_ParameterOutOfDateTimeRecom")
							  );
								continue;//skip this point
							}


							InspPointDO currentPoint = new InspPointDO();
							currentPoint.Properties = point.MachinePoint.Clone() as MachinePoint;
							// The tacho point is resolved through its own setter. A rejected point
							// adds nothing to the event, though its progress share was already
							// counted.
							if (m_dbImportContext.SetCurrentTachoPoint(ref currentPoint))
							{
								InspParameterDO controlParameter = new InspParameterDO();
								IParameterChannelData channelData = point.TachoChannelData;

								controlParameter.Properties = channelData.Properties.Clone() as ParameterProperties;
								ParameterProperties paramProperties;
								InspFullIDDO controlParameterDataId;
								// Tacho and SAU channels are matched with FindParameter and stored
								// with AddParameterData, whereas signal parameters use
								// FindControlParameter and AddControlParameterData.
								if (m_dbDataFinder.FindParameter(controlParameter,
																 out paramProperties, out controlParameterDataId))
								{
									// если есть параметр, созадём запись о нём в БД
									InspDataParameterDO tempParameter = new InspDataParameterDO();
									tempParameter.FullID = controlParameterDataId;
									tempParameter.MeasurementTime = channelData.MeasurementTime;
									tempParameter.Meta = controlParameter;

									
									 tempParameter.Value = ScalarConvertUnits(channelData.FloatValue,
                                                               channelData.Properties.UnitType,
															   paramProperties.UnitType,
															   channelData.Properties.ParameterValueType);

                                        machineEvent.AddParameterData(tempParameter);
										// For tacho points, progress is reported only when a
										// parameter was actually stored.
										m_ThisOperation.ReportProgress(Convert.ToInt32(Progress), m_MWriter.Source);
										
								}
							}
						}

						// проверяем все сау-точки, записываем параметры из их каналов
						for (int SAUPointIndex = 0; SAUPointIndex < insp.SAUPoints.Length; SAUPointIndex++)
						{
							Progress += PointProgress;

							IInspSAUPointData point = insp.SAUPoints[SAUPointIndex];

							if (point.MeasurementTime.Year < 2000)
							{
								string measurePointDescr = "{0}[{1}]\\{2}[{3}]\\{4}[{5}]\\{6}[{7}]\\{8}";
								string errMesg = string.Format(
									ResourceLoaderStr.GetString("StoreInspection2DBOperation_ParameterOutOfDateTime"),
									string.Format(
									measurePointDescr,
									shop.ParentOrganization.Name, shop.ParentOrganization.Code,
									shop.ParentPlant.Name, shop.ParentPlant.Code,
									shop.Properties.Name, shop.Properties.Code,
									machine.Properties.Name, machine.Properties.Number,
									point.ModelPoint.Name)
								);
								m_MWriter.WriteError(errMesg,
									string.Format(
									ResourceLoaderStr.GetString("StoreInspection2DBOperation_ParameterOutOfDateTimeReason"),
									point.MeasurementTime.ToString()),
									ResourceLoaderStr.GetString("StoreInspection2DBOperation_ParameterOutOfDateTimeRecom")
								);
								continue;//skip this point
							}

							InspPointDO currentPoint = new InspPointDO();
							currentPoint.Properties = point.MachinePoint.Clone() as MachinePoint;
							if (m_dbImportContext.SetCurrentSAUPoint(ref currentPoint))
							{
								IParameterChannelData channelData = point.SAUChannelData;
								InspParameterDO controlParameter = new InspParameterDO();
								controlParameter.Properties = channelData.Properties.Clone() as ParameterProperties;
								ParameterProperties paramProperties;
								InspFullIDDO controlParameterDataId;

								if (m_dbDataFinder.FindParameter(controlParameter,
																 out paramProperties, out controlParameterDataId))
								{
									// если есть параметр, созадём запись о нём в БД
									InspDataParameterDO tempParameter = new InspDataParameterDO();
									tempParameter.FullID = controlParameterDataId;
									tempParameter.MeasurementTime = channelData.MeasurementTime;
									tempParameter.Meta = controlParameter;


									tempParameter.Value = ScalarConvertUnits(channelData.FloatValue,
									                                                      channelData.Properties.UnitType,
									                                                      paramProperties.UnitType,
									                                                      channelData.Properties.ParameterValueType);
									
									machineEvent.AddParameterData(tempParameter);

									m_ThisOperation.ReportProgress(Convert.ToInt32(Progress), m_MWriter.Source);
								}
							}
						}
					}

					// The event ID is recorded even when the stopped-machine rule skipped every
					// reading.
					m_Result.MachineEventIDList.Add(machineEvent.ID);
					// This flag tells CommitEvent whether the inspection had any points at all,
					// not whether any of them were stored.
					bool tempBool = (insp.VibroPoints.Length > 0 || insp.TachoPoints.Length > 0 || insp.SAUPoints.Length > 0);

					bool commitResult = machineEvent.CommitEvent(tempBool);
					// The event is queued for sending only when the commit succeeded and the
					// resolved machine has MustSend set.
					if (commitResult && machine.MustSend)
					{
						m_Result.MachineEventIDListForSend.Add(machineEvent.ID);
					}
				}
				finally
				{
					// Runs after every continue and after any exception, so each event created
					// here is disposed before the next inspection begins.
					if (machineEvent != null)
						machineEvent.Dispose();

				}
			}
			// The outcome after processing all inspections comes from the accumulated result's
			// ErrorExists flag.
			return m_Result.ErrorExists;
		}
	}
}
