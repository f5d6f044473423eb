/*
 * Classifies one inspection, manhole or section by its FID in a fixed sequence. GetFeature loads
 * the feature from its table over the shared connection, and GetInspection finds the inspection
 * that belongs to it. GetClassifier picks the classifier tied to that inspection's contract, or
 * else a fallback. ClassifyFeature then runs the matching classifier method and returns the
 * messages it collected. Each subclass fixes the table name, the way the inspection is found and
 * the classifier entry point for its feature type.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification
{
    internal abstract class FeatureClassifier
    {
        /// <summary>
        /// Connection the subclasses use to load features in GetFeature.
        /// </summary>
        [NotNull]
        protected readonly TBConnection Tbconnection;

        /// <summary>
        /// Creates a new instance of this class
        /// </summary>
        /// <param name="connection">DB Connection</param>
        internal FeatureClassifier([NotNull] TBConnection connection)
        {
            Tbconnection = connection;
        }

        [CanBeNull]
        internal abstract FeatureItem GetFeature(long fid);
        [CanBeNull]
        internal abstract Inspection GetInspection([NotNull] FeatureItem featureItem);

        /// <summary>
        /// The contract's classifier wins. The fallback is used only when the inspection, its
        /// collection, its contract or the contract's classifier is missing, and only then is
        /// warningFallbackClassifier set to name it. With a null inspection and a null fallback,
        /// the result is null and no warning is set.
        /// </summary>
        [CanBeNull]
        internal IClassifier GetClassifier([CanBeNull] Inspection inspection, [CanBeNull] IClassifier fallbackClassifier, out string warningFallbackClassifier)
        {
            IClassifier retVal = null;
            warningFallbackClassifier = null;

            if (inspection != null && inspection.InspectionCollection != null)
            {
                Contract contract = inspection.InspectionCollection.GetInspectionContract(inspection);
                if (contract != null)
                {
                    retVal = contract.GetClassifierToUse();
                }
            }

            if (retVal == null && fallbackClassifier != null)
            {
                warningFallbackClassifier = string.Format(Properties.Resources.WarnMessageNoSpecificClassifierFoundUseDefault, fallbackClassifier.Name);
                retVal = fallbackClassifier;
            }
            return retVal;
        }

        internal abstract List<string> ClassifyFeature([NotNull] IClassifier classifier, [NotNull] Inspection inspection, [NotNull] FeatureItem featureItem);

    }
    internal class InspectionClassifier : FeatureClassifier
    {
        internal InspectionClassifier([NotNull] TBConnection connection) : base(connection)
        {
        }

        internal override FeatureItem GetFeature(long fid)
        {
            // Loads from WW_INSPECTION; GetInspection below only casts, so the feature itself is
            // the inspection to classify.
            return FeatureItem.Get<Inspection>(Tbconnection, "WW_INSPECTION", fid);
        }

        internal override Inspection GetInspection(FeatureItem featureItem)
        {
            return featureItem as Inspection;
        }

        internal override List<string> ClassifyFeature(IClassifier classifier, Inspection inspection, FeatureItem featureItem)
        {
            var messages = new List<string>();
            // ClassifyInspection dispatches on the runtime type of the inspection; featureItem is
            // not used on this path.
            classifier.ClassifyInspection(inspection, messages);
            return messages;
        }
    }
    internal class ManholeClassifier : FeatureClassifier
    {
        public ManholeClassifier([NotNull] TBConnection connection) : base(connection)
        {
        }

        internal override FeatureItem GetFeature(long fid)
        {
            return UtilityFeatureItem.Get<Manhole>(Tbconnection, "WW_MANHOLE", fid);
        }

        internal override Inspection GetInspection(FeatureItem featureItem)
        {
            var tmpManhole = featureItem as Manhole;
            // A manhole's own active inspection is used; any other item gives null.
            return tmpManhole == null ? null : tmpManhole.GetActiveInspection();
        }

        internal override List<string> ClassifyFeature(IClassifier classifier, Inspection inspection, FeatureItem featureItem)
        {
            var messages = new List<string>();
            var manhole = featureItem as Manhole;
            // An item that is not a manhole returns an empty list without classifying.
            if (manhole != null)
            {
                // The as cast turns an inspection of another type into null, and with a null
                // inspection ClassifyManhole works only on observations that have no inspection
                // FID.
                classifier.ClassifyManhole(manhole, inspection as ManholeInspection, messages);
            }
            return messages;
        }
    }

    internal class SectionClassifier : FeatureClassifier
    {
        public SectionClassifier([NotNull] TBConnection connection) : base(connection)
        {
        }

        internal override FeatureItem GetFeature(long fid)
        {
            // Sections are loaded through SoftSplitUtilityLineFeatureItem from WW_SECTION.
            return SoftSplitUtilityLineFeatureItem.Get<Section>(Tbconnection, "WW_SECTION", fid);
        }

        internal override Inspection GetInspection(FeatureItem featureItem)
        {
            var tmpSection = featureItem as Section;
            return tmpSection == null ? null : tmpSection.GetActiveInspection();
        }

        internal override List<string> ClassifyFeature(IClassifier classifier, Inspection inspection,
            FeatureItem featureItem)
        {
            var messages = new List<string>();
            var section = featureItem as Section;
            if (section != null)
            {
                // As for manholes, a non-section inspection becomes null, so only observations
                // without an inspection FID are classified.
                classifier.ClassifySection(section, inspection as SectionInspection, messages);
            }
            return messages;
        }
    }
}
