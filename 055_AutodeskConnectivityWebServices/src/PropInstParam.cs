namespace Autodesk.Connectivity.WebServices
{
    // A property value to set on an entity: the property definition and the value.
    public partial class PropInstParam
    {
        public long PropDefId { get; set; }

        public object Val { get; set; }
    }

    // The property values to set on one entity.
    public partial class PropInstParamArray
    {
        public PropInstParam[] Items { get; set; }
    }
}
