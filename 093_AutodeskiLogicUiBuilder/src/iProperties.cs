/*
 * iProperty data items by value type; each creates its matching property control and fills in the
 * names and the read-only flag. LocalizedName becomes the visible element name, while Name and
 * SetName identify the property.
 */
namespace Autodesk.iLogic.UiBuilder
{
    public class iProperty : InventorDatum
    {
        public string LocalizedName { get; set; }
        public string SetName { get; set; }
        public bool AlwaysReadOnly { get; set; }

        public void SetControlSpecProperties(iPropertyControl pcs)
        {
            // The element shows the localized name, while PropertyName keeps the internal Name
            // used for lookups.
            pcs.Name = LocalizedName;
            pcs.PropertyName = Name;
            pcs.PropertySetName = SetName;
            pcs.AlwaysReadOnly = AlwaysReadOnly;
        }

        /// <summary>
        /// Fills the given spec and returns the same instance so each CreateElementSpec fits in one
        /// line.
        /// </summary>
        public iPropertyControl StandardPropertyControlSpec(iPropertyControl controlSpec)
        {
            SetControlSpecProperties(controlSpec);
            return controlSpec;
        }
    }

    public class TextProperty : iProperty
    {
        public override UiElement CreateElementSpec()
        {
            return StandardPropertyControlSpec(new TextPropertyControl());
        }
    }

    public class NumericProperty : iProperty
    {
        public override UiElement CreateElementSpec()
        {
            return StandardPropertyControlSpec(new NumericPropertyControl());
        }
    }

    public class BooleanProperty : iProperty
    {
        public override UiElement CreateElementSpec()
        {
            return StandardPropertyControlSpec(new BooleanPropertyControl());
        }
    }

    public class DateProperty : iProperty
    {
        public override UiElement CreateElementSpec()
        {
            return StandardPropertyControlSpec(new DatePropertyControl());
        }
    }
}
