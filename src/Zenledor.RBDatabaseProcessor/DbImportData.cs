/*
 * Merges imported bearing data into the database. Import can wrap the work in a transaction,
 * rolling back and rethrowing on failure. ImportData first remaps the imported manufacturer and
 * type ids, either to existing database ids matched by name or to fresh ids starting at the next
 * free id. It then walks the bearings. It inserts each new manufacturer and type just before the
 * first bearing that uses it and looks up existing bearings by name, manufacturer and source. The
 * user is asked how to resolve conflicts. Counts of inserted and updated bearings go into
 * Statistics, which is reset on every Import.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using System.Windows.Forms;

namespace Zenledor.RBDatabaseProcessor
{
  internal class DbImportData
  {
    private DbHelper m_DbHelper;
    private StatisticsData m_Statistics = null;

    public DbImportData(DbHelper dbHelper)
    {
      m_DbHelper = dbHelper;
    }

    public StatisticsData Statistics
    {
      get { return m_Statistics; }
    }

    public void Import(DbBinaryData data, Control owner, bool inTransaction)
    {
      m_Statistics = new StatisticsData();

      if (inTransaction)
        m_DbHelper.BeginTransaction();

      try
      {
        ImportData(data, owner);

        if (inTransaction)
          m_DbHelper.TransactionCommit();
      }
      catch (Exception ex)
      {
        if (inTransaction)
          m_DbHelper.TransactionRollback();

        throw ex;
      }
    }

    private void ImportData(DbBinaryData data, Control owner)
    {
      // With no bearings nothing is written, not even the version increment, and a transaction
      // opened by Import is still committed.
      if (data.Bearings == null || data.Bearings.Length <= 0)
        return;

      // Manufacturers must be remapped first, because ArrangeTypesId compares the types'
      // manufacturer ids against database ids.
      SortedList<int, ManufacturerRecordV1> manufacturers = ArrangeManufacturersId(data);
      SortedList<int, TypeRecordV1> types = ArrangeTypesId(data);

      m_DbHelper.IncDatabaseVersion();
      DbCommand cmd = m_DbHelper.CreateSelectByKeyRollingBearingCommand();
      // lastDoOk records that the user ticked the apply-to-all checkbox, and lastOk records the
      // remembered answer (true means update, false means skip).
      bool lastDoOk = false;
      bool lastOk = false;

      foreach (BearingRecordV1 bearing in data.Bearings)
      {
        bool isFound = false;
        Guid id = Guid.Empty;

        // The source is overwritten before the lookup, so an existing bearing matches only within
        // the current source.
        bearing.SOURCE = m_DbHelper.CurrentSource;

        // The first bearing that references a new manufacturer inserts it and removes it from the
        // list, so it is inserted once. That bearing skips the lookup and is always inserted as
        // new.
        if (manufacturers.ContainsKey(bearing.MANUFACTURER_ID))
        {
          m_DbHelper.InsertRBManufacturer(manufacturers[bearing.MANUFACTURER_ID]);
          manufacturers.Remove(bearing.MANUFACTURER_ID);
        }
        else
        {
          cmd.Parameters["NAME"].Value = bearing.NAME;
          cmd.Parameters["MANUFACTURER_ID"].Value = bearing.MANUFACTURER_ID;
          cmd.Parameters["SOURCE"].Value = bearing.SOURCE;

          DbDataReader dr = cmd.ExecuteReader();
          isFound = dr.Read();
          if (isFound)
            id = (Guid)dr["ROLLING_BEARING_ID"];
          dr.Close();

          if (!lastDoOk && isFound)
          {
            MessageBoxEx.Parameters p = new MessageBoxEx.Parameters();
            // When the owner has no caption, the active form's caption is used, if a form is active.
            p.Caption = (String.IsNullOrEmpty(owner.Text) && Form.ActiveForm != null ? Form.ActiveForm.Text : owner.Text);
            p.Text = String.Format(ResourceLoaderStr.GetString("BearingAlreadyExistsInDB"), bearing.NAME);
            p.Buttons = MessageBoxEx.Btns_YesNoCancel;
            p.ButtonIndex = 0;
            p.CheckBox = ResourceLoaderStr.GetString("ApplyChoiceToConflicts");
            p.Icon = MessageBoxIcon.Question;

            MessageBoxEx.Show(owner, p);
            lastDoOk = p.CheckBoxChecked;

            // Button 0 updates the existing bearing, button 1 skips this bearing, and button 2
            // stops the whole loop. Returning here is not an error, so Import commits whatever was
            // written before it.
            switch (p.ButtonIndex)
            {
              case 0:
                if (lastDoOk)
                  lastOk = true;
                break;
              case 1:
                if (lastDoOk)
                  lastOk = false;
                continue;
              case 2:
                return;
            }
          }
          else
          {
            // A remembered "No" skips every later conflicting bearing without asking, while a
            // remembered "Yes" falls through to the update.
            if (lastDoOk && isFound && !lastOk)
              continue;
          }
        }

        if (types.ContainsKey(bearing.ROLLING_BEARING_TYPE_ID))
        {
          m_DbHelper.InsertRBType(types[bearing.ROLLING_BEARING_TYPE_ID]);
          types.Remove(bearing.ROLLING_BEARING_TYPE_ID);
        }

        if (!isFound)
        {
          m_DbHelper.InsertRollingBearing(bearing);
          m_Statistics.Inserted++;
        }
        else
        {
          // The existing row's id is reused so that the update targets that row instead of the
          // imported id.
          bearing.ROLLING_BEARING_ID = id;
          m_DbHelper.UpdateRollingBearing(bearing);
          m_Statistics.Updated++;
        }
      }
    }

    /// <summary>
    /// Example: the next database id is 5 and imported manufacturers are id 1 (its name matches
    /// database id 2) and id 2 (unknown). The map becomes {1→2, 2→5}, and only the record now
    /// carrying id 5 is returned for insertion. Imported records that share an id overwrite each
    /// other's map entry.
    /// </summary>
    protected SortedList<int, ManufacturerRecordV1> ArrangeManufacturersId(DbBinaryData data)
    {
      ManufacturerRecordV1[] sourceRecords = m_DbHelper.GetRBManufacturers();
      int lastID = m_DbHelper.GetRBManufacturersNextId(); ;

      SortedList<int, int> replacementID = new SortedList<int, int>();
      SortedList<int, ManufacturerRecordV1> distinctRecords = new SortedList<int, ManufacturerRecordV1>();

      int redirectID = lastID;

      foreach (ManufacturerRecordV1 record in data.Manufacturers)
      {
        bool recordFound = false;
        foreach (ManufacturerRecordV1 rec in sourceRecords)
        {
          // If several database records match by name, the last one checked wins.
          if (DbHelper.Equals(record.MANUFACTURER_NAME, rec.MANUFACTURER_NAME))
          {
            replacementID[record.MANUFACTURER_ID] = rec.MANUFACTURER_ID;
            recordFound = true;
          }
        }

        if (!recordFound)
          replacementID[record.MANUFACTURER_ID] = redirectID++;
      }

      ReplaceManufacturerId(data, replacementID);

      foreach (ManufacturerRecordV1 record in data.Manufacturers)
      {
        // Ids at or above lastID were newly assigned, so these records are the ones that still
        // need inserting. Records mapped to existing ids are left out.
        if (record.MANUFACTURER_ID >= lastID)
          distinctRecords[record.MANUFACTURER_ID] = record;
      }

      return distinctRecords;
    }

    /// <summary>
    /// Works like ArrangeManufacturersId, but a match also needs the same manufacturer id, which is
    /// already remapped to a database id at this point.
    /// </summary>
    protected SortedList<int, TypeRecordV1> ArrangeTypesId(DbBinaryData data)
    {
      TypeRecordV1[] sourceRecords = m_DbHelper.GetRBTypes(null);
      int lastID = m_DbHelper.GetRBTypesNextId();

      SortedList<int, int> replacementID = new SortedList<int, int>();
      SortedList<int, TypeRecordV1> distinctRecords = new SortedList<int, TypeRecordV1>();

      int redirectID = lastID;

      foreach (TypeRecordV1 record in data.Types)
      {
        bool recordFound = false;
        foreach (TypeRecordV1 rec in sourceRecords)
        {
          if (record.MANUFACTURER_ID == rec.MANUFACTURER_ID && DbHelper.Equals(record.ROLLING_BEARING_TYPE_NAME, rec.ROLLING_BEARING_TYPE_NAME))
          {
            replacementID[record.ROLLING_BEARING_TYPE_ID] = rec.ROLLING_BEARING_TYPE_ID;
            recordFound = true;
          }
        }

        if (!recordFound)
          replacementID[record.ROLLING_BEARING_TYPE_ID] = redirectID++;
      }

      ReplaceTypeId(data, replacementID);

      foreach (TypeRecordV1 record in data.Types)
      {
        if (record.ROLLING_BEARING_TYPE_ID >= lastID)
          distinctRecords[record.ROLLING_BEARING_TYPE_ID] = record;
      }

      return distinctRecords;
    }

    /// <summary>
    /// Every manufacturer id referenced by types and bearings must be a key in replaceId, otherwise
    /// the SortedList indexer throws KeyNotFoundException.
    /// </summary>
    protected void ReplaceManufacturerId(DbBinaryData data, SortedList<int, int> replaceId)
    {
      ManufacturerRecordV1[] manufacturerRecords = data.Manufacturers;
      for (int i = 0; i < manufacturerRecords.Length; i++)
      {
        manufacturerRecords[i].MANUFACTURER_ID =
          replaceId[manufacturerRecords[i].MANUFACTURER_ID];
      }

      TypeRecordV1[] typeRecords = data.Types;
      for (int i = 0; i < typeRecords.Length; i++)
      {
        typeRecords[i].MANUFACTURER_ID = replaceId[typeRecords[i].MANUFACTURER_ID];
      }

      BearingRecordV1[] bearingRecords = data.Bearings;
      for (int i = 0; i < bearingRecords.Length; i++)
      {
        bearingRecords[i].MANUFACTURER_ID = replaceId[bearingRecords[i].MANUFACTURER_ID];
      }
    }

    /// <summary>
    /// Every type id referenced by a bearing must be a key in replaceId, or the indexer throws.
    /// </summary>
    protected void ReplaceTypeId(DbBinaryData data, SortedList<int, int> replaceId)
    {
      TypeRecordV1[] typeRecords = data.Types;
      for (int i = 0; i < typeRecords.Length; i++)
      {
        typeRecords[i].ROLLING_BEARING_TYPE_ID =
          replaceId[typeRecords[i].ROLLING_BEARING_TYPE_ID];
      }

      BearingRecordV1[] bearingRecords = data.Bearings;
      for (int i = 0; i < bearingRecords.Length; i++)
      {
        bearingRecords[i].ROLLING_BEARING_TYPE_ID =
          replaceId[bearingRecords[i].ROLLING_BEARING_TYPE_ID];
      }
    }

    public class StatisticsData
    {
      public int Inserted = 0;
      public int Updated = 0;
    }
  }
}
