/*
 * Opens the ApiControl's own property dialog as a modal property-grid editor, then tells the
 * control that a design-time property changed; the passed value is never read and null is
 * returned.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
	public class ApiControlPropertiesEditor : UITypeEditor
	{
		public ApiControlPropertiesEditor(): base()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			UITypeEditorEditStyle returnValue = UITypeEditorEditStyle.Modal;
			return returnValue;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// context.Instance must be an ApiControl, or the cast throws InvalidCastException.
			ApiControl control = (ApiControl) context.Instance;
			control.ShowControlPropertyDialog();
            object returnValue= null;
            ((Control) context.Instance).DesignTimePropertyChanged();
			return returnValue;
		}
	}

}
