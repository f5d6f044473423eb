using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Autodesk.iLogic.UiBuilder
{
    /// <summary>
    /// Covers a form with a plain themed panel while its controls are built, so the half-built
    /// layout is never seen; removed once the form is shown.
    /// </summary>
    internal sealed class FormCover
    {
        private readonly Form form;
        private readonly Action<XtraUserControl> applyTheme;
        private XtraUserControl cover;

        internal FormCover(Form form, Action<XtraUserControl> applyTheme)
        {
            this.form = form;
            this.applyTheme = applyTheme;
        }

        internal void Apply()
        {
            if (cover != null)
                return;
            cover = new XtraUserControl { Bounds = form.ClientRectangle };
            applyTheme?.Invoke(cover);
            form.Controls.Add(cover);
            cover.BringToFront();
        }

        internal void Remove()
        {
            if (cover == null)
                return;
            form.Controls.Remove(cover);
            cover.Dispose();
            cover = null;
        }

        /// <summary>Keeps the cover over the whole client area while the form is resized.</summary>
        internal void OnResizeForm()
        {
            if (cover != null)
            {
                cover.Bounds = form.ClientRectangle;
                cover.BringToFront();
            }
        }
    }
}
