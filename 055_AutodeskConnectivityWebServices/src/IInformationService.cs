/*
 * Declares queries for the server name and for facilities and products, each offered in a
 * supported and a system variant.
 */
namespace Autodesk.Connectivity.WebServices
{
    public interface IInformationService
    {
        string GetServerName( );

        Facility[] GetSupportedFacilities( );

        Product[] GetSupportedProducts( );

        Facility[] GetSystemFacilities( );

        Product[] GetSystemProducts( );
    }
}
