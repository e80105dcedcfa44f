/*
 * Holds one parameter's metadata as decoded from the file. The constructor creates empty
 * sub-objects, and the file reader fills them in place through the getters or the internal fields.
 * m_PProperties is left to subclasses and stays null in ParamData itself. GetDataFrom copies
 * another instance's fields, except that PProperties is cloned into this object's own properties
 * object. EnableReadOnly forwards a read-only switch to four of the sub-objects.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd2DataFiles
{
	/// <summary>
	/// Summary description for ParamData.
	/// </summary>
	internal class ParamData : TndBBObjectBase, IParamASTD2Data
	{
		/// <summary>
		/// This is the parameter's column index within each data record, set by ReadRecordSchema.
		/// It stays 0 for a parameter that is absent from the schema.
		/// </summary>
		internal long DataSectionPosition = 0;
		internal long DataSectionSize;
		Tag m_ParamTag;
		int m_OrderNumber;
		MachinePoint m_MachinePoint;
		ModelPointProperties m_ModelPointProperties;
		ChannelProperties m_ChannelProperties;
		SignalTypes m_SignalType;
		protected ParameterProperties m_PProperties;
		ParamRegionProperties m_Region;
		internal string m_UnitTypeName = string.Empty;
		internal string m_ValueTypeName = string.Empty;
		internal string m_DirectionName = string.Empty;
		internal int m_TrendType;
		internal IntAges m_IAges;
		internal FloatAges m_FAges;

		internal ParamData(Astd2TndBBFilesBase file)
			:base(file)
		{
			DataSectionPosition = 0;
			m_ParamTag = new Tag();
			// -1 and SignalTypes.NotSignal mark values the file never supplies.
			m_TrendType = -1;
			m_IAges = new IntAges(m_File);
			m_FAges = new FloatAges(m_File);
			m_MachinePoint = new MachinePoint();
			m_ModelPointProperties = new ModelPointProperties();
			m_ChannelProperties = new ChannelProperties();
			m_SignalType = SignalTypes.NotSignal;
			m_Region = new ParamRegionProperties();
		}
		/// <summary>
		/// m_PProperties must already be non-null, and source.PProperties must be a
		/// ParameterPropertiesTndBB; otherwise the cast yields null and the Clone call throws.
		/// IAges and FAges also become null if the source holds other implementations.
		/// </summary>
		internal void GetDataFrom(ParamData source)
		{
			DataSectionPosition = source.DataSectionPosition;
			DataSectionSize = source.DataSectionSize;
			m_ParamTag = source.ParamTag;
			m_OrderNumber = source.OrderNumber;
			m_TrendType = source.TrendType;
			m_IAges = source.IAges as IntAges;
			m_FAges = source.FAges as FloatAges;
			m_MachinePoint = source.MPProperties;
			m_ModelPointProperties = source.ModProperties;
			m_ChannelProperties = source.ChProperties;
			m_SignalType = source.SignalType;
			(source.PProperties as ParameterPropertiesTndBB).Clone(m_PProperties);
			m_Region = source.PRegion;
		}
		/// <summary>
		/// Only the tag, machine point, channel and region objects are switched. The ages, model
		/// point properties and PProperties are left unchanged.
		/// </summary>
		internal void EnableReadOnly()
		{
			m_ParamTag.EnableReadOnly();
			m_MachinePoint.EnableReadOnly();
			m_ChannelProperties.EnableReadOnly();
			m_Region.EnableReadOnly();
		}
		public Tag ParamTag { get { return m_ParamTag; } }
		public int OrderNumber
		{
			get { return m_OrderNumber; }
			set { throw new NotSupportedException(); }
		}
		public int TrendType
		{
			get { return m_TrendType; }
			set { throw new NotSupportedException(); }
		}
		public IIntAges IAges { get { return m_IAges; } }
		public IFloatAges FAges { get { return m_FAges; } }
		public MachinePoint MPProperties { get { return m_MachinePoint; } }
		public ModelPointProperties ModProperties { get { return m_ModelPointProperties; } }
		public ChannelProperties ChProperties { get { return m_ChannelProperties; } }
		public SignalTypes SignalType
		{
			get { return m_SignalType; }
			set { throw new NotSupportedException(); }
		}
		public ParameterProperties PProperties { get { return m_PProperties; } }
		public ParamRegionProperties PRegion { get { return m_Region; } }
		/// <summary>
		/// Unlike the other settable properties here, the three name properties accept writes.
		/// </summary>
		public string UnitTypeName
		{
			get { return m_UnitTypeName; }
			set { m_UnitTypeName = value; }
		}
		public string ValueTypeName
		{
			get { return m_ValueTypeName; }
			set { m_ValueTypeName = value; }
		}
		public string DirectionName
		{
			get { return m_DirectionName; }
			set { m_DirectionName = value; }
		}
	}

	internal class ParamDataTndBB : ParamData
	{
		internal ParamDataTndBB(Astd2TndBBFilesBase file)
			:
			base(file)
		{
			// Plain parameters get the TndBB properties type, which GetDataFrom's Clone call
			// requires on its source.
			m_PProperties = new ParameterPropertiesTndBB();
		}
	}
}
