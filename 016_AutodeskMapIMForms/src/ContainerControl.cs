/*
 * Base for container controls that carry a ContainerName. It attaches a desktop UserControl GUI
 * only in design mode, and when no Name has been set it reports ContainerName as its Name.
 * Initialize is an empty virtual hook for subclasses to override.
 */
using System.ComponentModel;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Forms.Ui.Desktop;
using Autodesk.Map.IM.Forms.Ui.Web;

namespace Autodesk.Map.IM.Forms
{
    public class ContainerControl : Control
    {
        private string mContainerName;

        protected ContainerControl()
        {
            mContainerName = "";
            if (IsDesignMode)
            {
                Gui = new Autodesk.Map.IM.Forms.Ui.Desktop.UserControl(this);
            }
        }

        protected virtual void Initialize()
        {
        }

        [DefaultValue("")]
        [Browsable(false)]
        public string ContainerName
        {
            get
            {
                return mContainerName;
            }

            set
            {
                mContainerName = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Name
        {
            get
            {
                // An empty base name falls back to ContainerName, so a container with only
                // ContainerName set is still identified by it.
                if (Operators.CompareString(base.Name, "", false) == 0)
                {
                    return ContainerName;
                }
                else
                {
                    return base.Name;
                }
            }

            set
            {
                base.Name = value;
            }
        }
    }
}
