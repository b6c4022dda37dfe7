// Stand-in for the orgAnice host (not rebuilt): an expression prepared for evaluation.
using System.Runtime.InteropServices;
using orgAnice.Interop.DbServer;

namespace orgAnice
{
    /// <summary>
    /// A request of the <see cref="OrgParser"/>.
    /// </summary>
    public class OrgParserRequest : ParserRequest
    {
        private readonly OrgParser _parser;
        private readonly string _expression;

        public OrgParserRequest(OrgParser parser, string expression)
        {
            _parser = parser;
            _expression = expression;
        }

        public dynamic Evaluate(OrgDbFieldEvalModesEnum Mode = OrgDbFieldEvalModesEnum.ORGDB_FIELDEVALMODE_READ)
        {
            string result = _parser.Evaluate(_expression, out int errorPosition);
            if (errorPosition != -1)
            {
                throw new COMException("Der Ausdruck '" + _expression + "' ist ungültig.");
            }
            return result;
        }
    }
}
