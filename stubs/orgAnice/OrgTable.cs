// Stand-in for the orgAnice host (not rebuilt): a table with fields, properties and records in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using orgAnice.Interop.DbServer;

namespace orgAnice
{
    /// <summary>
    /// A table: its records, the current record and the edit buffer the fields read and write.
    /// </summary>
    public class OrgTable : Table
    {
        /// <summary>
        /// HRESULT of a save that a field's save check refused.
        /// </summary>
        public const int SaveCheckError = -2147217290;

        private readonly OrgFields _fields = new OrgFields();
        private readonly OrgProperties _properties = new OrgProperties();
        private Dictionary<string, object> _buffer = NewRecord();
        private int _position = -1;

        public OrgTable(string title)
        {
            Title = title;
        }

        public string Title { get; set; }

        public Fields Fields
        {
            get { return _fields; }
        }

        public Properties Properties
        {
            get { return _properties; }
        }

        /// <summary>
        /// The saved records, in the order they were inserted.
        /// </summary>
        public List<Dictionary<string, object>> Records { get; } = new List<Dictionary<string, object>>();

        public bool Eof
        {
            get { return _position < 0; }
        }

        /// <summary>
        /// The master table this table's records belong to.
        /// </summary>
        public OrgTable Master { get; set; }

        public Table ActiveMaster
        {
            get { return Master; }
        }

        public Table PrimaryMaster
        {
            get { return Master; }
        }

        public Field LastSaveErrorField { get; private set; }

        /// <summary>
        /// A new record with the default value of each field.
        /// </summary>
        [IndexerName("DefaultRecord")]
        public Array this[bool bStrict]
        {
            get { return new object[_fields.Count]; }
        }

        /// <summary>
        /// Loads the values of a record (in field order) into the edit buffer.
        /// </summary>
        public object Record
        {
            set
            {
                Array values = (Array)value;
                _buffer = NewRecord();
                int i = 0;
                foreach (Field field in _fields)
                {
                    _buffer[field.Name] = values.GetValue(i++);
                }
            }
        }

        public OrgField AddField(string name, OrgDbFieldTypesEnum type = OrgDbFieldTypesEnum.ORGDB_FIELDTYPE_BSTR)
        {
            OrgField field = new OrgField(this, name, type);
            _fields.Add(name, field);
            return field;
        }

        public void AddProperty(string name, object value)
        {
            _properties.Add(name, new OrgProperty(value));
        }

        /// <summary>
        /// Saves the edit buffer into the current record.
        /// </summary>
        public void Write(OrgDbNavEnum Nav = OrgDbNavEnum.ORGDB_NAV_NORMAL)
        {
            if (Eof)
            {
                throw new COMException("Die Tabelle '" + Title + "' hat keinen aktuellen Datensatz.");
            }
            CheckSave();
            Records[_position] = new Dictionary<string, object>(_buffer, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Saves the edit buffer as a new record, which becomes the current one; an empty ID field gets the next ID.
        /// </summary>
        public void Insert(OrgDbNavEnum Nav = OrgDbNavEnum.ORGDB_NAV_NORMAL)
        {
            if (_fields.IsItem("ID") && string.IsNullOrEmpty(Convert.ToString(GetValue("ID"))))
            {
                SetValue("ID", (Records.Count + 1).ToString("D8"));
            }
            CheckSave();
            Records.Add(new Dictionary<string, object>(_buffer, StringComparer.OrdinalIgnoreCase));
            _position = Records.Count - 1;
        }

        public string get_DisplayName(OrgDbDisplayNameEnum Options = OrgDbDisplayNameEnum.ORGDB_DISPLAYNAME_NORMAL)
        {
            return Title;
        }

        internal object GetValue(string fieldName)
        {
            object value;
            return _buffer.TryGetValue(fieldName, out value) ? value : null;
        }

        internal void SetValue(string fieldName, object value)
        {
            _buffer[fieldName] = value;
        }

        private void CheckSave()
        {
            OrgField refused = _fields.Cast<OrgField>().FirstOrDefault(field => field.SaveCheck != null && !field.SaveCheck(GetValue(field.Name)));
            if (refused != null)
            {
                LastSaveErrorField = refused;
                throw new COMException("Der Datensatz kann nicht gespeichert werden.", SaveCheckError);
            }
        }

        private static Dictionary<string, object> NewRecord()
        {
            return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }
    }
}
