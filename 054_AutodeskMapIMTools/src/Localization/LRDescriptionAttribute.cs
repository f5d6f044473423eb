using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Map.IM.Tools.Localization
{
    /// <summary>
    /// Extends the System DescriptionAttribute, by allowing lookup of localized strings.
    /// </summary>
    public class LRDescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// Kept along with the key so the lookup origin remains known after the base text is
        /// resolved.
        /// </summary>
        private readonly Type attributedType;
        private readonly string descriptionKey;

        /// <summary>
        /// This constructor is normally used to describe an enumeration member whose source Description is
        /// non localized and will be displayed without looking up a localized string.
        /// </summary>
        public LRDescriptionAttribute(string description)
            :
                base(description)
        {
        }

        /// <summary>
        /// This constructor will automatically lookup a localized string.  For the constructor to work properly
        /// 1) the descriptionKey is specified 2) the Type to which the attribute is applied is specified - so that
        /// the appropriate resources file can be looked up to use to find the localized string.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This function finds a localized string to display from a resources file - it using multiple code paths to do so in a performant way. No need to split up this code.")]
        public LRDescriptionAttribute(string descriptionKey, Type attributedType)
            :
                base(ResourceLocalized.GetString(descriptionKey, attributedType) ?? descriptionKey)
        {
            // The base description is fixed at construction: a resolved string, or the key itself
            // when no resource holds it, so a missing key shows up as its key text rather than
            // failing.
            this.descriptionKey = descriptionKey;
            this.attributedType = attributedType;
        }

        /// <summary>
        /// Provides a property so the original value of DescriptionKey can be found
        /// in order to support rendering extended Description information
        /// </summary>
        public string DescriptionKey
        {
            get
            {
                return descriptionKey;
            }
        }
    }
}
