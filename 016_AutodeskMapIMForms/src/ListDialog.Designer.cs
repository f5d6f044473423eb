using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Forms
{
    internal partial class ListDialog
    {
        internal virtual Panel ctl_Buttons
        {
            get
            {
                return _ctl_Buttons;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _ctl_Buttons = value;
            }
        }

        internal virtual Button cmb_Cancel
        {
            get
            {
                return _cmb_Cancel;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler cmbCancelClickHandler = new System.EventHandler(cmb_Cancel_Click);
                Button cmdCancelControl = _cmb_Cancel;
                if (cmdCancelControl != null)
                {
                    cmdCancelControl.Click -= cmbCancelClickHandler;
                }

                _cmb_Cancel = value;
                cmdCancelControl = _cmb_Cancel;
                if (cmdCancelControl != null)
                {
                    cmdCancelControl.Click += cmbCancelClickHandler;
                }
            }
        }

        internal virtual Button cmb_OK
        {
            get
            {
                return _cmb_OK;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler cmbOKClickHandler = new System.EventHandler(cmb_OK_Click);
                Button cmdOKControl = _cmb_OK;
                if (cmdOKControl != null)
                {
                    cmdOKControl.Click -= cmbOKClickHandler;
                }

                _cmb_OK = value;
                cmdOKControl = _cmb_OK;
                if (cmdOKControl != null)
                {
                    cmdOKControl.Click += cmbOKClickHandler;
                }
            }
        }

        internal virtual ListBox List
        {
            get
            {
                return _List;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _List = value;
            }
        }

        // Microsoft Windows Form Designer generated code.
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListDialog));
            ctl_Buttons = new Panel();
            cmb_Cancel = new Button();
            cmb_OK = new Button();
            List = new ListBox();
            ctl_Buttons.Controls.Add(cmb_Cancel);
            ctl_Buttons.Controls.Add(cmb_OK);
            resources.ApplyResources(ctl_Buttons, "ctl_Buttons");
            resources.ApplyResources(cmb_Cancel, "cmb_Cancel");
            cmb_Cancel.TabIndex = 1;
            resources.ApplyResources(cmb_OK, "cmb_OK");
            resources.ApplyResources(List, "List");
            List.TabIndex = 1;
            ContainerName = "zListDialog";
            Controls.Add(List);
            Controls.Add(ctl_Buttons);
            Dock = System.Windows.Forms.DockStyle.Bottom;
            resources.ApplyResources(this, "$this");
        }
    }
}
