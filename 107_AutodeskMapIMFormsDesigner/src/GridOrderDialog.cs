/*
 * Designer half of the modal dialog that sets the order in which a designed dialog's controls
 * appear in its grid. It builds a checked list of those controls, four move buttons grouped in
 * PanelMoveButtons, an auto-order check box, and OK and help buttons, with layout and text taken
 * from the form's resources. Each control property's setter wires the matching handler from
 * GridOrderDialog_Methods.cs, so creating the controls in InitializeComponent is what connects
 * them. The form has a fixed single border and no control box.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Designer
{
    using CheckedListBox = System.Windows.Forms.CheckedListBox;
    using Panel = System.Windows.Forms.Panel;
    using Button = System.Windows.Forms.Button;
    using CheckBox = System.Windows.Forms.CheckBox;
    [DesignerGenerated()]
    internal partial class GridOrderDialog : Form
    {
        private System.ComponentModel.IContainer components;

        public GridOrderDialog()
        {
            // Pressing F1 on the form raises HelpRequested, which shows the same help topic as the
            // help button; it is subscribed before any child control exists.
            base.HelpRequested += new HelpEventHandler(GridOrderDialog_HelpRequested);
            InitializeComponent();
        }

        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // Components are released only on explicit disposal, before the base form disposes its
            // child controls.
            if (disposing && components is not null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        internal virtual Button ButtonUp
        {
            get
            {
                return _ButtonUp;
            }

            // Synchronized locks on the form instance for the whole swap, so concurrent
            // assignments cannot leave the handler attached to two buttons.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // The handler delegate is created once so the same instance is removed from the
                // old button and added to the new one; reassigning the property moves the Click
                // subscription instead of duplicating it, and null only detaches it.
                EventHandler value_Click = ButtonUp_Click;
                Button temp_ButtonUp = _ButtonUp;
                if (temp_ButtonUp != null)
                {
                    temp_ButtonUp.Click -= value_Click;
                }

                _ButtonUp = value;
                temp_ButtonUp = _ButtonUp;
                if (temp_ButtonUp != null)
                {
                    temp_ButtonUp.Click += value_Click;
                }
            }
        }

        internal virtual Button ButtonDown
        {
            get
            {
                return _ButtonDown;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same detach-then-attach swap as ButtonUp, for the Click handler that moves the
                // selected item one place down and keeps its check state with it.
                EventHandler value_Click = ButtonDown_Click;
                Button temp_ButtonDown = _ButtonDown;
                if (temp_ButtonDown != null)
                {
                    temp_ButtonDown.Click -= value_Click;
                }

                _ButtonDown = value;
                temp_ButtonDown = _ButtonDown;
                if (temp_ButtonDown != null)
                {
                    temp_ButtonDown.Click += value_Click;
                }
            }
        }

        internal virtual Panel Panel1
        {
            get
            {
                return _Panel1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Panel1 = value;
            }
        }

        internal virtual Button ButtonOK
        {
            get
            {
                return _ButtonOK;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Wires the Click handler that writes the auto flag back to the designed dialog
                // and gives each control its list position as grid order, 0 for the first item, 1
                // for the next, and so on.
                EventHandler value_Click = ButtonOK_Click;
                Button temp_ButtonOK = _ButtonOK;
                if (temp_ButtonOK != null)
                {
                    temp_ButtonOK.Click -= value_Click;
                }

                _ButtonOK = value;
                temp_ButtonOK = _ButtonOK;
                if (temp_ButtonOK != null)
                {
                    temp_ButtonOK.Click += value_Click;
                }
            }
        }

        internal virtual Panel PanelMoveButtons
        {
            get
            {
                return _PanelMoveButtons;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _PanelMoveButtons = value;
            }
        }

        internal virtual Panel Panel3
        {
            get
            {
                return _Panel3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Panel3 = value;
            }
        }

        internal virtual CheckBox CheckAuto
        {
            get
            {
                return _CheckAuto;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Wires CheckedChanged so that ticking auto order disables the whole move-button
                // panel and clearing it enables the panel again.
                EventHandler value_CheckedChanged = CheckAuto_CheckedChanged;
                CheckBox temp_CheckAuto = _CheckAuto;
                if (temp_CheckAuto != null)
                {
                    temp_CheckAuto.CheckedChanged -= value_CheckedChanged;
                }

                _CheckAuto = value;
                temp_CheckAuto = _CheckAuto;
                if (temp_CheckAuto != null)
                {
                    temp_CheckAuto.CheckedChanged += value_CheckedChanged;
                }
            }
        }

        internal virtual CheckedListBox ListControls
        {
            get
            {
                return _ListControls;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Wires ItemCheck, which copies the new check state to the selected control's
                // HideAtGrid unless mInitList shows the list is being filled or reordered.
                ItemCheckEventHandler value_ItemCheck = ListControls_ItemCheck;
                CheckedListBox temp_ListControls = _ListControls;
                if (temp_ListControls != null)
                {
                    temp_ListControls.ItemCheck -= value_ItemCheck;
                }

                _ListControls = value;
                temp_ListControls = _ListControls;
                if (temp_ListControls != null)
                {
                    temp_ListControls.ItemCheck += value_ItemCheck;
                }
            }
        }

        internal virtual Panel Panel4
        {
            get
            {
                return _Panel4;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Panel4 = value;
            }
        }

        internal virtual Button ButtonToTop
        {
            get
            {
                return _ButtonToTop;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Wires the Click handler that repeats the one-step up move until the selection
                // reaches index 0.
                EventHandler value_Click = ButtonToTop_Click;
                Button temp_ButtonToTop = _ButtonToTop;
                if (temp_ButtonToTop != null)
                {
                    temp_ButtonToTop.Click -= value_Click;
                }

                _ButtonToTop = value;
                temp_ButtonToTop = _ButtonToTop;
                if (temp_ButtonToTop != null)
                {
                    temp_ButtonToTop.Click += value_Click;
                }
            }
        }

        internal virtual Button ButtonHelp
        {
            get
            {
                return _ButtonHelp;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Wires the Click handler that opens the designed dialog's help topic through its
                // application object.
                EventHandler value_Click = ButtonHelp_Click;
                Button temp_ButtonHelp = _ButtonHelp;
                if (temp_ButtonHelp != null)
                {
                    temp_ButtonHelp.Click -= value_Click;
                }

                _ButtonHelp = value;
                temp_ButtonHelp = _ButtonHelp;
                if (temp_ButtonHelp != null)
                {
                    temp_ButtonHelp.Click += value_Click;
                }
            }
        }

        internal virtual Button ButtonToBottom
        {
            get
            {
                return _ButtonToBottom;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Wires the Click handler that repeats the one-step down move until the selection
                // is the last item.
                EventHandler value_Click = ButtonToBottom_Click;
                Button temp_ButtonToBottom = _ButtonToBottom;
                if (temp_ButtonToBottom != null)
                {
                    temp_ButtonToBottom.Click -= value_Click;
                }

                _ButtonToBottom = value;
                temp_ButtonToBottom = _ButtonToBottom;
                if (temp_ButtonToBottom != null)
                {
                    temp_ButtonToBottom.Click += value_Click;
                }
            }
        }

        /// <summary>
        /// Creates every control through its property, so handlers attach during construction.
        /// Layout stays suspended on the form and on the three panels that hold children until all
        /// controls are added and configured, avoiding repeated layout passes.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridOrderDialog));
            this.ButtonUp = new System.Windows.Forms.Button();
            this.ButtonDown = new System.Windows.Forms.Button();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.ButtonHelp = new System.Windows.Forms.Button();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.PanelMoveButtons = new System.Windows.Forms.Panel();
            this.ButtonToBottom = new System.Windows.Forms.Button();
            this.ButtonToTop = new System.Windows.Forms.Button();
            this.Panel3 = new System.Windows.Forms.Panel();
            this.CheckAuto = new System.Windows.Forms.CheckBox();
            this.ListControls = new System.Windows.Forms.CheckedListBox();
            this.Panel4 = new System.Windows.Forms.Panel();
            this.Panel1.SuspendLayout();
            this.PanelMoveButtons.SuspendLayout();
            this.Panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonUp
            // 
            resources.ApplyResources(this.ButtonUp, "ButtonUp");
            this.ButtonUp.Name = "ButtonUp";
            // 
            // ButtonDown
            // 
            resources.ApplyResources(this.ButtonDown, "ButtonDown");
            this.ButtonDown.Name = "ButtonDown";
            // 
            // Panel1
            // 
            this.Panel1.Controls.Add(this.ButtonHelp);
            this.Panel1.Controls.Add(this.ButtonOK);
            resources.ApplyResources(this.Panel1, "Panel1");
            this.Panel1.Name = "Panel1";
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
            this.ButtonHelp.Name = "ButtonHelp";
            this.ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // ButtonOK
            // 
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonOK.Name = "ButtonOK";
            // 
            // PanelMoveButtons
            // 
            this.PanelMoveButtons.Controls.Add(this.ButtonToBottom);
            this.PanelMoveButtons.Controls.Add(this.ButtonToTop);
            this.PanelMoveButtons.Controls.Add(this.ButtonUp);
            this.PanelMoveButtons.Controls.Add(this.ButtonDown);
            resources.ApplyResources(this.PanelMoveButtons, "PanelMoveButtons");
            this.PanelMoveButtons.Name = "PanelMoveButtons";
            // 
            // ButtonToBottom
            // 
            resources.ApplyResources(this.ButtonToBottom, "ButtonToBottom");
            this.ButtonToBottom.Name = "ButtonToBottom";
            // 
            // ButtonToTop
            // 
            resources.ApplyResources(this.ButtonToTop, "ButtonToTop");
            this.ButtonToTop.Name = "ButtonToTop";
            // 
            // Panel3
            // 
            this.Panel3.Controls.Add(this.CheckAuto);
            resources.ApplyResources(this.Panel3, "Panel3");
            this.Panel3.Name = "Panel3";
            // 
            // CheckAuto
            // 
            resources.ApplyResources(this.CheckAuto, "CheckAuto");
            this.CheckAuto.Name = "CheckAuto";
            // 
            // ListControls
            // 
            this.ListControls.CheckOnClick = true;
            resources.ApplyResources(this.ListControls, "ListControls");
            this.ListControls.Name = "ListControls";
            // 
            // Panel4
            // 
            resources.ApplyResources(this.Panel4, "Panel4");
            this.Panel4.Name = "Panel4";
            // 
            // GridOrderDialog
            // 
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.ListControls);
            this.Controls.Add(this.Panel4);
            this.Controls.Add(this.Panel3);
            this.Controls.Add(this.PanelMoveButtons);
            this.Controls.Add(this.Panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "GridOrderDialog";
            this.Panel1.ResumeLayout(false);
            this.PanelMoveButtons.ResumeLayout(false);
            this.Panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Backing fields are written only through their properties, which keep event subscriptions
        /// in step with the current control; assigning a field directly would leave the handler
        /// attached to the old control.
        /// </summary>
        private Button _ButtonUp;

        private Button _ButtonDown;

        private Panel _Panel1;

        private Button _ButtonOK;

        private Panel _PanelMoveButtons;

        private Panel _Panel3;

        private CheckBox _CheckAuto;

        private CheckedListBox _ListControls;

        private Panel _Panel4;

        private Button _ButtonToTop;

        private Button _ButtonHelp;

        private Button _ButtonToBottom;
    }
}
