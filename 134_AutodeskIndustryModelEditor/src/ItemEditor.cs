using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Autodesk.Map.IM.Update.Xml.Utils;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelEditor
{
    /// <summary>
    /// This class uses the infrastructure of the user interface editors (controls) to edit a collection of items.
    /// </summary>
    public class ItemEditor : UITypeEditor
    {
        /// <summary>
        /// Edits the value of the specified object using the editor style indicated by <see cref="M:System.Drawing.Design.UITypeEditor.GetEditStyle"/>.
        /// </summary>
        /// <returns>The new value of the object. If the value of the object has not changed, this should return the same object it was passed.</returns>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
        /// <param name="provider">An <see cref="T:System.IServiceProvider"/> that this editor can use to obtain services.</param>
        /// <param name="value">The object to edit.</param>
        [CanBeNull]
        public override object EditValue([NotNull] ITypeDescriptorContext context, [NotNull] IServiceProvider provider, [CanBeNull] object value)
        {
            // This filter is the default when the hosting form offers no INodeFilterProvider.
            Func<object, bool> nodeFilter = MainForm.FilterShowAllChildren;
            // The editor service is cast to a Control to find its owning form. If either step
            // gives null, the default filter stays in place.
            var fpp = provider.GetService(typeof(IWindowsFormsEditorService)) as System.Windows.Forms.Control;
            var filterProvider = fpp?.FindForm() as INodeFilterProvider;
            if (filterProvider != null)
            {
                nodeFilter = filterProvider.NodeFilter;
            }

            using (var itemEditorDialog = new ItemEditorDialog(nodeFilter))
            {
                // The cast throws if value is neither null nor an ICollection. The dialog edits
                // the collection in place.
                itemEditorDialog.SelectedCollection = (ICollection)value;
                itemEditorDialog.ShowDialog();
            }

            // The same object is returned, so the grid sees no new value even when items were
            // changed.
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // With no context there is no instance to edit, so no editor is offered.
            if (context == null)
            {
                return UITypeEditorEditStyle.None;
            }

            if (context.Instance is ICollection)
            {
                return base.GetEditStyle(context);
            }

            return UITypeEditorEditStyle.Modal;
        }
    }
}
