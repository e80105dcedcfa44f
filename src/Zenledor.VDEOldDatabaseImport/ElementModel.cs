/*
 * Typed DataTable classes nested in the ElementModel dataset. They cover the closing members of
 * the TCHANNEL_SETTINGS table, all of the TCHANNEL_PARAMETER_LINKS table, and the opening members
 * of the TSPECTRUM_SETTINGS table. Each table builds its columns in its constructor and caches
 * them in fields; after deserialization or Clone, InitVars rebinds those fields by column name.
 * Row-add methods fill foreign-key slots from column 0 of the given parent row. The row event
 * overrides first let DataTable do its own handling, then raise a typed event. GetTypedTableSchema
 * describes each table for XML serialization and adds the ElementModel schema to the caller's
 * schema set at most once for each identical copy.
 */
namespace Zenledor.VDEOldDatabaseImport {
    

    public partial class ElementModel {
        partial class TCHANNEL_SETTINGSDataTable
        {
            /// <summary>
            /// Base handling runs first, so DataTable's own RowDeleted event fires before the typed
            /// one. The typed event is raised only when it has subscribers. The cast to
            /// TCHANNEL_SETTINGSRow expects every row in this table to be of that type.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e)
            {
                base.OnRowDeleted(e);
                if (this.TCHANNEL_SETTINGSRowDeleted != null)
                {
                    this.TCHANNEL_SETTINGSRowDeleted(this, new TCHANNEL_SETTINGSRowChangeEvent(((TCHANNEL_SETTINGSRow)(e.Row)), e.Action));
                }
            }

            /// <summary>
            /// Raised before the row is marked deleted, so subscribers still see its current
            /// values. An exception thrown by a subscriber propagates out of the delete call.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e)
            {
                base.OnRowDeleting(e);
                if (this.TCHANNEL_SETTINGSRowDeleting != null)
                {
                    this.TCHANNEL_SETTINGSRowDeleting(this, new TCHANNEL_SETTINGSRowChangeEvent(((TCHANNEL_SETTINGSRow)(e.Row)), e.Action));
                }
            }

