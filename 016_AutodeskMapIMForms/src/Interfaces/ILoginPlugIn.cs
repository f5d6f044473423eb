/*
 * Login plug-in that is initialized with an Application, terminated, and asked for LoginInfo by
 * login name.
 */
namespace Autodesk.Map.IM.Forms.Interfaces;

public interface ILoginPlugIn
{
    bool Initialize(Application Application);
    void Terminate();
    LoginInfo GetLoginInfo(string loginName);
}
