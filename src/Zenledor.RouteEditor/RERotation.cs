/*
 * Serializable data objects for an edited route: a rotation, a point with its channel list, wave
 * and envelope channels built on an abstract channel base, and the sync channel a channel may
 * refer to. Points, channels and sync channels are copied through one pattern. The public Clone()
 * makes a new Cloner, the internal Clone(Cloner) creates an empty instance of the same class, and
 * Clone(cloner, destination) fills it, passing every nested object to cloner.Clone<T> so one
 * Cloner serves the whole copy. Guids, numbers and strings are assigned directly; parent
 * references go to the cloner with true, the other property objects with false.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;

namespace Zenledor.RouteEditor
{
#region Point & Rotation & Channel & SyncChannel

	[Serializable]
	public class RERotationDO : ICloneable
	{
		/// <summary>
		/// Copies the three members into an existing object; no Cloner is involved because they are
		/// all Guids or a string.
		/// </summary>
		public void Clone(RERotationDO destination)
		{
			destination.RotationID = RotationID;
			destination.ParentMachineID = ParentMachineID;
			destination.RotationName = RotationName;
		}

		public virtual object Clone()
		{
			// Always creates a plain RERotationDO, so a subclass that does not override Clone()
			// would be copied as the base type.
			RERotationDO res = new RERotationDO();
			Clone(res);
			return res;
		}
		
		private Guid m_RotationID = Guid.Empty;
		public Guid RotationID
		{
			get
			{
				return m_RotationID;
			}
			set
			{
				m_RotationID = value;
			}
		}
		private Guid m_ParentMachineID = Guid.Empty;
		public Guid ParentMachineID
		{
			get 
			{ 
				return m_ParentMachineID; 
			}
			set
			{
				m_ParentMachineID = value;
			}
		}

		private string m_RotationName;
		public string RotationName
		{
			get
			{
				return m_RotationName;
			}
			set
			{
				m_RotationName = value;
			}
		}
	}

	/// <summary>
	/// DO for point
	/// </summary>
	[Serializable]
	public class REPointDO: ICloneable
	{
		private int m_RoutePointNumber;
		private ModelPointProperties m_ModelPointProps;

		/// <summary>
		/// Fills an existing point, and the same Cloner is handed on to every channel, so the whole
		/// point graph shares one Cloner.
		/// </summary>
		internal void Clone(Cloner cloner, REPointDO destination)
		{
			destination.RoutePointNumber = RoutePointNumber;
			destination.ModelPointProps = cloner.Clone<ModelPointProperties>(
				ModelPointProps, false);
			destination.PointID = PointID;
			destination.ParentMachineModelElement = cloner.Clone<MachineModelElement>(
				ParentMachineModelElement, true);
			destination.ParentMachine = cloner.Clone<Machine>(
				ParentMachine, true);
			destination.RotationID = RotationID;
			destination.AdditionalID = AdditionalID;
			// The list is reset first so a reused destination never keeps a stale list; a null
			// source list stays null in the copy rather than becoming empty.
			destination.PointChannels = null;
			if (PointChannels != null)
			{
				// The new list gets its own channel copies in the same order. Each copy goes
				// through the virtual Clone(Cloner), so a REWaveChannelDO stays a REWaveChannelDO
				// and a REEnvelopeChannelDO stays a REEnvelopeChannelDO.
				destination.PointChannels = new List<REChannelDO>(PointChannels.Count);
				foreach (REChannelDO channel in PointChannels)
					destination.PointChannels.Add(channel.Clone(cloner) as REChannelDO);
			} // if (PointChannels != null)
		}

		/// <summary>
		/// Always returns a REPointDO typed as object; callers cast the result.
		/// </summary>
		internal object Clone(Cloner cloner)
		{
			REPointDO res = new REPointDO();
			Clone(cloner, res);
			return res;
		}

		/// <summary>
		/// Starts a fresh Cloner for a stand-alone copy of this point and everything it reaches.
		/// </summary>
		public virtual object Clone()
		{
			return Clone(new Cloner());
		}
		
		/// <summary>
		/// RoutePointNumber property
		///</summary>
		public int RoutePointNumber
		{
			get
			{
				return m_RoutePointNumber;
			}
			set
			{
				m_RoutePointNumber = value;
			}
		}
	
		/// <summary>
		/// ModelPointProps object
		///</summary>
		public ModelPointProperties ModelPointProps
		{
			get
			{
				return m_ModelPointProps;
			}
			set
			{
				m_ModelPointProps = value;
			}
		}
	
		/// <summary>
		/// PointID property
		///</summary>
		private Guid m_PointID = Guid.Empty;
		public Guid PointID
		{
			get 
			{ 
				return m_PointID; 
			}
			set
			{
				m_PointID = value;
			}
		}

		/// <summary>
		/// ParentMachineModelElement object
		///</summary>
		private MachineModelElement m_ParentMachineModelElement;
		public MachineModelElement ParentMachineModelElement
		{
			get
			{
				return m_ParentMachineModelElement;
			}
			set
			{
				m_ParentMachineModelElement = value;
			}
		}

		/// <summary>
		/// ParentMachine object
		///</summary>
		private Machine m_ParentMachine;
		public Machine ParentMachine
		{
			get
			{
				return m_ParentMachine;
			}
			set
			{
				m_ParentMachine = value;
			}
		}

		/// <summary>
		/// RotationID property
		///</summary>
		private Guid m_RotationID = Guid.Empty;
		public Guid RotationID
		{
			get
			{
				return m_RotationID;
			}
			set
			{
				m_RotationID = value;
			}
		}

		/// <summary>
		/// AdditionalID property
		///</summary>
		private Guid m_AdditionalID = Guid.Empty;
		public Guid AdditionalID
		{
			get
			{
				return m_AdditionalID;
			}
			set
			{
				m_AdditionalID = value;
			}
		}

		/// <summary>
		/// PointChannels object
		///</summary>
		private List<REChannelDO> m_PointChannels;
		public List<REChannelDO> PointChannels
		{
			get
			{
				return m_PointChannels;
			}
			set
			{
				m_PointChannels = value;
			}
		}
	} // public class REPointDO: ICloneable

	/// <summary>
	/// Base abstract channel entity class
	/// </summary>
	[Serializable]
	public abstract class REChannelDO: ICloneable
	{
		/// <summary>
		/// Set only by the constructor and never copied by Clone: the destination is created by the
		/// same subclass, so it already carries the same signal type.
		/// </summary>
		readonly SignalTypes m_SignalType;
		private ChannelProperties m_ChannelProps;
		private Transducer m_TransducerProps;

		/// <summary>
		/// Each subclass overrides this to create its own type, which lets REPointDO copy a channel
		/// list without knowing the concrete classes.
		/// </summary>
		internal abstract object Clone(Cloner cloner);
		public abstract object Clone();

		public REChannelDO(SignalTypes signalType)
		{
			m_SignalType = signalType;
		}

		/// <summary>
		/// Copies only the members declared here; the subclass overloads call it first and then
		/// copy their own property object.
		/// </summary>
		internal void Clone(Cloner cloner, REChannelDO destination)
		{
 			destination.ChannelProps = cloner.Clone<ChannelProperties>(
				ChannelProps, false);
 			destination.TransducerProps = cloner.Clone<Transducer>(
				TransducerProps, false);
			destination.SyncChannelDO = cloner.Clone<RESyncChannelDO>(
				SyncChannelDO, false);
		}

		public SignalTypes SignalType
		{
			get
			{
				return m_SignalType;
			}
		}

		/// <summary>
		/// ChannelProps read/write property.
		/// Virtual just to inherit its docs
		/// </summary>
		public virtual ChannelProperties ChannelProps
		{
			get
			{
				return m_ChannelProps;
			}
			set
			{
				m_ChannelProps = value;
			}
		}

		/// <summary>
		/// TransducerProps read/write property.
		/// Virtual just to inherit its docs
		/// </summary>
		public virtual Transducer TransducerProps
		{
			get
			{
				return m_TransducerProps;
			}
			set
			{
				m_TransducerProps = value;
			}
		}

		/// <summary>
		/// SyncChannelDO read/write property.
		/// </summary>
		private RESyncChannelDO m_SyncChannelDO;
		public RESyncChannelDO SyncChannelDO
		{
			get
			{
				return m_SyncChannelDO;
			}
			set
			{
				m_SyncChannelDO = value;
			}
		}
	} // public abstract class REChannelDO: ICloneable

	/// <summary>
	/// Wave channel entity class
	/// </summary>
	[Serializable]
	public class REWaveChannelDO: REChannelDO
	{
		/// <summary>
		/// Passes SignalTypes.Wave to the base; this is the only place a wave channel's signal type
		/// is set.
		/// </summary>
		public REWaveChannelDO(): base(SignalTypes.Wave) { }

		/// <summary>
		/// This overload for the subclass lets the base call copy ChannelProps, TransducerProps and
		/// SyncChannelDO before WaveProps is copied.
		/// </summary>
		internal void Clone(Cloner cloner, REWaveChannelDO destination)
		{
			base.Clone(cloner, destination);
			destination.WaveProps = cloner.Clone<WaveProperties>(
				WaveProps, false);
		}

		/// <summary>
		/// Creates a REWaveChannelDO rather than the base type, so a copied channel list keeps the
		/// wave type.
		/// </summary>
		internal override object Clone(Cloner cloner)
		{
			REWaveChannelDO res = new REWaveChannelDO();
			Clone(cloner, res);
			return res;
		}

		public override object Clone()
		{
			return Clone(new Cloner());
		}
		
		/// <summary>
		/// WaveProps read/write property
		/// </summary>
		private WaveProperties m_WaveProps;
		public WaveProperties WaveProps
		{
			get
			{
				return m_WaveProps;
			}
			set
			{
				m_WaveProps = value;
			}
		}
	} // public class REWaveChannelDO: REChannelDO

	/// <summary>
	/// Envelope channel entity class
	/// </summary>
	[Serializable]
	public class REEnvelopeChannelDO: REChannelDO
	{
		/// <summary>
		/// Passes SignalTypes.Envelope, which the base stores in its read-only field.
		/// </summary>
		public REEnvelopeChannelDO(): base(SignalTypes.Envelope) { }

		/// <summary>
		/// Copies the shared channel members through the base overload, then EnvelopeProps.
		/// </summary>
		internal void Clone(Cloner cloner, REEnvelopeChannelDO destination)
		{
			base.Clone(cloner, destination);
			destination.EnvelopeProps = cloner.Clone<EnvelopeProperties>(
				EnvelopeProps, false);
		}

		internal override object Clone(Cloner cloner)
		{
			REEnvelopeChannelDO res = new REEnvelopeChannelDO();
			Clone(cloner, res);
			return res;
		}

		public override object Clone()
		{
			return Clone(new Cloner());
		}
		
		/// <summary>
		/// EnvelopeProps read/write property
		/// </summary>
		private EnvelopeProperties m_EnvelopeProps;
		public EnvelopeProperties EnvelopeProps
		{
			get
			{
				return m_EnvelopeProps;
			}
			set
			{
				m_EnvelopeProps = value;
			}
		}
	} // public class REEnvelopeChannelDO: REChannelDO

	/// <summary>
	/// SyncChannel entity class
	/// </summary>
 	[Serializable]
	public class RESyncChannelDO: ICloneable
	{
		/// <summary>
		/// This class does not derive from REChannelDO, so its ChannelProps and TransducerProps are
		/// copied here, alongside the two parent references and the two Guids.
		/// </summary>
		internal void Clone(Cloner cloner, RESyncChannelDO destination)
		{
			destination.ChannelProps = cloner.Clone<ChannelProperties>(
				ChannelProps, false);
			destination.ParentModelPoint = cloner.Clone<ModelPointProperties>(
				ParentModelPoint, true);
			destination.ParentPointID = ParentPointID;
			destination.AdditionalParentPointID = AdditionalParentPointID;
			destination.ParentMachineModelElement = 
				cloner.Clone<MachineModelElement>(ParentMachineModelElement, true);
			destination.TransducerProps = 
				cloner.Clone<Transducer>(TransducerProps, false);
		}

		/// <summary>
		/// Returns a new RESyncChannelDO as object. REChannelDO reaches sync channels through
		/// cloner.Clone&lt;RESyncChannelDO&gt; rather than through this method.
		/// </summary>
		internal object Clone(Cloner cloner)
		{
			RESyncChannelDO res = new RESyncChannelDO();
			Clone(cloner, res);
			return res;
		}

		public virtual object Clone()
		{
			return Clone(new Cloner());
		}

		/// <summary>
		/// ChannelProps read/write property
		/// Refers to sync channel
		/// </summary>
		private ChannelProperties m_ChannelProps;
		public ChannelProperties ChannelProps
		{
			get
			{
				return m_ChannelProps;
			}
			set
			{
				m_ChannelProps = value;
			}
		}
		/// <summary>
		/// ParentModelPoint read/write property
		/// Refers to original point in Machine Model
		/// </summary>
		private ModelPointProperties m_ParentModelPoint;
		public ModelPointProperties ParentModelPoint
		{
			get
			{
				return m_ParentModelPoint;
			}
			set
			{
				m_ParentModelPoint = value;
			}
		}
		/// <summary>
		/// ParentPointID read/write property
		/// Refers to original point in Machine Model
		/// </summary>
		private Guid m_ParentPointID = Guid.Empty;
		public Guid ParentPointID
		{
			get
			{
				return m_ParentPointID;
			}
			set
			{
				m_ParentPointID = value;
			}
		}
		/// <summary>
		/// AdditionalParentPointID read/write property
		/// Refers to original point in Machine Model
		/// </summary>
		private Guid m_AdditionalParentPointID = Guid.Empty;
		public Guid AdditionalParentPointID
		{
			get
			{
				return m_AdditionalParentPointID;
			}
			set
			{
				m_AdditionalParentPointID = value;
			}
		}
		/// <summary>
		/// ParentMachineModelElement object
		///</summary>
		private MachineModelElement m_ParentMachineModelElement;
		public MachineModelElement ParentMachineModelElement
		{
			get
			{
				return m_ParentMachineModelElement;
			}
			set
			{
				m_ParentMachineModelElement = value;
			}
		}

		/// <summary>
		/// TransducerProps read/write property
		/// Refers to sync channel
		/// </summary>
		private Transducer m_TransducerProps;
		public Transducer TransducerProps
		{
			get
			{
				return m_TransducerProps;
			}
			set
			{
				m_TransducerProps = value;
			}
		}
	} // public class RESyncChannelDO: ICloneable

	#endregion Point & Rotation & Channel & SyncChannel
}
