/*
 * Windows Forms host for a GeneralWorkflowContainerData. Workflow user controls are stacked in a
 * scrolling upper panel, and the data's buttons are laid out right-aligned in a lower panel.
 * Controls added directly to the container are moved into the upper panel, where each is docked to
 * the top in add order and its resizing triggers a recalculation of the panel height.
 * Data-dependent buttons are enabled only while every enabled user control reports complete data.
 * A button click, Escape on the parent form, or a successful TryContinue stores the chosen
 * ButtonData on the shared data object and raises the close event; Load hooks the parent form and
 * registers, and Dispose unregisters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using Autodesk.Map.IM.Workflows.Properties;
using Button = System.Windows.Forms.Button;
using Control = System.Windows.Forms.Control;
using Form = System.Windows.Forms.Form;
using Panel = System.Windows.Forms.Panel;
using UserControl = System.Windows.Forms.UserControl;

namespace Autodesk.Map.IM.Workflows.Forms
{
    public class GeneralWorkflowContainerDesktop : WorkflowContainerDesktop
    {
        private Form _parentForm;
        private readonly GeneralWorkflowContainerData workflowData;

        private const int ButtonsYPosition = 8;
        private const int ButtonsDeltaX = 5;
        /// <summary>
        /// Base values at standard DPI; InitializeButtons rescales them with ControlHiPPIHelper.
        /// </summary>
        private static readonly Size ButtonsSize = new Size(75, 23);
        
        public GeneralWorkflowContainerDesktop(GeneralWorkflowContainerData workflowData)
            : base(workflowData)
        {
            if (workflowData == null)
            {
                throw new ArgumentNullException("workflowData");
            }

            // InitializeComponent must run first because InitializeButtons needs _pnlButtons. The
            // ControlAdded handlers are attached afterwards, so the two panels added by
            // InitializeComponent are not moved into _pnlControls.
            InitializeComponent();
            this.workflowData = workflowData;
            InitializeButtons();
            ControlAdded += new ControlEventHandler(GeneralWorkflowContainer_ControlAdded);
            _pnlControls.ControlAdded+=new ControlEventHandler(_pnlControls_ControlAdded);
            // Load Form in Load Event                     
        }
        
        #region Form-Events

        /// <summary>
        /// This constructor is only for the designer.
        /// </summary>
        [Obsolete("This constructor is only for the designer.", true)]
        internal GeneralWorkflowContainerDesktop()
        {
            InitializeComponent();
        }

        private void GeneralWorkflowContainer_Load(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }

            _parentForm = ParentForm;
            if (_parentForm != null)
            {
                // KeyPreview lets the parent form see Escape before the focused child control
                // does; Leave removes the handler and clears KeyPreview again.
                _parentForm.KeyPreview = true;
                _parentForm.KeyDown += _parentForm_KeyDown;
            }

            // Set the enable state of a button when new controls are added.
            SetButtonsEnableState();

            // Register is undone by Unregister in Dispose.
            Register();
            RefreshForTheme();
        }

        private void GeneralWorkflowContainer_Leave(object sender, EventArgs e)
        {
            if (DesignMode) return;

            if (_parentForm != null)
            {
                _parentForm.KeyPreview = false;
                _parentForm.KeyDown -= _parentForm_KeyDown;
            }
        }

        private void _parentForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                // Escape closes with the CANCEL button. A Close-only container has no such key, so
                // ClickedButton becomes null and DialogResult reads None.
                FireClosed(workflowData.TryGetButton(GeneralWorkflowContainerData.ButtonData.CancelButtonKey));                
            }
        }
        #endregion

        public override DialogResult DialogResult
        {
            get { return workflowData.DialogResult; }
        }

        public override void AddUserControl(IWorkflowUserControl aWorkflowControl)
        {
            base.AddUserControl(aWorkflowControl);

            _pnlControls.Controls.Add(aWorkflowControl as UserControl);
        }

        /// <summary>
        /// Try to finish the operation.
        /// </summary>
        /// <returns>True if there was no reason to keep the operation active. Otherwise, false.</returns>
        public override bool TryContinue()
        {
            // Refuses to close while any enabled user control has incomplete data; otherwise it
            // saves every control's settings and closes as if OK had been clicked.
            if (!IsDataComplete())
            {
                return false;
            }

            SaveSettings();
            FireClosed(workflowData.TryGetButton(GeneralWorkflowContainerData.ButtonData.OkButtonKey));
            return true;
        }

        private void FireClosed(GeneralWorkflowContainerData.ButtonData clickedButton)
        {
            workflowData.ClickedButton = clickedButton;
            FireClosed();
        }

        protected override void FireClosed()
        {
            // With AutoDeactivate set, the fly-in's user controls are hidden before the base close
            // notification is raised.
            if (workflowData.AutoDeactivate && this.WorkflowSupport.WorkflowExplorerFlyIn != null)
            {
                this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
            }

            base.FireClosed();
        }

        private bool IsDataComplete()
        {
            bool isDataComplete = true;
            foreach (WorkflowData userControlData in DataList)
            {
                // Disabled controls are ignored, so an empty DataList, or one holding only
                // disabled controls, counts as complete.
                if (userControlData.ControlEnabled && !userControlData.DataComplete)
                {
                    isDataComplete = false;
                    break;
                }
            }

            return isDataComplete;
        }

        private void InitializeButtons()
        {
            int y = ControlHiPPIHelper.ReCalcValueUnderHiPPI(ButtonsYPosition);

            int x = _pnlButtons.Width;
            int iii = 0;
            foreach (var buttonData in workflowData.ButtonDataList)
            {
                // Buttons are placed from the right in list order, one 80 px slot (5 gap plus 75
                // width, rescaled for DPI) apart. With two buttons on a 400 px panel, the first
                // lands at x=240 and the second at x=320, leaving a 5 px gap on the right.
                // Top|Right anchoring keeps them aligned when the panel widens.
                x = _pnlButtons.Width - (workflowData.ButtonDataList.Count - iii++) * ControlHiPPIHelper.ReCalcValueUnderHiPPI(ButtonsDeltaX + ButtonsSize.Width);
                AcMapThemedButton button = new AcMapThemedButton();
                button.Size = ControlHiPPIHelper.ReCalcSizeUnderHiPPI(ButtonsSize);
                button.Text = buttonData.Caption;
                button.Tag = buttonData; // To retrieve the button data on the Click event.
                button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                button.Location = new Point(x, y);
                button.Click += button_Click;
                 _pnlButtons.Controls.Add(button as Control);
            }
        }

        protected override void SetButtonsEnableState()
        {
            base.SetButtonsEnableState();

            bool isDataComplete = IsDataComplete();
            foreach (object control in _pnlButtons.Controls)
            {
                Button button = control as Button;
                if (button == null)
                {
                    continue;
                }

                GeneralWorkflowContainerData.ButtonData buttonData = button.Tag as GeneralWorkflowContainerData.ButtonData;
                // Buttons that are not data dependent, such as Cancel or Close, are left as they
                // are.
                if (buttonData != null && buttonData.IsDataDependant)
                {
                    button.Enabled = isDataComplete;
                }
            }
        }

        private void SaveSettings()
        {
            foreach (WorkflowData userControlData in DataList)
            {
                userControlData.SaveSettings();
            }
        }

        protected override void RefreshForTheme()
        {
            base.RefreshForTheme();

            foreach (object control in _pnlButtons.Controls)
            {
                AcMapThemedButton button = control as AcMapThemedButton;
                if (button != null)
                {
                    button.SetThemeColor();
                }
            }
        }

        #region Button Event

        private void button_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            GeneralWorkflowContainerData.ButtonData buttonData = (GeneralWorkflowContainerData.ButtonData)button.Tag;
            // Only data-dependent buttons save settings; the others close without saving.
            if (buttonData.IsDataDependant)
            {
                SaveSettings();
            }

            FireClosed(buttonData);
        }

        #endregion

        #region Controls added Events

        private void GeneralWorkflowContainer_ControlAdded(object sender, ControlEventArgs e)
        {
            // Anything added to the container itself is moved into _pnlControls, which raises
            // _pnlControls_ControlAdded for it.
            base.Controls.Remove(e.Control);
            _pnlControls.Controls.Add(e.Control);
        }

        private void GeneralWorkflowContainer_Resize(object sender, EventArgs e)
        {
            ResizeMainPanel();
        }

        private void _pnlControls_ControlAdded(object sender, ControlEventArgs e)
        {

            e.Control.Dock = DockStyle.Top;
            // Docked controls are laid out in reverse z-order, so moving the newcomer to index 0
            // docks it last and places it below the controls added before it.
            _pnlControls.Controls.SetChildIndex(e.Control, 0);
            _pnlControls.PerformLayout();
            // Each control's own resizing recalculates the panel height.
            e.Control.Resize += new EventHandler(Control_Resize);

            // HiPPI
            UserControl newUserControl = e.Control as UserControl;
            if (newUserControl != null)
            {
                // Stops the user control from applying its own automatic scaling inside this
                // DPI-scaled container.
                newUserControl.AutoScaleMode = AutoScaleMode.None;
            }
        }

        private void Control_Resize(object sender, EventArgs e)
        {
            ResizeMainPanel();
        }

        private void ResizeMainPanel()
        {
            // Ensure the content is completely visible
            Point scrollPosition = _pnlControls.AutoScrollPosition;
            // AutoScrollPosition reads back negative offsets but is set with positive ones, hence
            // the sign flip when restoring below.
            int scrollY = scrollPosition.Y;
            // This should scroll the panel back to the top
            scrollPosition.Y = 0;
            _pnlControls.AutoScrollPosition = scrollPosition;

            // Bottom values are measured while scrolled to the top, so they are in unscrolled
            // coordinates.
            int bottom = 0;
            foreach (Control c in _pnlControls.Controls)
            {
                bottom = Math.Max(bottom, c.Bottom);
            }

            // Scroll back to the original position
            scrollPosition.Y = -scrollY;
            _pnlControls.AutoScrollPosition = scrollPosition;
         
                // Space needed for all content plus the button panel's minimum height, which
                // InitializeComponent sets to 40.
                int height = _pnlButtons.MinimumSize.Height + bottom;

                // Example: with content bottom 200 and client height 300, 300 exceeds 240, so the
                // panel shrinks to exactly 200. With client height 200, the panel gets 160 and
                // scrolls.
                if (ClientSize.Height > height)
                {
                    SuspendLayout();
                    _pnlControls.AutoScroll = false;
                    _pnlControls.Height = bottom;
                    _pnlControls.AutoScroll = true;
                    ResumeLayout(true);
                }
                else
                {
                    SuspendLayout();
                    _pnlControls.Height = ClientSize.Height - _pnlButtons.MinimumSize.Height;
                    ResumeLayout(true);
                }
        }
        #endregion

        #region Disposing and Component Initialization

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Pairs with Register in the Load handler.
                this.Unregister();

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralWorkflowContainerDesktop));
            this._pnlControls = new System.Windows.Forms.Panel();
            this._pnlButtons = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // _pnlControls
            // 
            resources.ApplyResources(this._pnlControls, "_pnlControls");
            this._pnlControls.Name = "_pnlControls";
            // 
            // _pnlButtons
            // 
            resources.ApplyResources(this._pnlButtons, "_pnlButtons");
            this._pnlButtons.MinimumSize = new System.Drawing.Size(0, 40);
            this._pnlButtons.Name = "_pnlButtons";
            this._pnlButtons.TabStop = true;
            // 
            // GeneralWorkflowContainerDesktop
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this._pnlButtons);
            this.Controls.Add(this._pnlControls);
            resources.ApplyResources(this, "$this");
            this.Name = "GeneralWorkflowContainerDesktop";
            this.Load += new System.EventHandler(this.GeneralWorkflowContainer_Load);
            this.Leave += new System.EventHandler(this.GeneralWorkflowContainer_Leave);
            this.Resize += new System.EventHandler(this.GeneralWorkflowContainer_Resize);
            this.ResumeLayout(false);

        }

        #endregion

        private Container components;        

        private Panel _pnlControls;
        private Panel _pnlButtons;

        #endregion
    }
}
