namespace Autodesk.Connectivity.WebServices
{
    // The kind of a parent/child link between file versions.
    public partial class FileAssocLite
    {
        public AssociationType Typ { get; set; }
    }
}
