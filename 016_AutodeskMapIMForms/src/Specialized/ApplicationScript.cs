/*
 * Base for scripts run against an Application. Init stores the application, which makes the
 * Application property available, and then calls the overridable Main. Main does nothing unless a
 * subclass overrides it.
 */
namespace Autodesk.Map.IM.Forms.Specialized;

public class ApplicationScript
{
    #region " Declaration "
    private Application mApplication;
    #endregion
    #region " Lifetime "
    public ApplicationScript()
    {
    }
    #endregion
    #region " Methods "
    public void Init(Application application)
    {
        mApplication = application;
        Main();
    }

    public virtual void Main()
    {
    }
    #endregion
    #region " Properties "
    public Application Application
    {
        get
        {
            return mApplication;
        }
    }
    #endregion
}
