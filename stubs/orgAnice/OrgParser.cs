// Stand-in for the orgAnice host (not rebuilt): a parser for string literals and Table.Field references joined with &.
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using orgAnice.Interop.DbServer;

namespace orgAnice
{
    /// <summary>
    /// Checks and evaluates expressions such as <c>"Dokumente\" &amp; Adressen.Name</c>.
    /// </summary>
    public class OrgParser : Parser
    {
        private static readonly Regex Operand = new Regex("\\G\\s*(?:\"(?<text>[^\"]*)\"|(?<table>\\w+)\\.(?<field>\\w+))\\s*(?<next>&|$)");

        private readonly OrgDatabase _database;

        public OrgParser(OrgDatabase database)
        {
            _database = database;
        }

        public ParserRequest CreateRequest(string Expression, OrgDbCreateRequestEnum Options = OrgDbCreateRequestEnum.ORGDB_CREATEREQUEST_NORMAL)
        {
            if (Options == OrgDbCreateRequestEnum.ORGDB_CREATEREQUEST_NORMAL && CheckExpression(Expression, out _) != -1)
            {
                throw new COMException("Der Ausdruck '" + Expression + "' ist ungültig.");
            }
            return new OrgParserRequest(this, Expression);
        }

        /// <summary>
        /// Returns -1 for a valid expression, else the position of the error (and 1 as <paramref name="Error"/>).
        /// </summary>
        public int CheckExpression(string Expression, out int Error)
        {
            Evaluate(Expression, out int errorPosition);
            Error = errorPosition == -1 ? 0 : 1;
            return errorPosition;
        }

        /// <summary>
        /// Evaluates <paramref name="expression"/> on the current records; null with the error position if it is invalid.
        /// </summary>
        internal string Evaluate(string expression, out int errorPosition)
        {
            StringBuilder result = new StringBuilder();
            int position = 0;
            while (true)
            {
                Match operand = Operand.Match(expression, position);
                Field field = operand.Success && operand.Groups["table"].Success
                    ? FindField(operand.Groups["table"].Value, operand.Groups["field"].Value)
                    : null;
                if (!operand.Success || (operand.Groups["table"].Success && field == null))
                {
                    errorPosition = position;
                    return null;
                }

                result.Append(field == null ? operand.Groups["text"].Value : Convert.ToString((object)field.Value));
                position = operand.Index + operand.Length;
                if (operand.Groups["next"].Value != "&")
                {
                    errorPosition = -1;
                    return result.ToString();
                }
            }
        }

        private Field FindField(string tableTitle, string fieldName)
        {
            OrgTable table = _database.Tables.FirstOrDefault(t => string.Equals(t.Title, tableTitle, StringComparison.OrdinalIgnoreCase));
            return table != null && table.Fields.IsItem(fieldName) ? table.Fields[fieldName] : null;
        }
    }
}
