/*
 * Writes an ElementModels XML element by exporting each given element model in turn, giving each
 * an equal slice of the caller's progress range. Also reads every machine model setting ID from
 * the database, ordered by name.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Xml;

namespace Zenledor.VDEDatabaseStructXml {
	public partial class DatabaseStructureExporterImporter {
		#region Element Models

		private void WriteElementModels(XmlWriter writer, List<Guid> elementModelIDs,
			float progressValueMin, float progressValueMax) {
			// Scales a local 0–100 position onto the caller's range; for example, a range of 20–60
			// gives 0.4 per unit, so position 50 maps to 40.
			float multiiResult = ((progressValueMax - progressValueMin) / 100);
			float constantBit = progressValueMin;
			float curPos = 0;
			writer.WriteStartElement("ElementModels");
			int totalElems = elementModelIDs.Count;
			if (totalElems > 0) {
				// Each model gets an equal share of 100. An empty list skips this, which avoids
				// dividing by zero and writes an empty element.
				float progressIter = 100f / totalElems;
				foreach (Guid elemModelID in elementModelIDs) {
					float curProgressValueMin = multiiResult * curPos + constantBit;
					float curProgressValueMax = multiiResult * (curPos + progressIter) + constantBit;
					WriteElementModel(writer, elemModelID, curProgressValueMin, curProgressValueMax);
					curPos += progressIter;
				}
			}
			writer.WriteEndElement();
		}

		private List<Guid> SelectAllMachineModels() {
			List<Guid> res = new List<Guid>();
			SqlCommand modelsCmd = new SqlCommand(@"
                SELECT 
                    MACHINE_MODEL_SETTING_ID
                FROM
                    TMACHINE_MODEL_SETTINGS(NOLOCK)
                ORDER BY
                    NAME", m_dbConn);
			try {
				using (SqlDataReader modelsReader = modelsCmd.ExecuteReader()) {
					while (modelsReader.Read()) {
						Guid id = modelsReader.GetGuid(0);
						res.Add(id);
					}
				}
			} finally {
				modelsCmd.Dispose();
			}
			return res;
		} 
		#endregion
	}
}
