// Stands in for the DevExpress WinForms suite: DevExpress.XtraEditors.ButtonEdit and its repository item, built on WinForms (only the members the parts call).
namespace DevExpress.XtraEditors
{
    /// <summary>A text editor that may carry buttons; the base of the suite's drop-down editors.</summary>
    public partial class ButtonEdit : TextEdit
    {
        protected override DevExpress.XtraEditors.Repository.RepositoryItemTextEdit CreateRepositoryItem()
        {
            return new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
        }

        public new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit Properties
        {
            get { return (DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)base.Properties; }
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
    }
}