            /// <summary>
            /// Rows.Remove deletes the row and accepts that change in one step. The deleting and
            /// deleted overrides above still fire, but afterwards no row in Deleted state is left
            /// for a later update to act on.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void RemoveTCHANNEL_SETTINGSRow(TCHANNEL_SETTINGSRow row)
            {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// Hook named by the XmlSchemaProvider attribute on these table classes. It returns a
            /// complex type holding a lax sequence and two fixed attributes, and as a side effect
            /// it makes sure the whole ElementModel schema is present in xs.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs)
            {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                // A fresh dataset instance is built on every call, only so its Namespace and
                // serializable schema can be read.
                ElementModel ds = new ElementModel();

                // Any number of XML Schema elements (MaxOccurs decimal.MaxValue means unbounded).
                // With Lax processing they are validated only when a matching declaration is known
                // and skipped otherwise.
                global::System.Xml.Schema.XmlSchemaAny schemaAny = new global::System.Xml.Schema.XmlSchemaAny();
                schemaAny.Namespace = "http://www.w3.org/2001/XMLSchema";
                schemaAny.MinOccurs = 0m;
                schemaAny.MaxOccurs = decimal.MaxValue;
                schemaAny.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(schemaAny);

                // MinOccurs 1 with MaxOccurs left at its default of 1, so exactly one diffgram
                // element is expected after the schema elements.
                global::System.Xml.Schema.XmlSchemaAny diffgramAny = new global::System.Xml.Schema.XmlSchemaAny();
                diffgramAny.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                diffgramAny.MinOccurs = 1m;
                diffgramAny.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(diffgramAny);

                global::System.Xml.Schema.XmlSchemaAttribute namespaceAttribute = new global::System.Xml.Schema.XmlSchemaAttribute();
                namespaceAttribute.Name = "namespace";
                // A fixed value means any serialized value for this attribute must equal the
                // dataset's Namespace.
                namespaceAttribute.FixedValue = ds.Namespace;
                type.Attributes.Add(namespaceAttribute);

                global::System.Xml.Schema.XmlSchemaAttribute tableTypeAttribute = new global::System.Xml.Schema.XmlSchemaAttribute();
                tableTypeAttribute.Name = "tableTypeName";
                // This literal must stay equal to the table class name it describes. The copy in
                // the links table below uses its own name.
                tableTypeAttribute.FixedValue = "TCHANNEL_SETTINGSDataTable";
                type.Attributes.Add(tableTypeAttribute);

                type.Particle = sequence;

                // Before adding the dataset schema, this checks whether a byte-identical schema is
                // already registered under the same target namespace. Adding a second copy to the
                // set is avoided this way.
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace))
                {
                    using (global::System.IO.MemoryStream ownStream = new global::System.IO.MemoryStream())
                    using (global::System.IO.MemoryStream otherStream = new global::System.IO.MemoryStream())
                    {
                        // The own schema is written once. Each candidate is then rewritten into
                        // otherStream after SetLength(0), so leftover bytes from a longer earlier
                        // candidate cannot affect the length or byte comparison.
                        dsSchema.Write(ownStream);
                        foreach (global::System.Xml.Schema.XmlSchema schema in xs.Schemas(dsSchema.TargetNamespace))
                        {
                            otherStream.SetLength(0);
                            schema.Write(otherStream);
                            // Lengths are compared first as a cheap filter; only candidates of
                            // equal serialized length are compared byte by byte.
                            if (ownStream.Length == otherStream.Length)
                            {
                                ownStream.Position = 0;
                                otherStream.Position = 0;
                                // Both streams advance one byte per comparison. For two equal
                                // 3-byte streams the loop reads three times and ends with Position
                                // 3 == Length 3. If the first bytes differ, it stops with Position
                                // at 1.
                                while (ownStream.Position != ownStream.Length && ownStream.ReadByte() == otherStream.ReadByte())
                                {
                                }
                                // Reaching the end of ownStream is taken as a match. The type is
                                // then returned without adding the schema again.
                                if (ownStream.Position == ownStream.Length)
                                {
                                    return type;
                                }
                            }
                        }
                    }
                }
                // Reached when the namespace is absent from xs or when no registered candidate
                // matched, so the dataset schema is added here.
                xs.Add(dsSchema);
                return type;
            }
        }

        /// <summary>
        /// Typed table for TCHANNEL_PARAMETER_LINKS: two Guid columns, both non-null, each set from
        /// a parent row's first column. It declares no primary key and no FindBy lookup, so
        /// duplicate pairs are not rejected by this class.
        /// </summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Xml.Serialization.XmlSchemaProvider("GetTypedTableSchema")]
        public class TCHANNEL_PARAMETER_LINKSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields are set by InitClass for a new table and rebound by name in InitVars
            /// after deserialization or Clone. The typed column properties simply return them.
            /// </summary>
            private global::System.Data.DataColumn columnCHANNEL_SETTING_ID;

            private global::System.Data.DataColumn columnPARAMETER_SETTING_ID;

