/*
 * Drains a reader of wave rows into the wave-data manager. For each row, columns 0–3 form the file
 * identifier, column 4 is the layer GUID, and column 5 holds a binary blob that is decoded to
 * floats and stored with SetParameterData. The reader must return columns in that order.
 */
using System;
using System.Data.SqlClient;
using System.Data;

using Zenledor.VDEDataArrayFilesManager;

namespace Zenledor.VDEOldDatabaseImport
{
	sealed class WaveDataCopier
	{
		readonly SqlDataReader m_Reader;
		readonly IFloatDataArrayFileManager m_WavesDataManager;

		public WaveDataCopier(SqlDataReader reader, IFloatDataArrayFileManager WavesDataManager)
		{
			m_Reader = reader;
			m_WavesDataManager = WavesDataManager;
		}

		public void CopyData()
		{
			// Read advances one row per pass and returns false after the last, leaving the reader
			// exhausted.
			while (m_Reader.Read())
			{
				Guid layerGuid = m_Reader.GetGuid(4);

			    byte[] arr = m_Reader.GetSqlBinary(5).Value;
			    float[] arrF = ConvertToFloatArray(arr);

				FileIdentifier id = new FileIdentifier();
				id.id1 = m_Reader.GetGuid(0);
				id.id2 = m_Reader.GetGuid(1);
				id.id3 = m_Reader.GetGuid(2);
				id.id4 = m_Reader.GetGuid(3);

				m_WavesDataManager.SetParameterData(id, layerGuid, arrF);
			}
		}

        static float[] ConvertToFloatArray(byte[] src)
        {
            // Each float is 4 bytes, so other lengths are rejected; 12 bytes give 3 floats read at
            // offsets 0, 4 and 8 in the machine's byte order, and an empty blob gives an empty
            // array.
            if (src.Length % 4 != 0)
            {
                throw new System.ArgumentException();
            }

            int nRetDataSize = src.Length / 4;
            float[] fRes = new float[nRetDataSize];
            for (int i = 0; i < nRetDataSize; ++i)
                fRes[i] = BitConverter.ToSingle(src, 4 * i);

            return fRes;
        }
	}
}
