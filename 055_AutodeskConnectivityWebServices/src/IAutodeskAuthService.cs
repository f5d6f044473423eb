/*
 * Offers the same sign-in variants as IAuthService, each returning a Session, but authenticates
 * with an Autodesk ID token instead of a user name and password. As there, SignIn2 omits the
 * knowledge vault name.
 */
using System.CodeDom.Compiler;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using SC = System.ComponentModel;

namespace Autodesk.Connectivity.WebServices
{
	public interface IAutodeskAuthService
	{
		Session SignIn(string autodeskIdToken, string knowledgeVault, string oldSessionId);
		Session SignIn2(string autodeskIdToken, string oldSessionId);
		Session SignInGetLicense(string autodeskIdToken, string knowledgeVault, string oldSessionId);
		Session SignInReadOnly(string autodeskIdToken, string knowledgeVault, string oldSessionId);
		Session SignInWithLicense(string autodeskIdToken, string knowledgeVault, string oldSessionId);
	}
}
