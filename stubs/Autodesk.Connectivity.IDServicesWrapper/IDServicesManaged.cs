// Stands in for the Autodesk account sign-in services (a native single-sign-on library). No
// sign-in service can be had: nobody is ever signed in, sign-in is refused and no token is given.
using System;

namespace Autodesk.Connectivity.IDServicesWrapper
{
    public sealed class IDServicesManaged
    {
        private static readonly IDServicesManaged m_instance = new IDServicesManaged();

        private IDServicesManaged()
        {
        }

        public static IDServicesManaged GetInstance()
        {
            return m_instance;
        }

        public void Initialize(int endpointType, IntPtr parentWindow)
        {
        }

        public UserInfo GetUserInfo()
        {
            return new UserInfo();
        }

        public bool IsLoggedIn()
        {
            return false;
        }

        public bool IsLoginValid()
        {
            return false;
        }

        public string GetOAuth2AccessToken()
        {
            return null;
        }

        public bool LogIn()
        {
            return false;
        }

        public bool LogOut()
        {
            return false;
        }
    }

    /// <summary>The signed-in account: none, so all empty.</summary>
    public sealed class UserInfo
    {
        public string Id { get { return null; } }
        public string Email { get { return null; } }
        public string Name { get { return null; } }
    }
}
