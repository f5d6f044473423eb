// Stands in for the DevExpress WinForms suite: DevExpress.Utils.Serializing.XtraSerializablePropertyAttribute, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Serializing
{
    /// <summary>Says whether a property is saved with a control's layout.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public partial class XtraSerializablePropertyAttribute : Attribute
    {
        public XtraSerializablePropertyAttribute(XtraSerializationVisibility visibility)
        {
            Visibility = visibility;
        }

        public XtraSerializationVisibility Visibility { get; private set; }
    }

    public enum XtraSerializationVisibility
    {
        Hidden,
        Visible,
        Content,
        Collection
    }
}
