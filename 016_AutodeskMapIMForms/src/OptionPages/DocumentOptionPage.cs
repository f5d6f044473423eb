using System.ComponentModel;

namespace Autodesk.Map.IM.Forms.OptionPages
{
    /// <summary>
    /// A page of a document's options on the logical forms: the options dialog starts it as a
    /// plug-in of the document (its tbp entry) and shows it with the document it was started for.
    /// </summary>
    [ToolboxItem(false)]
    public class DocumentOptionPage : Base.OptionPageBase, Interfaces.IPlugIn
    {
        private Document mDocument;
        private PlugIn mPlugIn;

        /// <summary>
        /// The document whose options the page shows.
        /// </summary>
        [Browsable(false)]
        public Document Document
        {
            get { return mDocument; }
        }

        public PlugIn PlugIn
        {
            get { return mPlugIn; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInInit(Interfaces.IPlugInHost host, string className, PlugIn plugInDefinition)
        {
            mDocument = (Document)host;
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
