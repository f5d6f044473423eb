using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.DialogControls
{
    /// <summary>
    /// Baseclass for all classes that displays and edits the value and text of a record in a current record dialog.
    /// </summary>
    public class ControlBaseSimple : Control
    {
        #region Construction

        public ControlBaseSimple()
            : base()
        { }

        #endregion

        #region Protected Overrides

        protected override void OnTBInitSupport(EventArgs e)
        {
            //By setting all support true for the classes in this inheritance chain, specific support 
            //can be provided by setting these values to false/true in the child class.
            base.OnTBInitSupport(e);
            // Database, edit, filter, validation, obligation, reference and locking support are
            // not switched on here, unlike the database-bound base.
            this.EnableCaptionSupport = true;
            this.EnableGridSupport = true;
            this.EnableExcelExportSupport = true;
            this.EnablePrintingSupport = true;
            this.EnableWebSupport = true;
            this.EnableHelpSupport = true;
        }

        protected override void OnTBModeChanged(EventArgs e)
        {
            base.OnTBModeChanged(e);

            // Entering View mode clears the shown text, through the main control on desktop and
            // through WebValue otherwise. Other modes leave the text untouched.
            switch (this.Dialog.Mode)
            {
                case DialogMode.View:
                    {
                        if (IsDesktop)
                        {
                            this.MainControl.Text = "";
                        }
                        else
                        {
                            this.WebValue = "";
                        }
                        break;
                    }
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Shows the value in the given e.g. displaytext column.
        /// </summary>
        protected override void OnTBPrinting(PrintingEventArgs e)
        {
            base.OnTBPrinting(e);
            // Prints Value, not a grid value.
            e.Value = this.Value;
        }

        #endregion

        #region Overridden properties

        public override string Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                // Assignments are ignored, so Value always returns what the base class supplies
                // and cannot be set through this property.
                return;
            }
        }

        #endregion

        #region internal overridden methods

        /// <summary>
        /// Same steps as the database-bound control, but it creates a ControlBaseSimpleControl.
        /// </summary>
        internal override void AddDatabaseEntry()
        {
            dynamic dialog = this.Dialog.DataDocFormsDialog;

            var lControl = new Autodesk.Map.IM.Data.Doc.Forms.ControlBaseSimpleControl(dialog);

            //Create the name using a Guid
            lControl.Name = System.Guid.NewGuid().ToString();

            //Add a new page
            dialog.Controls.Add(lControl);

            this.mDataDocFormsControl = lControl;

            //Update the Id
            this.Id = lControl.ID;
        }
        #endregion
    }
}
