using System;
using System.Collections.Generic;
using System.Resources;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools.Localization
{
    /// <summary>
    /// Provides various utility methods to help in dealing with localization of enum types
    /// </summary>
    public static class EnumLocalize
    {
        /// <summary>
        /// Builds a <see cref="KeyValuePair{T,String}"/> collection of an enum using its name and Description. If the enum value
        /// does not have a Description, its <see cref="Enum.ToString()"/> value is provided instead.
        /// </summary>
        /// <typeparam name="T">The type of enum to process</typeparam>
        /// <returns>A <see cref="KeyValuePair{T,String}"/> collection of the enum</returns>
        [NotNull]
        public static IList<KeyValuePair<T, string>> GetList<T>()
        {
            // The type argument decides which assembly's resources are used; a null manager from
            // GetDefaultResources leaves only Description attributes and value names.
            return GetList<T>(ResourceLocalized.GetDefaultResources(typeof(T)));
        }

        /// <summary>
        /// Builds a <see cref="KeyValuePair{T,String}"/> collection of an enum using its name and Description. If the enum value
        /// does not have a Description, its <see cref="Enum.ToString()"/> value is provided instead. Uses the resource manager specified
        /// to find localized values of enum names.
        /// </summary>
        /// <typeparam name="T">The type of enum to process</typeparam>
        /// <param name="resourceManager">A <see cref="ResourceManager"/> that contains localized enum name and Description values</param>
        /// <returns>A <see cref="KeyValuePair{T,String}"/> collection of the enum</returns>
        [NotNull]
        public static IList<KeyValuePair<T, string>> GetList<T>([CanBeNull] ResourceManager resourceManager)
        {
            // Never sorted here, so entries keep the order Enum.GetValues returns, which is by
            // underlying value rather than by declaration.
            return GetListInternal<T>(typeof(T), resourceManager, false);
        }

        /// <summary>
        /// Builds a <see cref="KeyValuePair{T,String}"/> collection of an enum using its name and Description. If the enum value
        /// does not have a Description, its <see cref="Enum.ToString()"/> value is provided instead. Uses the resource manager specified
        /// to find localized values of enum names.
        /// </summary>
        /// <typeparam name="T">The type of enum to process</typeparam>
        /// <param name="resourceManager">A <see cref="ResourceManager"/> that contains localized enum name and Description values</param>
        /// <param name="sorted">Whether to sort the returned list in an ascending order</param>
        /// <returns>A <see cref="KeyValuePair{T,String}"/> collection of the enum</returns>
        [NotNull]
        public static IList<KeyValuePair<T, string>> GetList<T>([NotNull] ResourceManager resourceManager, bool sorted)
        {
            return GetListInternal<T>(typeof(T), resourceManager, sorted);
        }

        /// <summary>
        /// Builds a <see cref="KeyValuePair{T,String}"/> collection of an enum using its name and Description. If the enum value
        /// does not have a Description, its <see cref="Enum.ToString()"/> value is provided instead.
        /// </summary>
        /// <param name="enumType">The type of enum to process</param>
        /// <returns>A <see cref="IList{T}"/> of <see cref="KeyValuePair{T,String}"/> that represents the enum</returns>
        [NotNull]
        public static IList<KeyValuePair<Enum, string>> GetList([NotNull] Type enumType)
        {
            // Same as the generic overload, but the keys are boxed Enum values, for callers that
            // only hold a Type at run time.
            return GetList(enumType, ResourceLocalized.GetDefaultResources(enumType));
        }

        /// <summary>
        /// Builds a <see cref="KeyValuePair{T,String}"/> collection of an enum using its name and Description. If the enum value
        /// does not have a Description, its <see cref="Enum.ToString()"/> value is provided instead. Uses the resource manager specified
        /// to find localized values of enum names.
        /// </summary>
        /// <param name="enumType">The type of enum to process</param>
        /// <param name="resourceManager">A <see cref="ResourceManager"/> that contains localized enum name and Description values</param>
        /// <returns>A <see cref="IList{T}"/> of <see cref="KeyValuePair{T,String}"/> that represents the enum</returns>
        [NotNull]
        public static IList<KeyValuePair<Enum, string>> GetList([NotNull] Type enumType, [CanBeNull] ResourceManager resourceManager)
        {
            return GetListInternal<Enum>(enumType, resourceManager, false);
        }

        /// <summary>
        /// Builds a <see cref="KeyValuePair{T,String}"/> collection of an enum using its name and Description. If the enum value
        /// does not have a Description, its <see cref="Enum.ToString()"/> value is provided instead. Uses the resource manager specified
        /// to find localized values of enum names.
        /// </summary>
        /// <param name="enumType">The type of enum to process</param>
        /// <param name="resourceManager">A <see cref="ResourceManager"/> that contains localized enum name and Description values</param>
        /// <param name="sorted">Whether to sort the returned list in an ascending order</param>
        /// <returns>A <see cref="IList{T}"/> of <see cref="KeyValuePair{T,String}"/> that represents the enum</returns>
        [NotNull]
        public static IList<KeyValuePair<Enum, string>> GetList([NotNull] Type enumType, [CanBeNull] ResourceManager resourceManager, bool sorted)
        {
            return GetListInternal<Enum>(enumType, resourceManager, sorted);
        }

        /// <summary>
        /// One description lookup per enum value; with a resource manager given, a value carrying
        /// LRKeyDescriptionAttribute whose key is absent throws instead of falling back.
        /// </summary>
        [NotNull]
        private static IList<KeyValuePair<T, string>> GetListInternal<T>([NotNull] Type enumType, [CanBeNull] ResourceManager resourceManager, bool sorted)
        {
            // Checked before Enum.GetValues so a non-enum type fails with the localized message
            // rather than the framework's own.
            if (!enumType.IsEnum)
            {
                throw new ArgumentException(Properties.Resources.ExceptionMsgTypeMustBeAnEnum);
            }

            Array vals = Enum.GetValues(enumType);
            // Capacity is the exact value count, so the list never grows while filling.
            List<KeyValuePair<T, string>> ret = new List<KeyValuePair<T, string>>(vals.Length);

            for (int i = 0; i < vals.Length; i++)
            {
                string text = GetEnumDescription((Enum)vals.GetValue(i), resourceManager);

                // The cast to T works both for T equal to the enum type and for T equal to Enum;
                // any other T throws InvalidCastException here.
                ret.Add(new KeyValuePair<T, string>((T)vals.GetValue(i), text));
            }

            if (sorted)
            {
                // Ordinal comparison sorts by character code, not by the user's culture, so
                // accented or lowercase texts may land after plain uppercase ones; equal texts can
                // change order because List.Sort is not stable.
                ret.Sort((x, y) => string.Compare(x.Value, y.Value, StringComparison.Ordinal));
            }

            return ret;
        }

        /// <summary>
        /// Gets the Description text associated with an enum value. If the enum
        /// value does not have an attached Description, it's simple string value
        /// is returned.
        /// </summary>
        /// <param name="value">An enum value</param>
        /// <returns>Either the Description or string value of the enum</returns>
        [NotNull]
        public static string GetEnumDescription([NotNull] this Enum value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // The resource manager comes from the enum's own assembly, not the caller's.
            return GetEnumDescription(value, ResourceLocalized.GetDefaultResources(value.GetType()));
        }

        /// <summary>
        /// Gets the Extended Description text associated with an enum value. If the enum
        /// value does not have an attached Description, it's string value
        /// is returned. If the enum value does not have an attached Extended Description, 
        /// it's Description value is returned.
        /// </summary>
        /// <param name="enumValue">An enum value</param>
        /// <returns>The Extended Description, Description or string value of the enum</returns>
        [NotNull]
        public static string GetEnumExtendedDescription([NotNull] Enum enumValue)
        {
            // A null enumValue fails on GetType here with NullReferenceException before the null
            // check in the overload can run.
            return GetEnumExtendedDescription(enumValue, ResourceLocalized.GetDefaultResources(enumValue.GetType()));
        }

        /// <summary>
        /// Gets the Extended Description text associated with an enum value. If the enum
        /// value does not have an attached Description, it's string value
        /// is returned. If the enum value does not have an attached Extended Description, 
        /// it's Description value is returned.
        /// </summary>
        /// <param name="enumValue">An enum value</param>
        /// <param name="resourceManager">A <see cref="ResourceManager"/> that contains localized enum name and Description values</param>
        /// <returns>The Extended Description, Description or string value of the enum</returns>
        [NotNull]
        public static string GetEnumExtendedDescription([NotNull] Enum enumValue, [CanBeNull] ResourceManager resourceManager)
        {
            // An enum value with no ExtendedDescription key falls back to its Description key, so
            // the text is never empty just because the extended key is missing.
            if (enumValue == null)
            {
                throw new ArgumentNullException("enumValue");
            }
            return GetEnumLocalizedString(enumValue, EnumFieldLocalStringType.ExtendedDescription, resourceManager);
        }

        /// <summary>
        /// Gets the Description text associated with an enum value. If the enum
        /// value does not have an attached Description, it's simple string value
        /// is returned.
        /// </summary>
        /// <param name="value">An enum value</param>
        /// <param name="resourceManager">A <see cref="ResourceManager"/> that contains localized enum name and Description values</param>
        /// <returns>Either the Description or string value of the enum</returns>
        [NotNull]
        public static string GetEnumDescription([NotNull] this Enum value, [CanBeNull] ResourceManager resourceManager)
        {
            // Unlike the one-argument overload, a null value is only rejected inside
            // GetEnumLocalizedString.
            return GetEnumLocalizedString(value, EnumFieldLocalStringType.Description, resourceManager);
        }

        /// <summary>
        /// Gets the localized string.
        /// </summary>
        /// <param name="enumValue">The enum value.</param>
        /// <param name="localizableType">Type of the localizable.</param>
        /// <param name="resourceManager">The resource manager.</param>
        /// <returns>the localized string.</returns>
        [NotNull]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This function does what it needs to do and is very cohesive.  It is probably clearer not to split it up.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Gendarme.Rules.Maintainability", "AvoidComplexMethodsRule", Justification = "The decision tree here has been used to optimize the runtime performance of executing this method.")]
        private static string GetEnumLocalizedString([NotNull] Enum enumValue, EnumFieldLocalStringType localizableType, [CanBeNull] ResourceManager resourceManager)
        {
            // Order of lookup: resource key from LRKeyDescriptionAttribute, then a key built from
            // the type name, then DescriptionAttribute, then the plain name.
            if (enumValue == null)
            {
                throw new ArgumentNullException("enumValue");
            }

            string localValue = null;
            Type type = enumValue.GetType();
            // For a value that matches no named member, for example a combined flags value, name
            // is null and the value's string text is returned.
            string name = Enum.GetName(type, enumValue);
            if (name == null)
            {
                return enumValue.ToString();
            }
            System.Reflection.MemberInfo[] memInfo = type.GetMember(name);

            if (memInfo.Length > 0)
            {
                bool bypassReflection = false;

                if (resourceManager != null)
                {
                    // Only the first attribute is used; inherit is false because enum fields have
                    // no base members.
                    LRKeyDescriptionAttribute[] localizableAttributes = (LRKeyDescriptionAttribute[])memInfo[0].GetCustomAttributes(typeof(LRKeyDescriptionAttribute), false);

                    if (localizableAttributes.Length > 0)
                    {
                        string resourceId;
                        switch (localizableType)
                        {
                            case EnumFieldLocalStringType.Description:
                                resourceId = localizableAttributes[0].LRKey; // enum Description
                                break;
                            case EnumFieldLocalStringType.ExtendedDescription:
                                // ExtendedDescription falls back to the plain key when no extended
                                // key was given.
                                resourceId = localizableAttributes[0].LRExtDescriptionKey ?? localizableAttributes[0].LRKey; // enum extended Description
                                break;
                            default:
                                resourceId = localizableAttributes[0].LRKey; // enum Description
                                break;
                        }

                        string s = resourceManager.GetString(resourceId);
                        if (s != null)
                        {
                            localValue = s;
                            bypassReflection = true;
                        }
                        else
                        {
                            // An explicit key that is missing is treated as a configuration error,
                            // unlike the built key below, which silently falls back.
                            throw new ResourceKeyMissingException(resourceId, resourceManager.BaseName);
                        }
                    }
                    else
                    {
                        // Example: value Red of type A.B.Color gives the key "A_B_Color_Red",
                        // since every dot becomes an underscore to form a valid resource name.
                        string resourceId = type.FullName + "." + enumValue;
                        resourceId = resourceId.Replace(".", "_");

                        string s = resourceManager.GetString(resourceId);
                        if (s != null)
                        {
                            localValue = s;
                            bypassReflection = true;
                        }
                    }
                }

                // Description attributes are read only when no resource string was found, so
                // resources always win over attributes.
                if (!bypassReflection)
                {
                    System.ComponentModel.DescriptionAttribute[] descrAttr = (System.ComponentModel.DescriptionAttribute[])memInfo[0].GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
                    if (descrAttr.Length > 0)
                    {
                        localValue = descrAttr[0].Description;
                    }
                }
            }

            // When no text was found the member name is shown, so the result is never null for a
            // named value.
            return localValue ?? name;
        }
    }
}
