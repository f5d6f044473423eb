/*
 * Represents a separator entry in a UI item list. It holds no state of its own, so Clone returns a
 * fresh instance, and conversion yields a SeparatorItemType whose only field set here is Function,
 * assigned the value Separator.
 */
using Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    public class ApplicationDefinitionSeparatorItem : ApplicationDefinitionUiItem
    {
        public ApplicationDefinitionSeparatorItem()
        {
        }

        public override ApplicationDefinitionUiItem Clone()
        {
            return new ApplicationDefinitionSeparatorItem();
        }

		public override object GetAsXmlObject()
		{
			Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.SeparatorItemType obj = new SeparatorItemType();
			this.GetXmlParams(obj);
			return obj;
		}

		protected override void GetXmlParams(object xmlObject)
		{
			// A null object or one of any other type is left untouched.
			if (xmlObject != null && xmlObject is SeparatorItemType)
			{
				((SeparatorItemType)xmlObject).Function = UiItemFunctionType.Separator;
			}
		}

		public override void SetFromXmlObject(object xmlObject)
		{
			// Nothing is read, because a separator has no fields and the base method is empty.
			base.SetFromXmlObject(xmlObject);
		}
	}
}
