// Stands in for the DevExpress WinForms suite: DevExpress.XtraEditors.BaseEdit, built on WinForms (only the members the parts call).
namespace DevExpress.XtraEditors
{
    /// <summary>An editor whose settings are held by its repository item.</summary>
    public abstract partial class BaseEdit : BaseControl
    {
        public DevExpress.XtraEditors.Repository.RepositoryItem Properties { get { return GetProperties(); } }

        protected abstract DevExpress.XtraEditors.Repository.RepositoryItem GetProperties();
    }
}
