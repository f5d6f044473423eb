/*
 * Modal property-grid editor for GroupSuspend over one Control or an array of them. A
 * GroupSuspendDialog edits the first non-null control, and the resulting GroupSuspend is copied to
 * the rest and returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Autodesk.Map.IM.Forms.My.Resources;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
    public class GroupSuspendEditor : UITypeEditor
    {
        public GroupSuspendEditor()
            : base()
        {

        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override System.Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            List<Control> list = new List<Control>();
            Control ctrl;
            GroupSuspendDialog gsd = new GroupSuspendDialog();
            // Array instances come from a multi-selection; null entries are skipped, and if none
            // remain, null is returned.
            if (Information.IsArray(context.Instance))
            {
                foreach (Control item in (Control[])context.Instance)
                {
                    if (!Information.IsNothing(item))
                    {
                        list.Add(item);
                    }
                }
            }
            else
            {
                list.Add((Control)context.Instance);
            }

            if (!list.Any())
            {
                return null;
            }


            ctrl = list.First();
            // Blocks until the dialog closes, so the copy below sees the final value. After
            // Cancel, the others still receive the first control's existing GroupSuspend.
            gsd.Init(ctrl);
            foreach (var item in list)
            {
                if (!Information.IsNothing(item)
                    && !ctrl.Equals(item))
                {
                    item.GroupSuspend = ctrl.GroupSuspend;
                }
            }
            return ctrl.GroupSuspend;
        }
    }
}
