/*
 * Context menu for dialog combo boxes: Init sets up and refreshes the items on every call, and
 * each command acts on the control the menu is shown for.
 */
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls.ContextMenus
{
    internal class ComboBox : ControlContextMenuBase
    {
        #region Construction
        internal ComboBox(Controls controls)
            : base(controls)
        { }
        #endregion

        #region Methods

        /// <summary>
        /// Initializes the context menu items of the instance.
        /// </summary>
        public override void Init()
        {
            base.Init();
            // Set before Refresh so that a Refresh guarded by IsInitialized does its work.
            this.IsInitialized = true;
            this.Refresh();
        }
      
        /// <summary>
        /// The cast goes through object to the dialog's ComboBox control, not to this menu class of
        /// the same name.
        /// </summary>
        public override void GetRelatedValueClick()
        {
            ((DialogControls.ComboBox)(object)this.ActiveControl).GetRelatedValue();
        }

        public override void PasteClick()
        {
            this.ActiveControl.PasteValue();
        }


        #endregion
    }
}
