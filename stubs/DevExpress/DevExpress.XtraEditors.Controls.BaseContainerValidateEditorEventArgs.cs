// Stands in for the DevExpress WinForms suite: DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs (only the members the parts call).
using System;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>The value an editor is about to store; a handler may change it or mark it invalid.</summary>
    public partial class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value)
        {
            Value = value;
            Valid = true;
        }

        public object Value { get; set; }
        public bool Valid { get; set; }
        public string ErrorText { get; set; }
    }
}
