/*
 * Describes a model point with its properties and channel list, plus two containers that carry
 * arrays of model points or of channel control parameters through .NET formatter serialization.
 * ModelPointDO writes a channel type code ahead of its channel list, chosen from the first
 * channel's runtime type. It reads that code back to pick which concrete channel class the list
 * manager creates. The two containers mark their object fields NonSerialized and pack them into
 * the m_Data byte array with the ASTD serializer manager in OnSerializing, then rebuild them from
 * m_Data after deserialization.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.ASTDCommonInterfaces;
using System.Diagnostics;

namespace Zenledor.VDEFacade
{
	[Serializable]
    public class ModelPointDO : BaseDO, IASTDStreamSerializer
	{
		#region Field
		private ModelPointProperties	    m_Properties = new ModelPointProperties();
		private List<ChannelDO>		        m_Channels = new List<ChannelDO>();
		#endregion
		
		#region Ctor
		public ModelPointDO()
		{
		}
        ~ModelPointDO()
        {
            Trace.WriteLine("[Connectivity] ModelPointDO:: ~ModelPointDO ");
        } //~
		#endregion
		
		#region public
		public override bool IsChanged
		{
			get { return m_Properties.IsChanged || m_IsChanged; }
		}

		/// <summary>
		/// Returns true as soon as any channel reports a global change; otherwise the properties'
		/// change state or the local flag decides.
		/// </summary>
		public override bool IsGlobalChanged
		{
			get 
			{
                for (int i = 0; i < m_Channels.Count; i++)
                {
                    if (m_Channels[i].IsGlobalChanged)
                    {
                        return true;
                    }//if
                }//for
				return (m_Properties.IsChanged || m_IsGlobalChanged);
			}
		}
		
		public ModelPointProperties Properties
		{
			get {return m_Properties;}
			set 
			{
				m_Properties = value; 
				m_IsChanged = true;
				m_IsGlobalChanged = true;
 			}
		}

        public List<ChannelDO> Channels
        {
            get { return m_Channels; }
            // Replacing the list sets only the global flag, not IsChanged.
            set
            {
                m_Channels = value;
                m_IsGlobalChanged = true;
            }
        }
        #endregion
		#region  ASTD StreamSerialiser

        public void ReadFromStream(IASTDDeSerializerManager mng, System.IO.BinaryReader br)
        {
            ForReadFromStream(br);
            m_Properties = mng.ReadObjectFromStream(br, typeof(ModelPointProperties)) as ModelPointProperties;
            // The code written by WriteToStream selects the element class for the whole list; for
            // example, VibroMeter makes every channel be read as VibroChannelDO.
            ChannelTypes channelType = (ChannelTypes)(br.ReadInt32());
            switch (channelType)
            {
                case ChannelTypes.VibroMeter:
                    m_Channels = mng.ReadListObjectsFromStream(br, typeof(List<ChannelDO>), typeof(VibroChannelDO)) as List<ChannelDO>;
                    break;
                case ChannelTypes.Regime:            
                    m_Channels = mng.ReadListObjectsFromStream(br, typeof(List<ChannelDO>), typeof(RegimeChannelDO)) as List<ChannelDO>;
                    break;
                case ChannelTypes.Tachometr:
                    m_Channels = mng.ReadListObjectsFromStream(br, typeof(List<ChannelDO>), typeof(TachoChannelDO)) as List<ChannelDO>;
                    break;
                // Handles the -1 written for an empty list or an unrecognised first channel;
                // elements are then read as plain ChannelDO.
                default:
                    m_Channels = mng.ReadListObjectsFromStream(br, typeof(List<ChannelDO>), typeof(ChannelDO)) as List<ChannelDO>;
                    break;
            }//switch
        }//ReadFromStream

        public void WriteToStream(IASTDSerializerManager mng, System.IO.BinaryWriter bw)
        {
            ForWriteToStream(bw);
            mng.WriteObjectToStream(m_Properties, bw);

            // Only the first channel decides the type code, so every channel in the list is read
            // back as that one class.
            if (m_Channels.Count > 0)
            {
                if (m_Channels[0] is VibroChannelDO)
                {
                    bw.Write((int)ChannelTypes.VibroMeter);
                }
                else if (m_Channels[0] is RegimeChannelDO)
                {
                    bw.Write((int)ChannelTypes.Regime);
                }
                else if (m_Channels[0] is TachoChannelDO)
                {
                    bw.Write((int)ChannelTypes.Tachometr);
                }
                else
                {
                    bw.Write(-1);
                }
            }
            else
            {
                // An empty list still gets a code, so the reader's ReadInt32 stays aligned with
                // the list data that follows.
                bw.Write(-1);
            }//if
            mng.WriteListObjectsToStream(m_Channels, bw);
           
        }//WriteToStream

        #endregion		
	}

    [Serializable]
    public class ModelPointsDO : BaseDO
    {
        /// <summary>
        /// Not written by the formatter; its contents travel inside m_Data instead.
        /// </summary>
        [NonSerialized]
        private ModelPointDO[] m_ModelPoints = new ModelPointDO[0];
        [NonSerialized]
        private System.IO.MemoryStream m_SerStream;
        /// <summary>
        /// The only field here that the formatter itself carries. OnSerializing fills it, and it is
        /// consumed and set to null after deserialization.
        /// </summary>
        private byte[] m_Data;

        public ModelPointsDO()
        {
        }


        public ModelPointDO[] ModelPoints
        {
            get { return m_ModelPoints; }
            set 
            {
                m_ModelPoints = value;
            }
        }//ModelPoints
        /// <summary>
        /// Runs before the formatter writes fields. It packs the base header, the point count and
        /// each point into a memory stream and stores the bytes in m_Data. For example, two points
        /// produce an int 2 followed by two ASTD-written objects.
        /// </summary>
        [System.Runtime.Serialization.OnSerializing]
        internal void OnSerializing(
            System.Runtime.Serialization.StreamingContext context)
        {
            m_SerStream = new System.IO.MemoryStream();
            System.IO.BinaryWriter br = new System.IO.BinaryWriter(m_SerStream);
            m_SMgr = new ASTDSerializerManager();
            this.ForWriteToStream(br);
            br.Write(m_ModelPoints.Length);
            foreach (ModelPointDO modelPointDO in m_ModelPoints)
            {
                m_SMgr.WriteObjectToStream(modelPointDO, br);
            }//foreach
            m_Data = m_SerStream.ToArray();
            m_SerStream.Close();
            m_SMgr.Dispose();
        }//OnSerializing

        [NonSerialized]
        ASTDSerializerManager m_SMgr;
        /// <summary>
        /// Runs after the formatter has restored m_Data and must mirror OnSerializing: base header,
        /// count, then that many points. Afterwards m_Data is set to null so the buffer is
        /// released.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        internal void OnDeserializing(
            System.Runtime.Serialization.StreamingContext context)
        {
            m_SerStream = new System.IO.MemoryStream(m_Data);
            m_SerStream.Position = 0;
            System.IO.BinaryReader br = new System.IO.BinaryReader(m_SerStream);
            m_SMgr = new ASTDSerializerManager();

            this.ForReadFromStream(br);

            // This count sizes the array; a count of zero leaves an empty array and reads no
            // points.
            int arrLength = br.ReadInt32();
            m_ModelPoints = new ModelPointDO[arrLength];
            for (int i = 0; i < arrLength; i++)
            {
                m_ModelPoints[i] = (ModelPointDO)m_SMgr.ReadObjectFromStream(br, typeof(ModelPointDO));
            }//for
            m_SerStream.Close();
            m_SMgr.Dispose();         
            m_Data = null;

        }//OnDeserializing

    }//ModelPointsDO


    [Serializable]
    public class ModelPointControlParametersDO : BaseDO
    {
        /// <summary>
        /// The ID and the parameter array travel inside m_Data rather than as formatter fields.
        /// </summary>
        [NonSerialized]
        private Guid m_ModelPointID = Guid.Empty;
        [NonSerialized]
        private ChannelControlParametersDO[] m_ControlParameters = new ChannelControlParametersDO[0];

        [NonSerialized]
        private System.IO.MemoryStream m_SerStream;
        private byte[] m_Data;
        
        public Guid ModelPointID
        {
            get { return m_ModelPointID; }
            set { m_ModelPointID = value; }
        }//ModelPointID

        public ChannelControlParametersDO[] ControlParameters
        {
            get { return m_ControlParameters; }
            set { m_ControlParameters = value; }
        }//ControlParameters

     
        [System.Runtime.Serialization.OnSerializing]
        internal void OnSerializing(
            System.Runtime.Serialization.StreamingContext context)
        {
            m_SerStream = new System.IO.MemoryStream();
            System.IO.BinaryWriter br = new System.IO.BinaryWriter(m_SerStream);
            m_SMgr = new ASTDSerializerManager();
            this.ForWriteToStream(br);
            // The Guid is written in its string form and parsed back with new Guid(string) on
            // read.
            br.Write(m_ModelPointID.ToString());
            br.Write(m_ControlParameters.Length);
            foreach (ChannelControlParametersDO channelParams in m_ControlParameters)
            {
                m_SMgr.WriteObjectToStream(channelParams, br);
            }//foreach
            m_Data = m_SerStream.ToArray();
            m_SerStream.Close();
            m_SMgr.Dispose();
        }//OnSerializing

        [NonSerialized]
        ASTDSerializerManager m_SMgr;
        /// <summary>
        /// Mirrors OnSerializing field by field: header, Guid string, count, then the parameter
        /// objects. m_Data is cleared at the end.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        internal void OnDeserializing(
            System.Runtime.Serialization.StreamingContext context)
        {
            m_SerStream = new System.IO.MemoryStream(m_Data);
            m_SerStream.Position = 0;
            System.IO.BinaryReader br = new System.IO.BinaryReader(m_SerStream);
            m_SMgr = new ASTDSerializerManager();

            this.ForReadFromStream(br);

            m_ModelPointID = new Guid(br.ReadString());

            int arrLength = br.ReadInt32();
            m_ControlParameters = new ChannelControlParametersDO[arrLength];

            for (int i = 0; i < arrLength; i++)
            {
                m_ControlParameters[i] = (ChannelControlParametersDO)m_SMgr.ReadObjectFromStream(br, typeof(ChannelControlParametersDO));
            }//for
            m_SerStream.Close();
            m_SMgr.Dispose();
            m_Data = null;
        }//OnDeserializing
    }//ModelPointControlParametersDO
}
