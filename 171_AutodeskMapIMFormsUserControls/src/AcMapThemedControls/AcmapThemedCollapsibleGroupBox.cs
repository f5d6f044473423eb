/*
 * Collapsible group box whose header and frame colors come from the current theme. The constructor
 * turns on the base class's theme flag, copies the theme header colors into the base properties
 * and subscribes to the theme reactor, and each theme change copies them again. DrawGroupBox
 * replaces the base drawing: it draws the frame only while expanded, then passes a header text
 * color chosen from Enabled to the base helper.
 */
using System;
using System.Drawing;
using Autodesk.Map.IM.Forms.UserControls.CollapsibleGroupBox;
using AcMapThemeUtilMgd;

namespace Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls
{
    /// <summary>
    /// AcMapThemedCollapsibleGroupBox
    /// </summary>
    public class AcMapThemedCollapsibleGroupBox : CollapsibleGroupBoxDesktop, IThemeChange, IDisposable
    {
        #region --- Constructor ---

        /// <summary>
        /// Constructor
        /// </summary>
        public AcMapThemedCollapsibleGroupBox()
        {
            IsThemeSupportable = true;
            RefreshForTheme();
            Register();
        }
        #endregion

        #region --- Protected Method ---

        /// <inheritdoc/>
        protected override void DrawGroupBox(Graphics g)
        {
            // border should not be drawn when groupbox is collapsed
            if (!IsCollapsed)
            {
                // The frame color reuses button theme entries: the hover background when enabled
                // and the click background when disabled. The frame starts at the left padding.
                Color borderColor = Enabled ? AcMapCurrentTheme.ButtonHoverBackgroundColor : AcMapCurrentTheme.ButtonClickBackgroundColor;
                AcMapGroupBoxRenderer.DrawGroupBoxBorder(g, borderColor, Text, Font, ClientRectangle, new Point(Padding.Left, 0));
            }

            // When disabled, the theme's disabled text color is passed to the helper, and
            // HeaderTextColor itself stays unchanged.
            Color textColor = Enabled ? HeaderTextColor : AcMapCurrentTheme.ControlDisabledTextColor;
            DrawGroupBoxHelper(g, textColor);
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing the subscription on managed disposal stops theme changes from reaching
                // this instance.
                Unregister();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region --- Private Method --- 

        private void RefreshForTheme()
        {
            HeaderTextColor = AcMapCurrentTheme.ControlTextColor;
            HeaderBackgroundColorExpanded = AcMapCurrentTheme.CollapsibleGroupBoxHeaderBackgroundColor;
            // Expanded and collapsed headers get the same background color, so collapsing does not
            // change the header fill.
            HeaderBackgroundColorCollapsed = AcMapCurrentTheme.CollapsibleGroupBoxHeaderBackgroundColor;
        }
        #endregion

        #region --- Implement Interface ---

        /// <inheritdoc/>
        public void Register()
        {
            AcMapThemeReactor.Instance.AddSubscriber(this);
        }

        /// <inheritdoc/>
        public void Unregister()
        {
            AcMapThemeReactor.Instance.RemoveSubscriber(this);
        }

        /// <inheritdoc/>
        public void OnThemeChanged()
        {
            RefreshForTheme();
        }
        #endregion
    }
}
