/*
 * Modal property-grid editor that lists the attribute names of the owning dialog's table
 * definition, leaving out ROWID. The name the user picks is set by late binding on the property
 * being edited. Nothing is set or signalled unless the list dialog is confirmed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Autodesk.Map.IM.Data;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
	public class ColumnNameEditor : UITypeEditor
	{
		
		public ColumnNameEditor() : base()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			UITypeEditorEditStyle returnValue = UITypeEditorEditStyle.Modal;
			return returnValue;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// The instance must be a single Control whose Dialog exposes both the application
			// object and the table definition.
			Control control = (Control) context.Instance;
			ListDialog selectDialog = new ListDialog(control.Dialog.ApplicationObject);
			selectDialog.List.Items.Clear();
			
			foreach (Autodesk.Map.IM.Data.Attribute attribute in control.Dialog.TableDefinition.Attributes)
			{
				// The comparison is case-sensitive, so only the exact name "ROWID" is hidden.
				if (attribute.Name != "ROWID")
				{
					selectDialog.List.Items.Add(attribute.Name);
				}
			}
			selectDialog.Text = My.Resources.Resources.sColumns;
            if (selectDialog.Show() == true)
			{
				string columnName = selectDialog.List.SelectedValue;
                // The property is set by its descriptor name, so it must have a setter that takes
                // a string.
                Versioned.CallByName(context.Instance, context.PropertyDescriptor.Name, CallType.Let, new object[] { columnName });
				control.DesignTimePropertyChanged();
			}
            // Null is returned whether or not a column was chosen.
            object returnValue= null;
			return returnValue;
		}
	}

}
