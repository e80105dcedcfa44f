/*
 * Converts arrays of manufacturer, type and bearing records to and from a binary stream through
 * BinaryWriter and BinaryReader. Each array is stored as an Int32 count followed by its records,
 * and each record as its fields in a fixed order. Every Read overload must consume fields in
 * exactly the order and widths its matching Write overload produced, or every later value in the
 * stream is misread. Strings carry BinaryWriter's length prefix, while guids are raw bytes whose
 * length is taken once at construction. All members are protected, so only derived classes can
 * call them.
 */
using System;
using System.IO;

namespace Zenledor.RBDatabaseProcessor
{
    class BinarySerializer
    {
        /// <summary>
        /// Byte count of a guid, fixed at construction; ReadGuid relies on it because guids are
        /// written without a length prefix.
        /// </summary>
        private int m_GuidByteArrayLength;

        public BinarySerializer()
        {
            Guid g = Guid.Empty;
            m_GuidByteArrayLength = g.ToByteArray().Length;
        }

        #region Serialization
        /// <summary>
        /// Writes only the raw guid bytes (16 for System.Guid), so the reader must know the length
        /// in advance.
        /// </summary>
        protected void Write(BinaryWriter bw, Guid giud)
        {
            byte[] ba = giud.ToByteArray();
            bw.Write(ba, 0, ba.Length);
        }

        /// <summary>
        /// BinaryWriter.Write(string) throws on null, so null is stored as an empty string; a null
        /// string therefore reads back as "", not null.
        /// </summary>
        protected void Write(BinaryWriter bw, string str)
        {
            if (String.IsNullOrEmpty(str))
                bw.Write("");
            else
                bw.Write(str);
        }
        
        protected Guid ReadGuid(BinaryReader br)
        {
            // If the stream ends early, ReadBytes returns fewer bytes and the Guid constructor
            // rejects the short array.
            byte[] ba = br.ReadBytes(m_GuidByteArrayLength);
            return new Guid(ba);
        }

        protected void WriteRecordsCount(BinaryWriter bw, int value)
        {
            bw.Write(value);
        }

        protected int ReadRecordsCount(BinaryReader br)
        {
            return br.ReadInt32();
        }

        /// <summary>
        /// A null array and an empty array both write a count of 0, so reading either back yields
        /// an empty array, never null.
        /// </summary>
        protected void Write(BinaryWriter bw, ManufacturerRecordV1[] records)
        {
            int len = 0;
            if (records != null)
                len = records.Length;
            WriteRecordsCount(bw, len);

            if (records == null)
                return;

            for (int i = 0; i < records.Length; i++)
                Write(bw, records[i]);
        }

        /// <summary>
        /// Layout is the Int32 manufacturer id then the name string, mirrored by the Read overload
        /// for this record type.
        /// </summary>
        protected void Write(BinaryWriter bw, ManufacturerRecordV1 record)
        {
            bw.Write(record.MANUFACTURER_ID);
            Write(bw, record.MANUFACTURER_NAME);
        }

        protected void Read(BinaryReader br, out ManufacturerRecordV1[] records)
        {
            // The count read first sizes the array, and each element is created before being
            // filled field by field.
            records = new ManufacturerRecordV1[ReadRecordsCount(br)];
            for (int i = 0; i < records.Length; i++)
            {
                records[i] = new ManufacturerRecordV1();
                Read(br, records[i]);
            }
        }

        protected void Read(BinaryReader br, ManufacturerRecordV1 record)
        {
            record.MANUFACTURER_ID = br.ReadInt32();
            record.MANUFACTURER_NAME = br.ReadString();
        }

        protected void Write(BinaryWriter bw, TypeRecordV1[] records)
        {
            int len = 0;
            if (records != null)
                len = records.Length;
            WriteRecordsCount(bw, len);

            if (records == null)
                return;

            for (int i = 0; i < records.Length; i++)
                Write(bw, records[i]);
        }

