using System.ComponentModel;

namespace Autodesk.Map.IM.Forms.OptionPages
{
    /// <summary>
    /// A page of the application's options on the logical forms: the options dialog starts it as a
    /// plug-in of the application (its tbp entry, Type="ApplicationOptionPage") and shows it with the
    /// application's settings (<see cref="Base.OptionPageBase.Application"/>).
    /// </summary>
    [ToolboxItem(false)]
    public class ApplicationOptionPage : Base.OptionPageBase, Interfaces.IPlugIn
    {
        private PlugIn mPlugIn;

        public PlugIn PlugIn
        {
            get { return mPlugIn; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInInit(Interfaces.IPlugInHost host, string className, PlugIn plugInDefinition)
        {
            mPlugIn = plugInDefinition;
        }

        public void PlugInInitEvents()
        { }

        public void PlugInDeregisterEvents()
        { }

        public virtual bool LicenseAvailable()
        {
            return true;
        }

        public virtual bool IsPlugInAvailable
        {
            get { return true; }
        }
    }
}
