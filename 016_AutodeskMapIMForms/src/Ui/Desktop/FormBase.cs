/*
 * Desktop Form driven by a FormBase owner object: it forwards Load, Closing and Closed to the
 * owner's Perform methods. It restores the owner's saved location and size on load, saves them on
 * closing, and picks a caption icon by the running product. F1 help goes to the owner's
 * application, preferring the help file and context of the focused control's owner. Show and
 * ShowDialog switch on KeyPreview so KeyUp reaches the menu shortcut handling, and ShowDialog
 * marks the owner open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.Map.IM.Forms.Ui.Desktop
{
    public class FormBase : Form, Autodesk.Map.IM.Forms.Ui.Interfaces.IControl, Autodesk.Map.IM.Forms.Ui.Interfaces.IFormBase
    {

        private Autodesk.Map.IM.Forms.Base.FormBase mOwner;

		#region Constructors

        /// <summary>
        /// Handlers are wired here so the owner receives Load, Closing and Closed from the first
        /// display onward.
        /// </summary>
        internal FormBase(Autodesk.Map.IM.Forms.Base.FormBase owner)
        {
            Load += ApplicationFormDesktop_Load;
            Closed += ApplicationFormDesktop_Closed;
            Closing += FormBaseDesktop_Closing;
            HelpRequested += FormBase_HelpRequested;
            KeyUp += FormBase_KeyUp;

            mOwner = owner;
        }

        #endregion

        #region Properties

        public Control Owner
        {
            get
            {
                return mOwner;
            }
        }

        #endregion

        #region Protected routine

        /// <summary>
        /// Runs only under high PPI. The owner is passed through a local variable, so anything the
        /// helper assigns to its ref parameter never replaces mOwner. The form's own size is
        /// rescaled afterwards.
        /// </summary>
        protected void ReLayoutUnderHiPPI()
        {
            if (ControlHiPPIHelper.IsHiPPI && (Owner) is Control)
            {
                Control c = (Control)Owner;
                ControlHiPPIHelper.ReLayoutUnderHiPPI(ref c);
                Size = ControlHiPPIHelper.ReCalcSizeUnderHiPPI(Size);
            }
        }

        /// <summary>
        /// Explicit interface implementation that routes ILayout callers to the protected method.
        /// </summary>
        void ILayout.ReLayoutUnderHiPPI()
        {
            ReLayoutUnderHiPPI();
        }

        #endregion

        #region Private routine

        private void ApplicationFormDesktop_Load(object sender, EventArgs e)
        {
            try
            {
                Icon = GetCaptionIcon();

                KeyPreview = true;

                // Must run before Location and Size are read, so the owner holds the restored
                // values; PerformLoad follows once the form is placed.
                mOwner.LoadLoaction();

                Location = mOwner.Location;
                Size = mOwner.Size;

                mOwner.PerformLoad();
            }
            catch (System.Exception ex)
            {
                ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }
        }

        private Icon GetCaptionIcon()
        {
            Icon icon;
            switch (Config.ProductInfo.CurrentlyRunning)
            {
                case Config.Product.AutoCAD:
                    {
                        icon = Icons.GetIcon(IconNames.DialogIconMap3d);
                        break;
                    }

                case Config.Product.AutocadMap3DOem:
                    {
                        icon = Icons.GetIcon(IconNames.DialogIconMap3dOem);
                        break;
                    }

                case Config.Product.AutocadMap3DFNo3:
                    {
                        icon = Icons.GetIcon(IconNames.DialogIconMap3dFNo3);
                        break;
                    }                

                case Config.Product.AutocadMap3DTeigha2:
                    {
                        icon = Icons.GetIcon(IconNames.DialogIconTeigha2);
                        break;
                    }

                case Config.Product.AutocadMap3DTeigha2FNo3:
                    {
                        icon = Icons.GetIcon(IconNames.DialogIconTeigha2GeopkgFNo3);
                        break;
                    }

                case Config.Product.AutocadMap3DTeigha2Geo:
                    {
                        icon = Icons.GetIcon(IconNames.DialogIconTeigha2Geopkg);
                        break;
                    }

                // Any other product falls back to the same icon as AutoCAD.
                default:
                    {
                        icon = Icons.GetIcon(IconNames.DialogIconMap3d);
                        break;
                    }
            }

            return icon;
        }


        private void ApplicationFormDesktop_Closed(object sender, EventArgs e)
        {
            try
            {
                mOwner.PerformClosed();
            }
            catch (System.Exception ex)
            {
                ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }
        }

        /// <summary>
        /// The CancelEventArgs is not passed on to the owner. SaveLoaction sits outside the try, so
        /// it still runs when PerformClosing throws.
        /// </summary>
        private void FormBaseDesktop_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                mOwner.PerformClosing();
            }
            catch (System.Exception ex)
            {
                ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }

            mOwner.SaveLoaction();
        }

        private void FormBase_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Marking the event handled stops it from being passed on to parent controls.
            hlpevent.Handled = true;

            string helpFilename = mOwner.HelpFilename;
            string helpContext = mOwner.HelpContext;

            if (ActiveControl != null && ActiveControl is IControl)
            {
                IControl ctrl = (IControl)ActiveControl;

                // A null or empty value compares not greater than "", so it keeps the form's
                // value. For example, an empty HelpFilename with context "Edit" keeps the form's
                // file but uses "Edit".
                if (string.Compare(ctrl.Owner.HelpFilename, "", false) > 0)
                {
                    helpFilename = ctrl.Owner.HelpFilename;
                }

                if (string.Compare(ctrl.Owner.HelpContext, "", false) > 0)
                {
                    helpContext = ctrl.Owner.HelpContext;
                }
            }

            mOwner.Application.ShowHelp(helpFilename, helpContext);
        }
        #endregion

        #region Public routine
        /// <summary>
        /// These hide Form's methods rather than override them, so calls through a plain Form
        /// reference skip the KeyPreview and IsOpen steps.
        /// </summary>
        public new void Show()
        {
            KeyPreview = true;
            base.Show();
        }

        public new DialogResult ShowDialog()
        {
            DialogResult functionReturnValue = ShowDialog(null);
            return functionReturnValue;
        }

        public new DialogResult ShowDialog(IWin32Window owner)
        {
            // IsOpen is set before the modal loop starts and is not reset here.
            mOwner.IsOpen = true;

            KeyPreview = true;
            DialogResult functionReturnValue = base.ShowDialog(owner);
            return functionReturnValue;
        }

        #endregion

        private void FormBase_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyUp reaches the form for child-focused keys only because KeyPreview is set on load
            // and on show.
            Tools.ProcessMenuShortCuts(this, e);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FormBase));
            SuspendLayout();
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            Name = "FormBase";
            ResumeLayout(false);
            // 
            // FormBase
            // 
            Icon = Icons.GetWindowIcon(IconNames.DialogIconMap3d);
        }
    }
} // Namespace
