/*
 * Adapts a WinForms button to a forms-library map button by passing its Click to the owner's
 * PerformClick.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.Map.IM.ExceptionDialog;

namespace Autodesk.Map.IM.Forms.Ui.Desktop
{
    [ToolboxItem(false)]
    public class MapButton : System.Windows.Forms.Button, Ui.Interfaces.IControl, Ui.Interfaces.IMapButton
    {
        #region Class Members
        Autodesk.Map.IM.Forms.MapButton mOwner;
        #endregion

        #region Constructors
        internal MapButton(Autodesk.Map.IM.Forms.MapButton owner) : base()
        {
            base.Click += MapButtonDesktop_Click;

            mOwner = owner;
        }
        #endregion


        #region IControl Members

        Control Interfaces.IControl.Owner
        {
            get
            {
                return mOwner;
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// An exception thrown by the owner's click code is shown in the exception dialog, so it
        /// does not leave the event handler.
        /// </summary>
        private void MapButtonDesktop_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                mOwner.PerformClick();
            }
            catch (System.Exception ex)
            {
                System.Exception exc = ex;
                Dialog.ShowExceptionDialog(exc);
            }
        }

        #endregion

    }
}
