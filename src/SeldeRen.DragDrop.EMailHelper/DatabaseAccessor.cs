/*
 * Writes an e-mail activity into the table that is currently active in the database application,
 * and answers questions about that table's layout and position. Every method reaches the table
 * through the shared Server.OrgApplication.ActiveTable, so each result depends on whichever table
 * is active at the moment of the call. InsertActivity fills a record field by field, then inserts
 * and writes it, and hands failures back through its out parameter. Each value goes either to a
 * field with a fixed German name or, when that field is absent, to the field a table property
 * names, which SetFieldValue resolves. Callers can use the Is... checks to learn the table's kind
 * and position before inserting.
 */
using orgAnice.Interop.DbServer;
using System;
using System.Linq;

namespace SeldeRen.DragDrop.EMailHelper
{
    public class DatabaseAccessor
    {
        /// <summary>
        /// Table property whose value must read "TRUE" in any letter case for
        /// IsActiveTableActivityTable to accept the active table.
        /// </summary>
        private const string CActivityPropName = "LinkRecords1IsActivitiesTable";
        /// <summary>
        /// Table property read by IsDocumentSaveAsLinked; only the exact value "FALSE" makes
        /// documents get stored as links.
        /// </summary>
        private const string CSaveDocInDbPropName = "SaveDocumentInDatabase";
        /// <summary>
        /// The OSDD_ constants name table properties, not fields. A property's value is the name of
        /// the actual field to fill when the table has no field with the standard German name.
        /// </summary>
        private const string CPropBetreffName = "OSDD_Betreff";
        private const string MemoPropName = "OSDD_Memo";
        private const string AbsenderPropName = "OSDD_Absender";
        private const string TypPropName = "OSDD_Typ";
        private const string DatumPropName = "OSDD_Datum";
        private const string DokumentPropName = "OSDD_Dokument";
        private const string AbsenderTechnischPropName = "OSDD_AbsenderTechnisch";
        private const string EmpfaengerTechnischPropName = "OSDD_EmpfaengerTechnisch";
        private const string EmpfaengerPropName = "OSDD_Empfaenger";
        private const string EingangPropName = "OSDD_Eingang";
        private const string ErledigtPropName = "OSDD_Erledigt";
        


