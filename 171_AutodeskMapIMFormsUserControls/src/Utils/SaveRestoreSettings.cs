/*
 * Maps the properties of a derived class onto a settings database by reflection. The theme comes
 * from SettingsThemaNameAttribute on the class. Each property's key comes from
 * SettingsNameAttribute or the property name, and its dependency comes from
 * SettingsDependencyAttribute or the caller's value. Save reads every readable property and writes
 * it by its runtime type. LoadSettings reads each stored value back and falls back to the
 * property's current value or to GetDefaultValue. GetInstance creates one instance per type and
 * connection, sets Connection and Settings, loads it, caches it in the connection's user tags
 * under a lock, and returns the cached instance on later calls.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Settings;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;

namespace Autodesk.Map.IM.Forms.UserControls.Utils
{
    /// <summary>
    /// SaveRestoreSettings can be used to simple save and restore the control settings to the
    /// users settings.
    /// </summary>
    public abstract class SaveRestoreSettings
    {
        /// <summary>
        /// Flags for the reflection to access private, public, static and instance 
        /// visible objects
        /// </summary>
        private const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Initializes a new instance with the given settings database.
        /// </summary>
        /// <param name="settings">The settings database instance.</param>
        protected SaveRestoreSettings(Database settings)
        {
            // The parameterless constructor leaves Settings null, so HasSettingsItem stays false
            // and every load or save throws MissingSettingsInstanceException until Settings is
            // assigned.
            Settings = settings;
        }

        /// <summary>
        /// Initializes a new instance without a settings database.
        /// </summary>
        protected SaveRestoreSettings()
        {
        }

        /// <summary>
        /// Gets or sets the settings object.
        /// </summary>
        /// <value>The settings.</value>
        [SettingsIgnore]
        public Database Settings
        {
            // The setter is internal, so outside this assembly the database comes only from the
            // constructor or from GetInstance, which uses connection.GetSettings().
            get; internal set;
        }

        /// <summary>
        /// Gets a value indicating if the setting contains the user settings instance.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the class has an settings instance; otherwise, <c>false</c>.
        /// </value>
        [SettingsIgnore]
        public bool HasSettingsItem
        {
            get
            {
                // SaveToSettings and LoadToProperty test this before every property, so a missing
                // database fails on the first mapped property.
                return Settings != null;
            }
        }

        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <value>The connection.</value>
        [SettingsIgnore]
        public TBConnection Connection
        {
            // GetInstance assigns this, but loading and saving never read it.
            get; internal set;
        }

        /// <summary>
        /// Loads the settings with the <see cref="PropertyInfo"/> items.
        /// </summary>
        public virtual bool LoadSettings(Dependency dependency)
        {
            // A type without the theme attribute gets null here and throws before any property is
            // touched; an attribute with an empty name yields the class name instead.
            var settingName = GetSettingThemaName(GetType());
            if (string.IsNullOrEmpty(settingName))
                throw new InvalidOperationException(
                    $"SettingsThemeName is not applied to the Type {GetType().Name}.");

            // The flags include NonPublic and Static, so private and static properties are mapped
            // too. The three properties above are kept out only by their SettingsIgnore attribute.
            PropertyInfo[] propertyInfos = GetType().GetProperties(flags);
            foreach (PropertyInfo propertyInfo in propertyInfos)
            {
                // Loading needs a setter; a private setter counts, but get-only properties are
                // skipped.
                if (propertyInfo.IsDefined(typeof(SettingsIgnoreAttribute), true) || propertyInfo.CanWrite == false)
                    continue;

                string name = GetSettingName(propertyInfo);
                // The base GetSettingName never returns empty, because it falls back to the
                // property name, so this only matters for overrides.
                if (string.IsNullOrEmpty(name))
                    continue;

                // A property's own dependency attribute overrides the dependency passed in for the
                // whole object.
                Dependency settingsDependency = GetSettingDependency(propertyInfo, dependency);

                // Exceptions from unsupported types or failed parsing propagate and stop the loop,
                // so properties handled earlier keep their loaded values.
                LoadToProperty(settingName, name, settingsDependency, propertyInfo);
            }

            // Always true; failures surface as exceptions instead.
            return true;
        }

        /// <summary>
        /// Saves the settings with the <see cref="PropertyInfo"/> items.
        /// </summary>
        /// <param name="dependency">The <see cref="Dependency"/> level for the settings.</param>
        public virtual void Save(Dependency dependency)
        {
            // Same theme resolution as loading, so a class is saved and loaded under the same
            // theme name.
            var settingName = GetSettingThemaName(GetType());
            if (string.IsNullOrEmpty(settingName))
                throw new InvalidOperationException(
                    $"SettingsThemeName is not applied to the Type {GetType().Name}.");

            PropertyInfo[] propertyInfos = GetType().GetProperties(flags);
            foreach (PropertyInfo propertyInfo in propertyInfos)
            {
                // Saving needs only a getter, so get-only properties are written but never loaded
                // back.
                if (propertyInfo.IsDefined(typeof(SettingsIgnoreAttribute), true) || propertyInfo.CanRead == false)
                    continue;

                string name = GetSettingName(propertyInfo);
                if (string.IsNullOrEmpty(name))
                    continue;

                Dependency settingsDependency = GetSettingDependency(propertyInfo, dependency);

                // Each property is written separately; a NotSupportedException for one property
                // leaves earlier properties already written.
                SaveToSettings(settingName, name, settingsDependency, propertyInfo);
            }
        }

        /// <summary>
        /// Gets the setting thema name.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        protected virtual string GetSettingThemaName(Type type)
        {
            // The attribute is looked up with inherit set to true, so a base class's theme also
            // applies to derived classes.
            if (type.IsDefined(typeof(SettingsThemaNameAttribute), true) == false)
            {
                return null;
            }

            // AllowMultiple is false on the attribute, so only the first entry is read.
            object[] attributes = type.GetCustomAttributes(typeof(SettingsThemaNameAttribute), true);
            var info = (SettingsThemaNameAttribute[])attributes;
            // For example, class Foo marked [SettingsThemaName("")] stores its settings under the
            // theme "Foo".
            if (string.IsNullOrEmpty(info[0].ThemeName))
            {
                return type.Name;
            }

            return info[0].ThemeName;
        }

        /// <summary>
        /// Gets the setting name.
        /// </summary>
        /// <param name="propertyInfo">The property info.</param>
        /// <returns></returns>
        protected virtual string GetSettingName(PropertyInfo propertyInfo)
        {
            // Without the attribute, a property Width is stored under the key "Width".
            if (propertyInfo.IsDefined(typeof(SettingsNameAttribute), true) == false)
            {
                return propertyInfo.Name;
            }

            object[] attributes = propertyInfo.GetCustomAttributes(typeof(SettingsNameAttribute), true);
            var info = (SettingsNameAttribute[])attributes;
            // The parameterless SettingsNameAttribute leaves the name empty, so it also falls back
            // to the property name.
            if (string.IsNullOrEmpty(info[0].SettingsName))
            {
                return propertyInfo.Name;
            }

            return info[0].SettingsName;
        }

        /// <summary>
        /// Gets the setting dependency.
        /// </summary>
        /// <param name="propertyInfo">The property info.</param>
        /// <param name="default">The default.</param>
        /// <returns></returns>
        protected virtual Dependency GetSettingDependency(PropertyInfo propertyInfo, Dependency @default)
        {
            // The @default value is the dependency the caller passed to Save or LoadSettings.
            if (propertyInfo.IsDefined(typeof(SettingsDependencyAttribute), true) == false)
            {
                return @default;
            }

            object[] attributes = propertyInfo.GetCustomAttributes(typeof(SettingsDependencyAttribute), true);
            var info = (SettingsDependencyAttribute[])attributes;
            // A single attribute is allowed, so the first entry decides.
            return info[0].Dependency;
        }

        /// <summary>
        /// Saves to settings.
        /// </summary>
        /// <param name="themaName">Name of the settings thema.</param>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="dependency">The dependency.</param>
        /// <param name="propertyInfo">The property info.</param>
        private void SaveToSettings(string themaName, string settingName, Dependency dependency, PropertyInfo propertyInfo)
        {
            // Checked again for each property, not once per save.
            if (HasSettingsItem == false)
                throw new MissingSettingsInstanceException(GetType());

            // Passing this also works for static properties, because the target is ignored for
            // them.
            object value = propertyInfo.GetValue(this, null);
            Type type = propertyInfo.PropertyType;

            // A null value of any property type is written as a null string. A nullable property
            // read back empty keeps its current value.
            if (value == null)
            {
                ((SettingsBase)Settings).Write(themaName, settingName, dependency, (string)null);
                return;
            }

            // The checks use the boxed runtime type, so an enum value never matches int and
            // reaches the enum branch.
            if (value is int)
            {
                ((SettingsBase)Settings).Write(themaName, settingName, dependency, (int)value);
                return;
            }
            if (value is long)
            {
                ((SettingsBase)Settings).Write(themaName, settingName, dependency, (long)value);
                return;
            }
            if (value is double)
            {
                ((SettingsBase)Settings).Write(themaName, settingName, dependency, (double)value);
                return;
            }
            if (value is bool)
            {
                ((SettingsBase)Settings).Write(themaName, settingName, dependency, (bool)value);
                return;
            }
            if (value is string)
            {
                ((SettingsBase)Settings).Write(themaName, settingName, dependency, (string)value);
                return;
            }
            // Enums are stored by name, for example DayOfWeek.Monday as "Monday", which Enum.Parse
            // reads back when loading.
            if (value is Enum)
            {
                ((SettingsBase)Settings).Write(themaName, settingName, dependency, value.ToString());
                return;
            }
            // This matches generic types such as List<string>, whose IList<string> form is
            // assignable from the property type.
            if (type.IsGenericType &&
                typeof(IList<>).MakeGenericType(type.GetGenericArguments()).IsAssignableFrom(type))
            {
                Type listType = typeof(IList<>).MakeGenericType(type.GetGenericArguments());
                MethodInfo writeMethod = Settings.GetType().GetMethod("Write", new[] { typeof(string), typeof(string), typeof(Dependency), listType });

                // The first public generic method named Write is closed over the element type and
                // called with the list. If no such method exists, nothing is written for this
                // property.
                foreach (MethodInfo testMethod in Settings.GetType().GetMethods())
                {
                    if (testMethod.Name.Equals("Write") && testMethod.ContainsGenericParameters)
                    {
                        Type[] arguments = type.GetGenericArguments();
                        MethodInfo methodInfo = testMethod.MakeGenericMethod(arguments[0]);
                        methodInfo.Invoke(Settings, new object[] { themaName, settingName, dependency, value });
                        return;
                    }
                }


                return;
            }

            // Any other type needs a TypeConverterAttribute that can produce a string.
            if (propertyInfo.IsDefined(typeof(TypeConverterAttribute), true))
            {
                var attributes =
                    (TypeConverterAttribute[])
                    propertyInfo.GetCustomAttributes(typeof(TypeConverterAttribute), true);

                foreach (TypeConverterAttribute t in attributes)
                {
                    // With throwOnError false, a converter name that cannot be resolved gives null
                    // and that attribute is skipped.
                    var convertType = Type.GetType(t.ConverterTypeName, false);
                    if (convertType != null)
                    {
                        #region convert

                        // The first converter that can convert to string writes the value, and the
                        // remaining attributes are ignored.
                        var tc = (TypeConverter)Activator.CreateInstance(convertType);
                        if (tc.CanConvertTo(typeof(string)))
                        {
                            var stringValue = (string)tc.ConvertTo(value, typeof(string));
                            ((SettingsBase)Settings).Write(themaName, settingName, dependency, stringValue);
                            return;
                        }

                        #endregion
                    }
                }
                // If no listed converter can produce a string, the property is left unwritten
                // without an error.
                return;
            }

            // Reached only for types with no matching branch and no TypeConverterAttribute, such
            // as a Guid property.
            throw new NotSupportedException(
                string.Format("Type {0} is not supported (Property: {1}). Declare a TypeConvertorAttribute on the property supporting string conversation for the property type.", propertyInfo.PropertyType, propertyInfo.Name));
        }

        /// <summary>
        /// Loads to property.
        /// </summary>
        /// <param name="themaName">Name of the settings thema.</param>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="dependency">The dependency.</param>
        /// <param name="propertyInfo">The property info.</param>
        private void LoadToProperty(string themaName, string settingName, Dependency dependency, PropertyInfo propertyInfo)
        {
            // Same guard as in saving; loading also needs the database.
            if (HasSettingsItem == false)
                throw new MissingSettingsInstanceException(GetType());

            Type type = propertyInfo.PropertyType;
            // The current value is read first and serves as the fallback when the stored value is
            // missing or empty.
            object currentValue = propertyInfo.GetValue(this, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                                                        null, null, System.Globalization.CultureInfo.InvariantCulture);
            object value = null;

            // For a missing key the base GetDefaultValue returns the current value, so the
            // property is re-assigned unchanged unless a subclass overrides it.
            if (((SettingsBase)Settings).Exists(themaName, settingName, dependency) == false)
            {
                value = GetDefaultValue(settingName, dependency, currentValue);
            }
            else
            {
                bool isNullable = false;
                // For Nullable<T>, such as int?, an empty stored string keeps the current value.
                // Otherwise the underlying type is used with constant fallbacks, because the
                // current value may be null and could not be unboxed.
                if (type.IsGenericType && type.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
                {
                    string strValue = ((SettingsBase)Settings).ReadString(themaName, settingName, dependency, null);
                    if (string.IsNullOrEmpty(strValue))
                    {
                        propertyInfo.SetValue(this, currentValue, null);
                        return;
                    }
                    type = Nullable.GetUnderlyingType(type);
                    isNullable = true;
                }

                // An empty stored string never overwrites the property; the current value is kept.
                if (type.Equals(typeof(string)))
                {
                    var strValue = ((SettingsBase)Settings).ReadString(themaName, settingName, dependency, (string)currentValue);
                    if (string.IsNullOrEmpty(strValue))
                    {
                        value = currentValue;
                    }
                    else
                    {
                        value = strValue;
                    }
                }
                else if (type.Equals(typeof(int)))
                {
                    // A non-nullable property passes its current value as the read fallback, while
                    // int? passes 0.
                    value = ((SettingsBase)Settings).ReadInt32(themaName, settingName, dependency, isNullable ? 0 : (int)currentValue);
                }
                else if (type.Equals(typeof(long)))
                {
                    value = ((SettingsBase)Settings).ReadInt64(themaName, settingName, dependency, isNullable ? 0L : (long)currentValue);
                }
                else if (type.Equals(typeof(double)))
                {
                    value = ((SettingsBase)Settings).ReadDouble(themaName, settingName, dependency, isNullable ? 0d : (double)currentValue);
                }
                else if (type.Equals(typeof(bool)))
                {
                    // Unlike the other reads, this one is called on the database directly rather
                    // than through the SettingsBase cast.
                    value = Settings.ReadBoolean(themaName, settingName, dependency, isNullable ? false : (bool)currentValue, true);
                }
                else if (type.IsEnum)
                {
                    // For nullable enums the fallback is the literal "undefined", because a null
                    // current value has no name.
                    string strValue = ((SettingsBase)Settings).ReadString(themaName, settingName, dependency,
                        isNullable ? "undefined" : currentValue.ToString());
                    // An empty stored string returns early, so the property keeps its current
                    // value.
                    if (string.IsNullOrEmpty(strValue))
                    {
                        return;
                    }
                    // Enum.Parse is case-sensitive and throws on an unknown name, which aborts the
                    // rest of LoadSettings.
                    value = Enum.Parse(type, strValue);
                }

                #region Collections
                else if (type.IsGenericType && typeof(IList<>).MakeGenericType(type.GetGenericArguments()).IsAssignableFrom(type))
                {
                    // An interface such as IList<int> is filled as a new List<int>; a concrete
                    // type is created with its parameterless constructor. Either way a new
                    // collection replaces the existing one.
                    Type[] types = type.GetGenericArguments();
                    value = Activator.CreateInstance(type.IsInterface ? typeof(List<>).MakeGenericType(types) : type);
                    // Add is looked up for the exact element type so that each stored item can be
                    // appended by reflection.
                    MethodInfo addMethod = value.GetType().GetMethod("Add", new[] { types[0] });

                    // ReadCollection is looked up by its three-parameter signature and closed over
                    // the element type, mirroring the generic Write used for saving.
                    MethodInfo readCollectionMethod = Settings.GetType().GetMethod("ReadCollection", new Type[] { typeof(string), typeof(string), typeof(Dependency) });
                    var methodInfo = readCollectionMethod.MakeGenericMethod(types[0]);
                    var newValues = (IEnumerable)methodInfo.Invoke(Settings, new object[] { themaName, settingName, dependency });
                    foreach (object item in newValues)
                    {
                        addMethod.Invoke(value, new[] { item });
                    }
                }
                #endregion

                else
                {
                    // The remaining types are stored as strings and need either a converter or a
                    // Parse or TryParse method.
                    var attributes = (TypeConverterAttribute[])propertyInfo.GetCustomAttributes(typeof(TypeConverterAttribute), true);

                    // Reads with a null fallback, so an empty result means that no usable text is
                    // stored.
                    var currentStrValue = ((SettingsBase)Settings).ReadString(themaName, settingName, dependency, null);
                    if (string.IsNullOrEmpty(currentStrValue))
                    {
                        value = currentValue;
                    }
                    else if (attributes != null && attributes.Length > 0)
                    {
                        // The first resolvable converter that accepts strings decides the value.
                        foreach (TypeConverterAttribute t in attributes)
                        {
                            var convertType = Type.GetType(t.ConverterTypeName, false);

                            if (convertType != null)
                            {
                                var tc = (TypeConverter)Activator.CreateInstance(convertType);
                                if (tc.CanConvertFrom(typeof(string)))
                                {
                                    value = tc.ConvertFrom(currentStrValue);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        #region try parse and parse method

                        MethodInfo methodInfo = null;
                        // The out parameter of TryParse is a by-ref type, made from the property
                        // type, e.g. "System.Guid&".
                        Type[] methodTypes = new[] { typeof(string), type.MakeByRefType() };
                        // TryParse must be a method taking a string and an out parameter of the
                        // property type, for example Guid.TryParse(string, out Guid).
                        if ((methodInfo = type.GetMethod("TryParse", BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null,
                            methodTypes, null)) != null)
                        {
                            var args = new object[] { currentStrValue, null };
                            // The call fills args[1] with the parsed value; the instance argument
                            // is null because TryParse is static.
                            var result = methodInfo.Invoke(null, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
                            // A failed parse returns early, leaving the property unchanged.
                            if (result is bool && !(bool)result)
                                return;
                            value = args[1];
                        }
                        else if ((methodInfo = type.GetMethod("Parse", BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) != null)
                        {
                            // Parse is found by name alone, and its result is used directly; a
                            // parse error propagates as an exception.
                            value = methodInfo.Invoke(this, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { currentStrValue }, null);
                        }
                        else
                        {
                            // Thrown when the type has no converter, no TryParse and no Parse.
                            throw new NotSupportedException(
                                string.Format("The type {0} of {1} is not supported. TryParse, parse method not found. Apply System.Component.TypeConverter to save and restore the setting.",
                                    propertyInfo.PropertyType, propertyInfo));
                        }
                        #endregion
                    }
                }
            }

            // Every path that did not return early ends here, including a missing key, where the
            // fallback value is re-assigned.
            propertyInfo.SetValue(this, value, null);
        }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="dependecy">The dependency.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        protected virtual object GetDefaultValue(string settingName, Dependency dependecy, object defaultValue)
        {
            // Called only for keys that do not exist in the store. Overrides can supply a
            // first-run value; the base keeps whatever the property already holds.
            return defaultValue;
        }

        /// <summary>
        /// Gets an instance for the connection of the document
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="dependency"></param>
        /// <returns></returns>
        public static T GetInstance<T>(Document document, Dependency dependency) where T : SaveRestoreSettings, new()
        {
            // The document is only a route to its connection; the cache lives on the connection.
            if (document is null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            // Delegates to the connection overload, so both overloads share the same cache entry.
            return GetInstance<T>(document.Connection, dependency);
        }

        /// <summary>
        /// Gets an instance of the connection
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="dependency"></param>
        /// <returns></returns>
        public static T GetInstance<T>(TBConnection connection, Dependency dependency) where T : SaveRestoreSettings, new()
        {
            if (connection is null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            // The static lock is shared by every T and connection, so lookup, creation and loading
            // cannot race to add two instances.
            lock (lockObject)
            {
                // The key is built from typeof(T), so each settings class has at most one cached
                // instance per connection.
                var key = new Data.Doc.UserTagKey(typeof(T));
                if (!connection.UserTags.TryGetValue(key, out T instance))
                {
                    // The initializer sets Settings before LoadSettings runs; without it, loading
                    // would throw MissingSettingsInstanceException.
                    instance = new T()
                    {
                        Connection = connection,
                        Settings = connection.GetSettings()
                    };
                    // The dependency is applied only when the instance is first created; later
                    // calls return the cached instance whatever dependency they pass.
                    instance.LoadSettings(dependency);
                    connection.UserTags.Add(key, instance, true);
                }

                // The same instance is returned to every caller, so changes one caller makes are
                // seen by the others.
                return instance;
            }
        }

        /// <summary>
        /// A single static object is used for the lock, so every GetInstance call goes through it
        /// one at a time.
        /// </summary>
        private static readonly object lockObject = new object();
    }
}
