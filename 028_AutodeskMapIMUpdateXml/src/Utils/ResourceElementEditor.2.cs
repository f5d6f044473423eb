/*
 * Provides a modal property-grid editor for ResourceElement values. EditValue picks a starting
 * element, either the given value or one found among the items of a collection instance. It then
 * edits a clone in a PropertyEditorDialog and, on OK, returns a fresh clone; on Cancel it returns
 * the value it was given. A handler on the editing copy marks the key as user-defined once Key
 * changes, and the returned clone keeps its Key only if that flag is set.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using JetBrains.Annotations;
using log4net;
using API=Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    public class ResourceElementEditor : UITypeEditor
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        [CanBeNull]
        public override object EditValue([NotNull] ITypeDescriptorContext context, [NotNull] IServiceProvider provider, [CanBeNull] object value)
        {
            API.ResourceElement originalResourceElement = (API.ResourceElement) value;

            // When no value is passed and the grid instance is a collection, the same-named
            // property is read by reflection from each item. The first element with non-empty Text
            // becomes the starting point.
            if (originalResourceElement == null && context.Instance is IEnumerable && typeof(API.ResourceElement).IsAssignableFrom(context.PropertyDescriptor.PropertyType))
            {
                foreach (var enumerator in (IEnumerable) context.Instance)
                {
                    PropertyInfo propertyInfo = enumerator.GetType().GetProperty(context.PropertyDescriptor.Name);
                    API.ResourceElement resourceElement = (API.ResourceElement) propertyInfo.GetValue(enumerator,null);

                    if (resourceElement != null && !String.IsNullOrEmpty(resourceElement.Text))
                    {
                        originalResourceElement = resourceElement;
                        break;
                    }
                }
            }

            using (var dialog = new PropertyEditorDialog())
            {
                API.ResourceElement editingResourceElement;
                if (originalResourceElement != null)
                {
                    // Editing a clone leaves the original element unchanged if the dialog is
                    // cancelled.
                    editingResourceElement = originalResourceElement.Clone();
                }
                else
                {
                    editingResourceElement = new API.ResourceElement();
                }

                editingResourceElement.AutomaticUpdateEnabled = false;
                editingResourceElement.PropertyChanged += EditingElement_PropertyChanged;
                dialog.SelectedObject = editingResourceElement;

                if (DialogResult.Cancel == dialog.ShowDialog(Form.ActiveForm))
                {
                    // Cancel returns the value that came in, not the element that the search loop
                    // may have found.
                    return value;
                }
                var resultVariable = editingResourceElement.Clone();
                // Another clone is returned, which does not carry the handler subscribed on the
                // editing copy. A key the user never touched is cleared.
                if (!resultVariable.UserDefinedKey)
                {
                    resultVariable.Key = null;
                }
                return resultVariable;
            }
        }

        private static void EditingElement_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            // Any edit to Key in the dialog sets UserDefinedKey, so that key survives the clearing
            // step in EditValue.
            if (String.Equals("Key", e.PropertyName, StringComparison.OrdinalIgnoreCase))
            {
                API.ResourceElement element = (API.ResourceElement) sender;
                if (element.UserDefinedKey == false)
                {
                    element.UserDefinedKey = true;
                    logger.Info("Since the key of a resource element was updated the property 'UserDefinedKey' is set automatically.");
                }
            }
        }

        public override UITypeEditorEditStyle GetEditStyle([NotNull] ITypeDescriptorContext context)
        {
            // Modal style makes the property grid open EditValue's dialog rather than a drop-down.
            return UITypeEditorEditStyle.Modal;
        }
    }
}
