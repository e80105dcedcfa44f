/*
 * Loads element model settings from TELEMENT_MODEL_SETTINGS into ElementModel objects through an
 * SQLTransactConnection. A non-empty ID selects one row, and Guid.Empty selects all rows. The
 * prepared command is cached between calls while the query text stays the same, and Dispose
 * releases it. Picture bytes are copied into each model only when the caller asks for them.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
namespace Zenledor.VDESrv
{
    class SQLElementModelProperties : IDisposable
    {
        /// <summary>
        /// Column ordinals in the same order as the SELECT list. The picture column is read by name
        /// instead.
        /// </summary>
        private enum ElemntModelIndexes
        {
            SameMeasures,
            SameBands,
            Name,
            Manufacturer,
            Comment,
            OrderId,
            DeviceTypeID,
            Picture,
            ElementModelSettingID
        }

        private SQLTransactConnection m_TrsConnection;

        /// <summary>
        /// Cached prepared command owned by this instance. It is replaced whenever the query text
        /// changes and released by Dispose.
        /// </summary>
        private SqlCommand m_QueryModelCommand;

        public SQLElementModelProperties(SQLTransactConnection trsConnection)
        {
            m_TrsConnection = trsConnection;
        }

        public List<ElementModel> LoadElementModelProperties(Guid elementModelID,bool getPicture)
        {
            List<ElementModel> elementModelProperties = new List<ElementModel>();

            string queryModelText = "";

            // Guid.Empty means "all models": the text then has no WHERE clause and no parameter.
            if (elementModelID != Guid.Empty)
            {
                queryModelText = @"
                  SELECT  IS_SAME_MEASURES,IS_SAME_BANDS,NAME,MANUFACTURER,COMMENT,ORDER_ID,DEVICE_TYPE_ID,PICTURE,ELEMENT_MODEL_SETTING_ID
                    FROM TELEMENT_MODEL_SETTINGS 
                    WHERE ELEMENT_MODEL_SETTING_ID = @ElementModelId";
            }
            else
            {
                queryModelText = @"
                  SELECT  IS_SAME_MEASURES,IS_SAME_BANDS,NAME,MANUFACTURER,COMMENT,ORDER_ID,DEVICE_TYPE_ID,PICTURE,ELEMENT_MODEL_SETTING_ID
                    FROM TELEMENT_MODEL_SETTINGS";
            }

            SqlDataReader sqlElementModelReader = null;
            try
            {

                // The command is built and prepared from the call's text and reused while later
                // calls need the same text; otherwise it is rebuilt.
                if (m_QueryModelCommand != null && m_QueryModelCommand.CommandText != queryModelText)
                {
                    m_QueryModelCommand.Dispose();
                    m_QueryModelCommand = null;
                }

                if (m_QueryModelCommand == null)
                {
                    m_QueryModelCommand = m_TrsConnection.CreateCommand(queryModelText);
                    if (elementModelID != Guid.Empty)
                    {
                        // The parameter is added only for the filtered text, which is the only
                        // text with the @ElementModelId placeholder.
                        m_QueryModelCommand.Parameters.Add("ElementModelId", System.Data.SqlDbType.UniqueIdentifier);
                    }

                    m_QueryModelCommand.Prepare();
                }

                if (elementModelID != Guid.Empty)
                {
                    // The value is assigned on every call, because a reused prepared command still
                    // holds the previous call's ID.
                    m_QueryModelCommand.Parameters["ElementModelId"].Value = elementModelID;
                }

                sqlElementModelReader = m_QueryModelCommand.ExecuteReader();

                while (sqlElementModelReader.Read())
                {
                    // Both flags are read as 16-bit integers, and any nonzero value becomes true
                    // (for example, 2 gives true). The device type integer is cast to
                    // DataSourceTypes without a range check.
                    ElementModel elementModel = new ElementModel((DataSourceTypes)sqlElementModelReader.GetInt32((int)ElemntModelIndexes.DeviceTypeID),
                        (sqlElementModelReader.GetInt16((int)ElemntModelIndexes.SameMeasures) == 0 ? false : true),
                        (sqlElementModelReader.GetInt16((int)ElemntModelIndexes.SameBands) == 0 ? false : true));

                    elementModel.Identifier = sqlElementModelReader.GetGuid((int)ElemntModelIndexes.ElementModelSettingID);
                    // A NULL in NAME, MANUFACTURER or COMMENT makes GetString throw, which ends
                    // the load. The finally block still closes the reader.
                    elementModel.Name = sqlElementModelReader.GetString((int)ElemntModelIndexes.Name);
                    elementModel.Manufacturer = sqlElementModelReader.GetString((int)ElemntModelIndexes.Manufacturer);
                    elementModel.Comments = sqlElementModelReader.GetString((int)ElemntModelIndexes.Comment);
                    elementModel.OrderNumer = sqlElementModelReader.GetInt32((int)ElemntModelIndexes.OrderId);

                    // The picture is copied only when the column is non-NULL and getPicture is
                    // true. Otherwise the model's Picture stream is only flushed.
                    if ((sqlElementModelReader["PICTURE"] is DBNull) == false && getPicture != false)
                    {
                        byte[] img = (byte[])sqlElementModelReader["PICTURE"];

                        elementModel.Picture.Flush();
                        // Writing starts at position 0, so the bytes land at the start of the
                        // model's Picture stream.
                        elementModel.Picture.Position = 0;
                        elementModel.Picture.Write(img, 0, img.Length);
                    }
                    else
                    {
                        elementModel.Picture.Flush();
                    }

                    elementModelProperties.Add(elementModel);
                }
            }
            finally
            {
                // Closing the reader in finally frees the connection for the next command even
                // when a row fails to convert. When no rows match, an empty list is returned.
                if (sqlElementModelReader != null)
                {
                    sqlElementModelReader.Close();
                    sqlElementModelReader.Dispose();
                }
            }

            return elementModelProperties;
        }

        /// <summary>
        /// Releases only the cached command. The SQLTransactConnection and its SqlConnection stay
        /// with the caller.
        /// </summary>
        public void Dispose()
        {
            if (m_QueryModelCommand != null)
            {
                m_QueryModelCommand.Dispose();
                m_QueryModelCommand = null;
            }
        }
    }
}
