namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Base of the report plug-ins (plug-in type ReportPlugIn) that the report dialog lists for a
    /// dialog: it adds, edits, removes and prints the reports of its report type.
    /// </summary>
    public abstract class ReportPlugIn
    {
        private Dialog mDialog;
        private string mClassName;
        private PlugIn mPlugIn;

        /// <summary>
        /// Called by the report dialog once after creating the plug-in.
        /// </summary>
        public void PlugInInit(Dialog dialog, string className, PlugIn plugInDefinition)
        {
            mDialog = dialog;
            mClassName = className;
            mPlugIn = plugInDefinition;
        }

        /// <summary>
        /// The dialog whose records the reports print.
        /// </summary>
        public Dialog Dialog => mDialog;

        public string ClassName => mClassName;

        public PlugIn PlugIn => mPlugIn;

        /// <summary>
        /// Adds a report of this type to the dialog.
        /// </summary>
        public virtual void Add()
        {
        }

        public virtual void Edit(long id)
        {
        }

        /// <summary>
        /// Called before the report with this id is removed.
        /// </summary>
        public virtual void Removing(long id)
        {
        }

        public virtual void Print(long id, string filter)
        {
        }

        /// <summary>
        /// The menu text of the report type; empty gives no menu entry.
        /// </summary>
        public virtual string Text()
        {
            return "";
        }
    }
}
