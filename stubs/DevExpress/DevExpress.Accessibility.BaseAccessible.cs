// Stands in for the DevExpress WinForms suite: DevExpress.Accessibility.BaseAccessible, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Accessibility
{
    /// <summary>The accessibility object of a control of the suite.</summary>
    public partial class BaseAccessible
    {
        public BaseAccessible(Control owner)
        {
            Owner = owner;
        }

        public Control Owner { get; private set; }

        public virtual AccessibleObject Accessible
        {
            get { return Owner == null ? null : Owner.AccessibilityObject; }
        }
    }

    /// <summary>The accessibility object of a scrollable container.</summary>
    public partial class XtraScrollableControlAccessible : BaseAccessible
    {
        public XtraScrollableControlAccessible(Control owner)
            : base(owner)
        {
        }
    }
}
