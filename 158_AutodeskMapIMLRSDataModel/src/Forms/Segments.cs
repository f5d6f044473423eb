using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update.DataModels.LRS;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;
using System;
using System.Diagnostics;

namespace Autodesk.Map.IM.LRS.DataModel.Forms
{
    /// <summary>
    /// Wrapper class for <see cref="FeatureClass"/> of segment feature classes to simplify <see cref="LrsDefinition"/> updates between Essentials and PDC.
    /// </summary>
    [DebuggerDisplay("{FeatureClassName}: {Caption}")]
    public class Segment : LrsFeatureClass
    {
        /// <summary>
        /// Caption may in practice be empty; the base constructor then substitutes the feature
        /// class name.
        /// </summary>
        public Segment([NotNull] string featureClassName, [NotNull] string caption, FeatureClassType type)
            : base(featureClassName, caption, type)
        {
        }

        /// <summary>
        /// Wrapper class for <see cref="FeatureClass"/> of segment feature classes to simplify <see cref="LrsDefinition"/> updates between Essentials and PDC.
        /// </summary>
        /// <param name="featureClass">The segment <see cref="FeatureClass"/>.</param>
        public Segment([NotNull] FeatureClass featureClass)
            : this(featureClass.Name, featureClass.Caption, featureClass.Type)
        {
        }

        /// <summary>
        /// Wrapper class for <see cref="FeatureClass"/> of segment feature classes to simplify <see cref="LrsDefinition"/> updates between Essentials and PDC.
        /// </summary>
        /// <param name="sc">The <see cref="SegmentConfiguration"/>.</param>
        public Segment([NotNull] SegmentConfiguration sc)
            : this(sc.FeatureClass.Name, sc.FeatureClass.Caption, sc.FeatureClass.Type)
        {
        }

        /// <summary>
        /// Only the name is taken from the node; caption and type are supplied by the caller.
        /// </summary>
        public Segment([NotNull] LrsSegmentFeatureClassNode lrsSegmentFeatureClassNode, [NotNull] string caption, FeatureClassType type)
            : this(lrsSegmentFeatureClassNode.FeatureClassName, caption, type)
        {
        }
    }
}
