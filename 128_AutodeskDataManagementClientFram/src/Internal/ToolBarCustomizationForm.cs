using DevExpress.Utils;

namespace Autodesk.DataManagement.Client.Framework.Forms.Internal
{
    using DevExpress.XtraBars.Customization;
    using DevExpress.LookAndFeel;
    using System.ComponentModel;

    /// <summary>
    /// The ToolbarCustomizationForm
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class ToolBarCustomizationForm : CustomizationForm
    {
        /// <summary>
        /// Initializes a new instance of the ToolBarCustomizationForm class.
        /// </summary>
        /// <param name="lmanager"></param>
        /// <param name="lookAndFeel"></param>
        public ToolBarCustomizationForm(CustomizationControl lmanager, UserLookAndFeel lookAndFeel)
            : base(lmanager, lookAndFeel)
        {
            // The help button is shown only when both the maximize and minimize boxes are off;
            // ShowIcon is false here as well.
            this.ShowIcon = false;
            this.HelpButton = true;
        }
    }
}
