using System.Windows.Forms;
using AcMapThemeUtilMgd;

namespace Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls
{
    /// <summary>
    /// A tree view that follows the host's colour theme when it is theme supportable: it takes the
    /// theme's colours and, through <see cref="RefreshImageList"/>, the themed image list, and
    /// refreshes both when the theme changes.
    /// </summary>
    public class AcMapThemedTreeViewMgd : System.Windows.Forms.TreeView, IThemeChange
    {
        private bool isThemeSupportable;

        public AcMapThemedTreeViewMgd()
        {
            Register();
        }

        /// <summary>
        /// Whether the tree shows the host's theme; setting it refreshes colours and images.
        /// </summary>
        public bool IsThemeSupportable
        {
            get { return isThemeSupportable; }
            set
            {
                isThemeSupportable = value;
                OnThemeChanged();
            }
        }

        /// <summary>
        /// Puts the image list that fits <see cref="IsThemeSupportable"/> on the tree; derived trees
        /// say which list that is.
        /// </summary>
        protected virtual void RefreshImageList()
        {
        }

        public void Register()
        {
            AcMapThemeReactor.Instance.AddSubscriber(this);
        }

        public void Unregister()
        {
            AcMapThemeReactor.Instance.RemoveSubscriber(this);
        }

        public void OnThemeChanged()
        {
            if (isThemeSupportable)
            {
                BackColor = AcMapCurrentTheme.ListViewBackgroundColor;
                ForeColor = AcMapCurrentTheme.ControlTextColor;
            }
            RefreshImageList();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Unregister();
            }
            base.Dispose(disposing);
        }
    }
}
