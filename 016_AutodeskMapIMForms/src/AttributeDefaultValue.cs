/*
 * Turns a field's default-value string into an AttributeDefaultValueType, then later computes the
 * actual value for a control. A static constructor runs once and reads the
 * DefaultValueAdornerAttribute on each enum member. It fills three shared dictionaries: adorners
 * by type, plain keys, and keys that carry a user pattern. The instance constructor classifies its
 * string against those tables and remembers any user value it extracts. Calculate switches on the
 * stored type and takes connection, table and user data from the control's parent Dialog.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms
{
    public class AttributeDefaultValue
    {
        #region Private Fields

        /// <summary>
        /// Kept exactly as passed in; Calculate returns it unchanged for the UserDefined type.
        /// </summary>
        private string defaultValue;                                                   // Original pattern
        /// <summary>
        /// Set only when a pattern key matches, holding the user part of that key; for Sequence,
        /// Calculate passes it to NextValue.
        /// </summary>
        private string userPatternReplacement;
        private AttributeDefaultValueType attributeType;

        /// <summary>
        /// Shared by all instances and filled once by the static constructor; it only has entries
        /// for enum members that carry an adorner.
        /// </summary>
        internal static IDictionary<AttributeDefaultValueType, DefaultValueAdornerAttribute> defaultValueAdorners = new Dictionary<AttributeDefaultValueType, DefaultValueAdornerAttribute>();
        /// <summary>
        /// Exact-match table for adorners whose UserDefinedValuePattern is empty; lookups use the
        /// default ordinal, case-sensitive string comparison.
        /// </summary>
        internal static IDictionary<string, AttributeDefaultValueType> defaultValueKeys = new Dictionary<string, AttributeDefaultValueType>();
        /// <summary>
        /// Holds adorners that have a pattern; only its Values are read, and each is tested with
        /// TryExtractUserValue.
        /// </summary>
        internal static IDictionary<string, AttributeDefaultValueType> defaultValuePatternKeys = new Dictionary<string, AttributeDefaultValueType>();

        #endregion

        #region Constructors\Destructors

        static AttributeDefaultValue()
        {
            // Iterating over enumeration values in order to discover all default value types which have specified their associated keys and/or pattern keys in the associated custom attribute/adorner class.
            ExtractDefaultTypeInformation();
        }

        public AttributeDefaultValue([CanBeNull] string defaultValueKey)
        {
            attributeType = AttributeDefaultValueType.None;
            defaultValue = defaultValueKey;
            // Classification happens once, here; Type and Calculate only read what it stored.
            attributeType = GetDefaultValueBaseType(defaultValueKey);
        }

        #endregion

        #region Properties

        public AttributeDefaultValueType Type
        {
            get
            {
                return attributeType;
            }
        }

        #endregion

        #region Public Methods

        [CanBeNull]
        public object Calculate([NotNull] DialogControls.Control targetControl)
        {
            if (targetControl == null)
            {
                throw new ArgumentNullException("targetControl");
            }

            // The dialog check runs before the switch for every type, so a control without a
            // dialog throws even for AutoGuid or UserDefined.
            Dialog parentDialog = targetControl.Dialog;

            if (parentDialog == null)
            {
                throw new ArgumentException("The Dialog property of the Control object passed in does not have a parent dialog instance set", "targetControl");
            }

            object result;

            switch (attributeType)
            {
                case AttributeDefaultValueType.Sequence:
                    result = parentDialog.ConnectionTools.NextValue(userPatternReplacement);
                    break;

                case AttributeDefaultValueType.AutoIncrement:
                    // Reads the column's current maximum through LngValue and adds one, so a
                    // maximum of 41 gives a default of 42.
                    result = parentDialog.ConnectionTools.LngValue("select max(" + targetControl.ColumnName + ") from " + parentDialog.TableName) + 1;
                    break;

                case AttributeDefaultValueType.AutoGuid:
                    result = Guid.NewGuid().ToString();
                    break;

                case AttributeDefaultValueType.SystemDate:
                // All three date kinds return the full current local DateTime; no date-only or
                // time-only trimming happens here.
                case AttributeDefaultValueType.SystemTime:
                case AttributeDefaultValueType.SystemDateTime:
                    result = DateTime.Now;
                    break;

                case AttributeDefaultValueType.Username:
                    result = parentDialog.ApplicationObject.User.Name;
                    break;

                case AttributeDefaultValueType.Usergroup:
                    // Only the first group is used, and a user with no groups gets an empty string
                    // rather than null.
                    if (parentDialog.ApplicationObject.User.UserGroups.Count > 0)
                    {
                        result = parentDialog.ApplicationObject.User.UserGroups[0].Name;
                    }
                    else
                    {
                        result = string.Empty;
                    }
                    break;

                case AttributeDefaultValueType.IsAdmin:
                    result = parentDialog.ApplicationObject.User.IsAdmin;
                    break;

                case AttributeDefaultValueType.UserDefined:
                    result = defaultValue;
                    break;

                // Reached for None, which is what a null or empty key gives, and for any type
                // without its own case.
                default:
                    result = string.Empty;
                    break;
            }

            return result;
        }

        #endregion

        #region Private Methods

        private AttributeDefaultValueType GetDefaultValueBaseType([CanBeNull] string defaultValueString)
        {
            AttributeDefaultValueType result;

            // Null and empty strings both mean there is no default.
            if (string.IsNullOrEmpty(defaultValueString))
            {
                result = AttributeDefaultValueType.None;
            }
            else
            {
                AttributeDefaultValueType type = AttributeDefaultValueType.None;

                if (defaultValueKeys.TryGetValue(defaultValueString, out type))
                {
                    // First try to match against the non-pattern keys of each attribute type
                    result = type;
                }
                else
                {
                    // Pattern types are tried in the dictionary's enumeration order, and the loop
                    // stops at the first whose TryExtractUserValue succeeds.
                    result = AttributeDefaultValueType.None;

                    // Second, see if the incoming default value is a pattern that matches one of the attribute adorners
                    foreach (AttributeDefaultValueType attributeTest in defaultValuePatternKeys.Values)
                    {
                        // This lookup cannot miss, because ExtractDefaultTypeInformation adds
                        // every pattern type to defaultValueAdorners as well.
                        DefaultValueAdornerAttribute adornerAttribute = defaultValueAdorners[attributeTest];

                        string userReplacement = null;
                        if (adornerAttribute.TryExtractUserValue(defaultValueString, ref userReplacement))
                        {
                            userPatternReplacement = userReplacement;
                            result = attributeTest;
                            break;
                        }
                    }

                    // Otherwise we have failed to match the default value, and we assume it is literally user typed in text
                    if (result == AttributeDefaultValueType.None)
                    {
                        // Any non-empty string that matches no key and no pattern is treated as
                        // literal text, so Calculate returns it as typed.
                        result = AttributeDefaultValueType.UserDefined;
                    }
                }
            }

            return result;
        }

        private static void ExtractDefaultTypeInformation()
        {
            // Runs from the static constructor, so an exception here surfaces as a
            // TypeInitializationException on first use of the class. A null Key, or a Key repeated
            // within one table, makes Dictionary.Add throw.
            Array defaultTypes = Enum.GetValues(typeof(AttributeDefaultValueType));

            foreach (object defaultTypeIndex in defaultTypes)
            {
                // The boxed enum value goes through Int32, so this relies on the enum's values
                // fitting in an int.
                AttributeDefaultValueType defaultType = (AttributeDefaultValueType)Convert.ToInt32(defaultTypeIndex);
                DefaultValueAdornerAttribute[] typeAdornerAttributes =
                        (DefaultValueAdornerAttribute[])typeof(AttributeDefaultValueType).GetMember(Enum.GetName(typeof(AttributeDefaultValueType), defaultType))[0].GetCustomAttributes(typeof(DefaultValueAdornerAttribute),
                                    true);
                // Members without an adorner are skipped and can never be matched; only the first
                // adorner is used, even though the attribute allows several.
                if (typeAdornerAttributes.Length > 0)
                {
                    // Add all the unique information to the dictionary
                    DefaultValueAdornerAttribute typeAdorner = typeAdornerAttributes[0];
                    defaultValueAdorners.Add(defaultType, typeAdorner);

                    if (string.IsNullOrEmpty(typeAdorner.UserDefinedValuePattern))
                    {
                        // Add normal non-pattern key types
                        defaultValueKeys.Add(typeAdorner.Key, defaultType);
                    }
                    else
                    {
                        // Add any associated user-pattern ones like Sequence
                        defaultValuePatternKeys.Add(typeAdorner.Key, defaultType);
                    }
                }
            }
        }

        #endregion
    }
}