        /// <summary>
        /// Layout is type id, then manufacturer id, then name, and the reader expects the same
        /// three fields in the same order.
        /// </summary>
        protected void Write(BinaryWriter bw, TypeRecordV1 record)
        {
            bw.Write(record.ROLLING_BEARING_TYPE_ID);
            bw.Write(record.MANUFACTURER_ID);
            Write(bw, record.ROLLING_BEARING_TYPE_NAME);
        }

        protected void Read(BinaryReader br, out TypeRecordV1[] records)
        {
            records = new TypeRecordV1[ReadRecordsCount(br)];
            for (int i = 0; i < records.Length; i++)
            {
                records[i] = new TypeRecordV1();
                Read(br, records[i]);
            }
        }

        protected void Read(BinaryReader br, TypeRecordV1 record)
        {
            record.ROLLING_BEARING_TYPE_ID = br.ReadInt32();
            record.MANUFACTURER_ID = br.ReadInt32();
            record.ROLLING_BEARING_TYPE_NAME = br.ReadString();
        }

        protected void Write(BinaryWriter bw, BearingRecordV1[] records)
        {
            int len = 0;
            if (records != null)
                len = records.Length;
            WriteRecordsCount(bw, len);

            if (records == null)
                return;

            for (int i = 0; i < records.Length; i++)
                Write(bw, records[i]);
        }

        /// <summary>
        /// Layout is guid, two strings, three Int32 values, comment, six Single values, contact
        /// angle, element diameter, and an Int32 element count. Any reordering or added field must
        /// be matched in the Read overload below, and it makes streams written earlier unreadable.
        /// </summary>
        protected void Write(BinaryWriter bw, BearingRecordV1 record)
        {
            Write(bw, record.ROLLING_BEARING_ID);
            Write(bw, record.NAME);
            Write(bw, record.ADDITIONAL_NAME);
            bw.Write(record.MANUFACTURER_ID);
            bw.Write(record.ROLLING_BEARING_TYPE_ID);
            bw.Write(record.SOURCE);
            Write(bw, record.COMMENT);
            bw.Write(record.BPFI);
            bw.Write(record.BPFO);
            bw.Write(record.BSF);
            bw.Write(record.FTF);

            bw.Write(record.INNER_RING_DIAMETER);
            bw.Write(record.OUTER_RING_DIAMETER);

            bw.Write(record.CONTACT_ANGLE);
            bw.Write(record.ROLLING_ELEMENTS_DIAMETER);
            bw.Write(record.ROLLING_ELEMENTS_NUMBER);
        }
        
        protected void Read(BinaryReader br, out BearingRecordV1[] records)
        {
            records = new BearingRecordV1[ReadRecordsCount(br)];
            for (int i = 0; i < records.Length; i++)
            {
                records[i] = new BearingRecordV1();
                Read(br, records[i]);
            }
        }

        /// <summary>
        /// Mirrors the bearing Write field for field; for example, BPFI is read as a 4-byte Single
        /// right after the comment string, matching its position on the write side.
        /// </summary>
        protected void Read(BinaryReader br, BearingRecordV1 record)
        {
            record.ROLLING_BEARING_ID = ReadGuid(br);
            record.NAME = br.ReadString();
            record.ADDITIONAL_NAME = br.ReadString();
            record.MANUFACTURER_ID = br.ReadInt32();
            record.ROLLING_BEARING_TYPE_ID = br.ReadInt32();
            record.SOURCE = br.ReadInt32();
            record.COMMENT = br.ReadString();
            record.BPFI = br.ReadSingle();
            record.BPFO = br.ReadSingle();
            record.BSF = br.ReadSingle();
            record.FTF = br.ReadSingle();
            
            record.INNER_RING_DIAMETER = br.ReadSingle();
            record.OUTER_RING_DIAMETER = br.ReadSingle();

            record.CONTACT_ANGLE = br.ReadSingle();
            record.ROLLING_ELEMENTS_DIAMETER = br.ReadSingle();
            record.ROLLING_ELEMENTS_NUMBER = br.ReadInt32();

        }
        #endregion
    }
}
