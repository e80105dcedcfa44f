using System;
using System.Collections.Generic;
using Xunit;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

namespace Zenledor.Tests
{
	public class VDEHModelTests
	{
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
			Assert.Same(organizations[north.Properties.Identifier], organizations[1]);
			Assert.Equal(@"\South", organizations[2].FullPath);
			Assert.Null(organizations[3]);
			// A name clashes only when another organization holds it; the codes are shared too.
			Assert.True(organizations.ContainsOrganizationName("South", north.Properties.Identifier));
			Assert.False(organizations.ContainsOrganizationName("South", south.Properties.Identifier));
			Assert.False(organizations[1].CanHaveCode(2));
			Assert.True(organizations[1].CanHaveCode(1));

			// Any other structure gets the read-only collection, which refuses changes.
			fstruct.CurStructure = CurrentStructure.MachineModelsStructure;
			OrganizationsNode readOnly = OrganizationsNode.NodeFactory(fstruct, args);
			Assert.Throws<NotSupportedException>(() => readOnly.ContainsOrganizationName("South", Guid.Empty));
		}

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

			ModelPointDO first = dispatcher.SetModelPoint(firstId, MakeWavePoint(1000));
			dispatcher.SetModelPoint(secondId, MakeWavePoint(500));
			// The wave settings of the point set last reach every wave channel of the model.
			Assert.Equal(500f, HighFrequencyOf(first));

			int loaded = 0, unloaded = 0;
			dispatcher.DataLoaded += delegate { loaded++; };
			dispatcher.DataUnloaded += delegate { unloaded++; };
			dispatcher.Unload();
			Assert.False(dispatcher.IsInMemory);
			Assert.Null(dispatcher.GetElementModelDO());
			dispatcher.Load();
			Assert.True(dispatcher.IsInMemory);
			Assert.Equal(1, loaded);
			Assert.Equal(1, unloaded);
			// The model comes back from the cache file with its points and their settings.
			Assert.Equal("Bearing", dispatcher.GetElementModelDO().Properties.Name);
			Assert.Equal(2, dispatcher.GetAllPoints().Length);
			Assert.Equal(500f, HighFrequencyOf(dispatcher.GetModelPoint(firstId)));
		}
	}
}
