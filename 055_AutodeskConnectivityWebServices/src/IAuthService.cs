/*
 * Declares password sign-in for a Vault server, where each SignIn variant takes a user name,
 * password and previous session id and returns a Session. GetSession and SignOut take the session
 * id as a string. SignIn2 is the only variant without a knowledge vault name, and
 * SignInWithLicense also takes an Autodesk ID token.
 */
using System.CodeDom.Compiler;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using SC = System.ComponentModel;

namespace Autodesk.Connectivity.WebServices
{
	public interface IAuthService
	{
		void ChangeVaultAccountPassword(string userName, string oldpassword, string newpassword);
		Session GetSession(string sessionId);
		Session SignIn(string userName, string userPassword, string knowledgeVault, string oldSessionId);
		Session SignIn2(string userName, string userPassword, string oldSessionId);
		Session SignInGetLicense(string userName, string userPassword, string knowledgeVault, string oldSessionId);
		Session SignInReadOnly(string userName, string userPassword, string knowledgeVault, string oldSessionId);
		Session SignInWithLicense(string autodeskIdToken, string userName, string userPassword, string knowledgeVault, string oldSessionId);
		void SignOut(string sessionId);
	}
}
