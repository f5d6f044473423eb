/*
 * Base class for page logic that keeps the Application it was given. Because it derives from
 * MarshalByRefObject, it can be used across application domains through a proxy.
 */
namespace Autodesk.Map.IM.Forms.Web
{
    public class PageLogic : System.MarshalByRefObject, System.IDisposable
    {
        private Application mApplication;

        public PageLogic(Application application)
        {
            mApplication = application;
        }

        public void Dispose()
        {
        }

        protected Application Application
        {
            get
            {
                return mApplication;
            }
        }
    }
}
