namespace Zenledor.RBDatabaseProcessor
{
	/// <summary>
	/// Adds or renames a bearing manufacturer. On OK the record is written to the catalogue: a new
	/// record gets the next free MANUFACTURER_ID, which the caller reads back from the record.
	/// </summary>
	internal class FormManufacturerParams : NameParamsForm
	{
		private ManufacturerRecordV1	m_Record;

		public FormManufacturerParams(DbHelper dbHelper, Mode mode, ManufacturerRecordV1 record)
			: base(dbHelper, mode, "FormManufacturerAdd", "FormManufacturerEdit", "EditManufacturer", record.MANUFACTURER_NAME)
		{
			m_Record = record;
		}

		protected override void SaveRecord(string name)
		{
			m_Record.MANUFACTURER_NAME = name;
			if (m_Mode == Mode.Add)
			{
				m_Record.MANUFACTURER_ID = m_DbHelper.GetRBManufacturersNextId();
				m_DbHelper.InsertRBManufacturer(m_Record);
			}
			else
				m_DbHelper.UpdateRBManufacturer(m_Record);
		}
	}
}
