/*
 * Wraps a DevExpress XtraForm in the shared dialog behavior of the base adapter; each constructor
 * overload passes null for what it omits and chains to the four-argument form.
 */
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Autodesk.DataManagement.Client.Framework.Forms.Settings;

namespace Autodesk.DataManagement.Client.Framework.Forms.Dialogs
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public class XtraCommonDialogBehaviorAdapter : CommonDialogBehaviorAdapter
    {
        public XtraCommonDialogBehaviorAdapter(XtraForm dlg)
            : this(dlg, null, null, null)
        {
            // Only this dialog-only overload changes diagnostic suppression, and it does so after
            // the chained constructors have run.
            this.SuppressDiagnostics = Diagnostics.None;
        }

        public XtraCommonDialogBehaviorAdapter(XtraForm dlg, Control helpButton, WindowSettings windowSettings = null)
            : this(dlg, helpButton, null, windowSettings)
        { }

        public XtraCommonDialogBehaviorAdapter(XtraForm dlg, string persistenceKey)
            : this(dlg, null, persistenceKey, null)
        { }

        /// <summary>
        /// Since every overload ends here, each adapted form gets its font replaced by the system
        /// default font.
        /// </summary>
        public XtraCommonDialogBehaviorAdapter(XtraForm dlg, Control helpButton, string persistenceKey, WindowSettings windowSettings = null)
            : base(dlg, helpButton, persistenceKey, windowSettings)
        {
            //< Default XtraForm font (Tahoma) causes glyph problems.
            //  Set to the default user font to avoid.
            dlg.Font = System.Drawing.SystemFonts.DefaultFont;
            return;
        }
    }
}
