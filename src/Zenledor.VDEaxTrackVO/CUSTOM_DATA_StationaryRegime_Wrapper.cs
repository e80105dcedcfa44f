/*
 * Packs three optional float settings (warning level, alarm level, dispersion radius) into a
 * fixed-layout byte stream that the track view workers hand to the COM track control as a
 * parameter's custom data. The setters fill nullable fields. Each read of AsStream builds a new
 * MemoryStream from their current values, so a later setter call shows up only in streams read
 * afterwards. Each value is packed as an int presence flag plus a float and copied in native
 * memory layout by the marshalling helper.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace Zenledor.VDEaxTrackVO
{
    public class CUSTOM_DATA_StationaryRegime_Wrapper
    {
        public void SetWarningLevel(float value)
        {
            m_WarningLevel = value;
        }
        public void SetAlarmLevel(float value)
        {
            m_AlarmLevel = value;
        }
        public void SetDispersionRadius(float value)
        {
            m_DispersionRadius = value;
        }

        /// <summary>
        /// Layout is a ushort type tag, an int struct count of 1, three 8-byte FVALUE records in
        /// warning, alarm, radius order, and a zero terminator byte: 2 + 4 + 24 + 1 = 31 bytes.
        /// </summary>
        public Stream AsStream
        {
            get
            {
                ushort customDataType = 23130;
                byte[] customDataTypeArray = ValueToMarshaledArray(customDataType);

                int structsCount = 1;
                byte[] structsCountArray = ValueToMarshaledArray(structsCount);

                FVALUE FV_WarningLevel;
                // An unset value is written as flag 0 with value 0; for example SetWarningLevel(5)
                // alone gives {1, 5.0} here and {0, 0} for the other two.
                FV_WarningLevel.bIsActual = m_WarningLevel.HasValue ? 1 : 0;
                FV_WarningLevel.fValue = m_WarningLevel.HasValue ? m_WarningLevel.Value : 0;
                byte[] FV_WarningLevelArray = ValueToMarshaledArray(FV_WarningLevel);

                FVALUE FV_AlarmLevel;
                FV_AlarmLevel.bIsActual = m_AlarmLevel.HasValue ? 1 : 0;
                FV_AlarmLevel.fValue = m_AlarmLevel.HasValue ? m_AlarmLevel.Value : 0;
                byte[] FV_AlarmLevelArray = ValueToMarshaledArray(FV_AlarmLevel);

                FVALUE FV_DispersionRadius;
                FV_DispersionRadius.bIsActual = m_DispersionRadius.HasValue ? 1 : 0;
                FV_DispersionRadius.fValue = m_DispersionRadius.HasValue ? m_DispersionRadius.Value : 0;
                byte[] FV_DispersionRadiusArray = ValueToMarshaledArray(FV_DispersionRadius);

                byte terminateByte = 0;
                byte[] terminateByteArray = ValueToMarshaledArray(terminateByte);

                int streamLength = customDataTypeArray.Length + structsCountArray.Length +
                    FV_WarningLevelArray.Length + FV_AlarmLevelArray.Length + FV_DispersionRadiusArray.Length +
                    terminateByteArray.Length;

                MemoryStream stream = new MemoryStream(streamLength);
                stream.Write(customDataTypeArray, 0, customDataTypeArray.Length);
                stream.Write(structsCountArray, 0, structsCountArray.Length);
                stream.Write(FV_WarningLevelArray, 0, FV_WarningLevelArray.Length);
                stream.Write(FV_AlarmLevelArray, 0, FV_AlarmLevelArray.Length);
                stream.Write(FV_DispersionRadiusArray, 0, FV_DispersionRadiusArray.Length);
                stream.Write(terminateByteArray, 0, terminateByteArray.Length);
                // Rewinds so the consumer reads from the first byte rather than from the end,
                // where writing left the position.
                stream.Seek(0, SeekOrigin.Begin);

                return stream;
            }
        }

        /// <summary>
        /// Copies a struct's unmanaged representation into a new array sized by Marshal.SizeOf; the
        /// array is pinned so its address stays fixed while StructureToPtr writes, and false is
        /// passed because the fresh buffer holds no earlier structure to release.
        /// </summary>
        private byte[] ValueToMarshaledArray<T>(T value) where T: struct
        {
            byte[] result = new byte[Marshal.SizeOf(typeof(T))];
            GCHandle handle = GCHandle.Alloc(result, GCHandleType.Pinned);
            Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), false);
            handle.Free();

            return result;
        }

        #region Auxiliary type definitions

        private enum CustomDataTypes
        {
            CustomData_StationaryRegime = 1
        }

        /// <summary>
        /// Marshalled sequentially as a 4-byte int followed by a 4-byte float; bIsActual is 1 when
        /// fValue carries a real setting.
        /// </summary>
        private struct FVALUE
        {
            public int bIsActual;
            public float fValue;
        }

        #endregion

        private float? m_WarningLevel;
        private float? m_AlarmLevel;
        private float? m_DispersionRadius;
    }
}
