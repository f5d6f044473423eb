namespace Autodesk.Connectivity.WebServices
{
    // A permission the server grants a user or role, by its id.
    public partial class Permis
    {
        public long Id { get; set; }
    }
}
