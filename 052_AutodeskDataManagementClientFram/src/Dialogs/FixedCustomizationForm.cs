/*
 * A toolbar customization form that adjusts the toolbar caption label once base initialization has
 * laid out the controls. If the label is at least as tall as the gap between its top and the top
 * of the toolbar list, it is shrunk so it ends just above the list.
 */
using System.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Customization;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs
{
    internal class FixedCustomizationForm: ToolBarCustomizationForm
    {
        public FixedCustomizationForm( CustomizationControl customizationControl, UserLookAndFeel lookAndFeel)
            : base(customizationControl, lookAndFeel)
        {
        }

        public override void Init(BarManager manager)
        {
            base.Init(manager);

            // For example, a caption at Y=10 with height 20 and a list at Y=25 give an offset of
            // 15. Since 15 is not more than 20, the label becomes 14 high and keeps its width.
            int yHeaderOffset = this.localizationManager.toolBarsList.Location.Y - this.localizationManager.lbToolbarCaption.Location.Y;
            if(yHeaderOffset <= this.localizationManager.lbToolbarCaption.Height)
            {
                int w = this.localizationManager.lbToolbarCaption.Width;
                int h = yHeaderOffset - 1;
                // AutoSize is turned off first so the label keeps the explicit size.
                this.localizationManager.lbToolbarCaption.AutoSize=false;
                this.localizationManager.lbToolbarCaption.Size = new Size(w, h);
            }
        }
    }
}
