/*
 * Exposes a signed-in Autodesk account's identity, its login state and an access token.
 */
namespace Autodesk.Connectivity.WebServices
{
	public interface IAutodeskAccount
	{
		string GetAccessToken();

		string AccountId { get; }

		string AccountEmail { get; }

		string AccountDisplayName { get; }

		bool IsLoggedIn { get; }

		bool IsLoginValid { get; }
	}
}
