using System;
using System.ComponentModel;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools.Localization
{
    /// <summary>
    /// This attribute replaces the .NET DescriptionAttribute for enum values.
    /// It takes a reference to a key in the App resource manager, so that 
    /// enum constants' descriptions can be localized and possibly be retrieved
    /// from a database.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LRKeyDescriptionAttribute : Attribute
    {
        private string lrKey;
        private readonly string lrExtDescriptionKey;

        /// <summary>
        /// Constructs a LRKeyDescription localizable attribute. This attribute only takes
        /// a single localizalble key that defines the description. Use this in case you
        /// don't need extended description
        /// </summary>
        /// <param name="keyDescription">The LR key string</param>
        public LRKeyDescriptionAttribute([NotNull] string keyDescription)
            :
                this(keyDescription, null)
        {
        }
        /// <summary>
        /// Constructs a LRKeyDescription localizable attribute. This attribute
        /// takes the LR key that defines the description and an extended description 
        /// to support tool tips based Description values
        /// </summary>
        /// <param name="keyDescription">The LR key string. Cannot be null or empty.</param>
        /// <param name="extDescriptionKeyArg">An extended description. This <c>string</c> can be null.</param>
        /// <exception cref="ArgumentNullException">If keyDescription is <c>null</c> or empty</exception>
        public LRKeyDescriptionAttribute([NotNull] string keyDescription, [CanBeNull] string extDescriptionKeyArg)
        {
            // The key is stored before the check, so the field is set even on the path that
            // throws; both null and empty are reported as ArgumentNullException.
            if (string.IsNullOrEmpty(lrKey = keyDescription))
            {
                throw new ArgumentNullException("keyDescription");
            }
            // An empty extended key is stored as null, which lets the ?? fallback to LRKey apply.
            if (!string.IsNullOrEmpty(extDescriptionKeyArg))
            {
                lrExtDescriptionKey = extDescriptionKeyArg;
            }
        }

        /// <summary>
        /// Gets the lr key.
        /// </summary>
        /// <value>The lr key.</value>
        [NotNull]
        public string LRKey
        {
            get
            {
                return lrKey;
            }
        }

        /// <summary>
        /// Gets or sets the lrk key value.
        /// </summary>
        /// <value>The lr key value.</value>
        [Obsolete("Don't use. Use LRKey instead. Will be removed in the 2014 product version.")]
        [CanBeNull]
        protected string LRKeyValue
        {
            get
            {
                return lrKey;
            }
            set
            {
                lrKey = value;
            }
        }

        /// <summary>
        /// Gets the lr ext description key.
        /// </summary>
        /// <value>The lr ext description key.</value>
        [CanBeNull]
        public string LRExtDescriptionKey
        {
            get
            {
                return lrExtDescriptionKey;
            }
        }

        /// <summary>
        /// Returns a hash code for the current attribute.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // Based on LRKey only, which stays consistent with Equals since equal attributes share
            // the same LRKey.
            return LRKey.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="T:System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals([CanBeNull] object obj)
        {
            // Reference check first; for attributes, == is not overloaded, so this compares
            // references.
            if (this == obj) return true;
            LRKeyDescriptionAttribute attr = obj as LRKeyDescriptionAttribute;
            return attr != null &&
                LRKey == attr.LRKey &&
                lrExtDescriptionKey == attr.lrExtDescriptionKey;
        }
    }
}
