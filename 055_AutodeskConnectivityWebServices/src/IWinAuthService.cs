/*
 * Defines five sign-in variants, each taking an old session id and returning a Session: plain,
 * read-only, license-getting, with an identity token, and one without a vault name.
 */
using Autodesk.Connectivity.WebServicesTools;

namespace Autodesk.Connectivity.WebServices
{
  public interface IWinAuthService
  {
    Session SignIn(string knowledgeVault, string oldSessionId);
    Session SignIn2(string oldSessionId);
    Session SignInGetLicense(string knowledgeVault, string oldSessionId);
    Session SignInReadOnly(string knowledgeVault, string oldSessionId);
    Session SignInWithLicense(string autodeskIdToken, string knowledgeVault, string oldSessionId);
  }
}
