// Stand-in for the orgAnice host (not rebuilt): a field that reads and writes the current record of its table.
using System;
using orgAnice.Interop.DbServer;

namespace orgAnice
{
    /// <summary>
    /// A field of an <see cref="OrgTable"/>.
    /// </summary>
    public class OrgField : Field
    {
        private readonly OrgTable _table;

        public OrgField(OrgTable table, string name, OrgDbFieldTypesEnum type)
        {
            _table = table;
            Name = name;
            Type = type;
        }

        public string Name { get; set; }

        public OrgDbFieldTypesEnum Type { get; private set; }

        public dynamic Value
        {
            get { return _table.GetValue(Name); }
            set { _table.SetValue(Name, value); }
        }

        /// <summary>
        /// The save check of the field: a record whose value it refuses is not saved.
        /// </summary>
        public Func<object, bool> SaveCheck { get; set; }

        public ParserRequest SaveCheckErrorMessagePrq { get; set; }
    }
}
