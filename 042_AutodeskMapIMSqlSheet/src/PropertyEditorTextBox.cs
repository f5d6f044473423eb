/*
 * Edits a string property in a modal dialog. It reads the current value through the property
 * descriptor, shows it in PropertyEditorForm, and returns the edited text only when OK is chosen.
 * Otherwise it returns the unchanged old value.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;


namespace Autodesk.Map.IM.SqlSheet
{
  /// <summary>
  /// PropertyEditorTextBox.
  /// </summary>
  internal class PropertyEditorTextBox : UITypeEditor
  {
    /// <summary>
    /// Modal tells the property grid to show an ellipsis button that calls EditValue.
    /// </summary>
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.Modal;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      string oldValue = (string) context.PropertyDescriptor.GetValue(context.Instance);
      PropertyEditorForm propertyEditorForm = new PropertyEditorForm();
      propertyEditorForm.textBox1.Text = oldValue;
      if (propertyEditorForm.ShowDialog() == DialogResult.OK)
      {
        return propertyEditorForm.textBox1.Text;
      }
      else
      {
        return oldValue;
      }
    }
  }
}
