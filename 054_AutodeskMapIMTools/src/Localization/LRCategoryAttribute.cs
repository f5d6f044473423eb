/*
 * Property-grid category attribute whose displayed name is looked up through ResourceLocalized
 * from a key and a type; it keeps both so callers can read them back.
 */
using System;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Tools.Localization
{
    using System.ComponentModel;

    public class LRCategoryAttribute : CategoryAttribute
    {
        private readonly string categoryKey;
        private readonly Type attributedType;

        public LRCategoryAttribute(string category) : base(category)
        {
        }

        /// <summary>
        /// Falls back to the raw key when the lookup yields null, so the category still gets a
        /// name.
        /// </summary>
        public LRCategoryAttribute(string categoryKey, Type attributedType) : base(ResourceLocalized.GetString(categoryKey, attributedType) ?? categoryKey)
        {
            this.categoryKey = categoryKey;
            this.attributedType = attributedType;
        }

        public string CategoryKey => categoryKey;

        public Type AttributedType => attributedType;
    }
}
