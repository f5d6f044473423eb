/*
 * Supplies the drop-down choices for a property-grid row: when the edited object is a
 * UiElementSpecEditView, the row's property name picks the list of parameter names; otherwise the
 * list is only an empty string.
 */
using System.Collections;
using System.ComponentModel;
using Autodesk.iLogic.UiBuilder.SpecEditView;

namespace Autodesk.iLogic.UiBuilder
{
	internal class NameListStringConverter : DropDownListStringConverter
	{
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
			var editView = context.Instance as UiElementSpecEditView;
			if (editView != null) {
				switch (context.PropertyDescriptor.Name) {
					case "EnablingParameterName":
						return new StandardValuesCollection(editView.GetEnablingParameterNames() as ICollection);
					case "PictureParameterName":
					case "LabelParameterName":
						return new StandardValuesCollection(editView.GetTextParameterNames() as ICollection);
				}
			}
			// Unknown properties and objects that are not edit views both fall through to this
			// list with a single empty string.
			return new StandardValuesCollection(new [] { string.Empty });
		}
	}
}
