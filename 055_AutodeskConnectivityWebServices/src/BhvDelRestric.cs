namespace Autodesk.Connectivity.WebServices
{
    // Why a behavior (e.g. a category) cannot be deleted: the server's restriction code.
    public partial class BhvDelRestric
    {
        public int Code { get; set; }
    }
}