        public string ActiveMasterDisplayName
        {
            get
            {
                try
                {
                    // Any failure while reading the display name, such as a missing active table
                    // or master, yields an empty string rather than an exception.
                    return Server.OrgApplication.ActiveTable.ActiveMaster.get_DisplayName(OrgDbDisplayNameEnum.ORGDB_DISPLAYNAME_NORMAL);
                }
                catch (Exception)
                {

                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Inserts an activity to the active table with the message in activity.
        /// </summary>
        /// <param name="activity">The activity object contains all informations.</param>
        /// <param name="ex">gives back exception if there was one.</param>
        /// <param name="isFollowUp">if true activity isFollowUp is stored in the table, default false</param>
        /// <param name="isDone">if true the field for isDone is set to true.</param>
        /// <param name="isInput">if true field input is set true, default true.</param>
        public void InsertActivity(Models.Activity activity, out Exception ex, bool isFollowUp = false, bool isDone = false, bool isInput = true)
        {
            // Cleared first so that callers can treat a null ex as success.
            ex = null;
            Table tbl = null;
            try
            {
                tbl = Server.OrgApplication.ActiveTable;
                // Remembered before the new record is created, so the follow-up branch at the end
                // can store it on the record that is current after the insert.
                string activeID = tbl.Fields["ID"].Value;

                if (isFollowUp == true)
                {
                    // An empty AusgangsAktivitaetID on the current record is filled with a fixed
                    // value and written before the new record is created.
                    if (string.IsNullOrEmpty(tbl.Fields["AusgangsAktivitaetID"].Value))
                    {
                        tbl.Fields["AusgangsAktivitaetID"].Value = "ZZZZZZZZ";
                        tbl.Write(OrgDbNavEnum.ORGDB_NAV_NORMAL);
                    }

                }

                // Assigns the record obtained by indexing the table with false as the current
                // record; every field assignment below goes to it until Insert.
                tbl.Record = tbl[false];
                if (tbl.Fields.IsItem("Typ"))
                {
                    tbl.Fields["Typ"].Value = activity.Type;
                }
                else
                {
                    // SetFieldValue returns false without an error when the property or its field
                    // is missing, so that value is simply not stored.
                    SetFieldValue(tbl, TypPropName, activity.Type);
                }

                if (tbl.Fields.IsItem("Betreff"))
                {
                    tbl.Fields["Betreff"].Value = activity.Title;
                }
                else
                {
                    SetFieldValue(tbl, CPropBetreffName, activity.Title);
                }

                if (tbl.Fields.IsItem("Memo"))
                {
                    tbl.Fields["Memo"].Value = activity.Description;
                }
                else
                {
                    SetFieldValue(tbl, MemoPropName, activity.Description);
                }
                
                if (tbl.Fields.IsItem("Absender"))
                {
                    tbl.Fields["Absender"].Value = activity.Sender;
                }
                else
                {
                    SetFieldValue(tbl, AbsenderPropName, activity.Sender);
                }

                // The date differs from the other fields because the property mapping is tried
                // first. If the property exists but names no real field, or does not exist, the
                // value falls back to a field named "Datum". With neither present, no date is
                // stored.
                if (tbl.Properties.IsItem(DatumPropName))
                {
                    if (tbl.Fields.IsItem(tbl.Properties[DatumPropName].Value))
                    {
                        SetFieldValue(tbl, DatumPropName, activity.Date);
                    }
                    else if(tbl.Fields.IsItem("Datum"))
                    {
                        tbl.Fields["Datum"].Value = activity.Date;
                    }
                }
                else if(tbl.Fields.IsItem("Datum"))
                {
                    tbl.Fields["Datum"].Value = activity.Date;
                }

                if (tbl.Fields.IsItem("AbsenderTechnisch"))
                {
                    tbl.Fields["AbsenderTechnisch"].Value = activity.SenderEMail;
                }
                else
                {
                    SetFieldValue(tbl, AbsenderTechnischPropName, activity.SenderEMail);
                }

                if (tbl.Fields.IsItem("EmpfaengerTechnisch"))
                {
                    tbl.Fields["EmpfaengerTechnisch"].Value = activity.RecipientEMail;
                }
                else
                {
                    SetFieldValue(tbl, EmpfaengerTechnischPropName, activity.RecipientEMail);
                }

                if (tbl.Fields.IsItem("Empfaenger"))
                {
                    tbl.Fields["Empfaenger"].Value = activity.Receiver;
                }
                else
                {
                    SetFieldValue(tbl, EmpfaengerPropName, activity.Receiver);
                }

                if (tbl.Fields.IsItem("Eingang"))
                {
                    tbl.Fields["Eingang"].Value = isInput;
                }
                else
                {
                    SetFieldValue(tbl, EingangPropName, isInput);
                }

                if (tbl.Fields.IsItem("Erledigt"))
                {
                    tbl.Fields["Erledigt"].Value = isDone;
                }
                else
                {
                    SetFieldValue(tbl, ErledigtPropName, isDone);
                }

                // The document is assigned only after Insert, and a further Write follows to save
                // it on the record that is then current.
                tbl.Insert(OrgDbNavEnum.ORGDB_NAV_NORMAL);

                // When the table keeps documents as links and the caller supplied none, the file
                // is copied into the link folder and a link document is created. An empty folder
                // result throws, and the catch below replaces any ex set by the copy.
                if (IsDocumentSaveAsLinked() == true && activity.OrgDocument == null)
                {
                    string linkDocFolder = FileHandler.CopyToLinkDocFolder(activity.FileName, out ex);
                    if (string.IsNullOrEmpty(linkDocFolder))
                    {
                        throw new Exception("The document cannot be saved. Please check if the folder exists.");
                    }
                    else
                    {
                        activity.OrgDocument = Server.ODB.Documents.CreateLink(linkDocFolder);
                    }
                }

                // Document target order: a field named "Dokument", then the field mapped by the
                // OSDD_Dokument property, then the first field of document type. If none exists,
                // no document is stored.
                if (tbl.Fields.IsItem("Dokument"))
                {
                    tbl.Fields["Dokument"].Value = activity.OrgDocument;
                }
                else if (SetFieldValue(tbl, DokumentPropName, activity.OrgDocument) == false)
                {
                    string documentFieldName = GetDocumentFieldName();
                    if (tbl.Fields.IsItem(documentFieldName))
                    {
                        tbl.Fields[documentFieldName].Value = activity.OrgDocument;
                    }
                }
                
                tbl.Write(OrgDbNavEnum.ORGDB_NAV_NORMAL);
                // For follow-ups, the current record's AusgangsAktivitaetID is set to the ID read
                // at the start and written again.
                if (isFollowUp == true)
                {
                    tbl.Fields["AusgangsAktivitaetID"].Value = activeID;
                    tbl.Write(OrgDbNavEnum.ORGDB_NAV_NORMAL);
                }

                
            }
            catch (Exception tex)
            {
                try
                {
                    //Checking Error from Save Action
                    if (System.Runtime.InteropServices.Marshal.GetHRForException(tex) == -2147217290 && tbl != null) //error = SaveCheckError
                    {
                        string errorField = tbl.LastSaveErrorField.Name;
                        string bodyText;
                        ParserRequest pr = tbl.LastSaveErrorField.SaveCheckErrorMessagePrq;
                        if (pr != null)
                        {
                            // The field's own error expression is evaluated and placed before the
                            // generic text, for example "<evaluated message>\nUngültiger Wert im
                            // Feld 'Betreff'!".
                            string errorMessage = pr.Evaluate(OrgDbFieldEvalModesEnum.ORGDB_FIELDEVALMODE_READ) + Environment.NewLine;
                            bodyText = errorMessage + "Ungültiger Wert im Feld '" + errorField + "'!";
                        }
                        else
                        {
                            bodyText = "Ungültiger Wert im Feld '" + errorField + "'!";
                        }
                        
                        ex = new Exception(bodyText, tex);
                        return;
                    }
                }
                catch (Exception)
                {


                }
                // Every other failure is returned unchanged and logged.
                ex = tex;
                Logger.WriteErrorLog(ex, "InsertActivity procedure");
            }
        }

        #region Methods

        /// <summary>
        /// Returns true only when the table has the property and the property's value names an
        /// existing field. Otherwise nothing is written and false is returned, which lets
        /// InsertActivity try a further fallback for the document.
        /// </summary>
        private bool SetFieldValue(Table table, string propertyName, object value)
        {
            if (table.Properties.IsItem(propertyName))
            {
                string fieldName = table.Properties[propertyName].Value;
                if (table.Fields.IsItem(fieldName))
                {
                    table.Fields[fieldName].Value = value;
                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }
        }

        
        /// <summary>
        /// Checks if activeTable is an actitvitiesTable
        /// </summary>
        /// <returns></returns>
        public bool IsActiveTableActivityTable()
        {
            try
            {
                if (Server.OrgApplication.ActiveTable == null)
                {
                    return false;
                }
                Table tbl = Server.OrgApplication.ActiveTable;
                if (tbl.Properties.IsItem(CActivityPropName))
                {
                    // The comparison ignores letter case, so "true" and "True" are accepted. A
                    // missing active table, a missing property or any exception gives false.
                    if (tbl.Properties[CActivityPropName].Value.ToUpper() == "TRUE")
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }


            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Has no null check or try/catch, so it throws when no table is active.
        /// </summary>
        public bool IsActiveTableEOF()
        {
            if (Server.OrgApplication.ActiveTable.Eof)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the name of the first field of document type in field order, or an empty string
        /// when there is none. InsertActivity then finds no such field and stores no document
        /// there.
        /// </summary>
        private string GetDocumentFieldName()
        {
            foreach (Field fld in Server.OrgApplication.ActiveTable.Fields)
            {
                if (fld.Type == OrgDbFieldTypesEnum.ORGDB_FIELDTYPE_DOCUMENT)
                {
                    return fld.Name;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Checks if the active table is a document table.
        /// </summary>
        /// <returns></returns>
        public bool IsActiveTableDocumentTable()
        {
            try
            {
                if (Server.OrgApplication.ActiveTable == null)
                {
                    return false;
                }
                Table tbl = Server.OrgApplication.ActiveTable;
                bool containsDocument = false;
                foreach (Field fld in tbl.Fields)
                {
                    if (fld.Type == OrgDbFieldTypesEnum.ORGDB_FIELDTYPE_DOCUMENT)
                    {
                        containsDocument = true;
                    }
                }
                if (containsDocument == false)
                {
                    return false;
                }
                if (tbl.Fields.IsItem("Betreff"))
                {
                    return true;
                }
                else if (tbl.Properties.IsItem(CPropBetreffName))
                {
                    string fieldName = tbl.Properties[CPropBetreffName].Value;
                    if (tbl.Fields.IsItem(fieldName))
                    {
                        return true;
                    }
                    return false;
                }
                
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        
        /// <summary>
        /// Returns true only for the exact, case-sensitive value "FALSE". A missing property or a
        /// non-string value gives false, which means the document is stored in the database. Unlike
        /// the checks above, this throws when no table is active.
        /// </summary>
        public static bool IsDocumentSaveAsLinked()
        {
            Table activeTable = Server.OrgApplication.ActiveTable;

                if (activeTable.Properties.IsItem(CSaveDocInDbPropName))
                {
                    string propValue = activeTable.Properties[CSaveDocInDbPropName].Value as string;
                    if (propValue != null && propValue == "FALSE")
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
        }

        /// <summary>
        /// Evaluates the expression text in the table's ItemExpression property through the parser.
        /// A null table or a failed evaluation gives an empty string, and a non-string result gives
        /// null. A missing property returns the literal text "ItemExpression Not Found", so callers
        /// must tell that apart from a real result.
        /// </summary>
        public string GetItemExpressionEvaluation(Table table)
        {
            if(table == null)
            {
                return string.Empty;
            }

            string evaluation;
            if (table.Properties.IsItem("ItemExpression"))
            {
                try
                {
                    dynamic query = table.Properties["ItemExpression"].Value;
                    ParserRequest request = Server.ODB.Parser.CreateRequest(query);
                    evaluation = request.Evaluate(OrgDbFieldEvalModesEnum.ORGDB_FIELDEVALMODE_READ) as string;
                }
                catch (Exception)
                {

                    evaluation = string.Empty;
                }
                
            }
            else
            {
                return "ItemExpression Not Found";
            }
            return evaluation;
        }

        /// <summary>
        /// A missing master gives false, not true, and so does any exception, such as when no table
        /// is active.
        /// </summary>
        public bool IsMasterTableEOF()
        {
            try
            {
                if (Server.OrgApplication.ActiveTable.ActiveMaster == null)
                {
                    return false;
                }
                else if (Server.OrgApplication.ActiveTable.ActiveMaster.Eof)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion Methods
    }
}
