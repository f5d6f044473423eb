/*
 * Checks that a code name typed for a new definition is non-blank and not already used in the
 * shared definition library, choosing which library collection to search from the configured
 * definition type. Validate first resolves a localized type label, then rejects blank input with
 * an error naming that type, then looks up the trimmed name and fails on a match. CheckType must
 * be set before validation runs, otherwise the enum's default value decides which collection is
 * searched.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Gis.UI.CoordinateSystem.DataAccess;
using Autodesk.Gis.UI.CoordinateSystem.Properties;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;

namespace Autodesk.Gis.UI.CoordinateSystem.ValidationRules
{
    class UniqueKeyValidationRule : ValidationRule
    {
        /// <summary>
        /// The type of definition to be verified
        /// </summary>
        DefinitionType defType;

        #region Implements
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            bool containsKey;
            string codeName = (string)value;
            // The label is computed before the blank check so the empty-name message can include
            // it; an unsupported defType throws here, ahead of any input check.
            string typeString = GetLocalizedTypeString(this.defType);    

            // Whitespace-only input counts as empty, e.g. "   " trims to "" and is rejected.
            if (string.IsNullOrEmpty(codeName) || string.IsNullOrEmpty(codeName.Trim()))
            {
                return new ValidationResult(false, string.Format(Resources.CodeNameEmpty, typeString));
            }
            // Trimming before the lookup means "  ABC " is checked as "ABC", so surrounding spaces
            // cannot slip a duplicate past the check.
            codeName = codeName.Trim();
            // This chain and the switch in GetLocalizedTypeString cover the same six types, so
            // adding a type means updating both.
            if (this.defType == DefinitionType.CoordinateSystem)
            {
                containsKey = CSDefinitionLibrary.Instance.CoordinateSystems.ContainsKey(codeName);
            }
            else if (this.defType == DefinitionType.Datum)
            {
                containsKey = CSDefinitionLibrary.Instance.Datums.ContainsKey(codeName);
            }
            else if (this.defType == DefinitionType.Ellipsoid)
            {
                containsKey = CSDefinitionLibrary.Instance.Ellipsoids.ContainsKey(codeName);
            }
            else if (this.defType == DefinitionType.Transformation)
            {
                containsKey = CSDefinitionLibrary.Instance.Transforms.ContainsKey(codeName);
            }
            else if (this.defType == DefinitionType.Path)
            {
                containsKey = CSDefinitionLibrary.Instance.Paths.ContainsKey(codeName);
            }
            else if (this.defType == DefinitionType.Category)
            {
                containsKey = CSDefinitionLibrary.Instance.Categories.ContainsKey(codeName);
            }
            else
            {
                throw new InvalidOperationException("Invalid definition type");
            }

            if (containsKey)
            {
                // Unlike the empty-name error, this message does not include the type label.
                return new ValidationResult(false, Resources.ErrorCodeExist);
            }
            return ValidationResult.ValidResult;
        }

        /// <summary>
        /// Get the localized string for the given type
        /// </summary>
        /// <param name="checkType"></param>
        /// <returns></returns>
        private string GetLocalizedTypeString(DefinitionType checkType)
        {
            switch (checkType)
            {
                case DefinitionType.CoordinateSystem:
                    return Resources.CoordinateSystem;
                case DefinitionType.Datum:
                    return Resources.Datum;
                case DefinitionType.Ellipsoid:
                    return Resources.Ellipsoid;
                case DefinitionType.Transformation:
                    return Resources.Transformation;
                case DefinitionType.Path:
                    return Resources.Path;
                case DefinitionType.Category:
                    return Resources.Category;
                default:
                    throw new InvalidOperationException("Invalid check type");
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets/sets the type of definition to be verified.
        /// </summary>
        public DefinitionType CheckType
        {
            get { return this.defType; }
            set { this.defType = value; }
        }

        #endregion
    }
}
