using System;
using System.ComponentModel;

namespace Autodesk.Map.IM.Tools.Localization
{

    /// <summary>
    /// Extends the System DisplayName attribute so that the display name of a class or property can be looked up in a localized resources.
    /// </summary>
    public class LRDisplayNameAttribute : DisplayNameAttribute
    {
        /// <summary>
        /// The base display name is resolved once when the attribute is built, so later culture
        /// changes do not alter it.
        /// </summary>
        private readonly string nameKey;
        private readonly Type attributedType;

        /// <summary>
        /// Short-hand static strings that are attributed in a non localizable way. 
        /// </summary>
        public LRDisplayNameAttribute(string name)
            :
                base(name)
        {}

        /// <summary>
        /// Preferred static strings that are attributed in a localizable way - based upon application resources.
        /// </summary>
        public LRDisplayNameAttribute(string nameKey, Type attributedType)
            :
                base(ResourceLocalized.GetString(nameKey, attributedType) ?? nameKey)
        {
            // Both values are kept so callers can look up the name again, for example in another
            // culture.
            this.nameKey = nameKey;
            this.attributedType = attributedType;
        }

        /// <summary>
        /// Gets the type of the attributed type.
        /// </summary>
        /// <value>The type of the attributed.</value>
        public Type AttributedType
        {
            get { return attributedType;  }
        }

        /// <summary>
        /// Gets the name of the name key.
        /// </summary>
        /// <value>The name of the name key.</value>
        public string NameKey
        {
            get { return nameKey; }
        }
    }
}
