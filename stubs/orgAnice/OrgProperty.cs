// Stand-in for the orgAnice host (not rebuilt): a table property.
namespace orgAnice
{
    /// <summary>
    /// A property of an <see cref="OrgTable"/>.
    /// </summary>
    public class OrgProperty : Interop.DbServer.Property
    {
        public OrgProperty(object value)
        {
            Value = value;
        }

        public dynamic Value { get; set; }
    }
}