            /// <summary>
            /// BeginInit and EndInit bracket InitClass, so the column setup is applied as one
            /// initialization.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public TCHANNEL_PARAMETER_LINKSDataTable()
            {
                this.TableName = "TCHANNEL_PARAMETER_LINKS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            /// <summary>
            /// Copies table-level settings from an untyped table without creating columns or
            /// copying rows, so the column fields stay null until InitVars runs. CaseSensitive,
            /// Locale and Namespace are copied only where they differ from the owning DataSet, so
            /// settings inherited from the dataset stay inherited. Locales are compared by their
            /// ToString names. table.DataSet must not be null.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal TCHANNEL_PARAMETER_LINKSDataTable(global::System.Data.DataTable table)
            {
                this.TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                {
                    this.Locale = table.Locale;
                }
                if (table.Namespace != table.DataSet.Namespace)
                {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            /// <summary>
            /// The base constructor restores the columns from the serialized data, and InitVars
            /// then binds the fields to them by name. A column missing from the data leaves its
            /// field null.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected TCHANNEL_PARAMETER_LINKSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
            {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn CHANNEL_SETTING_IDColumn
            {
                get { return this.columnCHANNEL_SETTING_ID; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn PARAMETER_SETTING_IDColumn
            {
                get { return this.columnPARAMETER_SETTING_ID; }
            }

            /// <summary>
            /// Same as Rows.Count, so it also counts rows in Deleted state that have not yet been
            /// accepted.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count
            {
                get { return this.Rows.Count; }
            }

            /// <summary>
            /// Casts the untyped row. An index out of range throws from the Rows collection.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public TCHANNEL_PARAMETER_LINKSRow this[int index]
            {
                get { return ((TCHANNEL_PARAMETER_LINKSRow)(this.Rows[index])); }
            }

            /// <summary>
            /// The typed events are raised by the On* overrides below, each after the base
            /// DataTable handling has run.
            /// </summary>
            public event TCHANNEL_PARAMETER_LINKSRowChangeEventHandler TCHANNEL_PARAMETER_LINKSRowChanging;

            public event TCHANNEL_PARAMETER_LINKSRowChangeEventHandler TCHANNEL_PARAMETER_LINKSRowChanged;

            public event TCHANNEL_PARAMETER_LINKSRowChangeEventHandler TCHANNEL_PARAMETER_LINKSRowDeleting;

            public event TCHANNEL_PARAMETER_LINKSRowChangeEventHandler TCHANNEL_PARAMETER_LINKSRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void AddTCHANNEL_PARAMETER_LINKSRow(TCHANNEL_PARAMETER_LINKSRow row)
            {
                this.Rows.Add(row);
            }

            /// <summary>
            /// Each parent supplies its column 0 value as the key. For example, a channel settings
            /// row whose first column holds Guid A and a parameter settings row holding Guid B
            /// produce a link row (A, B). A null parent leaves its slot null instead of copying a
            /// key.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public TCHANNEL_PARAMETER_LINKSRow AddTCHANNEL_PARAMETER_LINKSRow(TCHANNEL_SETTINGSRow parentTCHANNEL_SETTINGSRowByFK1_TCHANNEL_PARAMETER_LINKS, TPARAMETER_SETTINGSRow parentTPARAMETER_SETTINGSRowByFK2_TCHANNEL_PARAMETER_LINKS)
            {
                TCHANNEL_PARAMETER_LINKSRow rowTCHANNEL_PARAMETER_LINKSRow = ((TCHANNEL_PARAMETER_LINKSRow)(this.NewRow()));
                object[] columnValuesArray = new object[2];
                if (parentTCHANNEL_SETTINGSRowByFK1_TCHANNEL_PARAMETER_LINKS != null)
                {
                    columnValuesArray[0] = parentTCHANNEL_SETTINGSRowByFK1_TCHANNEL_PARAMETER_LINKS[0];
                }
                if (parentTPARAMETER_SETTINGSRowByFK2_TCHANNEL_PARAMETER_LINKS != null)
                {
                    columnValuesArray[1] = parentTPARAMETER_SETTINGSRowByFK2_TCHANNEL_PARAMETER_LINKS[0];
                }
                rowTCHANNEL_PARAMETER_LINKSRow.ItemArray = columnValuesArray;
                // The row is validated here. Both columns disallow DBNull, so a missing key makes
                // the add fail. Adding also raises the changing and changed events.
                this.Rows.Add(rowTCHANNEL_PARAMETER_LINKSRow);
                return rowTCHANNEL_PARAMETER_LINKSRow;
            }

            /// <summary>
            /// Enumerates the untyped Rows collection, so callers get DataRow objects and must cast
            /// them to TCHANNEL_PARAMETER_LINKSRow.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public virtual global::System.Collections.IEnumerator GetEnumerator()
            {
                return this.Rows.GetEnumerator();
            }

            /// <summary>
            /// base.Clone builds the copy through CreateInstance. InitVars then points the cached
            /// column fields at the columns the clone actually holds, so the typed column
            /// properties refer to the clone's own columns.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public override global::System.Data.DataTable Clone()
            {
                TCHANNEL_PARAMETER_LINKSDataTable cln = ((TCHANNEL_PARAMETER_LINKSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            /// <summary>
            /// Lets DataTable operations such as Clone create this typed class instead of a plain
            /// DataTable.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Data.DataTable CreateInstance()
            {
                return new TCHANNEL_PARAMETER_LINKSDataTable();
            }

            /// <summary>
            /// The names looked up here must match the ones given in InitClass. Any mismatch leaves
            /// a null column field.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal void InitVars()
            {
                this.columnCHANNEL_SETTING_ID = this.Columns["CHANNEL_SETTING_ID"];
                this.columnPARAMETER_SETTING_ID = this.Columns["PARAMETER_SETTING_ID"];
            }

            /// <summary>
            /// Both columns hold Guids, are written as XML child elements (MappingType.Element),
            /// and are required. A row without either value is rejected when it is added.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            private void InitClass()
            {
                this.columnCHANNEL_SETTING_ID = new global::System.Data.DataColumn("CHANNEL_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                this.Columns.Add(this.columnCHANNEL_SETTING_ID);
                this.columnPARAMETER_SETTING_ID = new global::System.Data.DataColumn("PARAMETER_SETTING_ID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                this.Columns.Add(this.columnPARAMETER_SETTING_ID);
                this.columnCHANNEL_SETTING_ID.AllowDBNull = false;
                this.columnPARAMETER_SETTING_ID.AllowDBNull = false;
            }

            /// <summary>
            /// The row is only created, not attached. It joins the table once passed to
            /// AddTCHANNEL_PARAMETER_LINKSRow.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public TCHANNEL_PARAMETER_LINKSRow NewTCHANNEL_PARAMETER_LINKSRow()
            {
                return ((TCHANNEL_PARAMETER_LINKSRow)(this.NewRow()));
            }

            /// <summary>
            /// The hook NewRow uses. Returning the typed row here is what makes the casts in the
            /// indexer and in the event overrides succeed.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder)
            {
                return new TCHANNEL_PARAMETER_LINKSRow(builder);
            }

            /// <summary>
            /// Tells DataTable which row type this table holds.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Type GetRowType()
            {
                return typeof(TCHANNEL_PARAMETER_LINKSRow);
            }

            /// <summary>
            /// Fires after a change to a row has been applied. Base handling runs first, then the
            /// typed event if it has subscribers.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e)
            {
                base.OnRowChanged(e);
                if (this.TCHANNEL_PARAMETER_LINKSRowChanged != null)
                {
                    this.TCHANNEL_PARAMETER_LINKSRowChanged(this, new TCHANNEL_PARAMETER_LINKSRowChangeEvent(((TCHANNEL_PARAMETER_LINKSRow)(e.Row)), e.Action));
                }
            }

            /// <summary>
            /// Fires before the change is applied. An exception from a subscriber propagates out of
            /// the row edit or add.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e)
            {
                base.OnRowChanging(e);
                if (this.TCHANNEL_PARAMETER_LINKSRowChanging != null)
                {
                    this.TCHANNEL_PARAMETER_LINKSRowChanging(this, new TCHANNEL_PARAMETER_LINKSRowChangeEvent(((TCHANNEL_PARAMETER_LINKSRow)(e.Row)), e.Action));
                }
            }

            /// <summary>
            /// Same pattern as OnRowChanged, for rows that have just been marked deleted.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e)
            {
                base.OnRowDeleted(e);
                if (this.TCHANNEL_PARAMETER_LINKSRowDeleted != null)
                {
                    this.TCHANNEL_PARAMETER_LINKSRowDeleted(this, new TCHANNEL_PARAMETER_LINKSRowChangeEvent(((TCHANNEL_PARAMETER_LINKSRow)(e.Row)), e.Action));
                }
            }

            /// <summary>
            /// Raised before the delete, while the row's values can still be read.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e)
            {
                base.OnRowDeleting(e);
                if (this.TCHANNEL_PARAMETER_LINKSRowDeleting != null)
                {
                    this.TCHANNEL_PARAMETER_LINKSRowDeleting(this, new TCHANNEL_PARAMETER_LINKSRowChangeEvent(((TCHANNEL_PARAMETER_LINKSRow)(e.Row)), e.Action));
                }
            }

            /// <summary>
            /// Deletes the row and accepts that in one step, so no Deleted row remains for a later
            /// update.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void RemoveTCHANNEL_PARAMETER_LINKSRow(TCHANNEL_PARAMETER_LINKSRow row)
            {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// Works the same way as the TCHANNEL_SETTINGS version above; only the fixed
            /// tableTypeName differs.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs)
            {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                ElementModel ds = new ElementModel();

                global::System.Xml.Schema.XmlSchemaAny schemaAny = new global::System.Xml.Schema.XmlSchemaAny();
                schemaAny.Namespace = "http://www.w3.org/2001/XMLSchema";
                schemaAny.MinOccurs = 0m;
                schemaAny.MaxOccurs = decimal.MaxValue;
                schemaAny.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(schemaAny);

                global::System.Xml.Schema.XmlSchemaAny diffgramAny = new global::System.Xml.Schema.XmlSchemaAny();
                diffgramAny.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                diffgramAny.MinOccurs = 1m;
                diffgramAny.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(diffgramAny);

                global::System.Xml.Schema.XmlSchemaAttribute namespaceAttribute = new global::System.Xml.Schema.XmlSchemaAttribute();
                namespaceAttribute.Name = "namespace";
                namespaceAttribute.FixedValue = ds.Namespace;
                type.Attributes.Add(namespaceAttribute);

                global::System.Xml.Schema.XmlSchemaAttribute tableTypeAttribute = new global::System.Xml.Schema.XmlSchemaAttribute();
                tableTypeAttribute.Name = "tableTypeName";
                tableTypeAttribute.FixedValue = "TCHANNEL_PARAMETER_LINKSDataTable";
                type.Attributes.Add(tableTypeAttribute);

                type.Particle = sequence;

                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace))
                {
                    using (global::System.IO.MemoryStream ownStream = new global::System.IO.MemoryStream())
                    using (global::System.IO.MemoryStream otherStream = new global::System.IO.MemoryStream())
                    {
                        dsSchema.Write(ownStream);
                        foreach (global::System.Xml.Schema.XmlSchema schema in xs.Schemas(dsSchema.TargetNamespace))
                        {
                            otherStream.SetLength(0);
                            schema.Write(otherStream);
                            if (ownStream.Length == otherStream.Length)
                            {
                                ownStream.Position = 0;
                                otherStream.Position = 0;
                                while (ownStream.Position != ownStream.Length && ownStream.ReadByte() == otherStream.ReadByte())
                                {
                                }
                                if (ownStream.Position == ownStream.Length)
                                {
                                    return type;
                                }
                            }
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }

        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Xml.Serialization.XmlSchemaProvider("GetTypedTableSchema")]
        public partial class TSPECTRUM_SETTINGSDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable
        {
            /// <summary>
            /// Thirteen cached column fields. AddTSPECTRUM_SETTINGSRow fills values by position, so
            /// it depends on the columns having this same order in the table.
            /// </summary>
            private global::System.Data.DataColumn columnSPECTRUM_SETTING_ID;

            /// <summary>
            /// Foreign-key column. AddTSPECTRUM_SETTINGSRow fills it from column 0 of a
            /// TWAVE_SETTINGSRow parent.
            /// </summary>
            private global::System.Data.DataColumn columnWAVE_SETTING_ID;

            private global::System.Data.DataColumn columnSPECTRUM_TYPE_ID;

            private global::System.Data.DataColumn columnSPECTRUM_HIGH_FREQUENCY;

            private global::System.Data.DataColumn columnSPECTRUM_LOW_FREQUENCY;

            private global::System.Data.DataColumn columnLINES;

            private global::System.Data.DataColumn columnWINDOW_TYPE_ID;

            private global::System.Data.DataColumn columnOVERLAP_VALUE;

            private global::System.Data.DataColumn columnSPECTRUM_AVERAGE_TYPE_ID;

            private global::System.Data.DataColumn columnSPECTRUM_AVERAGE_SYNC_TYPE_ID;

            private global::System.Data.DataColumn columnSPECTRUM_AVERAGE_ATTENUATION;

            private global::System.Data.DataColumn columnSPECTRUM_AVERAGE_NUMBER;

            private global::System.Data.DataColumn columnCOMMENT;

            /// <summary>
            /// BeginInit and EndInit bracket InitClass, so the column setup is applied as one
            /// initialization.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public TSPECTRUM_SETTINGSDataTable()
            {
                this.TableName = "TSPECTRUM_SETTINGS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            /// <summary>
            /// Copies only table-level settings, keeping those inherited from the DataSet
            /// inherited. It adds no columns or rows, so the column fields stay null until InitVars
            /// runs. table.DataSet must not be null.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal TSPECTRUM_SETTINGSDataTable(global::System.Data.DataTable table)
            {
                this.TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                {
                    this.Locale = table.Locale;
                }
                if (table.Namespace != table.DataSet.Namespace)
                {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            /// <summary>
            /// The base constructor restores columns from serialized data, and InitVars rebinds the
            /// fields by name.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected TSPECTRUM_SETTINGSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
            {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn SPECTRUM_SETTING_IDColumn
            {
                get { return this.columnSPECTRUM_SETTING_ID; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn WAVE_SETTING_IDColumn
            {
                get { return this.columnWAVE_SETTING_ID; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn SPECTRUM_TYPE_IDColumn
            {
                get { return this.columnSPECTRUM_TYPE_ID; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn SPECTRUM_HIGH_FREQUENCYColumn
            {
                get { return this.columnSPECTRUM_HIGH_FREQUENCY; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn SPECTRUM_LOW_FREQUENCYColumn
            {
                get { return this.columnSPECTRUM_LOW_FREQUENCY; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn LINESColumn
            {
                get { return this.columnLINES; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn WINDOW_TYPE_IDColumn
            {
                get { return this.columnWINDOW_TYPE_ID; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn OVERLAP_VALUEColumn
            {
                get { return this.columnOVERLAP_VALUE; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn SPECTRUM_AVERAGE_TYPE_IDColumn
            {
                get { return this.columnSPECTRUM_AVERAGE_TYPE_ID; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn SPECTRUM_AVERAGE_SYNC_TYPE_IDColumn
            {
                get { return this.columnSPECTRUM_AVERAGE_SYNC_TYPE_ID; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn SPECTRUM_AVERAGE_ATTENUATIONColumn
            {
                get { return this.columnSPECTRUM_AVERAGE_ATTENUATION; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn SPECTRUM_AVERAGE_NUMBERColumn
            {
                get { return this.columnSPECTRUM_AVERAGE_NUMBER; }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn COMMENTColumn
            {
                get { return this.columnCOMMENT; }
            }

            /// <summary>
            /// Same as Rows.Count, including rows in Deleted state that have not been accepted yet.
            /// </summary>
            [global::System.ComponentModel.Browsable(false)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int Count
            {
                get { return this.Rows.Count; }
            }

            /// <summary>
            /// Casts the untyped row. An index out of range throws from the Rows collection.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public TSPECTRUM_SETTINGSRow this[int index]
            {
                get { return ((TSPECTRUM_SETTINGSRow)(this.Rows[index])); }
            }

            /// <summary>
            /// The typed events are raised by this table's row event overrides, each after the base
            /// handling runs.
            /// </summary>
            public event TSPECTRUM_SETTINGSRowChangeEventHandler TSPECTRUM_SETTINGSRowChanging;

            public event TSPECTRUM_SETTINGSRowChangeEventHandler TSPECTRUM_SETTINGSRowChanged;

            public event TSPECTRUM_SETTINGSRowChangeEventHandler TSPECTRUM_SETTINGSRowDeleting;

            public event TSPECTRUM_SETTINGSRowChangeEventHandler TSPECTRUM_SETTINGSRowDeleted;

            /// <summary>
            /// Adds an already built row. Constraints and the changing and changed events apply at
            /// this point.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void AddTSPECTRUM_SETTINGSRow(TSPECTRUM_SETTINGSRow row)
            {
                this.Rows.Add(row);
            }

            /// <summary>
            /// Values are placed in column order. Slot 1 starts as null and is replaced by the
            /// parent's column 0 value when a parent is given. For example, a TWAVE_SETTINGSRow
            /// with Guid W in its first column and SPECTRUM_SETTING_ID S give a row that starts
            /// with (S, W, ...).
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public TSPECTRUM_SETTINGSRow AddTSPECTRUM_SETTINGSRow(global::System.Guid SPECTRUM_SETTING_ID, TWAVE_SETTINGSRow parentTWAVE_SETTINGSRowByFK1_TSPECTRUM_SETTINGS, int SPECTRUM_TYPE_ID, float SPECTRUM_HIGH_FREQUENCY, float SPECTRUM_LOW_FREQUENCY, int LINES, int WINDOW_TYPE_ID, float OVERLAP_VALUE, int SPECTRUM_AVERAGE_TYPE_ID, int SPECTRUM_AVERAGE_SYNC_TYPE_ID, float SPECTRUM_AVERAGE_ATTENUATION, int SPECTRUM_AVERAGE_NUMBER, string COMMENT)
            {
                TSPECTRUM_SETTINGSRow rowTSPECTRUM_SETTINGSRow = ((TSPECTRUM_SETTINGSRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        SPECTRUM_SETTING_ID,
                        null,
                        SPECTRUM_TYPE_ID,
                        SPECTRUM_HIGH_FREQUENCY,
                        SPECTRUM_LOW_FREQUENCY,
                        LINES,
                        WINDOW_TYPE_ID,
                        OVERLAP_VALUE,
                        SPECTRUM_AVERAGE_TYPE_ID,
                        SPECTRUM_AVERAGE_SYNC_TYPE_ID,
                        SPECTRUM_AVERAGE_ATTENUATION,
                        SPECTRUM_AVERAGE_NUMBER,
                        COMMENT};
                if (parentTWAVE_SETTINGSRowByFK1_TSPECTRUM_SETTINGS != null)
                {
                    columnValuesArray[1] = parentTWAVE_SETTINGSRowByFK1_TSPECTRUM_SETTINGS[0];
                }
                // Assigning ItemArray sets every column at once, and Rows.Add then validates the
                // row and raises its events.
                rowTSPECTRUM_SETTINGSRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowTSPECTRUM_SETTINGSRow);
                return rowTSPECTRUM_SETTINGSRow;
            }

            /// <summary>
            /// Rows.Find searches on the table's primary key and returns null when no row matches.
            /// It throws if the table has no primary key.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public TSPECTRUM_SETTINGSRow FindBySPECTRUM_SETTING_ID(global::System.Guid SPECTRUM_SETTING_ID)
            {
                return ((TSPECTRUM_SETTINGSRow)(this.Rows.Find(new object[] {
                            SPECTRUM_SETTING_ID})));
            }

            /// <summary>
            /// Enumerates untyped DataRow objects from Rows, so callers must cast each one.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public virtual global::System.Collections.IEnumerator GetEnumerator()
            {
                return this.Rows.GetEnumerator();
            }

            /// <summary>
            /// InitVars rebinds the cached column fields to the clone's own columns after
            /// base.Clone has built it through CreateInstance.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public override global::System.Data.DataTable Clone()
            {
                TSPECTRUM_SETTINGSDataTable cln = ((TSPECTRUM_SETTINGSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            /// <summary>
            /// Lets DataTable operations such as Clone create this typed class instead of a plain
            /// DataTable.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Data.DataTable CreateInstance()
            {
                return new TSPECTRUM_SETTINGSDataTable();
            }
        }
    }
}
