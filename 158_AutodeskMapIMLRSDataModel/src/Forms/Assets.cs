using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Update.DataModels.LRS;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;
using System;
using System.Diagnostics;
using Autodesk.Map.IM.Tools;


namespace Autodesk.Map.IM.LRS.DataModel.Forms
{
    /// <summary>
    /// Wrapper class for <see cref="FeatureClass"/> of asset feature classes to simplify <see cref="LrsDefinition"/> updates between Essentials and PDC.
    /// </summary>
    [DebuggerDisplay("{FeatureClassName}: {Caption}, Behavior: {Behavior}, OrientationBehavior: {OrientationBehavior}, LockGeometry: {LockGeometry}")]
    public class Asset : LrsFeatureClass, IEquatable<Asset>
    {
        /// <summary>
        /// All public constructors funnel through here. The base constructor already assigns Type,
        /// so the later assignment repeats it with the same value.
        /// </summary>
        private Asset([NotNull] string featureClassName, [NotNull] FeatureClassType type, [NotNull] string caption, LrsBehavior behavior, LrsOrientationBehavior orientationBehavior, bool lockGeometry)
            : base(featureClassName, caption, type)
        {
            Behavior = behavior;
            OrientationBehavior = orientationBehavior;
            LockGeometry = lockGeometry;
            Type = type;
        }

        /// <summary>
        /// Wrapper class for <see cref="FeatureClass"/> of asset feature classes to simplify <see cref="LrsDefinition"/> updates between Essentials and PDC.
        /// </summary>
        /// <param name="featureClass">The asset <see cref="FeatureClass"/>.</param>
        public Asset([NotNull] FeatureClass featureClass)
            : this(featureClass.Name, featureClass.Type, featureClass.Caption, LrsBehavior.Normal, LrsOrientationBehavior.Perpendicular, false)
        {
        }

        /// <summary>
        /// Wrapper class for <see cref="FeatureClass"/> of asset feature classes to simplify <see cref="LrsDefinition"/> updates between Essentials and PDC.
        /// </summary>
        /// <param name="assetConfiguration">The <see cref="AssetConfiguration"/>.</param>
        public Asset([NotNull] AssetConfiguration assetConfiguration)
            : this(assetConfiguration.FeatureClass.Name, assetConfiguration.FeatureClass.Type, assetConfiguration.FeatureClass.Caption, assetConfiguration.Behavior, assetConfiguration.OrientationBehavior, assetConfiguration.LockGeometry)
        {
        }

        /// <summary>
        /// Name and LRS settings come from the node, but caption and type must be given by the
        /// caller.
        /// </summary>
        public Asset([NotNull] LrsAssetFeatureClassNode lrsAssetFeatureClassNode, [NotNull] string caption, FeatureClassType type)
            : this(lrsAssetFeatureClassNode.FeatureClassName, type, caption, lrsAssetFeatureClassNode.Behavior, lrsAssetFeatureClassNode.OrientationBehavior, lrsAssetFeatureClassNode.LockGeometry)
        {
        }

        /// <summary>
        /// Gets or sets the <see cref="LrsBehavior"/> (proportional or linear).
        /// </summary>
        /// <value>
        /// The behavior.
        /// </value>
        public LrsBehavior Behavior { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="LrsOrientationBehavior"/> (parallel or orthogonal).
        /// </summary>
        /// <value>
        /// The orientation behavior.
        /// </value>
        public LrsOrientationBehavior OrientationBehavior { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether asset geometry is locked or not.
        /// </summary>
        /// <value>
        /// If <see langword="true"/> the geometry is locked and can only be changed through LRM; otherwise <see langword="false"/>.
        /// </value>
        public bool LockGeometry { get; set; }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// True if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals(Asset other)
        {
            // Same rule as the base comparison by name: case-insensitive, and behavior,
            // orientation and lock flag are not compared.
            if (other == null)
            {
                return false;
            }

            // Two assets that differ only in Behavior or LockGeometry are equal here, so a lookup
            // by equality can return an entry with other settings.
            return String.Equals(FeatureClassName, other.FeatureClassName, StringComparison.OrdinalIgnoreCase);
        }
    }
}
