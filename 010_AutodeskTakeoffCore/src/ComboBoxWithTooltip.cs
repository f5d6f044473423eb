using System.Windows.Forms;

namespace Autodesk.Takeoff.Core
{
    /// <summary>
    /// A combo box whose selected entry's full text is its tooltip, for entries such as long
    /// template paths that the box cuts off; entries named in ExcludeString (dividers) get none.
    /// </summary>
    public class ComboBoxWithTooltip : ComboBox
    {
        private readonly ToolTip mToolTip = new ToolTip();

        public string[] ExcludeString { get; set; }

        protected override void OnSelectedIndexChanged(System.EventArgs e)
        {
            string text = SelectedItem == null ? string.Empty : SelectedItem.ToString();
            if (ExcludeString != null && System.Array.IndexOf(ExcludeString, text) >= 0)
            {
                text = string.Empty;
            }
            mToolTip.SetToolTip(this, text);
            base.OnSelectedIndexChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mToolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
