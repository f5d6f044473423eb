namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    /// <summary>
    /// One vault property value to be written: the property's id on the entity (-1 when new), its
    /// definition and the value.
    /// </summary>
    public class PropertyItem
    {
        public PropertyItem(long id, PropertyDefinition propertyDefinition, object value)
        {
            Id = id;
            PropertyDefinition = propertyDefinition;
            Value = value;
        }

        public long Id { get; private set; }

        public PropertyDefinition PropertyDefinition { get; private set; }

        public object Value { get; private set; }

        public string PropertyDefinitionDisplayName
        {
            get { return PropertyDefinition == null ? null : PropertyDefinition.DisplayName; }
        }
    }
}
