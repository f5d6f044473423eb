using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.Events;
using System.ComponentModel;
using Autodesk.Map.IM.Config;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Forms.Designer
{
    public class MyApplication : ApplicationPlugIn
    {
        private CommandItem _cmdOpenFormDesigner;

        public MyApplication()
        {
            InitComplete += MyApplication_InitComplete;
            Unload += MyApplication_Unload;
            cmdOpenFormDesigner = new CommandItem();
        }

        public virtual CommandItem cmdOpenFormDesigner
        {
            get => _cmdOpenFormDesigner;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_cmdOpenFormDesigner is not null)
                {
                    _cmdOpenFormDesigner.Execute -= cmdOpenFormDesigner_Execute;
                }
                _cmdOpenFormDesigner = value;
                if (_cmdOpenFormDesigner is not null)
                {
                    _cmdOpenFormDesigner.Execute += cmdOpenFormDesigner_Execute;
                }
            }
        }

        private void MyApplication_InitComplete(object sender, EventArgs e)
        {
            Application.Commands.Add(cmdOpenFormDesigner, "OpenFormDesigner");
        }

        private void MyApplication_Unload(object sender, EventArgs e)
        {
            Application.Commands.Remove("OpenFormDesigner");
        }

        private void cmdOpenFormDesigner_Execute(object sender, CommandEventArgs e)
        {
            Dialog d = (Dialog)e.Value;
            if (Product.Web != ProductInfo.CurrentlyRunning)
            {
                var doc = d.Document;
                var dialog = d.Name;
                if (d.DetailDialogs.Count == 0)
                {
                    d.Show();
                    var x = new Designer();
                    x.Init(d);
                    x.Dispose();
                }
                else
                {
                    var dl = new DetailListDialog();
                    if (dl.ShowDialog(d) == DialogResult.OK)
                    {
                        d.Show();
                        if (dl.ListDialogs.SelectedIndex > 0)
                        {
                            d = d.DetailDialogs.Item(dl.ListDialogs.SelectedIndex - 1);
                        }

                        var DiaForm = new Designer();
                        DiaForm.Init(d);
                        DiaForm.Dispose();
                    }
                }
            }
            else
            {
                new zWebDesigner(d).Show();
            }
        }
    }
}
