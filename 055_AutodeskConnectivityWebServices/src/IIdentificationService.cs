/*
 * Declares one call that returns the server's identities as a ServerIdentities object.
 */
namespace Autodesk.Connectivity.WebServices
{
    public interface IIdentificationService
    {
        ServerIdentities GetServerIdentities( );
    }
}
