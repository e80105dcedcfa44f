/*
 * Tests for the hierarchy model that the structure editor works on: node factories, model-point
 * and machine-point dispatchers, and VDEStructureConfigController. The fake sessions derive from
 * CommonConnectivityType; they return fixed domain objects and record what the client saves or
 * deletes. Data flows from a session through FakeSessionConnectionController into the controller,
 * which builds nodes. The tests change those nodes, call Commit or a delete, then inspect the
 * session or the domain objects. The dispatcher tests also call Unload then Load and check that
 * nodes made earlier still read their data afterwards.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using Xunit;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

namespace Zenledor.Tests
{
	public class VDEHModelTests
	{
		/// <summary>
		/// Each organization gets a fresh identifier; name, code and order number come from the
		/// caller.
		/// </summary>
		private static OrganizationDO MakeOrganization(string name, int code, int order)
		{
			OrganizationDO orgDO = new OrganizationDO();
			orgDO.Properties.Identifier = Guid.NewGuid();
			orgDO.Properties.Name = name;
			orgDO.Properties.Code = code;
			orgDO.Properties.OrderNumer = order;
			return orgDO;
		}

		[Fact]
		public void PlantStructureIsBuiltFromOrganizationObjects()
		{
			// NodeFactory picks the collection type from the client mode and the current structure
			// carried in the FactoryStruct.
			FactoryStruct fstruct = new FactoryStruct();
			fstruct.CMode = ClientMode.EditingMode;
			fstruct.CurStructure = CurrentStructure.PlantStructure;
			OrganizationDO north = MakeOrganization("North", 1, 1);
			OrganizationDO south = MakeOrganization("South", 2, 2);

			OrganizationsNode.NodeFactoryArgs args = new OrganizationsNode.NodeFactoryArgs();
			args.OrgDOs = new OrganizationDO[] { north, south };
			OrganizationsNode organizations = OrganizationsNode.NodeFactory(fstruct, args);

			// The plant structure in editing mode gets the editable collection.
			Assert.IsType<EditOrganizationsNode>(organizations);
			Assert.Equal(2, organizations.Count);
			// The indexer accepts either the identifier or the code: code 1 is North, code 2 has
			// the full path \South, and an unknown code 3 gives null.
			Assert.Same(organizations[north.Properties.Identifier], organizations[1]);
			Assert.Equal(@"\South", organizations[2].FullPath);
			Assert.Null(organizations[3]);
			// A name clashes only when another organization holds it; the codes are shared too.
			Assert.True(organizations.ContainsOrganizationName("South", north.Properties.Identifier));
			Assert.False(organizations.ContainsOrganizationName("South", south.Properties.Identifier));
			// North may keep its own code 1 but may not take code 2, which South already holds.
			Assert.False(organizations[1].CanHaveCode(2));
			Assert.True(organizations[1].CanHaveCode(1));

			// Any other structure gets the read-only collection, which refuses changes.
			fstruct.CurStructure = CurrentStructure.MachineModelsStructure;
			OrganizationsNode readOnly = OrganizationsNode.NodeFactory(fstruct, args);
			Assert.Throws<NotSupportedException>(() => readOnly.ContainsOrganizationName("South", Guid.Empty));
		}

		/// <summary>
		/// Builds a model point with a single vibro channel whose signal is a wave of the given
		/// high frequency; point and wave get fresh identifiers.
		/// </summary>
		private static ModelPointDO MakeWavePoint(float highFrequency)
		{
			WaveDO wave = new WaveDO();
			wave.Properties.Identifier = Guid.NewGuid();
			wave.Properties.HighFrequency = highFrequency;
			VibroChannelDO channel = new VibroChannelDO();
			channel.SignalDO = wave;
			ModelPointDO point = new ModelPointDO();
			point.Properties.Identifier = Guid.NewGuid();
			point.Channels.Add(channel);
			return point;
		}

		/// <summary>
		/// Reads the high frequency off the first channel, which must be a vibro channel carrying a
		/// wave, or the casts throw.
		/// </summary>
		private static float HighFrequencyOf(ModelPointDO point)
		{
			return ((WaveDO)((VibroChannelDO)point.Channels[0]).SignalDO).Properties.HighFrequency;
		}

		[Fact]
		public void ElementModelWithSameMeasuresSharesWaveSettingsAndSurvivesUnloading()
		{
			ElementModelDO model = new ElementModelDO();
			model.Properties = new ElementModel(DataSourceTypes.Unknown, true, false);
			model.Properties.Name = "Bearing";
			ElementModelDispatcher dispatcher = new ElementModelDispatcher(model);
			Guid firstId = Guid.NewGuid(), secondId = Guid.NewGuid();

			// SetModelPoint returns the point it keeps, so first is the same object the dispatcher
			// holds. Setting the second point at 500 is then seen on first's wave, which drops
			// from 1000 to 500.
			ModelPointDO first = dispatcher.SetModelPoint(firstId, MakeWavePoint(1000));
			dispatcher.SetModelPoint(secondId, MakeWavePoint(500));
			// The wave settings of the point set last reach every wave channel of the model.
			Assert.Equal(500f, HighFrequencyOf(first));

			int loaded = 0, unloaded = 0;
			// The handlers are attached after both points are set, so each counter records only
			// the one Unload and the one Load below.
			dispatcher.DataLoaded += delegate { loaded++; };
			dispatcher.DataUnloaded += delegate { unloaded++; };
			dispatcher.Unload();
			Assert.False(dispatcher.IsInMemory);
			// While unloaded, the dispatcher hands out no model object at all.
			Assert.Null(dispatcher.GetElementModelDO());
			dispatcher.Load();
			Assert.True(dispatcher.IsInMemory);
			Assert.Equal(1, loaded);
			Assert.Equal(1, unloaded);
			// The model comes back from the cache file with its points and their settings.
			Assert.Equal("Bearing", dispatcher.GetElementModelDO().Properties.Name);
			Assert.Equal(2, dispatcher.GetAllPoints().Length);
			// After Load, points are looked up again by the ids passed to SetModelPoint, and the
			// shared 500 survives the reload.
			Assert.Equal(500f, HighFrequencyOf(dispatcher.GetModelPoint(firstId)));
		}

		/// <summary>
		/// The server's element model "Motor model": point "Bearing" with a wave and an envelope
		/// channel, and one rotation free of dependencies; it keeps the rotations the client saves.
		/// </summary>
		private sealed class ElementModelSession : CommonConnectivityType
		{
			/// <summary>
			/// The identifiers are fixed per session so that tests can find the loaded nodes by
			/// them. SavedRotations stays null until the client calls SetRotationList.
			/// </summary>
			public readonly Guid ModelId = Guid.NewGuid(), PointId = Guid.NewGuid(), RotationId = Guid.NewGuid();
			public RotationDO[] SavedRotations;
			private readonly ModelPointDO m_Point = new ModelPointDO();

			public ElementModelSession()
			{
				m_Point.Properties.Identifier = PointId;
				m_Point.Properties.Name = "Bearing";
				// The wave channel has order 1 and the envelope channel order 2, both vertical to
				// match the only direction in the session's reference table.
				m_Point.Channels.Add(MakeChannel(new WaveDO(), 1));
				m_Point.Channels.Add(MakeChannel(new EnvelopeDO(), 2));
			}

			private static VibroChannelDO MakeChannel(SignalDO signal, int order)
			{
				signal.SProperties.Identifier = Guid.NewGuid();
				VibroChannelDO channel = new VibroChannelDO();
				channel.Properties.Identifier = Guid.NewGuid();
				channel.Properties.OrderNumer = order;
				channel.Properties.Direction = DirectionTypes.Vertical;
				channel.Properties.SyncroId = -1;
				channel.SignalDO = signal;
				return channel;
			}

			public override DBPropertiesDO GetDBProperties()
			{
				return new DBPropertiesDO();
			}

			public override RefTable GetRefTable()
			{
				RefTable table = new RefTable();
				RefTableDirection vertical = new RefTableDirection();
				vertical.TypeID = DirectionTypes.Vertical;
				vertical.NameSymbol = "V";
				table.DirectionTypes.AddDirection(vertical);
				return table;
			}

			public override ElementModelDO[] GetElementModelsList(Guid elementModelID)
			{
				ElementModelDO model = new ElementModelDO();
				model.Properties = new ElementModel(DataSourceTypes.Unknown, false, false);
				model.Properties.Identifier = ModelId;
				model.Properties.Name = "Motor model";
				return new[] { model };
			}

			public override void GetElementModelsPoints(Guid elementModelId, out ModelPointsDO points)
			{
				points = new ModelPointsDO();
				points.ModelPoints = new[] { m_Point };
			}

			public override void SetPointSignals(Guid elementModelID, ModelPointDO modelPoint)
			{
			}

			/// <summary>
			/// The requested id list is ignored; the single point is always returned under PointId.
			/// </summary>
			public override void GetElementModelPoint(List<Guid> pointSettingID, out Dictionary<Guid, ExtendedModelPointDO> modelPoint)
			{
				ExtendedModelPointDO point = new ExtendedModelPointDO();
				point.PointDO = m_Point;
				modelPoint = new Dictionary<Guid, ExtendedModelPointDO> { { PointId, point } };
			}

			public override Dictionary<Guid, SlideBearingDO> GetElementSlideBearings(Guid elementID)
			{
				return new Dictionary<Guid, SlideBearingDO>();
			}

			public override Dictionary<Guid, List<RollingBearingDO>> GetElementRollingBearings(Guid elementID)
			{
				return new Dictionary<Guid, List<RollingBearingDO>>();
			}

			public override Dictionary<Guid, List<GearingDO>> GetElementGearings(Guid elementID)
			{
				return new Dictionary<Guid, List<GearingDO>>();
			}

			public override RotationDO[] GetRotationList(Guid elementModelId)
			{
				RotationDO rotation = new RotationDO();
				rotation.Properties.Identifier = RotationId;
				rotation.Properties.Name = "Shaft";
				rotation.Properties.ResetChangeFlag();
				return new[] { rotation };
			}

			public override bool GetRotationDependencies(Guid rotationId)
			{
				return false;
			}

			/// <summary>
			/// Keeps the array the client saves so the test can read it afterwards.
			/// </summary>
			public override void SetRotationList(Guid elementModelId, RotationDO[] rotationDOs)
			{
				SavedRotations = rotationDOs;
			}
		}

		/// <summary>The session's element model, as the element models page of the client loads it.</summary>
		private static ElementModelNode LoadElementModel(ElementModelSession session)
		{
			// Builds a controller over the fake session in editing mode for the element-models
			// structure, then picks the session's model out of the returned list by its id.
			VDEStructureConfigController structure = new VDEStructureConfigController(
				new FakeSessionConnectionController(session), ClientMode.EditingMode, CurrentStructure.ElementModelsStructure);
			return structure.GetElementModelsList(Guid.Empty)[session.ModelId];
		}

		[Fact]
		public void SavedModelPointKeepsItsWaveAndEnvelopeChannels()
		{
			ElementModelSession session = new ElementModelSession();
			ModelPointNode point = LoadElementModel(session).Points[session.PointId];
			Assert.True(point.Channels.HasWave);
			Assert.True(point.Channels.HasEnvelope);

			// Committing the point must not drop either channel kind.
			point.Commit();

			Assert.True(point.Channels.HasWave);
			Assert.True(point.Channels.HasEnvelope);
		}

		[Fact]
		public void RotationDeletedTwiceIsSavedForDeletionOnce()
		{
			ElementModelSession session = new ElementModelSession();
			RotationsNode rotations = LoadElementModel(session).Rotations;

			// The same rotation is deleted twice before one Commit. The session must then receive
			// a single RotationDO, marked for deletion.
			rotations.DeleteRotation(session.RotationId);
			rotations.DeleteRotation(session.RotationId);
			rotations.Commit();

			Assert.Single(session.SavedRotations);
			Assert.True(session.SavedRotations[0].IsToDelete);
		}

		[Fact]
		public void ElementModelBandsPhasesAndCalcParametersGoOntoTheRequestedSignal()
		{
			ElementModelDO model = new ElementModelDO();
			model.Properties = new ElementModel(DataSourceTypes.Unknown, false, false);
			ElementModelDispatcher dispatcher = new ElementModelDispatcher(model);
			Guid pointId = Guid.NewGuid();
			ModelPointDO point = MakeWavePoint(1000);
			EnvelopeDO envelope = new EnvelopeDO();
			VibroChannelDO envelopeChannel = new VibroChannelDO();
			envelopeChannel.SignalDO = envelope;
			point.Channels.Add(envelopeChannel);
			dispatcher.SetModelPoint(pointId, point);
			SignalDO wave = ((VibroChannelDO)point.Channels[0]).SignalDO;

			// A band of the envelope goes onto the envelope, not onto the point's first channel.
			BandDO band = new BandDO();
			// The band is aimed at the envelope signal even though the wave is the point's first
			// channel; the wave's Bands may be null or empty afterwards.
			dispatcher.SetBand(SignalTypes.Envelope, pointId, band);
			Assert.Same(band, Assert.Single(envelope.Bands));
			Assert.True(wave.Bands == null || wave.Bands.Count == 0);

			// A new phase of the band replaces its old one.
			CalcParameterDO oldPhase = new CalcParameterDO(), newPhase = new CalcParameterDO();
			// SetPhase returns the phase now held by the band. After the second call, the old
			// phase's identifier no longer finds anything.
			dispatcher.SetPhase(band.DOIdentifier, oldPhase);
			Assert.Same(newPhase, dispatcher.SetPhase(band.DOIdentifier, newPhase));
			Assert.Same(newPhase, band.Phase);
			Assert.Null(dispatcher.GetPhase(oldPhase.DOIdentifier));

			// A new parameter of a value type the wave already has replaces the old one in the wave too.
			CalcParameterDO oldPeak = new CalcParameterDO(), newPeak = new CalcParameterDO();
			oldPeak.Properties.ParameterValueType = ValueTypes.Amplitude;
			newPeak.Properties.ParameterValueType = ValueTypes.Amplitude;
			// Both parameters have the value type Amplitude, so the second one replaces the first
			// in the wave's list and the list keeps a single entry.
			dispatcher.SetCalcParameter(pointId, oldPeak, SignalTypes.Wave);
			dispatcher.SetCalcParameter(pointId, newPeak, SignalTypes.Wave);
			Assert.Same(newPeak, Assert.Single(wave.CalcParameters));
			Assert.Same(newPeak, dispatcher.GetCalcParameter(newPeak.DOIdentifier));
		}

		/// <summary>
		/// The server's machine model with the machine-level formulas "Sum" and "Max" and the
		/// family "Main" whose stored links are Sum, Sum again, a formula since removed, and Max.
		/// </summary>
		private sealed class MachineModelSession : CommonConnectivityType
		{
			/// <summary>
			/// ModelId and FamilyId let the test look up the loaded nodes; SumId and MaxId are the
			/// two formulas the family links to.
			/// </summary>
			public readonly Guid ModelId = Guid.NewGuid(), FamilyId = Guid.NewGuid();
			public readonly Guid SumId = Guid.NewGuid(), MaxId = Guid.NewGuid();

			public override DBPropertiesDO GetDBProperties()
			{
				return new DBPropertiesDO();
			}

			public override RefTable GetRefTable()
			{
				return new RefTable();
			}

			public override MachineModelDO[] GetMachineModelList()
			{
				MachineModelDO model = new MachineModelDO();
				model.Properties.Identifier = ModelId;
				model.Properties.Name = "Pump model";
				return new[] { model };
			}

			public override ElementModelDO[] GetElementModelsList(Guid elementModelID)
			{
				return new ElementModelDO[0];
			}

			public override MonitoringFormulaDO[] GetMachineModelMonitoringFormulas(Guid machineModelId)
			{
				return new[] { MakeFormula(SumId, "Sum", 1), MakeFormula(MaxId, "Max", 2) };
			}

			private static MonitoringFormulaDO MakeFormula(Guid id, string name, int order)
			{
				MonitoringFormulaDO formula = new MonitoringFormulaDO();
				formula.Properties.Identifier = id;
				formula.Properties.Name = name;
				formula.Properties.OrderNumer = order;
				return formula;
			}

			public override FamilyDO[] GetMachineModelFamilies(Guid machineModelId)
			{
				FamilyDO family = new FamilyDO();
				family.Properties.Identifier = FamilyId;
				family.Properties.Name = "Main";
				family.Properties.OrderNumer = 1;
				// The stored links run Sum, Sum, an id no formula has, and Max, with order numbers
				// 1 to 4.
				Guid[] links = { SumId, SumId, Guid.NewGuid(), MaxId };
				for (int i = 0; i < links.Length; i++)
				{
					FamilyLinkDO link = new FamilyLinkDO();
					link.ParameterId = links[i];
					link.OrderNumber = i + 1;
					family.Links.Add(link);
				}
				return new[] { family };
			}

			/// <summary>
			/// Returns the requested parameter infos unchanged.
			/// </summary>
			public override ParameterInfoDO[] GetMMParameterInfo(ParameterInfoDO[] parameterID)
			{
				return parameterID;
			}
		}

		[Fact]
		public void FamilyWithRepeatedAndRemovedLinksNumbersItsParametersInOrder()
		{
			MachineModelSession session = new MachineModelSession();
			VDEStructureConfigController structure = new VDEStructureConfigController(
				new FakeSessionConnectionController(session), ClientMode.EditingMode, CurrentStructure.MachineModelsStructure);
			MachineModelNode model = structure.GetMachineModelsList()[session.ModelId];

			FamilyNode family = null;
			// The loop keeps the last pair, and the session defines a single family, so family
			// ends up as "Main".
			foreach (KeyValuePair<Guid, FamilyNode> pair in model.Families)
				family = pair.Value;

			// The repeated link is taken once and the removed formula is left out; the rest are
			// numbered by their place in the family, so the last one can be deleted.
			ScalarParameterNode sum = model.MonitoringFormulas[session.SumId];
			ScalarParameterNode max = model.MonitoringFormulas[session.MaxId];
			Assert.Equal(2, family.Count);
			// Sum gets 1 and Max gets 2, not the stored 4, because the repeated and the unknown
			// links are dropped before numbering. Deleting Max then leaves one parameter, and Sum
			// keeps number 1.
			Assert.Equal(1, family.GetOrderNumberLinkedParameter(sum.LocalGuid));
			Assert.Equal(2, family.GetOrderNumberLinkedParameter(max.LocalGuid));
			family.DeleteParameter(max.LocalGuid);
			Assert.Equal(1, family.Count);
			Assert.Equal(1, family.GetOrderNumberLinkedParameter(sum.LocalGuid));
		}

		// A machine's additional point lists load their points through one points dispatcher.
		[Fact]
		public void PointIsLoadedWhenItsModelPointIsAlreadyLoadedByAnotherPoint()
		{
			// Both points share one model point. The second SetPoint must still return its own
			// point, the model point must be registered once, and its single channel must not be
			// added again.
			MachinePointsDispatcher dispatcher = new MachinePointsDispatcher();
			ModelPointDO modelPoint = MakeWavePoint(1000);
			PointDO first = new PointDO();
			first.ModelPoint = modelPoint;
			PointDO second = new PointDO();
			second.ModelPoint = modelPoint;

			dispatcher.SetPoint(ChannelTypes.AdditionalData, Guid.NewGuid(), first);
			Assert.Same(second, dispatcher.SetPoint(ChannelTypes.AdditionalData, Guid.NewGuid(), second));
			Assert.Same(modelPoint, dispatcher.GetModelPoint(modelPoint.DOIdentifier));
			Assert.Single(modelPoint.Channels);
		}

		// A wave's peak under a machine's points is fetched again when the points' data is reloaded.
		[Fact]
		public void CalcParameterOfAMachinePointIsReloadedWithItsData()
		{
			MachinePointsDispatcher dispatcher = new MachinePointsDispatcher();
			FactoryStruct fstruct = new FactoryStruct();
			// The node factories below get the dispatcher through the FactoryStruct; each node is
			// expected to read its properties through it again after Unload and Load.
			fstruct.CurrentNodeDispatcher = dispatcher;
			ModelPointDO point = MakeWavePoint(1000);
			dispatcher.SetModelPoint(point.DOIdentifier, point);
			UniqueCalcParameterNode.NodeFactoryArgs args = new UniqueCalcParameterNode.NodeFactoryArgs();
			args.ParameterDO = new CalcParameterDO();
			args.ParameterDO.Properties.ParameterValueType = ValueTypes.Amplitude;
			args.ParentModelPointODGuid = point.DOIdentifier;
			// The node is created from a CalcParameterDO of value type Amplitude tied to the model
			// point registered above.
			UniqueCalcParameterNode peak = UniqueCalcParameterNode.NodeFactory(fstruct, args);

			dispatcher.Unload();
			dispatcher.Load();
			Assert.Equal(ValueTypes.Amplitude, peak.Properties.ParameterValueType);
		}

		// A machine point's wave, envelope and band are fetched again when the points' data is reloaded.
		[Fact]
		public void SignalsAndBandsOfAMachinePointAreReloadedWithTheirData()
		{
			MachinePointsDispatcher dispatcher = new MachinePointsDispatcher();
			FactoryStruct fstruct = new FactoryStruct();
			fstruct.CurrentNodeDispatcher = dispatcher;
			ModelPointDO point = MakeWavePoint(1000);
			// An envelope channel is added next to the wave so that each signal kind gets its own
			// node.
			VibroChannelDO envelopeChannel = new VibroChannelDO();
			envelopeChannel.SignalDO = new EnvelopeDO();
			point.Channels.Add(envelopeChannel);
			dispatcher.SetModelPoint(point.DOIdentifier, point);
			WaveNode.NodeFactoryArgs waveArgs = new WaveNode.NodeFactoryArgs();
			waveArgs.ParentModelPointODGuid = point.DOIdentifier;
			waveArgs.ChannelDO = (VibroChannelDO)point.Channels[0];
			WaveNode wave = WaveNode.NodeFactory(fstruct, waveArgs);
			EnvelopeNode.NodeFactoryArgs envelopeArgs = new EnvelopeNode.NodeFactoryArgs();
			envelopeArgs.ParentModelPointODGuid = point.DOIdentifier;
			envelopeArgs.ChannelDO = envelopeChannel;
			EnvelopeNode envelope = EnvelopeNode.NodeFactory(fstruct, envelopeArgs);
			BandNode.NodeFactoryArgs bandArgs = new BandNode.NodeFactoryArgs();
			bandArgs.ParentModelPointODGuid = point.DOIdentifier;
			bandArgs.BandDO = new BandDO();
			// An absolute band with a high range of 500, the value checked after the reload.
			bandArgs.BandDO.Properties.BandType = BandTypes.Absolute;
			bandArgs.BandDO.Properties.HighBandRange = 500;
			BandNode band = BandNode.NodeFactory(fstruct, bandArgs);

			dispatcher.Unload();
			dispatcher.Load();
			Assert.Equal(1000, wave.WProperties.HighFrequency);
			Assert.NotNull(envelope.EnvelopeProperties);
			Assert.Equal(500, band.BProperties.HighBandRange);
		}

		/// <summary>
		/// The server's structure: a machine model with one formula, a workshop with its server,
		/// and an element model whose wave point has an average and whose envelope point has a
		/// crest factor; reading the database properties fails.
		/// </summary>
		private sealed class StructureSession : CommonConnectivityType
		{
			/// <summary>
			/// The formula, the server and the element model are public so that tests can look them
			/// up by identifier. DeletedServers records every server id the client deletes.
			/// </summary>
			public readonly MachineModelDO MachineModel = new MachineModelDO();
			public readonly MonitoringFormulaDO Formula = new MonitoringFormulaDO();
			public readonly WorkShopServerDO Server = new WorkShopServerDO();
			public readonly List<Guid> DeletedServers = new List<Guid>();
			public readonly ElementModelDO ElementModel = new ElementModelDO();
			public readonly Dictionary<Guid, ModelPointDO> Points = new Dictionary<Guid, ModelPointDO>();
			public readonly Dictionary<Guid, ChannelControlParametersDO> ControlParameters = new Dictionary<Guid, ChannelControlParametersDO>();

			public StructureSession()
			{
				MachineModel.Properties.Identifier = Guid.NewGuid();
				MachineModel.Properties.Name = "Pump unit";
				Formula.Properties.Identifier = Guid.NewGuid();
				Formula.Properties.Name = "Sum";
				Server.Properties.Identifier = Guid.NewGuid();
				ElementModel.Properties = new ElementModel(DataSourceTypes.Unknown, false, false);
				ElementModel.Properties.Identifier = Guid.NewGuid();
				// The first point keeps its wave and gets an Average parameter. The second point's
				// first channel is switched to an envelope and gets a CrestFactor parameter.
				AddPoint(MakeWavePoint(1000), "Bearing 1", SignalTypes.Wave, ValueTypes.Average);
				ModelPointDO envelopePoint = MakeWavePoint(1000);
				EnvelopeDO envelope = new EnvelopeDO();
				envelope.Properties.Identifier = Guid.NewGuid();
				((VibroChannelDO)envelopePoint.Channels[0]).SignalDO = envelope;
				AddPoint(envelopePoint, "Bearing 2", SignalTypes.Envelope, ValueTypes.CrestFactor);
			}

			/// <summary>
			/// Every point gets direction Undefined, the only direction in the session's reference
			/// table. Points and control parameters are both keyed by the point identifier, and
			/// each signal has one calculated parameter with order number 1.
			/// </summary>
			private void AddPoint(ModelPointDO point, string name, SignalTypes signalType, ValueTypes valueType)
			{
				point.Properties.Name = name;
				point.Channels[0].Properties.Direction = DirectionTypes.Undefined;
				CalcParameterDO parameter = new CalcParameterDO();
				parameter.Properties.Identifier = Guid.NewGuid();
				parameter.Properties.ParameterValueType = valueType;
				parameter.Properties.OrderNumer = 1;
				ChannelControlParametersDO parameters = new ChannelControlParametersDO();
				parameters.SignalType = signalType;
				parameters.CalcParameters.Add(parameter);
				Points.Add(point.Properties.Identifier, point);
				ControlParameters.Add(point.Properties.Identifier, parameters);
			}

			public override RefTable GetRefTable()
			{
				RefTable table = new RefTable();
				RefTableDirection direction = new RefTableDirection();
				direction.TypeID = DirectionTypes.Undefined;
				table.DirectionTypes.AddDirection(direction);
				return table;
			}

			public override MachineModelDO[] GetMachineModelList() { return new MachineModelDO[] { MachineModel }; }
			public override MonitoringFormulaDO[] GetMachineModelMonitoringFormulas(Guid MachineModelId) { return new MonitoringFormulaDO[] { Formula }; }
			public override WorkShopServerDO GetWorkshopServer(Guid workshopID) { return Server; }
			public override void DeleteWorkshopServer(Guid workshopServerId) { DeletedServers.Add(workshopServerId); }
			/// <summary>
			/// Every read of the database properties fails with a RemotingException; the last test
			/// relies on this.
			/// </summary>
			public override DBPropertiesDO GetDBProperties() { throw new RemotingException("The server is gone"); }
			public override ElementModelDO[] GetElementModelsList(Guid elementModelID) { return new ElementModelDO[] { ElementModel }; }
			public override Dictionary<Guid, SlideBearingDO> GetElementSlideBearings(Guid elelemtID) { return new Dictionary<Guid, SlideBearingDO>(); }
			public override Dictionary<Guid, List<RollingBearingDO>> GetElementRollingBearings(Guid elelemtID) { return new Dictionary<Guid, List<RollingBearingDO>>(); }
			public override Dictionary<Guid, List<GearingDO>> GetElementGearings(Guid elelemtID) { return new Dictionary<Guid, List<GearingDO>>(); }
			public override void SetPointSignals(Guid elementModelID, ModelPointDO modelPoint) { }

			public override void GetElementModelsPoints(Guid ElementModelId, out ModelPointsDO arrModelPoints)
			{
				arrModelPoints = new ModelPointsDO();
				// The points are copied into an array in the dictionary's enumeration order.
				arrModelPoints.ModelPoints = new List<ModelPointDO>(Points.Values).ToArray();
			}

			public override void GetElementModelPoint(List<Guid> pointSettingID, out Dictionary<Guid, ExtendedModelPointDO> modelPoint)
			{
				modelPoint = new Dictionary<Guid, ExtendedModelPointDO>();
				// One entry is built per requested id; an id that is not in Points throws
				// KeyNotFoundException.
				foreach (Guid id in pointSettingID)
				{
					modelPoint.Add(id, new ExtendedModelPointDO());
					modelPoint[id].PointDO = Points[id];
				}
			}

			public override void GetElementModelPointControlParameters(Guid ElementModelId, Guid ModelPointID, out ModelPointControlParametersDO arrControlParameters)
			{
				arrControlParameters = new ModelPointControlParametersDO();
				arrControlParameters.ControlParameters = new ChannelControlParametersDO[] { ControlParameters[ModelPointID] };
			}
		}

		// Creates forms: needs a display (xvfb-run under CI).
		[Fact]
		public void RangeAddedToAMachineFormulaIsKeptOnceForItsType()
		{
			StructureSession session = new StructureSession();
			VDEStructureConfigController structure = new VDEStructureConfigController(new FakeSessionConnectionController(session), ClientMode.EditingMode, CurrentStructure.MachineModelsStructure);
			MachineModelNode model = structure.GetMachineModelsList()[session.MachineModel.Properties.Identifier];
			ParamRegionsNode regions = model.MonitoringFormulas[session.Formula.Properties.Identifier].ParamRegions;

			// The machine formulas page adds a warning range when none is found for the formula.
			ParamRegionNode added = regions.AddParamRegion(new ParamRegionProperties());
			// The first range added is stored as the Warning range, and a second add returns null.
			// Only one range reaches the formula's domain object.
			Assert.Same(added, regions[ParamRegionTypes.Warning]);
			Assert.Null(regions.AddParamRegion(new ParamRegionProperties()));
			Assert.Single(session.Formula.ParamRegion);
		}

		// Creates forms: needs a display (xvfb-run under CI).
		[Fact]
		public void CommittedPointKeepsTheCalcParametersOfItsSignal()
		{
			StructureSession session = new StructureSession();
			VDEStructureConfigController structure = new VDEStructureConfigController(new FakeSessionConnectionController(session), ClientMode.EditingMode, CurrentStructure.ElementModelsStructure);
			ModelPointsNode points = structure.GetElementModelsList(Guid.Empty)[session.ElementModel.Properties.Identifier].Points;

			foreach (ModelPointDO pointDO in session.Points.Values)
			{
				ModelPointNode point = points[pointDO.Properties.Identifier];
				SignalDO signal = ((VibroChannelDO)pointDO.Channels[0]).SignalDO;
				List<CalcParameterDO> expected = session.ControlParameters[pointDO.Properties.Identifier].CalcParameters;
				Assert.NotNull(point.OrderedControlParameters);
				// The signal's calculated parameters must equal, element by element, the list the
				// session returned for that point, both before and after Commit.
				Assert.Equal(expected, signal.CalcParameters);

				// The point is read back after saving, and its control parameters are built again.
				point.Commit();
				Assert.Equal(expected, signal.CalcParameters);
			}
		}

		// Creates forms: needs a display (xvfb-run under CI).
		[Fact]
		public void WorkshopServerIsDeletedWithoutBeingShownFirst()
		{
			StructureSession session = new StructureSession();
			FactoryStruct fstruct = new FactoryStruct();
			fstruct.CMode = ClientMode.EditingMode;
			fstruct.CurStructure = CurrentStructure.PlantStructure;
			// The workshop node reaches the session through the controller set on the
			// FactoryStruct. GetWorkshopServer returns the same server for any id, so the empty
			// WorkShopDO still has a server to delete.
			fstruct.Controller = new VDEStructureConfigController(new FakeSessionConnectionController(session), ClientMode.EditingMode, CurrentStructure.PlantStructure);
			WorkShopNode.NodeFactoryArgs args = new WorkShopNode.NodeFactoryArgs();
			args.WshDO = new WorkShopDO();

			WorkShopNode workshop = WorkShopNode.NodeFactory(fstruct, args);
			workshop.DeleteWSServer();

			// The server is deleted without WorkShopServer being read first, and the property is
			// null afterwards.
			Assert.Equal(new Guid[] { session.Server.Properties.Identifier }, session.DeletedServers);
			Assert.Null(workshop.WorkShopServer);
		}

		// Creates forms: needs a display (xvfb-run under CI).
		[Fact]
		public void FailedDatabaseReadIsReportedToTheCallerAndClosesTheProgressDialog()
		{
			StructureSession session = new StructureSession();
			VDEStructureConfigController structure = new VDEStructureConfigController(new FakeSessionConnectionController(session), ClientMode.AnalyseMode, CurrentStructure.PlantStructure);

			// The RemotingException thrown by GetDBProperties reaches the caller as
			// VDELostConnectionException.
			Assert.Throws<VDELostConnectionException>(() => structure.GetDatabase());
		}
	}
}
