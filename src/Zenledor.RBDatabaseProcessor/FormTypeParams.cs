namespace Zenledor.RBDatabaseProcessor
{
	/// <summary>
	/// Adds or renames a bearing type of the manufacturer set on the record. On OK the record is
	/// written to the catalogue: a new record gets the next free ROLLING_BEARING_TYPE_ID, which the
	/// caller reads back from the record.
	/// </summary>
	internal class FormTypeParams : NameParamsForm
	{
		private TypeRecordV1	m_Record;

		public FormTypeParams(DbHelper dbHelper, Mode mode, TypeRecordV1 record)
			: base(dbHelper, mode, "FormTypeAdd", "FormTypeEdit", "EditBearingType", record.ROLLING_BEARING_TYPE_NAME)
		{
			m_Record = record;
		}

		protected override void SaveRecord(string name)
		{
			m_Record.ROLLING_BEARING_TYPE_NAME = name;
			if (m_Mode == Mode.Add)
			{
				m_Record.ROLLING_BEARING_TYPE_ID = m_DbHelper.GetRBTypesNextId();
				m_DbHelper.InsertRBType(m_Record);
			}
			else
				m_DbHelper.UpdateRBType(m_Record);
		}
	}
}
