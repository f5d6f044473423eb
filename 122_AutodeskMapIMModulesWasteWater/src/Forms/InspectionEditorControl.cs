/*
 * Wraps a waste-water section inspection editor in a Map IM forms control. The constructor builds
 * a desktop user control and shows an error label instead if that construction throws a
 * COMException. Assigning ApiControl ties the control to a dialog: the dialog is cached, handed to
 * the shared helper and to the hosted editor, and its RecordMoved event is watched. Manual record
 * moves in a visible, non-grid dialog become SectionChanged events that carry the previous Section
 * and the section feature at the new record. ApiControl must therefore be set before Dialog is
 * read or records move.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Forms.Events;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using JetBrains.Annotations;
using Label = Autodesk.Map.IM.Forms.Label;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    /// <summary>
    /// Represents a control for inspection of a section.
    /// </summary>
    public class InspectionEditorControl : Autodesk.Map.IM.Forms.Control
    {
        #region Fields

        /// <summary>
        /// Null when the desktop editor could not be created; disposal and lookups cast it with as,
        /// so that case yields no action or a null result.
        /// </summary>
        private readonly IControl gui;
        /// <summary>
        /// Created only in the failure path; otherwise it stays null.
        /// </summary>
        private readonly Label label;
        private ApiControl apiControl;
        private Dialog dialog;
        /// <summary>
        /// Shared with the desktop editor at construction and later given the dialog by the
        /// ApiControl setter, so both sides see the same dialog.
        /// </summary>
        private readonly InspectionEditorHelper helper;
        private Section section;

        #endregion

        #region Public member functions
        /// <summary>
        /// Message broker function to trigger event. Can be used for loosely coupled event handling.
        /// </summary>
        /// <param name="sender">
        /// Sender.
        /// </param>
        /// <param name="e">
        /// Event arguments.
        /// </param>
        public void FireSectionObservationMoved(
            [NotNull] object sender, [NotNull] SectionObservationMovedEventArgs e)
        {
            // Raises only when a handler is attached, and passes the sender through as given, so
            // the caller decides who appears as the source.
            if (this.SectionObservationMoved != null)
            {
                this.SectionObservationMoved(sender, e);
            }
        }

        #endregion

        #region Constructors and destructors

        public InspectionEditorControl()
        {
            this.helper = new InspectionEditorHelper();

            // If a COM failure occurs while loading the editor, gui and Gui stay unset and an
            // error text label is created instead, so the control still has something to show.
            try
            {
                this.gui = new InspectionEditorDesktop(this, this.helper);
                this.Gui = this.gui;
            }
            catch (COMException)
            {
                this.label = new Label();
                this.label.Text = Resources.ErrorLoadInspectionEditor;
            }
        }

        #endregion

        #region Events
        public event EventHandler<SectionChangedEventArgs> SectionChanged;
        public event EventHandler<SectionObservationMovedEventArgs> SectionObservationMoved;
        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            // InspectionEditorDesktop is a UserControl and therefore disposable; after a failed
            // load gui is null and this step is skipped.
            var dispGUI = this.gui as IDisposable;
            if (dispGUI != null)
            {
                dispGUI.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Properties
        /// <summary>
        /// The ApiControl (and Dialog) the inspection editor is associated with.
        /// </summary>
        [CanBeNull]
        public ApiControl ApiControl
        {
            get
            {
                return this.apiControl;
            }

            set
            {
                // Null is rejected because the next lines read the Dialog of the new value at
                // once.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                this.apiControl = value;
                this.dialog = this.apiControl.Dialog;
                this.helper.Dialog = this.dialog;
                // Each assignment adds another handler; the handler depends on the dialog cached
                // just above.
                this.apiControl.Dialog.RecordMoved += this.OnRecordMoved;
                // Only the desktop editor receives the ApiControl; a missing gui or editor is
                // skipped.
                if (this.IsDesktop)
                {
                    var guiAsDesktop = this.gui as InspectionEditorDesktop;
                    if (guiAsDesktop != null && guiAsDesktop.InspectionEditor != null)
                    {
                        guiAsDesktop.InspectionEditor.ApiControl = this.apiControl;
                    }
                }
            }
        }

        /// <summary>
        /// The dialog this control is associated with.
        /// <exception cref="InvalidOperationException">If no Dialog has been assigned to this control.</exception>
        /// </summary>
        [NotNull]
        public Dialog Dialog
        {
            get
            {
                // Stays null until ApiControl is set, so this guards every dialog use, including
                // OnRecordMoved.
                if (this.dialog == null)
                {
                    throw new InvalidOperationException(
                        "Dialog has to be assigned before this operation.");
                }

                return this.dialog;
            }
        }
        #endregion

        #region Overrides

        [Browsable(false)]
        public override Autodesk.Map.IM.Forms.Ui.Web.Control Web
        {
            get
            {
                return base.Web;
            }
        }

        [Browsable(false)]
        public new System.Windows.Forms.Control Desktop
        {
            get
            {
                // When the desktop editor loaded, base.Desktop is used; otherwise the error
                // label's desktop control is shown.
                return base.Desktop != null ? base.Desktop : this.label.Desktop;
            }
        }

        public Section Section
        {
            get { return this.section; }

            // OnRecordMoved does not update this; whatever was last set here is reported as the
            // old section in the next SectionChanged event.
            set { this.section = value; }
        }

        public SectionInspection CurrentInspection
        {
            get
            {
                var editor = this.gui as IInspectionEditor;
                // Null when the editor failed to load or the editor itself returns none.
                return editor != null ? editor.GetCurrentInspection() : null;
            }
        }

        #endregion

        #region Event handling

        private void OnRecordMoved(object sender, RecordMovedEventArgs e)
        {
            // Moves in a hidden dialog are ignored entirely.
            if (!this.Dialog.Visible)
            {
                return;
            }

            // Only manual moves outside grid mode raise the event, and only when a handler is
            // attached, so programmatic navigation stays silent.
            if (this.SectionChanged != null && e.Manually && !this.Dialog.GridMode)
            {
                SectionChangedEventArgs sectionChangedArgs = new SectionChangedEventArgs(); 
                sectionChangedArgs.oldSection = Section;
                // The current record's index yields its feature id, which is then looked up in the
                // WW_SECTION feature class.
                long featID = this.Dialog.Record.Fid(this.Dialog.Record.Index);
                Data.Feature newFet = this.Dialog.Connection.FeatureClasses["WW_SECTION"].GetFeature(featID);
                // If no feature matches, newSection stays unset in the args, but the event still
                // fires.
                if (newFet != null)
                {
                    sectionChangedArgs.newSection = new Section(newFet);
                }

                this.SectionChanged(this, sectionChangedArgs);
            }
        }
        #endregion
    }
}
