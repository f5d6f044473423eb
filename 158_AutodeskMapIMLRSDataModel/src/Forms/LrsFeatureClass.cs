using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Tools.Localization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.LRS.DataModel.Forms
{
    /// <summary>
    /// The base class for <see cref="FeatureClass"/> wrappers, <see cref="Forms.Asset"/> and <see cref="Segment"/>.
    /// </summary>
    public abstract class LrsFeatureClass : IEquatable<LrsFeatureClass>,
                                            IEquatable<string>
    {
        /// <summary>
        /// Wrapper class to post process the <see cref="FeatureClass"/> for LRS usage.
        /// </summary>
        /// <param name="featureClassName">The <see cref="FeatureClass"/> name.</param>
        /// <param name="caption">The human readable caption.</param>
        /// <param name="type">The <see cref="FeatureClassType"/>.</param>
        protected LrsFeatureClass([NotNull] string featureClassName, [CanBeNull] string caption, FeatureClassType type)
        {
            // An empty name is rejected like a null one, so FeatureClassName is never empty and
            // equality by name always has a real key.
            if (String.IsNullOrEmpty(featureClassName))
            {
                throw new ArgumentNullException("featureClassName");
            }

            // A missing caption falls back to the name, so Caption is never null or empty once the
            // constructor has run.
            if (String.IsNullOrEmpty(caption))
            {
                caption = featureClassName;
            }

            FeatureClassName = featureClassName;
            Caption = caption;
            Type = type;
        }

        /// <summary>
        /// Gets the name of the <see cref="FeatureClass"/>.
        /// </summary>
        /// <value>
        /// The <see cref="FeatureClass"/> name.
        /// </value>
        [NotNull]
        public string FeatureClassName { get; protected set; }

        /// <summary>
        /// Gets the human readable caption.
        /// </summary>
        /// <value>
        /// The caption.
        /// </value>
        [NotNull]
        public string Caption { get; protected set; }

        /// <summary>
        /// Gets the type of the <see cref="FeatureClass"/> aka geometry.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public FeatureClassType Type { get; protected set; }

        /// <summary>
        /// Gets the localized string of type <see cref="Type"/>.
        /// </summary>
        /// <value>
        /// The localized <see cref="Type"/> string.
        /// </value>
        public string TypeLocalized
        {
            get
            {
                // Recomputed on every read, so the text follows Type if a derived class changes it
                // later.
                return EnumLocalize.GetEnumDescription(Type);
            }
        }

        #region IEquatable

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// True if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        public bool Equals(LrsFeatureClass other)
        {
            // A null argument is unequal rather than an error, as IEquatable callers expect.
            if (other == null)
            {
                return false;
            }

            // Equality rests on the feature class name alone; caption and type are ignored, so two
            // wrappers of the same class with different captions compare equal.
            return Equals(other.FeatureClassName);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">A <see cref="FeatureClassName"/> to compare with this object.</param>
        /// <returns>
        /// True if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        public bool Equals(string other)
        {
            // Case is ignored, so "PIPE" and "pipe" count as the same feature class. GetHashCode
            // is not overridden to match, so hashed collections will not group these as
            // duplicates.
            return String.Equals(FeatureClassName, other, StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
