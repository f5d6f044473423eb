/*
 * Drop-down editor for enum properties that lists each browsable value by its localized text,
 * sorted, with a leading empty entry when the property is nullable. It preselects the current
 * value, waits while the list is shown, and returns the chosen entry's enum value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Autodesk.Map.IM.Tools.Localization
{
    public class LocalizedEnumEditor : UITypeEditor
    {
        public override bool IsDropDownResizable { get { return true; } }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var editorService = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
            if (editorService == null)
            {
                // Without the Windows Forms editor service no drop-down can be shown, so the value
                // is left unchanged.
                return value;
            }
            var type = context.PropertyDescriptor.PropertyType;
            var nullable = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
            if (nullable)
            {
                type = type.GetGenericArguments()[0];
            }
            var box = new ListBox
            {
                Name = "listBox",
                DisplayMember = "Localized",
                BorderStyle = BorderStyle.None
            };

            var entries = LocalizedEnumEntry.GetEntries(type);
            entries.Sort();
            if (nullable)
            {
                // Inserted after sorting so the empty choice stays first; choosing it returns null
                // and clears the property.
                entries.Insert(0, LocalizedEnumEntry.Empty);
            }
            box.SelectedIndexChanged += (e, i) => editorService.CloseDropDown();
            box.Items.AddRange(entries.ToArray());

            // Preselects the first item equal to the current value, comparing in both directions;
            // a null value matches the empty entry.
            for (var i = 0; i < box.Items.Count; i++)
            {
                var current = (LocalizedEnumEntry)box.Items[i];
                if (current.Entry == null && value == null)
                {
                    box.SelectedIndex = i;
                }
                else if (current.Entry != null && current.Entry.Equals(value))
                {
                    box.SelectedIndex = i;
                }
                else if (value != null && value.Equals(current.Entry))
                {
                    box.SelectedIndex = i;
                }

                if (box.SelectedIndex >= 0)
                {
                    break;
                }
            }
            // Blocks until the drop-down closes, which the selection handler triggers.
            editorService.DropDownControl(box);

            // With nothing selected, the original value is kept.
            if (box.SelectedItem != null)
                return ((LocalizedEnumEntry)box.SelectedItem).Entry;
            return value;
        }
    }
}
