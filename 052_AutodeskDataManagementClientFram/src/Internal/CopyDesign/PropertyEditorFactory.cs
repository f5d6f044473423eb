/*
 * Chooses and configures the concrete property editor for a property definition. The data type
 * comes from an explicit editor type when one is given and from the definition otherwise, and it
 * is mapped to a managed type. Definitions with a non-empty value list get a list editor whatever
 * their type; otherwise dates, the integer and floating-point types, booleans and strings each map
 * to their own editor, and a null definition gets a text editor. The factory's public settings are
 * then copied onto the new editor; when no branch matches, null is returned.
 */
using System;
using Properties = Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign
{
    [System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class PropertyEditorFactory 
    {
        public PropertyEditorFactory()
        {
        }

        public EErrorCheckingStyle ErrorCheckingStyle;
        public EErrorIconStyle ErrorIconStyle = EErrorIconStyle.UseExistingSpace;
        public bool RequiresValue;
        public bool EnforceConstraints = true;
        public bool EnforceListOfValues;
        public bool NotifyOnEnter = true;
        public bool ShowBlankLinesInLists = true;

        public string MissingRequiredValueErrorText = Resource.RequiredConditionMissing;

        public PropertyEditor CreateControl(Properties.PropertyDefinition propDef, Properties.PropertyDefinition.PropertyDataType editorDataType)
        {
            PropertyEditor editor = null;

            // Stays 0 when there is neither an editor type nor a definition; in that case the
            // managed type below is never computed.
            Properties.PropertyDefinition.PropertyDataType dataType = 0;
            // An explicit editor type other than NotSpecified overrides the definition's own data type.
            if (editorDataType != Properties.PropertyDefinition.PropertyDataType.NotSpecified)
            {
                // If an editor type is specified, it overrides everyting.
                dataType = editorDataType;
            }
            else if( propDef != null)
            {
                dataType = propDef.DataType;
            }

            Type managedType = null;
            if (propDef != null)
            {
                // With a null definition the managed type stays null, and the branches below fall
                // through to the text editor.
                managedType = Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign.SearchComparer.ConvertPropertyDefinitionDataTypeToManaged(dataType);
            }

            if (propDef != null && propDef.ValueList != null && propDef.ValueList.Count > 0)
            {
                // This writes the factory's own field, so the value stays in effect for later
                // CreateControl calls on the same factory.
                EnforceListOfValues = propDef.IsSystem;
                editor = new ListOfValuesPropertyEditor(propDef);
            }
            else
            {
                if (managedType == typeof(DateTime))
                {
                    editor = new DatePropertyEditor(propDef);
                }
                else if (managedType == typeof(short))
                {
                    // Each integer type passes its full range as spin bounds, for example -32768
                    // to 32767 for short.
                    editor = new SpinPropertyEditor(propDef, short.MinValue, short.MaxValue, typeof(short));
                }
                else if (managedType == typeof(int))
                {
                    editor = new SpinPropertyEditor(propDef, int.MinValue, int.MaxValue, typeof(int));
                }
                else if (managedType == typeof(long))
                {
                    editor = new SpinPropertyEditor(propDef, long.MinValue, long.MaxValue, typeof(long));
                }
                else if (managedType == typeof(byte))
                {
                    editor = new SpinPropertyEditor(propDef, byte.MinValue , byte.MaxValue, typeof(byte));
                }
                else if (managedType == typeof(float))
                {
                    // Floating-point types pass no bounds, only the type.
                    editor = new SpinPropertyEditor(propDef, typeof(float));
                }
                else if (managedType == typeof(double))
                {
                    editor = new SpinPropertyEditor(propDef, typeof(double));
                }
                else if (managedType == typeof(bool))
                {
                    editor = new BooleanPropertyEditor(propDef);
                }
                else if (propDef == null || managedType == typeof(string))
                {
                    editor = new TextPropertyEditor(propDef);
                }

            }

            // Null is returned when no branch matched the managed type, so callers must check the
            // result.
            if (editor != null)
            {
                editor.RequiresValue = this.RequiresValue;
                editor.EnforceListOfValues = this.EnforceListOfValues;
                editor.EnforceConstraints = this.EnforceConstraints;
                editor.NotifyOnEnter = this.NotifyOnEnter;
                // The setting is applied after construction; for the boolean editor a true value
                // inserts the blank item at this point.
                editor.ShowBlankLinesInLists = this.ShowBlankLinesInLists;
                editor.MissingRequiredValueErrorText = this.MissingRequiredValueErrorText;
            }

            return editor;
        }

        public PropertyEditor CreateControl(Properties.PropertyDefinition propDef)
        {
            // Passing the definition's own type is the same as passing NotSpecified, as both end up using
            // propDef.DataType.
            return CreateControl(propDef, (propDef != null ? propDef.DataType : Properties.PropertyDefinition.PropertyDataType.NotSpecified));
        }

        public enum EErrorCheckingStyle
        {
            None,
            ValidateWhenChanged,
            ValidateWhileChanging
        }
        public enum EErrorIconStyle
        {
            ReserveSpace,
            UseExistingSpace
        }

    }
}
