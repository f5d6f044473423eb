using System.Windows.Forms;
using Autodesk.iLogic.Runtime;
using DevExpress.XtraEditors;

namespace Autodesk.iLogic.UiBuilder
{
    /// <summary>
    /// The form editor's dialog, of which one is open at a time. Only what the element views ask
    /// of it stands here: the open dialog, its preview form and its screen scaling.
    /// </summary>
    internal class ModelUiEditorDialog : XtraForm
    {
        private DpiConverter dpiConverter;

        internal ModelUiEditorDialog()
        {
            Instance = this;
        }

        /// <summary>The open editor dialog; null when none is open.</summary>
        internal static ModelUiEditorDialog Instance { get; private set; }

        /// <summary>The scaling of the open dialog's screen, else of the primary screen.</summary>
        internal static DpiConverter DpiConverter
        {
            get
            {
                if (Instance == null)
                    return new DpiConverter();
                return Instance.dpiConverter ??= new DpiConverter(Instance);
            }
        }

        /// <summary>The form the dialog previews while the user edits it.</summary>
        internal DynamicForm PreviewForm { get; set; }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (Instance == this)
                Instance = null;
        }
    }
}
