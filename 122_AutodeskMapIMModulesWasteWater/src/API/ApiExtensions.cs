using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.Classification;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;
using System.IO;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Offers common extension methods of API classes.
    /// </summary>
    public static class ApiExtensions
    {
        #region Fields

        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the classifier to use with the contract specified.
        /// </summary>
        /// <param name="contract">The contract to get the classifier.</param>
        /// <returns>The classifier object to use with the contract specified. 
        /// Or null if no classifier found.</returns>
        /// <exception cref="ArgumentNullException">The contract is null.</exception>
        [CanBeNull]
        public static IClassifier GetClassifierToUse([NotNull] this Contract contract)
        {
            if (contract == null)
            {
                throw new ArgumentNullException("contract");
            }

            if (contract.CodingSystemID.HasValue)
            {
                IClassifier classifier = ClassificationRegistry.CreateClassifierInstance(contract.CodingSystemID.Value);
                if (classifier != null)
                {
                    return classifier;
                }
                logger.WarnFormat("No registered classifier found for domain ID \"{0}\"", contract.CodingSystemID.Value);
            }

            return null;
        }

        /// <summary>
        /// Gets the validator instance to use with the contract specified.
        /// </summary>
        /// <param name="contract">The contract to get the validator.</param>
        /// <returns>The validator object to use with the contract specified. 
        /// Or null if no validator found.</returns>
        /// <exception cref="ArgumentNullException">The contract is null.</exception>
        [CanBeNull]
        public static IDataValidator GetDataValidatorToUse([NotNull] this Contract contract)
        {
            if (contract == null)
            {
                throw new ArgumentNullException("contract");
            }

            if (contract.CodingSystemID.HasValue)
            {
                IDataValidator validator = ClassificationRegistry.CreateValidatorInstance(contract.CodingSystemID.Value);
                if (validator != null)
                {
                    return validator;
                }
                logger.WarnFormat("No registered validator found for domain ID \"{0}\"", contract.CodingSystemID.Value);
            }

            return null;
        }

        /// <summary>
        /// Gets the inspection array by grouping inspections belongs to same inspection.
        /// </summary>
        /// <param name="section">The section to get inspection array from.</param>
        /// <returns>The inspections array.</returns>
        [NotNull]
        public static List<SectionInspection> GetInspectionsByGroup([NotNull] this Section section)
        {
            if (section == null)
            {
                throw new ArgumentNullException("section");
            }

            // Stays null when no default classifier can be resolved; abort detection is then
            // skipped for inspections whose contract also yields no classifier.
            IClassifier defaultClassifier = null;

            // A RegistryException here is swallowed on purpose so that grouping still works
            // without a default classifier; only the per-contract classifiers are used then.
            try
            {
                defaultClassifier = ClassificationRegistry.GetDefaultClassifier(section.Connection);
            }
            catch (RegistryException)
            {
            }

            // Holds the FIDs already handled, so each group of two linked inspections yields one
            // entry: the partner's FID is added when the first member is seen, and the partner is
            // skipped later.
            Autodesk.Map.IM.Collections.Generic.HashSet<long> gidHashSet = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
            List<SectionInspection> result = new List<SectionInspection>();
            foreach (SectionInspection insp in section.Inspections)
            {
                // Put returns false for an FID already recorded, which is how the second member of
                // a group is skipped.
                if (gidHashSet.Put(insp.FID))
                {
                    SectionInspection groupInspection = insp.GroupInspection;
                    if (groupInspection == null)
                    {
                        result.Add(insp);
                    }
                    else
                    {
                        gidHashSet.Put(groupInspection.FID);
                        IClassifier classifier = insp.GetClassifier() ?? defaultClassifier;
                        // Prefers this inspection's abort result; if it aborted because the line
                        // is blocked it is kept, and on any other abort its group partner is kept
                        // instead.
                        ObservationType? abortType = classifier==null ? null : insp.GetInspectionAbortObservationType(classifier);
                        if (abortType.HasValue)
                        {
                            if (abortType.Value == ObservationType.InspectionStop)
                            {
                                result.Add(insp);
                            }
                            else
                            {
                                result.Add(groupInspection);
                            }
                        }
                        else
                        {
                            // Runs only when this inspection has no abort, or its abort could not
                            // be found because no classifier was available; the partner is then
                            // chosen only if its own abort is a blocked line.
                            classifier = groupInspection.GetClassifier() ?? defaultClassifier;
                            abortType = classifier == null ? null : groupInspection.GetInspectionAbortObservationType(classifier);
                            // Comparing a nullable to a value is false for null, so an unknown
                            // partner abort keeps the current inspection.
                            if (abortType == ObservationType.InspectionStop)
                            {
                                result.Add(groupInspection);
                            }
                            else
                            {
                                result.Add(insp);
                            }
                        }
                    }
                }
            }

            return result;
        }

        [CanBeNull]
        private static IClassifier GetClassifier([NotNull] this SectionInspection inspection)
        {
            // Returns null when the inspection has no collection or no contract, and the caller
            // then falls back to the default classifier.
            IClassifier ret = null;
            if (inspection.InspectionCollection != null)
            {
                Contract contract = inspection.InspectionCollection.GetInspectionContract(inspection);
                if (contract != null)
                {
                    return contract.GetClassifierToUse();
                }
            }
            return ret;
        }

        /// <summary>
        /// Gets the observation type whether contains aborted observation.
        /// </summary>
        /// <param name="inspection">The SectionInspection to get aborted type.</param>
        /// <param name="classifier">The classifier to use.</param>
        /// <returns>The observation type if contains an abort type or ObservationType.Unknown if it is not. Null if unknown.</returns>
        public static ObservationType? GetInspectionAbortObservationType([NotNull] this SectionInspection inspection, [NotNull] IClassifier classifier)
        {
            if (inspection == null)
            {
                throw new ArgumentNullException("inspection");
            }

            if (classifier == null)
            {
                throw new ArgumentNullException("classifier");
            }

            // The result is cached on the inspection, so the observations are scanned only once; a
            // later call with another classifier gets the cached value.
            if (!inspection.InspectionAbortObservationType.HasValue)
            {
                foreach (SectionObservation observation in inspection.SectionObservations)
                {
                    ObservationType observationType = classifier.GetObservationType(observation);

                    // Only these two observation types count as an abort (the line blocked, the
                    // probe not reaching the other side), and the first one found in observation
                    // order wins.
                    if (observationType == ObservationType.InspectionStop
                        || observationType == ObservationType.OppositeSideNotReached)
                    {
                        inspection.InspectionAbortObservationType = observationType;
                        break;
                    }
                }

                if (!inspection.InspectionAbortObservationType.HasValue)
                {
                    // Unknown stands for "scanned, no abort found" so a missing abort is cached as
                    // well; it is mapped back to null for callers.
                    inspection.InspectionAbortObservationType = ObservationType.Unknown;
                }
            }

            if (inspection.InspectionAbortObservationType.Value == ObservationType.Unknown)
            {
                return null;
            }

            return inspection.InspectionAbortObservationType.Value;
        }

        /// <summary>
        /// Gets the interior max and min location by connection observations geometry.
        /// </summary>
        /// <param name="inspection">The SectionInspection to create connection for.</param>
        /// <param name="classifier">The classifier to use.</param>
        /// <param name="observationsToCreateConnectionPoints">The observations to create fitting.</param>
        /// <returns>The BoundingCube by all connection observations geometry.</returns>
        public static BoundingCube GetBoundingCubeOfConnObservations([NotNull] this SectionInspection inspection, [NotNull] IClassifier classifier, [NotNull] out IList<SectionObservation> observationsToCreateConnectionPoints)
        {
            // Only connection observations not yet tied to a fitting are collected; observations
            // without point geometry are collected but leave the bounds unchanged.
            BoundingCube bounds = new BoundingCube();
            observationsToCreateConnectionPoints = new List<SectionObservation>();

            foreach (SectionObservation observation in inspection.SectionObservations)
            {
                if (classifier.GetObservationType(observation) == ObservationType.Connection)
                {
                    if (!observation.FittingFID.HasValue)
                    {
                        observationsToCreateConnectionPoints.Add(observation);
                        if (observation.Geometry is Autodesk.Map.IM.Graphic.Point)
                        {
                            var point = (Autodesk.Map.IM.Graphic.Point)observation.Geometry;
                            bounds.UpdateBounds(point.X, point.Y, point.Z);
                        }
                    }
                }
            }

            return bounds;
        }

        /// <summary>
        /// Creates or updates connection <see cref="Fitting"/> for a the observations of a certain inspection.
        /// </summary>
        /// <param name="inspection">The SectionInspection to create or update connection for.</param>
        /// <param name="tolerance">The value in inspection task projection to measure how far 2 points apart.</param>
        /// <param name="exclusionFunctionIDs">The function ID of fittings that will be excluded from matching 
        /// the observation of connection.</param>
        /// <param name="classifier">The classifier to use.</param>
        public static void CreateOrUpdateConnectionPoints([NotNull] this SectionInspection inspection, double tolerance, [NotNull] IList<long> exclusionFunctionIDs, [NotNull] IClassifier classifier)
        {
            // Runs in order: gather unlinked connection observations, find nearby existing
            // fittings, pair each with its observations, create fittings for observations without
            // a conflict, then insert and update in bulk.
            UtilityFeatureClass utilityFeatureClass = Fitting.GetUtilityFeatureClass(inspection.FeatureClass.Connection);

            IList<UtilityFeature> fittingsToCreate = new List<UtilityFeature>();
            IList<SectionObservation> observationsCovertedToFittings = new List<SectionObservation>();
            // Get the inspection direction (default to Upstream)
            InspecitonDirection direction = inspection.InspectionDirection ?? InspecitonDirection.Upstream;

            IList<SectionObservation> observationsToCreateConnectionPoints;
            BoundingCube bounds = inspection.GetBoundingCubeOfConnObservations(classifier, out observationsToCreateConnectionPoints);
            // Grows the box by the tolerance on every axis so fittings just outside the
            // observations' extent are still found; for example MinX 100 and tolerance 0.5 give
            // 99.5.
            bounds.UpdateBounds(bounds.MinX - tolerance, bounds.MinY - tolerance, bounds.MinZ - tolerance);
            bounds.UpdateBounds(bounds.MaxX + tolerance, bounds.MaxY + tolerance, bounds.MaxZ + tolerance);
            Condition spatialContioion = utilityFeatureClass.GetSpatialCondition(bounds,
                new Spatial_Mask.Struct { Inside = true });
            Condition excludeFittingsCondition = Fitting.GetConditionToExcludeFittingsByFunction(exclusionFunctionIDs);

            IEnumerable<UtilityFeature> fittings = utilityFeatureClass.GetFeatures(spatialContioion, excludeFittingsCondition);
            IEnumerable<SectionObservation> fittingObservations = SectionObservation.GetObservationFeaturesOfFittings(fittings);

            // Maps each candidate fitting to the observations already linked to it; fittings with
            // no observations are also keys, and CheckConflictFittings relies on that.
            IDictionary<UtilityFeature, List<SectionObservation>> fittingsToObservations = new Dictionary<UtilityFeature, List<SectionObservation>>();
            foreach (UtilityFeature feature in fittings)
            {
                fittingsToObservations.Add(feature, new List<SectionObservation>());

                foreach (SectionObservation sectionObservation in fittingObservations)
                {
                    if ((feature != null) && (feature.AttrFeature != null) 
                        && (sectionObservation.FittingFID == feature.AttrFeature.FID))
                    {
                        fittingsToObservations[feature].Add(sectionObservation);
                    }
                }
            }

            IList<UtilityFeature> conflictFittings = null;
            foreach (SectionObservation observation in observationsToCreateConnectionPoints)
            {
                // A fitting is created when no existing fitting lies within tolerance, or when the
                // conflicts are resolved (different orientation, or the user confirms).
                if (!observation.GetConflictFittingsWithinTolerance(fittingsToObservations.Keys, tolerance, out conflictFittings)
                    || observation.CheckConflictFittings(fittingsToObservations, conflictFittings, classifier))
                {
                    // CreateFitting also registers the new fitting in the dictionary, so later
                    // observations in this loop are checked against it too.
                    UtilityFeature fitting = observation.CreateFitting(fittingsToObservations, classifier, direction);
                    if (fitting != null)
                    {
                        fittingsToCreate.Add(fitting);
                        observationsCovertedToFittings.Add(observation);
                    }
                }
            }

            // Fittings are inserted before the observations are saved, as the observations now
            // refer to the new fitting FIDs.
            utilityFeatureClass.InsertFeatures(fittingsToCreate);
            SectionObservation.UpdateFeatures(observationsCovertedToFittings);
        }

        /// <summary>
        /// Gets the observation type by classifier.
        /// </summary>
        /// <param name="observation">The observation to get type.</param>
        /// <param name="classifier">The classifier to use.</param>
        /// <returns>The observation type of the observation.</returns>
        public static ObservationType GetObservationType([NotNull] this SectionObservation observation, [CanBeNull] IClassifier classifier)
        {
            if (observation == null)
            {
                throw new ArgumentNullException("observation");
            }

            if (classifier != null)
            {
                return classifier.GetObservationType(observation);
            }

            // With no classifier every observation is treated as Unknown, so it matches no
            // specific type.
            return ObservationType.Unknown;
        }

        /// <summary>
        /// Checks whether there are some fitting that has a shorter radius.
        /// </summary>
        /// <param name="observation">The sectionObservation to check if any conflect points exits.</param>
        /// <param name="fittingsToObservations">The dictionary to match fittings and observations.</param>
        /// <param name="conflictFittings">The fittings to be conflict with current one.</param>
        /// <param name="classifier">The classifier to use.</param>
        /// <returns>True if the conflict fittings ignored. False if there are a conflict fittings.</returns>
        public static bool CheckConflictFittings([NotNull] this SectionObservation observation, 
            [NotNull] IDictionary<UtilityFeature, List<SectionObservation>> fittingsToObservations,
            [NotNull] IEnumerable<UtilityFeature> conflictFittings, [NotNull] IClassifier classifier)
        {
            // Returns false as soon as a nearby fitting has an observation with the same
            // orientation (rounded to 6 decimals) or both orientations are unknown, since the
            // connection then counts as existing.
            double? orientation = classifier.GetRelativeObservationOrientation(observation);
            IList<Fitting> diffOrientFittings = new List<Fitting>();
            foreach (UtilityFeature fitting in conflictFittings)
            {
                List<SectionObservation> observationsFitting = fittingsToObservations[fitting];
                if (observationsFitting.Count > 0)
                {
                    foreach (SectionObservation obser in observationsFitting)
                    {
                        double? orientation2 = classifier.GetRelativeObservationOrientation(obser);
                        // One known and one unknown orientation are not a match; the loop moves
                        // on.
                        if (!orientation.HasValue && !orientation2.HasValue)
                        {
                            return false;
                        }
                        
                        if (orientation.HasValue && orientation2.HasValue)
                        {
                            if (System.Math.Round(orientation.Value, 6).Equals(System.Math.Round(orientation2.Value, 6)))
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    // Fittings with no linked observations cannot be compared by orientation, so
                    // they are listed and the user is asked to confirm.
                    Fitting tempFitting = new Fitting((UtilityPoint)fitting);
                    diffOrientFittings.Add(tempFitting);
                }
            }

            // The user is asked only when no orientation match ended the check earlier; the
            // dialog's answer decides creation.
            if (diffOrientFittings.Count != 0)
            {
                StringBuilder diffOrientFittingNames = new StringBuilder();
                foreach(Fitting fitting in diffOrientFittings)
                {
                    // Builds a comma-separated list, using the FID where a fitting has no name
                    // number.
                    if (diffOrientFittingNames.Length == 0)
                    {
                        diffOrientFittingNames.Append(fitting.NameNumber ?? fitting.FID.ToString());
                    }
                    else
                    {
                        diffOrientFittingNames.Append(",");
                        diffOrientFittingNames.Append(fitting.NameNumber ?? fitting.FID.ToString());
                    }
                }

                return observation.Connection.GetDocument().ApplicationObject.ConfirmBox(string.Format(Resources.ConfirmCreateConnectionPoint, diffOrientFittingNames.ToString(), observation.FID), Resources.ModuleName);
            }

            return true;
        }

        /// <summary>
        /// Creates a connection <see cref="Fitting"/> from the given observation.
        /// </summary>
        /// <param name="sectionObservation">The sectionObservation to create a fitting for.</param>
        /// <param name="fittingsToObservations">The dictionary to match fittings and observations.</param>
        /// <param name="classifier">The classifier to use.</param>
        /// <param name="inspectionDirection">The inspection direction.</param>
        /// <returns>Created connection <see cref="Fitting"/>.</returns>
        [NotNull]
        public static UtilityFeature CreateFitting([NotNull] this SectionObservation sectionObservation, 
            [NotNull] IDictionary<UtilityFeature, List<SectionObservation>> fittingsToObservations,
            [NotNull] IClassifier classifier, InspecitonDirection inspectionDirection)
        {
            if (sectionObservation == null)
            {
                throw new ArgumentNullException("sectionObservation");
            }

            if (fittingsToObservations == null)
            {
                throw new ArgumentNullException("fittingsToObservations");
            }

            if (classifier == null)
            {
                throw new ArgumentNullException("classifier");
            }

            TBConnection connection = sectionObservation.FeatureClass.Connection;

            FeatureClass fittingFeatureClass = connection.FeatureClasses.Get("WW_FITTING");
            UtilityFeatureClass fittingUtilityFeatureClass = UtilityFeatureClassFactory.GetInstance(fittingFeatureClass);
            UtilityFeature fitting = fittingUtilityFeatureClass.Create();

            double? orientation = classifier.GetRelativeObservationOrientation(sectionObservation);
            if (orientation.HasValue)
            {
                double radialAxisClock = orientation.Value;
                Data.Attribute attrToUpdate = fitting.AttrFeature.Attributes.Get("RELATIVE_SYMBOL_ORIENTATION");

                // A downstream inspection sees the pipe from the other end, so the clock
                // orientation is mirrored by negating it.
                if (inspectionDirection == InspecitonDirection.Downstream)
                {
                    radialAxisClock = -radialAxisClock;
                }

                // Convert to display unit
                radialAxisClock = Data.UnitSupport.Conversion.FromInternalUnit(radialAxisClock, attrToUpdate.Unit.Unit);
                attrToUpdate.Value = radialAxisClock;
            }

            if (sectionObservation.Geometry is Autodesk.Map.IM.Graphic.Point)
            {
                fitting.GeomFeature.Geometry = sectionObservation.Geometry;
            }

            // Links the observation to the new fitting; this change is saved later by the caller
            // in bulk.
            sectionObservation.FittingFID = fitting.AttrFeature.FID;
            if (!fittingsToObservations.ContainsKey(fitting))
            {
                fittingsToObservations.Add(fitting, new List<SectionObservation>() { sectionObservation });
            }
            else
            {
                fittingsToObservations[fitting].Add(sectionObservation);
            }

            return fitting;
        }

        /// <summary>
        /// Sets the FILENAME attribute from the value specified.
        /// </summary>
        /// <param name="import">The import feature to set the value.</param>
        /// <param name="files">The files to use in set value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="import" />, or <paramref name="files" /> is null.</exception>
        public static void SetImportFileNames([NotNull] this Import import, [NotNull] FileInfo[] files)
        {
            if (import == null)
            {
                throw new ArgumentNullException("import");
            }

            if (files == null)
            {
                throw new ArgumentNullException("files");
            }

            // An empty array clears the file name instead of leaving the old value.
            if (files.Length == 0)
            {
                import.FileName = null;
                return;
            }

            Data.Attribute fileNameAttribute = import.Feature.Attributes.Get("FILENAME");
            StringBuilder newFileName = new StringBuilder();
            // The first file is always stored as a full path; later files in the same folder as
            // the previous one store only the name, and a change of folder stores the full path
            // and becomes the new reference folder.
            string appendFileName = files[0].FullName;
            newFileName.Append(appendFileName);
            string dirName = files[0].DirectoryName;
            for (int i = 1; i < files.Length; ++i)
            {
                string fileNameToAppend;
                if (files[i].DirectoryName.Equals(dirName))
                {
                    fileNameToAppend = files[i].Name;
                }
                else
                {
                    fileNameToAppend = files[i].FullName;
                    dirName = files[i].DirectoryName;
                }

                // Entries are separated by "|"; for example C:\a\x.txt then C:\a\y.txt gives
                // "C:\a\x.txt|y.txt".
                string appendStr = string.Format("|{0}", fileNameToAppend);
                // Stops appending once the attribute would reject the value, for example by
                // length, so the stored list may hold fewer files than given; the first file is
                // never checked.
                if (fileNameAttribute.IsValid(newFileName + appendStr) != Autodesk.Map.IM.Data.DAL.Schema.AttributeValidationResult.Succeed)
                {
                    break;
                }

                newFileName.Append(appendStr);
            }

            import.FileName = newFileName.ToString();
        }
        #endregion
    }
}
