/*
 * Web-form host for a GeneralWorkflowContainerData, built on the Autodesk.Map.IM.Forms controls.
 * User controls are stacked in controlPanel at absolute positions. Each addition grows
 * controlPanel, pushes buttonPanel down and enlarges the container by the control's height, and
 * LayoutContainer rebuilds that stacking from a stored minimum height. Buttons come from the
 * data's ButtonDataList, with data-dependent ones enabled only while every enabled user control
 * has complete data. A button click or a successful TryContinue stores the chosen ButtonData on
 * the data object and raises the close event, first hiding the fly-in's user controls when
 * AutoDeactivate is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;

using Autodesk.Map.IM.Workflows.Properties;
using Button = Autodesk.Map.IM.Forms.Button;
using Control = Autodesk.Map.IM.Forms.Control;
using Panel = Autodesk.Map.IM.Forms.Panel;
using UserControl = Autodesk.Map.IM.Forms.UserControl;

namespace Autodesk.Map.IM.Workflows.Forms
{
    public class GeneralWorkflowContainerWeb : WorkflowContainerWeb
    {
        private readonly int minContainerHeight;
        private readonly GeneralWorkflowContainerData workflowData;

        private const int ButtonsYPosition = 8;
        private const int ButtonsDeltaX = 5;
        private static readonly Size ButtonsSize = new Size(75, 23);
        
        public GeneralWorkflowContainerWeb(GeneralWorkflowContainerData workflowData)
            : base(workflowData)
        {
            if (workflowData == null)
            {
                throw new ArgumentNullException("workflowData");
            }

            InitializeComponent();
            
            // The designer-resource height, taken before any user control is added, is the base
            // that LayoutContainer resets to.
            minContainerHeight = Height;
            
            this.workflowData = workflowData;
            InitializeButtons();
        }

        /// <summary>
        /// This constructor is only for the designer.
        /// </summary>
        [Obsolete("This constructor is only for the designer.", true)]
        internal GeneralWorkflowContainerWeb()
        {
            InitializeComponent();
        }

        public override void Refresh()
        {
            // Refreshes the whole workflow explorer fly-in rather than only this container;
            // SetButtonsEnableState calls it to show changed enabled states.
            WorkflowSupport.WorkflowExplorerFlyIn.Refresh();
        }

        public override void LayoutContainer()
        {
            // RearrangeControlPanel adds heights cumulatively, so panel height, button position
            // and container height are reset before every control is placed again in collection
            // order.
            controlPanel.Height = 0;
            buttonPanel.Top = 0;
            Height = minContainerHeight;
            for(int iii=0;iii<controlPanel.Controls.Count;iii++)
            {
                var cont = controlPanel.Controls[iii] as Control;
                RearrangeControlPanel(cont, iii);
            }
        }

        public override DialogResult DialogResult
        {
            get { return workflowData.DialogResult; }
        }

        public override void AddUserControl(IWorkflowUserControl control)
        {
            base.AddUserControl(control);

            controlPanel.Controls.Add(control as UserControl);
        }

        /// <summary>
        /// Try to finish the operation.
        /// </summary>
        /// <returns>True if there was no reason to keep the operation active. Otherwise, false.</returns>
        public override bool TryContinue()
        {
            // Stays open while any enabled user control has incomplete data; otherwise it saves
            // settings and closes with the OK-keyed button.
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
            // Hiding happens before the base close notification, as in the desktop container.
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
                // Disabled controls are skipped, so no controls at all counts as complete.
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
            int i = 0;
            foreach (var buttonData in workflowData.ButtonDataList)
            {
                // Same right-aligned placement as the desktop container, but without DPI rescaling
                // or anchoring. With three buttons on a 300 px panel, the x positions are 60, 140
                // and 220.
                int buttonX = buttonPanel.Width - (workflowData.ButtonDataList.Count - i++) * (ButtonsDeltaX + ButtonsSize.Width);
                Button button = new Button
                                    {
                                        Size = ButtonsSize,
                                        Text = buttonData.Caption,
                                        Tag = buttonData, // To retrieve the button data on the Click event.
                                        Location = new Point(buttonX, ButtonsYPosition)
                                    };
                button.Click += button_Click;
                buttonPanel.Controls.Add(button as Control);
            }
        }

        protected override void SetButtonsEnableState()
        {
            base.SetButtonsEnableState();

            bool isDataComplete = IsDataComplete();
            foreach (object control in buttonPanel.Controls)
            {
                Button button = control as Button;
                if (button == null)
                {
                    continue;
                }

                GeneralWorkflowContainerData.ButtonData buttonData = button.Tag as GeneralWorkflowContainerData.ButtonData;
                if (buttonData != null && buttonData.IsDataDependant)
                {
                    button.Enabled = isDataComplete;
                }
            }

            // Pushes the new enabled states out through the fly-in refresh.
            Refresh();
        }

        private void SaveSettings()
        {
            foreach (WorkflowData userControlData in DataList)
            {
                userControlData.SaveSettings();
            }
        }

        #region Button Event

        private void button_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            GeneralWorkflowContainerData.ButtonData buttonData = (GeneralWorkflowContainerData.ButtonData)button.Tag;
            // Only data-dependent buttons save settings before closing.
            if (buttonData.IsDataDependant)
            {
                SaveSettings();
            }

            FireClosed(buttonData);
        }

        #endregion

        private void RearrangeControlPanel(Control workflowControl, int index)
        {
            if (workflowControl == null)
            {
                throw new ArgumentNullException("workflowControl");
            }
            if (index < 0)
            {
                throw new ArgumentException("The index cannot be smaller than 0.");
            }

            // Index 0 starts at the top, and any later control starts at the previous control's
            // bottom. Example: controls of height 30 and 50 get Top 0 and 30, and controlPanel
            // height, buttonPanel.Top and the container height each grow by 80 in total.
            if (index == 0)
            {
                workflowControl.Top = 0;
            }
            else
            {
                var prevControl = controlPanel.Controls[index - 1] as Control;
                workflowControl.Top = prevControl.Top + prevControl.Height;
            }

            workflowControl.Left = 0;
            workflowControl.Width = controlPanel.Width;
            workflowControl.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);


            controlPanel.Height += workflowControl.Height;
            buttonPanel.Top += workflowControl.Height;
            Height += workflowControl.Height;
            // Tab order follows the stacking order.
            workflowControl.TabIndex = index;
        }

        private void GeneralWorkflowContainerWebControlAdded(object sender, ControlCollection.ControlAddedEventArgs args)
        {
            // Outside design mode, anything added to the container itself is moved into
            // controlPanel, which triggers ControlPanelControlAdded.
            if (!DesignMode)
            {
                Controls.Remove(args.Control);
                controlPanel.Controls.Add(args.Control);
            }
        }

        private void ControlPanelControlAdded(object sender, ControlCollection.ControlAddedEventArgs args)
        {
            var workflowControl = args.Control as IWorkflowUserControl;
            // Only IWorkflowUserControl instances may be placed in controlPanel.
            if (workflowControl == null)
            {
                throw new ArgumentException(Resources.ExceptionTextParameterIsNotIWorkflowUserControl);
            }

            // The new control is last in the collection, so it is stacked below all earlier ones.
            RearrangeControlPanel(args.Control, controlPanel.Controls.Count - 1);
        }
        #region Disposing and Component Initialization

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The container's ControlAdded handler is attached only after both panels are added, so
        /// they stay direct children instead of being moved into controlPanel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralWorkflowContainerWeb));
            this.controlPanel = new Autodesk.Map.IM.Forms.Panel();
            this.buttonPanel = new Autodesk.Map.IM.Forms.Panel();
            // 
            // controlPanel
            // 
            resources.ApplyResources(this.controlPanel, "controlPanel");
            this.controlPanel.ControlAdded += new Autodesk.Map.IM.Forms.Control.ControlAddedEventHandler(this.ControlPanelControlAdded);
            // 
            // buttonPanel
            // 
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            // 
            // GeneralWorkflowContainerWeb
            // 
            this.ContainerName = "finishButton";
            this.Controls.Add(this.controlPanel);
            this.Controls.Add(this.buttonPanel);
            resources.ApplyResources(this, "$this");
            this.ControlAdded += new Autodesk.Map.IM.Forms.Control.ControlAddedEventHandler(this.GeneralWorkflowContainerWebControlAdded);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private Panel controlPanel;
        private Panel buttonPanel;
        
        #endregion
    }
}
