/*
 * Data objects for machine measurement points and their binary stream form. PointDOBase pairs a
 * MachinePoint with BaseDO change flags and writes the base fields followed by the MachinePoint.
 * PointDO adds a full ModelPointDO after them, while PointDOWeak refers to its model point only by
 * Guid. PointsDO carries an array of PointDO through .NET serialization by packing it into a byte
 * array in OnSerializing and rebuilding it in OnDeserialized. Read and write order must therefore
 * stay identical at each level.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Zenledor.DomainObjects;
using Zenledor.ASTDCommonInterfaces;

namespace Zenledor.VDEFacade
{
    [Serializable]
    public class PointDOBase : BaseDO, IASTDStreamSerializer
    {
        public override bool IsChanged
        {
            get
            {
                // A change inside the MachinePoint counts as a change of this object.
                return this.Properties.IsChanged || this.m_IsChanged;
            }
        }
        public override bool IsGlobalChanged
        {
            get
            {
                return this.Properties.IsChanged || this.m_IsGlobalChanged;
            }
        }

        private MachinePoint m_Properties = new MachinePoint();
        public MachinePoint Properties
        {
            get
            {
                return m_Properties;
            }
            set
            {
                m_Properties = value;
                this.m_IsChanged = true;
                this.m_IsGlobalChanged = true;
            }
        }

        #region IASTDStreamSerializer Members

        public virtual void ReadFromStream(IASTDDeSerializerManager mng, BinaryReader br)
        {
            // Base fields come first, then the MachinePoint; WriteToStream writes in the same
            // order.
            ForReadFromStream(br);

            m_Properties = mng.ReadObjectFromStream(br, typeof(MachinePoint)) as MachinePoint;
        }

        public virtual void WriteToStream(IASTDSerializerManager mng, BinaryWriter bw)
        {
            ForWriteToStream(bw);

            mng.WriteObjectToStream(m_Properties, bw);
        }

        #endregion
    }

    [Serializable]
    public class PointDOWeak : PointDOBase
    {
        private Guid m_ModelPoint = Guid.Empty;
        public Guid ModelPoint
        {
            get
            {
                return m_ModelPoint;
            }
            set
            {
                m_ModelPoint = value;
                this.m_IsChanged = true;
                this.m_IsGlobalChanged = true;
            }
        }
    }

    [Serializable]
    public class PointDO : PointDOBase
    {
        private ModelPointDO m_ModelPoint = new ModelPointDO();

        public override bool IsChanged
        {
            get
            {
                // Also true when the ModelPointDO reports a change; IsGlobalChanged below uses the
                // same check.
                return base.IsChanged || m_ModelPoint.IsChanged;
            }
        }
        public override bool IsGlobalChanged
        {
            get
            {
                return base.IsGlobalChanged || m_ModelPoint.IsChanged;
            }
        }


        public ModelPointDO ModelPoint
        {
            get
            {
                return m_ModelPoint;
            }
            set
            {
                m_ModelPoint = value;
                this.m_IsChanged = true;
                this.m_IsGlobalChanged = true;
            }
        }

        #region IASTDStreamSerializer Members

        public override void ReadFromStream(IASTDDeSerializerManager mng, BinaryReader br)
        {
            base.ReadFromStream(mng, br);

            // Read after everything the base wrote, matching WriteToStream: base fields,
            // MachinePoint, then ModelPointDO.
            m_ModelPoint = mng.ReadObjectFromStream(br, typeof(ModelPointDO)) as ModelPointDO;
        }

        public override void WriteToStream(IASTDSerializerManager mng, BinaryWriter bw)
        {
            base.WriteToStream(mng, bw);

            mng.WriteObjectToStream(m_ModelPoint, bw);
        }

        #endregion
    }

    [Serializable]
	public class PointsDO : BaseDO
	{
        /// <summary>
        /// The formatter skips the array, the stream and the manager; only m_Data travels, packed
        /// and unpacked by the callbacks below.
        /// </summary>
        [NonSerialized]
        PointDO [] m_Points = new PointDO [0];
        [NonSerialized]
        MemoryStream m_SerStream;
        byte [] m_Data = null;
        [NonSerialized]
        ASTDSerializerManager m_SMgr;

        public PointDO [] Points
        {
            get
            {
                return m_Points;
            }
            // Unlike the point setters, this one does not mark the change flags.
            set
            {
                m_Points = value;
            }
        }

        #region Serialization like...

        [System.Runtime.Serialization.OnSerializing]
        internal void OnSerializing(StreamingContext context)
        {
            m_SerStream = new MemoryStream();
            BinaryWriter bwr = new BinaryWriter(m_SerStream);
            m_SMgr = new ASTDSerializerManager();

            this.ForWriteToStream(bwr);

            // Count first, then one manager record per point: for two points the stream holds the
            // base fields, the Int32 2, then two point records.
            bwr.Write(m_Points.Length);
            foreach (PointDO point in m_Points)
            {
                m_SMgr.WriteObjectToStream(point, bwr);
            }

            // m_Data stays filled after serialization; only the deserialization callback clears
            // it.
            m_Data = m_SerStream.ToArray();

            m_SerStream.Close();
            m_SMgr.Dispose();
        }

        [System.Runtime.Serialization.OnDeserialized]
        internal void OnDeserializing(StreamingContext context)
        {
            m_SerStream = new MemoryStream(m_Data);
            m_SerStream.Position = 0;
            BinaryReader br = new BinaryReader(m_SerStream);
            m_SMgr = new ASTDSerializerManager();

            ForReadFromStream(br);
            
            // Mirrors OnSerializing: the count sizes the new array before the points are read into
            // it.
            int len = br.ReadInt32();
            m_Points = new PointDO[len];
            for (int i = 0; i < len; i++)
            {
                // The direct cast throws if the manager returns an object of another type.
                m_Points[i] = (PointDO)m_SMgr.ReadObjectFromStream(br, typeof(PointDO));
            }

            m_SerStream.Close();
            m_SMgr.Dispose();
            // Dropped once the points are rebuilt, so the bytes are not kept alongside the array.
            m_Data = null;
        }
        #endregion
	}
}
