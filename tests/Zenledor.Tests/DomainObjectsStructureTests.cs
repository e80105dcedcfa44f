/*
 * Checks the shared behaviour of the domain objects: change tracking with PropertyChanged, the
 * read-only lock, deep cloning, binary serialization of a model's picture stream, and the unit
 * reference table's conversion and copy rules. RoundTrip sends an object through a BinaryFormatter
 * in memory and back, so a fact sees what a serialized copy keeps. MakeUnits builds one small unit
 * table for two facts, and each call gives a fresh instance, so no fact depends on another's
 * state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.Tests
{
	public class DomainObjectsStructureTests
	{
		/// <summary>
		/// Serializes into a memory stream, rewinds to position 0 so Deserialize reads from the
		/// first byte, and casts back; the result is a separate object graph, not the argument.
		/// </summary>
		private static T RoundTrip<T>(T obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize(stream, obj);
				stream.Position = 0;
				return (T)formatter.Deserialize(stream);
			}
		}

		[Fact]
		public void SettingAPropertyMarksChangedAndResetClearsIt()
		{
			Machine machine = new Machine();
			Assert.False(machine.IsChanged);
			int raised = 0;
			// Counts PropertyChanged raises; each of the two assignments below is expected to
			// raise exactly one, giving 2.
			machine.PropertyChanged += delegate { raised++; };
			machine.Number = 7;
			machine.Name = "Pump 1";
			Assert.True(machine.IsChanged);
			Assert.Equal(2, raised);
			// ResetChangeFlag clears only the flag; the values already set stay, as the Number
			// check shows.
			machine.ResetChangeFlag();
			Assert.False(machine.IsChanged);
			Assert.Equal(7, machine.Number);
		}

		[Fact]
		public void ReadOnlyObjectRejectsSetsAndKeepsValue()
		{
			MachinePoint point = new MachinePoint();
			point.Number = 3;
			point.EnableReadOnly();
			// After EnableReadOnly a set throws NotSupportedException instead of being ignored,
			// and the stored value stays 3.
			Assert.Throws<NotSupportedException>(() => point.Number = 4);
			Assert.Equal(3, point.Number);
		}

		[Fact]
		public void CloneIsDeepAndIndependent()
		{
			PortableDevice device = new PortableDevice();
			device.SerialNumber = "12";
			Transducer trs = new Transducer();
			trs.Sensitivity = 1.5f;
			trs.Model = new TransducerModel();
			trs.Model.SensitivityDef = 2f;
			device.RegularTransducers = new Transducer[] { trs };
			int raised = 0;
			device.PropertyChanged += delegate { raised++; };

			// The copy's array, its Transducer and that transducer's Model must all be new
			// objects: changing each on the copy leaves "12", 1.5 and 2 on the original.
			PortableDevice copy = (PortableDevice)device.Clone();
			copy.RegularTransducers[0].Sensitivity = 9f;
			copy.RegularTransducers[0].Model.SensitivityDef = 8f;
			copy.SerialNumber = "13";

			Assert.Equal("12", device.SerialNumber);
			Assert.Equal(1.5f, device.RegularTransducers[0].Sensitivity);
			Assert.Equal(2f, device.RegularTransducers[0].Model.SensitivityDef);
			Assert.Equal(0, raised); // the copy has no subscribers of the original
		}

		[Fact]
		public void ModelPictureCrossesSerializationByValue()
		{
			MachineModel model = new MachineModel();
			byte[] data = new byte[] { 1, 2, 3, 4 };
			model.Picture.Write(data, 0, data.Length);

			MachineModel copy = RoundTrip(model);
			// The deserialized picture starts at position 0 although the original was left at 4
			// after writing, and writing to the copy leaves the original's length at 4.
			Assert.Equal(0, copy.Picture.Position);
			Assert.Equal(data, copy.Picture.ToArray());
			copy.Picture.WriteByte(5);
			Assert.Equal(4, model.Picture.Length);
		}

		private static RefTableUnits MakeUnits()
		{
			RefTableUnits units = new RefTableUnits();
			RefTableNotation notation = new RefTableNotation();
			notation.NotationID = CalcNotations.New;
			units.AddNotation(notation);
			RefTableUnitGroup length = new RefTableUnitGroup();
			length.GroupId = UnitGroups.Length;
			units.AddUnitGroup(length);
			RefTableUnitGroup velocity = new RefTableUnitGroup();
			velocity.GroupId = UnitGroups.ugVelocitySensor;
			units.AddUnitGroup(velocity);
			// Length gets Micrometer and Mils with abbreviations named after their enum members,
			// which UnitTableHandsOutCopies compares against; the velocity units get no
			// abbreviation.
			foreach (UnitTypes type in new UnitTypes[] { UnitTypes.Micrometer, UnitTypes.Mils })
			{
				RefTableUnit unit = new RefTableUnit();
				unit.UnitID = type;
				unit.UnitNameAbbrev = type.ToString();
				units.AddUnitToGroup(CalcNotations.New, UnitGroups.Length, unit);
			}
			foreach (UnitTypes type in new UnitTypes[] { UnitTypes.mm_s, UnitTypes.IPS })
			{
				RefTableUnit unit = new RefTableUnit();
				unit.UnitID = type;
				units.AddUnitToGroup(CalcNotations.New, UnitGroups.ugVelocitySensor, unit);
			}
			return units;
		}

		[Fact]
		public void UnitsOfAConvertibleGroupConvertOthersOnlyByTheFixedList()
		{
			RefTableUnits units = MakeUnits();
			// Units inside the Length group convert to each other and the velocity pair does not,
			// while millimeter and thou convert although neither was added to this table.
			Assert.True(units.IsUnitsConvertable(UnitTypes.Micrometer, UnitTypes.Mils));
			Assert.False(units.IsUnitsConvertable(UnitTypes.mm_s, UnitTypes.IPS));
			Assert.True(units.IsUnitsConvertable(UnitTypes.millimeter, UnitTypes.thou));
			List<UnitTypes> list;
			units.ListOfConvertableUnits(UnitTypes.Micrometer, out list);
			// The list for Micrometer holds only Mils, not Micrometer itself.
			Assert.Equal(new UnitTypes[] { UnitTypes.Mils }, list.ToArray());
		}

		[Fact]
		public void UnitTableHandsOutCopies()
		{
			RefTableUnits units = MakeUnits();
			RefTableUnit unit = units.GetUnit(UnitTypes.Mils);
			unit.UnitNameAbbrev = "changed";
			// GetUnit hands out a copy: renaming the returned unit leaves the table's abbreviation
			// as "Mils".
			Assert.Equal(UnitTypes.Mils.ToString(), units.GetUnit(UnitTypes.Mils).UnitNameAbbrev);
			Assert.Equal(2, units.GetUnits(CalcNotations.New, UnitGroups.Length).Length);
			Assert.Equal(UnitGroups.Length, units.GetUnitGroups(UnitTypes.Mils)[0].GroupId);
		}
	}
}
