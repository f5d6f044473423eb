using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.PreferenceFramework
{
    /// <summary>
    /// The RegistryBackingStore is an implementation of a backing store 
    /// that stores and retrieves application user preferences from the registry 
    /// </summary>
    public class RegistryBackingStore : BackingStore
    {
        //Singleton instance
        static RegistryBackingStore instance;

        /// <summary>
        /// Gets the single instance of the RegistryBackingStore
        /// </summary>
        /// <returns></returns>
        public static RegistryBackingStore GetInstance()
        {
            // Lazy creation with no locking. Two threads calling this at the same time could each
            // create an instance.
            if (instance == null)
            {
                instance = new RegistryBackingStore();                
            }

            return instance;
        }

        #region Constructor
        private RegistryBackingStore()
        { }
        #endregion

        #region ModelProperty Registry Constants

        //registry value name which stores the model property data type
        private const string PropertyTypeRegValueName = "Type";

        //registry value name which stores the model property value (non array types)
        private const string PropertyValueRegValueName = "Value";

        //registry value name which stores the length of an array model property (array types)
        private const string PropertyValueLengthRegValueName = "Length";

        #endregion

        #region ModelProperty to Registry persistence methods

        /// <summary>
        /// clear all the registry values for an array model property from reg key
        /// </summary>
        /// <param name="propKey"></param>
        private void ClearRegArrayValues(RegistryKey propKey)
        {
            // Names are collected first and deleted in a second pass, so no value is deleted while
            // the name list is being walked.
            ArrayList keysToClear = new ArrayList();
            foreach (string valueName in propKey.GetValueNames())
            {
                // Ordinal prefix "Value" matches "Value" and every "Value[i]". "Type" and "Length"
                // are kept.
                if (valueName.StartsWith(PropertyValueRegValueName, StringComparison.Ordinal))
                    keysToClear.Add(valueName);
            }

            foreach (string valueName in keysToClear)
            {
                propKey.DeleteValue(valueName);
            }
        }

        /// <summary>
        /// writes the array length + array values for a model array property
        /// </summary>
        /// <param name="propKey"></param>
        /// <param name="values"></param>
        private void WriteRegArrayLengthAndValues(RegistryKey propKey, Array values)
        {
            // A null array is stored as length 0 with no elements, so a restore gives back an
            // empty array, not null.
            propKey.SetValue(PropertyValueLengthRegValueName, values == null? 0: values.Length);

            if (values != null)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    // Elements go in separate values named Value[0], Value[1], and so on, which
                    // match the restore loop.
                    propKey.SetValue(PropertyValueRegValueName + "[" + i.ToString() + "]", values.GetValue(i));
                }
            }
        }

        /// <summary>
        /// Saves a model property value to a registry key
        /// </summary>
        /// <param name="model"></param>
        /// <param name="source"></param>
        protected override void SaveProperty(Type model, ModelProperty source)
        {
            // Creates the key and every missing parent before the values are written.
            RegistryKey propKey = CreateRegistryKeyForProperty(model, source);

            //save the property's type
            propKey.SetValue(PropertyTypeRegValueName, source.GetType().Name);

            //save the property's value(s)
            if (source is IntProperty)
            {
                // An int value is stored as DWORD. A bool is stored as its string form, which is
                // why the restore parses text.
                propKey.SetValue(PropertyValueRegValueName, (source as IntProperty).Value);
            }
            else if (source is BoolProperty)
            {
                propKey.SetValue(PropertyValueRegValueName, (source as BoolProperty).Value);
            }
            else if (source is StringProperty)
            {
                propKey.SetValue(PropertyValueRegValueName, (source as StringProperty).Value);
            }
            //array property types
            else if (IsArrayProperty(source))
            {
                //clear old values - array property could have shrunk between saves
                ClearRegArrayValues(propKey);

                //write the array length and values

                if (source is IntArrayProperty)
                {
                    WriteRegArrayLengthAndValues(propKey, (source as IntArrayProperty).Value);
                }
                else if (source is BoolArrayProperty)
                {
                    // Bool elements are stored in their string form, which is why the restore
                    // parses text.
                    WriteRegArrayLengthAndValues(propKey, (source as BoolArrayProperty).Value);
                }
                else if (source is StringArrayProperty)
                {
                    WriteRegArrayLengthAndValues(propKey, (source as StringArrayProperty).Value);
                }
            }
            else
            {
                // Any property type without a branch here cannot be saved.
                throw new InvalidOperationException();//unsupported ModelProperty type
            }

        }

        /// <summary>
        /// Restores a model property value from Windows Registry
        /// </summary>
        /// <param name="model"></param>
        /// <param name="destination"></param>
        protected override void RestoreProperty(Type model, ModelProperty destination)
        {
            // A null key means the property was never saved, and the destination keeps its current
            // value.
            RegistryKey propKey = FindRegistryKeyForProperty(model, destination);

            if (propKey != null)
            {
                // Any cast or parse failure is swallowed, and the destination keeps whatever it
                // had before.
                try
                {
                    object objStoredPropertyType = propKey.GetValue(PropertyTypeRegValueName);
                    string storedPropertyType = objStoredPropertyType == null ? null : (string)objStoredPropertyType;

                    //verify that the stored property has the same type as the destination property
                    if (storedPropertyType == null || storedPropertyType != destination.GetType().Name)
                        return;

                    if (IsArrayProperty(destination))
                    {
                        object objArrayLen = propKey.GetValue(PropertyValueLengthRegValueName);
                        // A missing Length, or one that is not a DWORD, gives -1, and nothing is
                        // restored.
                        int arrayLen = (objArrayLen != null && objArrayLen.GetType() == typeof(int)) ? (int)objArrayLen : -1;

                        if (arrayLen >= 0)
                        {
                            ArrayList values = new ArrayList();
                            bool valueMissing = false;
                            //load the array values
                            for (int i = 0; i < arrayLen; i++)
                            {
                                // A gap at any index, say Value[2] missing when Length is 4,
                                // leaves the whole array untouched instead of restoring part of
                                // it.
                                object value = propKey.GetValue(PropertyValueRegValueName + "[" + i.ToString() + "]");
                                if (value == null)
                                {
                                    valueMissing = true;
                                    break;
                                }

                                values.Add(value);
                            }

                            //if the array length and values are valid restore the stored property
                            if (!valueMissing)
                            {
                                if (destination is IntArrayProperty)
                                {
                                    IntArrayProperty dest = destination as IntArrayProperty;
                                    int[] destValues = new int[arrayLen];
                                    // CopyTo throws if a stored element has the wrong registry
                                    // type. The catch below leaves the property unchanged.
                                    values.CopyTo(destValues);
                                    dest.Value = destValues;
                                }
                                else if (destination is BoolArrayProperty)
                                {
                                    BoolArrayProperty dest = destination as BoolArrayProperty;
                                    bool[] destValues = new bool[arrayLen];
                                    for (int i = 0; i < arrayLen; i++)
                                        destValues[i] = Boolean.Parse(values[i].ToString());
                                    dest.Value = destValues;
                                }
                                else if (destination is StringArrayProperty)
                                {
                                    StringArrayProperty dest = destination as StringArrayProperty;
                                    string[] destValues = new string[arrayLen];
                                    values.CopyTo(destValues);
                                    dest.Value = destValues;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A missing Value gives null here. The int cast and Parse then throw, and
                        // the catch below leaves the property unchanged.
                        object value = propKey.GetValue(PropertyValueRegValueName);

                        if (destination is IntProperty)
                        {
                            (destination as IntProperty).Value = (int)value;
                        }
                        else if (destination is BoolProperty)
                        {
                            (destination as BoolProperty).Value = Boolean.Parse(value.ToString());
                        }
                        else if (destination is StringProperty)
                        {
                            (destination as StringProperty).Value = (string)value;
                        }
                    }
                }
                //invalid registry values
                catch (Exception)
                { }
            }
        }

        private bool IsArrayProperty(ModelProperty property)
        {
            // This uses an exact type match, so subclasses of these types are not treated as
            // arrays.
            return (property.GetType() == typeof(IntArrayProperty) ||
                    property.GetType() == typeof(BoolArrayProperty) ||
                    property.GetType() == typeof(StringArrayProperty));
        }


        #endregion

        #region Registry Lookup Methods

        //Gets (or creates) the user preferences root key for an application's model
        private RegistryKey GetAppUserPreferencesRootKey(Type model)
        {
            // CreateSubKey opens the key or creates it, so even a restore creates the model key.
            // UserAppDataRegistry sits under the current user's hive, per company, product and
            // version.
            RegistryKey modelSubKey = Application.UserAppDataRegistry.CreateSubKey(model.Name);//sub key for app's preference model
            return modelSubKey;
        }

        //Gets the registry key for a property. The property must be a member of model,
        //however it doesn't have to exist yet. Nested sub keys are created as necessary
        private RegistryKey CreateRegistryKeyForProperty(Type model, ModelProperty property)
        {
            RegistryKey modelRootSubKey = GetAppUserPreferencesRootKey(model);//sub key for app's preference model

            //the property is a sub key relative to the model root sub key
            //if the path is incomplete registry sub keys will be created until the entire path exists
            return modelRootSubKey.CreateSubKey(GetPropertySubPath(model, property));
        }

        //Tries to fetch the registry key for a property. Returns null when the key does not exist
        private RegistryKey FindRegistryKeyForProperty(Type model, ModelProperty property)
        {
            RegistryKey foundSubKey = null;
            RegistryKey modelRootSubKey = GetAppUserPreferencesRootKey(model);

            string propertySubPath = GetPropertySubPath(model, property);
            // Only direct child names are compared. A sub-path containing a backslash would never
            // match here, though CreateSubKey would nest it.
            foreach (string subKey in modelRootSubKey.GetSubKeyNames())
            {
                // Key names are case-insensitive; Mono lists them in lower case.
                if (string.Equals(subKey, propertySubPath, StringComparison.OrdinalIgnoreCase))
                {
                    // The key is opened read-only, which is enough for a restore.
                    foundSubKey = modelRootSubKey.OpenSubKey(subKey);
                    break;
                }
            }

            return foundSubKey;
        }

        //the format of the registry sub-path is a '.' delimeted path, like a fully-qulified class name
        //the UserPreferences sub-key is a sub-key of the app's root data key
        private string GetPropertySubPath(Type model, ModelProperty property)
        {
            //remove fully qulianfied model name from property path
            string subPath = property.Path.Replace(model.FullName + ".", "");
            
            // Strips every occurrence of the model's full name followed by a dot. With model A.B
            // and path A.B.Grid.Size, the sub-path is Grid.Size.
            return subPath;
        }

        #endregion
    }
}
