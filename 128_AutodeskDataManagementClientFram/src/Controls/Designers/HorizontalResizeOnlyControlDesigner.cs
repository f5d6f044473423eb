using System.Windows.Forms.Design;

namespace Autodesk.DataManagement.Client.Framework.Forms.Controls.Designers
{
    /// <summary>
    /// Lets the designer move a control and change its width only; its height follows its content.
    /// </summary>
    public class HorizontalResizeOnlyControlDesigner : ControlDesigner
    {
        public override SelectionRules SelectionRules
        {
            get
            {
                return SelectionRules.Moveable | SelectionRules.Visible
                    | SelectionRules.LeftSizeable | SelectionRules.RightSizeable;
            }
        }
    }
}
