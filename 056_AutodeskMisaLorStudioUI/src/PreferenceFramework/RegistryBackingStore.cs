namespace Autodesk.MisaLor.Studio.UI.PreferenceFramework
{
    using Microsoft.Win32;
    using System.Collections;
    using System.Diagnostics;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Abstract Base-class for preference persistence providers. An app that
    /// must save and restore user preferences requests a BackingStore from
    /// one of the concrete backing store implementations, such as
    /// RegistryBackingStore. Once the app gets a hold of a specific instance,
    /// the primary services that are useful is the ability to Save and Restore
    /// all properties for a given model class. Derived providers need to
    /// implement both BackingStore.SaveProperty and BackingStore.RestoreProperty
    /// in order to save their properties to disk.
    /// </summary>
    public abstract class BackingStore
    {
        #region persistence methods

        /// <summary>
        /// Saves all the ModelPoperty members for the given System.Type.
        /// BeginSave(..) is called before any properties are saved to defer to
        /// derived classes if they need to perform any pre-save logic.
        /// After BeginSave is called, SaveProperty is called for each
        /// ModelProperty member in turn. After all properties are saved, EndSave
        /// is called to let derived classes perform any post-save logic if desired.
        /// </summary>
        /// <param name="model">Type of model whose properties should be saved to
        /// disk.
        /// </param>
        public void Save(Type model)
        {
            BeginSave(model);
            // Properties are saved in the order GetModelProperties returns, between one BeginSave
            // and one EndSave.
            foreach (ModelProperty property in ModelProperty.GetModelProperties(model))
            {
                Debug.Assert(property != null);
                SaveProperty(model, property);
            }
            EndSave(model);
        }

        /// <summary>
        /// Derived classes who require a per-model pre-save step should override
        /// this metohd. The default implementation does nothing.
        /// </summary>
        /// <param name="model"></param>
        protected virtual void BeginSave(Type model)
        {
        }

        /// <summary>
        /// Derived classes who require a per-model post-save step should
        /// override this method. The default implementation does nothing.
        /// </summary>
        /// <param name="model"></param>
        protected virtual void EndSave(Type model)
        {
        }

        /// <summary>
        /// Restores all the ModelPoperty members for the given System.Type.
        /// BeginRestore(..) is called before any properties are restored to defer to
        /// derived classes if they need to perform any pre-restore logic.
        /// After BeginRestore is called, RestoreProperty is called for each
        /// ModelProperty member in turn. After all properties are restored, EndRestore
        /// is called to let derived classes perform any post-restore logic if desired.
        /// </summary>
        /// <param name="model">Type of model whose properties should be restored from
        /// disk.
        /// </param>
        public void Restore(Type model)
        {
            BeginRestore(model);
            foreach (ModelProperty property in ModelProperty.GetModelProperties(model))
            {
                Debug.Assert(property != null);
                RestoreProperty(model, property);
            }
            EndRestore(model);
        }

        /// <summary>
        /// Derived classes who require a per-model pre-restore step should override
        /// this metohd. The default implementation does nothing.
        /// </summary>
        /// <param name="model"></param>
        protected virtual void BeginRestore(Type model)
        {
        }

        /// <summary>
        /// Derived classes who require a per-model post-restore step should
        /// override this method. The default implementation does nothing.
        /// </summary>
        /// <param name="model"></param>
        protected virtual void EndRestore(Type model)
        {
        }

        /// <summary>
        /// Implementations of BackingStore must provde a meaninful implementation
        /// of this method. It is called once per-ModelProperty member that must be
        /// saved to disk.
        /// </summary>
        /// <param name="model">
        /// System.Type of the class that has the property to be saved. It may
        /// used to determine the location to save the property or other data
        /// needed to do the save.
        /// </param>
        /// <param name="source">
        /// The ModelProperty instance whose data need to be saved to disk.
        /// </param>
        protected abstract void SaveProperty(Type model, ModelProperty source);

        /// <summary>
        /// Implementations of BackingStore must provde a meaninful implementation
        /// of this method. It is called once per-ModelProperty member that must be
        /// restored from disk.
        /// </summary>
        /// <param name="model">
        /// System.Type of the class that has the property to be restored. It may
        /// used to determine the location of the property or other data
        /// needed to do the data restore.
        /// </param>
        /// <param name="destination">
        /// The ModelProperty instance whose data need to be read from disk.
        /// </param>
        protected abstract void RestoreProperty(Type model, ModelProperty destination);
        #endregion
    }

    #region support for registry persistence

    /// <summary>
    /// Provider that saves user preferences to the Microsoft Windows Registry.
    /// This store also saves key/value pair arrays.
    /// </summary>
    public class RegistryBackingStore : BackingStore
    {
        private const string PropertyTypeRegValueName = "Type";
        private const string PropertyValueRegValueName = "Value";
        private const string PropertyValueLengthRegValueName = "Length";
        private static RegistryBackingStore instance = null;

        private RegistryBackingStore()
        {
        }

        /// <summary>
        /// Lazily created without locking, so two threads calling first at the same time could each
        /// create one.
        /// </summary>
        public static RegistryBackingStore GetInstance()
        {
            if (instance == null)
                instance = new RegistryBackingStore();
            return instance;
        }

        private void ClearRegArrayValues(RegistryKey propKey)
        {
            ArrayList keys = new ArrayList();

            // make a copy of the value names so we can remove
            // the "Value_Array" keys
            foreach (string valueName in propKey.GetValueNames())
            {
                // Prefix match, so "Value", "Value[3]", "ValueKey[0]" and "ValueValue[0]" are all
                // deleted.
                if (valueName.StartsWith(PropertyValueRegValueName))
                {
                    keys.Add(valueName);
                }
            }

            foreach (string name in keys)
            {
                propKey.DeleteValue(name);
            }
        }

        private void WriteRegArrayLengthAndValues(RegistryKey propKey, Array values)
        {
            // write the length
            propKey.SetValue(PropertyValueLengthRegValueName,
                (values == null) ? 0 : values.Length);

            // write each value
            if (values != null)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    propKey.SetValue(
                        PropertyValueRegValueName + "[" + i.ToString() + "]",
                        values.GetValue(i));
                }
            }
        }

        private void WriteRegPairArrayLengthAndValues(RegistryKey propKey, Array keys, Array values)
        {
            // Save length of array of key/value pairs
            // A postive value indicates that the keys/values are present in the
            // prefs file (associated with a user action). Since this is irregularly
            // structured data for user prefs saving, the length is also an indicator
            // that determines how the array of key/value pairs is read in.. we only
            // read the key/value pairs if the length is non-zero.

            propKey.SetValue(PropertyValueLengthRegValueName,
                (keys == null || values == null) ? 0 : keys.Length);

            // Now, save the actual array of strings representing the pairs

            if (keys != null && values != null)
            {
                for (int i = 0; i < keys.Length; i++)
                {
                    // Null keys and values are stored as empty strings, so they read back as ""
                    // rather than null.
                    object key = keys.GetValue(i);
                    if (key == null)
                    {
                        key = "";
                    }
                    propKey.SetValue("ValueKey[" + i.ToString() + "]", key.ToString());
                    object value = i < values.Length ? values.GetValue(i) : null;

                    if (value == null)
                    {
                        value = "";
                    }
                    propKey.SetValue("ValueValue[" + i.ToString() + "]", value.ToString());
                }
            }
        }

        protected override void SaveProperty(Type model, ModelProperty source)
        {
            RegistryKey propKey = this.CreateRegistryKeyForProperty(model, source);

            // The class name stored here is compared on restore to reject values saved for another
            // kind.
            propKey.SetValue(PropertyTypeRegValueName, source.GetType().Name);

            if (source is IntProperty)
            {
                propKey.SetValue(PropertyValueRegValueName, ((IntProperty)source).Value);
            }
            else if (source is BoolProperty)
            {
                propKey.SetValue(PropertyValueRegValueName, ((BoolProperty)source).Value);
            }
            else if (source is StringProperty)
            {
                propKey.SetValue(PropertyValueRegValueName, ((StringProperty)source).Value);
            }
            else if (IsArrayProperty(source))
            {
                // Old indexed values are removed first so a shorter array does not leave stale
                // entries beyond the new length. Every value name beginning with "Value" is
                // matched, including the scalar value, ValueKey[i] and ValueValue[i].
                this.ClearRegArrayValues(propKey);

                if (source is IntArrayProperty)
                {
                    this.WriteRegArrayLengthAndValues(propKey, ((IntArrayProperty)source).Value);
                }
                else if (source is BoolArrayProperty)
                {
                    this.WriteRegArrayLengthAndValues(propKey, ((BoolArrayProperty)source).Value);
                }
                else if (source is StringArrayProperty)
                {
                    this.WriteRegArrayLengthAndValues(propKey, ((StringArrayProperty)source).Value);
                }
                else if (source is StringPairArrayProperty)
                {
                    this.WriteRegPairArrayLengthAndValues(
                        propKey,
                        ((StringPairArrayProperty)source).Keys,
                        ((StringPairArrayProperty)source).Values);
                }
            }
            else
            {
                // Only the types handled above can be saved; any other ModelProperty subclass
                // throws here.
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Reads the current version's key first, then the newest other version's. Any exception,
        /// such as a wrong value kind or a missing scalar value, is swallowed and leaves the
        /// destination unchanged.
        /// </summary>
        protected override void RestoreProperty(Type model, ModelProperty destination)
        {
            // see if there are values saved in the current registry key
            RegistryKey propKey = this.FindRegistryKeyForProperty(model, destination);

            // if not found in the exact version, check the prior version
            if (propKey == null)
            {
                propKey = this.FindPriorRegistryKeyForProperty(model, destination);
            }

            if (propKey != null)
            {
                try
                {
                    string registryType = (string)propKey.GetValue(PropertyTypeRegValueName);
                    // A stored type that differs from the destination's class name is ignored, so
                    // a property that changed kind keeps its default rather than being misread.
                    if (registryType != null && registryType == (string)destination.GetType().Name)
                    {
                        if (this.IsArrayProperty(destination))
                        {
                            object val = propKey.GetValue(
                                PropertyValueLengthRegValueName);

                            // A missing or non-integer length gives -1, which skips the array
                            // restore entirely; a length of 0 restores an empty array.
                            int arrayLength = (val != null 
                                && val.GetType() == typeof(int)) 
                                ? (int) val
                                : -1;

                            if (arrayLength >= 0)
                            {
                                // extract the values from these
                                ArrayList valsRead = new ArrayList();
                                ArrayList keysRead = new ArrayList();
                                StringPairArrayProperty pairArray =
                                    (destination as StringPairArrayProperty);
                                bool cleanLoad = true;

                                // Every element from 0 to length-1 must be present; one gap marks
                                // the whole load as corrupt and nothing is assigned.
                                for (int i = 0; i < arrayLength; i++)
                                {
                                    if (pairArray == null)
                                    {
                                        object value = propKey.GetValue(
                                                PropertyValueRegValueName +
                                                "[" + i.ToString() + "]");
                                        if (value == null)
                                        {
                                            cleanLoad = false;
                                            break;
                                        }
                                        valsRead.Add(value);
                                    }
                                    else
                                    {
                                        object key = propKey.GetValue(
                                                "ValueKey" +
                                                "[" + i.ToString() + "]");
                                        object value = propKey.GetValue(
                                                "ValueValue" +
                                                "[" + i.ToString() + "]");

                                        if (value == null || key == null)
                                        {
                                            cleanLoad = false;
                                            break;
                                        }
                                        keysRead.Add(key);
                                        valsRead.Add(value);
                                    }
                                }

                                if (cleanLoad)
                                {
                                    if (destination is IntArrayProperty)
                                    {
                                        IntArrayProperty intArray =
                                            (destination as
                                            IntArrayProperty);

                                        int[] values = new int[arrayLength];
                                        // valsRead holds exactly arrayLength items when cleanLoad
                                        // is true, so the copy fills the array. A stored value of
                                        // another kind makes CopyTo throw, which the outer catch
                                        // absorbs.
                                        valsRead.CopyTo(values);
                                        intArray.Value = values;
                                    }
                                    else if (destination is
                                        StringArrayProperty)
                                    {
                                        StringArrayProperty strArray =
                                            (destination as
                                            StringArrayProperty);

                                        string[] values = new string[arrayLength];
                                        valsRead.CopyTo(values);
                                        strArray.Value = values;
                                    }
                                    else if (destination is BoolArrayProperty)
                                    {
                                        // Bool elements are stored in their string form.
                                        bool[] values = new bool[arrayLength];
                                        for (int i = 0; i < arrayLength; i++)
                                            values[i] = bool.Parse(valsRead[i].ToString());
                                        ((BoolArrayProperty)destination).Value = values;
                                    }
                                    else if (pairArray != null)
                                    {
                                        string[] keys = new string[arrayLength];
                                        string[] values = new string[arrayLength];
                                        keysRead.CopyTo(keys);
                                        valsRead.CopyTo(values);

                                        pairArray.Keys = keys;
                                        pairArray.Values = values;
                                    }
                                    else
                                    {
                                        Debug.Assert(false);
                                    }
                                }
                                else
                                {
                                    Debug.Fail("Prior preference was corrupt");
                                }

                            }
                        }
                        else
                        {
                            object value = propKey.GetValue(PropertyValueRegValueName);

                            // type is there in the registry
                            if (destination is IntProperty)
                            {
                                ((IntProperty)destination).Value = ((int)value);
                            }
                            else if (destination is BoolProperty)
                            {
                                ((BoolProperty)destination).Value = bool.Parse(value.ToString());
                            }
                            else if (destination is StringProperty)
                            {
                                ((StringProperty)destination).Value = ((string)value);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }
        #endregion

        #region rapp private methods

        private bool IsArrayProperty(ModelProperty property)
        {
            // Exact type comparison, so subclasses of these array types are not treated as arrays.
            return property.GetType() == typeof(IntArrayProperty)
                || property.GetType() == typeof(BoolArrayProperty)
                || property.GetType() == typeof(StringPairArrayProperty)
                || property.GetType() == typeof(StringArrayProperty);
        }

        private RegistryKey GetAppUserPreferencesRootKey(Type model)
        {
            // CreateSubKey opens the key if present, so reading preferences also creates the model
            // key when it is absent.
            return Application.UserAppDataRegistry.CreateSubKey(model.Name);
        }

        private RegistryKey CreateRegistryKeyForProperty(Type model, ModelProperty property)
        {
            return GetAppUserPreferencesRootKey(model).CreateSubKey(GetPropertySubPath(model, property));
        }

        private RegistryKey FindRegistryKeyForProperty(Type model, ModelProperty property)
        {
            RegistryKey regRoot = GetAppUserPreferencesRootKey(model);
            return FindRegistryKeyForPropertyAtKey(model, property, regRoot);
        }

        private RegistryKey FindRegistryKeyForPropertyAtKey(
            Type model, ModelProperty property, RegistryKey root)
        {
            RegistryKey propKey = null;

            string modelPath = this.GetPropertySubPath(model, property);

            // first let's check the current version... 
            foreach (var keyName in root.GetSubKeyNames())
            {
                if (keyName == modelPath)
                {
                    propKey = root.OpenSubKey(keyName);
                    break;
                }
            }
            return propKey;
        }

        /**
         * Get the most recent preferences if there are no preferences from the current version of the app.
         * 
         * Preferences are saved under a versioned key below the company and product keys. The following
         * logic determines if there are prior version preferences. If there are, the most recent prior
         * preferences version will be used for the current version of the app.
         */
        private RegistryKey FindPriorRegistryKeyForProperty(Type model,
                ModelProperty destination)
        {
            RegistryKey propKey = null;

            // we need to get the upgrade key for this app to find upgraded versions
            RegistryKey root = Registry.CurrentUser;
            if (root == null)
            {
                return null;
            }


            RegistryKey softwareKey = root.OpenSubKey("Software");
            if (softwareKey == null)
            {
                return null;
            }

            RegistryKey companyKey = softwareKey.OpenSubKey(Application.CompanyName);
            if (companyKey == null)
            {
                return null;
            }

            RegistryKey productKey = companyKey.OpenSubKey(Application.ProductName);
            if (productKey == null)
            {
                return null;
            }

            // we want to find the previous versions of the product key available - starting with the newest version and moving backward in time
            Version preferenceVersion = null;
            Version thisVersion = new Version(Application.ProductVersion);

            foreach (var curVersionString in productKey.GetSubKeyNames())
            {
                Version curVersion = new Version(curVersionString);
                if (curVersion != thisVersion && (preferenceVersion == null || curVersion > preferenceVersion))//select a matching version subkey if it represents the newest non-equal version
                {
                    RegistryKey versionKey = productKey.OpenSubKey(curVersionString);
                    if (versionKey != null)
                    {
                        RegistryKey modelKey = versionKey.OpenSubKey(model.Name);
                        if (modelKey != null)
                        {
                            RegistryKey modalKeyAppendVersion =
                                this.FindRegistryKeyForPropertyAtKey(model, destination, modelKey);

                            if (modalKeyAppendVersion != null)
                            {
                                propKey = modalKeyAppendVersion;
                                preferenceVersion = curVersion;
                            }
                        }
                    }
                }
            }
            return propKey;
        }

        /// <summary>
        /// Gets the sub-path relative to the application root registry key.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="property"></param>
        /// <returns></returns>
        private string GetPropertySubPath(Type model, ModelProperty property)
        {
            // Strips the model's full name and dot from the path; for model "A.B" and path
            // "A.B.Size" the subkey is "Size".
            string propertyPath = property.Path.Replace((model.FullName + "."), "");
            return propertyPath;
        }
        #endregion
    }
}
