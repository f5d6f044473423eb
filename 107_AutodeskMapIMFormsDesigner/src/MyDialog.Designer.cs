using System;
using Autodesk.Map.IM.Forms.Events;
using System.ComponentModel;
using Autodesk.Map.IM.Forms.Base;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Forms.Designer
{
    public class MyDialog : DialogPlugIn
    {
        private MenuItem _mnuDesigner;

        public MyDialog()
        {
            InitContextMenu += MyDialog_InitContextMenu;
            ModeChanged += MyDialog_ModeChanged;
            mnuSeparator = new MenuItem();
            mnuDesigner = new MenuItem();
        }

        public virtual MenuItem mnuSeparator { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

        public virtual MenuItem mnuDesigner
        {
            get => _mnuDesigner;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_mnuDesigner is not null)
                {
                    _mnuDesigner.Click -= mnuDesigner_Click;
                }
                _mnuDesigner = value;
                if (_mnuDesigner is not null)
                {
                    _mnuDesigner.Click += mnuDesigner_Click;
                }
            }
        }

        private void MyDialog_InitContextMenu(object sender, MenuEventArgs e)
        {
        }

        private void mnuDesigner_Click(object sender, MenuItemClickEventArgs e)
        {
            if (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            {
                var x = new Designer();
                x.Init(Dialog);
                x.Dispose();
            }
            else
            {
                new zWebDesigner(Dialog).Show();
            }
        }

        private void MyDialog_ModeChanged(object sender, EventArgs e)
        {
            var dialogMode = Dialog.Mode;
            if (dialogMode == DialogMode.Edit || dialogMode == DialogMode.AddNew)
            {
                mnuDesigner.Enabled = true;
            }
            else
            {
                mnuDesigner.Enabled = false;
            }
        }
    }
}
