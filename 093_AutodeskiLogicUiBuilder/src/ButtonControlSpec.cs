/*
 * Builds a DevExpress SimpleButton from a spec holding an optional bitmap and a flag for showing
 * text, and attaches the button's Click to the shared ButtonClick handler. It also sets up the
 * button's layout item, which shows no caption and centers the button.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using System.Drawing;

namespace Autodesk.iLogic.UiBuilder
{
    /// <summary>
    /// Abstract class that is used by all button controls.
    /// </summary>
    public abstract class ButtonControlSpec : ControlSpec
    {
        public BitmapSerializable Image { get; set; }
        public bool TextVisible { get; set; }

        protected ButtonControlSpec()
        {
            this.Image = new BitmapSerializable();
            this.TextVisible = true;
        }

        public override Control CreateControl(string controlName, FormControlHandlers controlHandlers)
        {
            var button = new SimpleButton();
            // Use name as a label if button not explicitly disabled
            if (TextVisible || Image.Bitmap == null)
            {
                // When there is no bitmap, the name is shown even if TextVisible is false, so the
                // button is never left with neither text nor image.
                button.Text = this.Name;
            }
            if (Image.Bitmap != null)
            {
                button.Image = Image.Bitmap;
            }
            button.Click += controlHandlers.ButtonClick;

            SetControlProperties(button, controlName);

            return button;
        }

        public override void InitializeLayout(LayoutControlItem controlItem)
        {
            base.InitializeLayout(controlItem);
            // The button already shows its name as its own text, so the layout item's caption is
            // hidden.
            controlItem.TextVisible = false;
            controlItem.ControlAlignment = ContentAlignment.MiddleCenter;
        }
    }
}
