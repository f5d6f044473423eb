// Stands in for the DevExpress WinForms suite: settings of DevExpress.XtraEditors.Repository.RepositoryItem and RepositoryItemTextEdit (only the members the parts call).
namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem
    {
        /// <summary>Whether the editor may be cleared to no value.</summary>
        public DevExpress.Utils.DefaultBoolean AllowNullInput { get; set; }
    }

    public partial class RepositoryItemTextEdit
    {
        private DevExpress.XtraEditors.Mask.MaskProperties m_mask;

        /// <summary>The text shown while the editor holds no value.</summary>
        public string NullText { get; set; }

        /// <summary>The most characters the editor takes (0: no limit).</summary>
        public int MaxLength { get; set; }

        public DevExpress.XtraEditors.Mask.MaskProperties Mask
        {
            get { return m_mask ?? (m_mask = new DevExpress.XtraEditors.Mask.MaskProperties()); }
        }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType
    {
        None,
        Numeric,
        DateTimeAdvancingCaret
    }

    /// <summary>How an editor's text is masked and shown.</summary>
    public partial class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; }
        public bool UseMaskAsDisplayFormat { get; set; }
    }
}
