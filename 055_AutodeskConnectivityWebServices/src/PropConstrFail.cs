namespace Autodesk.Connectivity.WebServices
{
    // A property value that breaks one of its definition's constraints: the constraint and its value.
    public partial class PropConstrFail
    {
        public PropConstrTyp PropConstrFailTyp { get; set; }

        public string Val { get; set; }
    }
}
