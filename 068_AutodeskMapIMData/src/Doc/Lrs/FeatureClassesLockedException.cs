/*
 * Builds an exception that carries the linear reference system and the feature classes involved,
 * choosing its message by how many classes there are.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Doc.Lrs
{
    /// <summary>
    /// Thrown when features of LRS asset feature classes with locked geometry are changed.
    /// </summary>
    [Serializable]
    public class FeatureClassesLockedException : IndustryModelException
    {
        /// <summary>
        /// Exactly one class picks the singular message, and any other count, zero included, picks
        /// the general one. featureClasses is read before the body runs, so it must not be null.
        /// </summary>
        public FeatureClassesLockedException([NotNull] Lrs lrs, [NotNull] IList<FeatureClass> featureClasses)
            : base(featureClasses.Count == 1
                ? Resources.FeatureClassesLockedException_FeatureClassesLockedException_Message_OneFeatureClass
                : Resources.FeatureClassesLockedException_FeatureClassesLockedException_Message)
        {
            Lrs = lrs;
            FeatureClasses = featureClasses;
        }

        public Lrs Lrs { get; private set; }

        public IList<FeatureClass> FeatureClasses { get; private set; }
    }
}
