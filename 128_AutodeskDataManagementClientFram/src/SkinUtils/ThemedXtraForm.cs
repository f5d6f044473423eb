/*
 * Base form that applies the current WinFormsTheme to itself and to its bar manager when it loads,
 * and again on every theme change if a subclass opts in.
 */
#region "Imports"
using DevExpress.XtraBars;
using DevExpress.XtraBars.Localization;
using System;
using DevExpress.XtraEditors;
#endregion


namespace Autodesk.DataManagement.Client.Framework.Forms.SkinUtils
{
    /// <summary>
    /// Themed version of DevExpress Xtra form.
    /// </summary>
    public class ThemedXtraForm : XtraForm, IThemed
    {
        /// <summary>
        /// Bound to this form on load unless a subclass replaces it through the setter, which also
        /// turns that binding off.
        /// </summary>
        BarManager m_barManager = new BarManager();

        protected BarManager BarManager
        {
            get
            {
                return m_barManager;
            }
            set
            {
                m_barManager = value;
                m_useDefaultBarManager = false;
            }
        }

        bool m_useDefaultBarManager = true;

        /// <summary>
        /// Must be set before Load fires, because the theme-change subscription is made only there.
        /// </summary>
        protected bool AddThemeChangedHandler
        {
            get;
            set;
        }

        protected ThemedXtraForm()
        {
            // subscribe to events
            Load += ThemedXtraForm_Load;
        }

        private void ThemedXtraForm_Load(object sender, EventArgs e)
        {
            if (Autodesk.DataManagement.Client.Framework.Library.DesignMode)
                return;

            if (m_barManager == null)
                return;

            if (m_useDefaultBarManager)
                m_barManager.Form = this;

            // Ensures a controller exists, because OnApplyTheme styles it.
            if (m_barManager.Controller == null)
                m_barManager.Controller = new DevExpress.XtraBars.BarAndDockingController();

            // force to apply the global settings on startup.
            OnApplyTheme(this, EventArgs.Empty);
            // register theme manager event to change UI
            if (AddThemeChangedHandler)
                System.Windows.WeakEventManager<WinFormsTheme, EventArgs>.AddHandler(WinFormsTheme.Instance, "OnApplyTheme", OnApplyTheme);
        }

        /// <summary>
        /// Skips disposed forms; the weak subscription lets the form be collected, but a form that
        /// is disposed and not yet collected can still receive the event.
        /// </summary>
        protected virtual void OnApplyTheme(object sender, EventArgs e)
        {
            if (!IsDisposed)
            {
                WinFormsTheme.Instance.ApplyThemeToLookAndFeel(m_barManager.Controller);
                WinFormsTheme.Instance.ApplyThemeToForm(this);
            }
        }
    }
}
