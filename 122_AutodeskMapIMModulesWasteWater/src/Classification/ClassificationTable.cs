using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration;
using Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching;
using log4net;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification
{
    //General information to classification
    //Classification explodes into 3 domains, i.e. Leaktightness - SKD, Stability - SKS, Operation - SKB
    //No classification set -> the result of the corresponding domain is EMPTY

    /// <summary>
    /// Classification table for classify observations e.g. to calc the DWA classes.
    /// </summary>
    public abstract class ClassificationTable
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Flexibility type per material code.
        /// </summary>
        public static readonly Dictionary<long, BiegeTyp> BiegetypDictionary = InitTables();

        /// <summary>
        /// Flexibility category used as the value type of BiegetypDictionary.
        /// </summary>
        public enum BiegeTyp
        {
            Biegeweich,
            Biegesteif
        }

        /// <summary>
        /// check if observation is a valid observation for this classification table.
        /// </summary>
        /// <param name="observation"></param>
        /// <returns></returns>
        public abstract bool IsValidObservation([NotNull] Observation observation);

        [NotNull]
        private static Dictionary<long, BiegeTyp> InitTables()
        {
            // Material codes that are missing here have no entry, so callers must use TryGetValue
            // or check with ContainsKey.
            Dictionary<long, BiegeTyp> dictBiegetyp = new Dictionary<long, BiegeTyp>();
            dictBiegetyp.Add(5L, BiegeTyp.Biegesteif);
            dictBiegetyp.Add(12L, BiegeTyp.Biegesteif);
            dictBiegetyp.Add(48L, BiegeTyp.Biegeweich);
            dictBiegetyp.Add(51L, BiegeTyp.Biegeweich);
            dictBiegetyp.Add(55L, BiegeTyp.Biegesteif);
            dictBiegetyp.Add(61L, BiegeTyp.Biegeweich);
            dictBiegetyp.Add(62L, BiegeTyp.Biegeweich);
            dictBiegetyp.Add(69L, BiegeTyp.Biegesteif);
            dictBiegetyp.Add(74L, BiegeTyp.Biegesteif);
            dictBiegetyp.Add(76L, BiegeTyp.Biegeweich);
            dictBiegetyp.Add(77L, BiegeTyp.Biegesteif);
            dictBiegetyp.Add(78L, BiegeTyp.Biegeweich);
            dictBiegetyp.Add(79L, BiegeTyp.Biegeweich);
            dictBiegetyp.Add(80L, BiegeTyp.Biegeweich);
            dictBiegetyp.Add(81L, BiegeTyp.Biegeweich);
            dictBiegetyp.Add(82L, BiegeTyp.Biegesteif);
            dictBiegetyp.Add(83L, BiegeTyp.Biegesteif);
            dictBiegetyp.Add(84L, BiegeTyp.Biegesteif);
            dictBiegetyp.Add(85L, BiegeTyp.Biegesteif);
            dictBiegetyp.Add(86L, BiegeTyp.Biegesteif);
            dictBiegetyp.Add(88L, BiegeTyp.Biegeweich);
            dictBiegetyp.Add(89L, BiegeTyp.Biegeweich);
            dictBiegetyp.Add(90L, BiegeTyp.Biegesteif);
            dictBiegetyp.Add(91L, BiegeTyp.Biegeweich);
            dictBiegetyp.Add(93L, BiegeTyp.Biegeweich);
            dictBiegetyp.Add(94L, BiegeTyp.Biegesteif);
            dictBiegetyp.Add(95L, BiegeTyp.Biegesteif);
            dictBiegetyp.Add(99L, BiegeTyp.Biegesteif);
            dictBiegetyp.Add(101L, BiegeTyp.Biegesteif);
            return dictBiegetyp;
        }

        /// <summary>
        /// Classify one observation.
        /// </summary>
        /// <param name="observation"></param>
        /// <param name="errorMessages"></param>
        /// <returns></returns>
        public virtual bool ClassifyObservation([NotNull] Observation observation,
                                                [NotNull] List<string> errorMessages)
        {
            long? leakTightnessClass;
            long? stabilityClass;
            long? operationalClass;
            // Fails if any of the three classification sets cannot be fetched, or if none of them
            // yields a class.
            if (!GetClassificationValues(observation, out leakTightnessClass, out stabilityClass, out operationalClass,
                                         errorMessages))
            {
                return false;
            }

            // All necessary informations are complete available. Classify observation
            var observationForSetSKDvAutoAndSKSDAuto = ((IClassifiable) observation);
            // Written only after GetClassificationValues succeeded; a domain without a set is
            // written as null.
            observationForSetSKDvAutoAndSKSDAuto.SKDvAuto = leakTightnessClass;
            observationForSetSKDvAutoAndSKSDAuto.SKSvAuto = stabilityClass;
            observationForSetSKDvAutoAndSKSDAuto.SKBvAuto = operationalClass;
            return true;
        }

        /// <summary>
        /// Fills the class of each of the three domains; a domain without a usable set yields null.
        /// </summary>
        public bool GetClassificationValues([NotNull] Observation observation, out long? leakTightnessClass,
                                            out long? stabilityClass, out long? operationalClass,
                                            [NotNull] List<string> errorMessages)
        {
            // Get all classification sets or fetch all error messages
            int errorCountBefore = errorMessages.Count;
            string errorMessage;
            // No feature to match is passed, so attributes are read from the observation's main
            // feature.
            ClassificationSet leakTightness = GetLeakTightness(observation, null, out errorMessage);
            if (errorMessage != null)
            {
                errorMessages.Add(errorMessage);
            }

            ClassificationSet stability = GetStability(observation, null, out errorMessage);
            if (errorMessage != null)
            {
                errorMessages.Add(errorMessage);
            }

            ClassificationSet operational = GetOperational(observation, null, out errorMessage);
            if (errorMessage != null)
            {
                errorMessages.Add(errorMessage);
            }

            // Any error while fetching the sets stops the run before classifying, and all three
            // outputs are null.
            if (errorCountBefore != errorMessages.Count)
            {
                leakTightnessClass = operationalClass = stabilityClass = leakTightnessClass = null;
                return false;
            }

            // Start classification
            bool hasValidClassification = false;
            // Classification errors are collected apart and reported only if no domain could be
            // classified.
            var newErrorMessages = new List<string>(3);
            // The |= operator does not short-circuit, so all three domains are classified even
            // after one succeeds.
            hasValidClassification |= ClassifyDamageTarget(observation, leakTightness, out leakTightnessClass,
                                                           newErrorMessages);
            hasValidClassification |= ClassifyDamageTarget(observation, stability, out stabilityClass, newErrorMessages);
            hasValidClassification |= ClassifyDamageTarget(observation, operational, out operationalClass,
                                                           newErrorMessages);

            if (!hasValidClassification)
            {
                // Errors of the failed domains are dropped when at least one domain yields a
                // class.
                errorMessages.AddRange(newErrorMessages);
            }

            return hasValidClassification;
        }

        private static bool ClassifyDamageTarget([NotNull] Observation observation,
                                                 [CanBeNull] ClassificationSet classificationSet, out long? value,
                                                 [NotNull] List<string> errorMessages)
        {
            // A missing or empty set means the domain is not classified; this adds no error
            // message.
            if (classificationSet == null || classificationSet.IsEmpty)
            {
                value = null;
                return false;
            }

            string errorMessage;
            if (!classificationSet.GetClassification(observation, out value, out errorMessage))
            {
                // The same message from several domains is added only once.
                if (!errorMessages.Contains(errorMessage))
                {
                    errorMessages.Add(errorMessage);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Test observation to see if it can be classified.
        /// </summary>
        /// <param name="observation"></param>
        /// <param name="featureToMatchOfMainFeature"> The feature to match of the main feature. <i>May be null</i> </param>
        /// <param name="errorMessage"> A possible error. <i>May be null</i> </param>
        /// <returns></returns>
        public virtual bool IsValid([NotNull] Observation observation, [CanBeNull] IFeatureToMatch featureToMatchOfMainFeature, [CanBeNull] out string errorMessage)
        {
            var classificationSets = new List<ClassificationSet>();
            // An observation that is not valid for this table gets no sets, so the loop below
            // leaves isValid false and the no-rule message is returned.
            if (IsValidObservation(observation))
            {
                classificationSets.Add(GetLeakTightness(observation, featureToMatchOfMainFeature, out errorMessage));
                // The first error ends the check, and the later domains are not asked.
                if (errorMessage != null)
                {
                    return false;
                }

                classificationSets.Add(GetStability(observation, featureToMatchOfMainFeature, out errorMessage));
                if (errorMessage != null)
                {
                    return false;
                }

                classificationSets.Add(GetOperational(observation, featureToMatchOfMainFeature, out errorMessage));
                if (errorMessage != null)
                {
                    return false;
                }
            }
            else if (observation.MainFeatureItem != null)
            {
                // The warning only names the main feature when one is present, so a missing main
                // feature does not cause a null dereference here.
                logger.WarnFormat(CultureInfo.CurrentCulture,
                                  "Invalid observation ('{0}'; code = '{1}') found for feature '{2}'. Can't process it.",
                                  observation.Feature.GetStringForUser(), observation.ObservationCode, observation.MainFeatureItem.Feature.GetStringForUser());
            }
            else
            {
                logger.WarnFormat(CultureInfo.CurrentCulture,
                                  "Invalid observation ('{0}'; code = '{1}') found for a feature. Can't process it.",
                                  observation.Feature.GetStringForUser(), observation.ObservationCode);
            }
            bool isValid = false;
            // One valid set is enough to classify.
            foreach (ClassificationSet classificationSet in classificationSets)
            {
                // Null sets are skipped; a domain without a set neither makes the observation
                // valid nor invalid.
                if (classificationSet != null)
                {
                    isValid |= classificationSet.IsValid(observation);
                }
            }

            if (isValid)
            {
                errorMessage = null;
            }
            else
            {
                // Built from the observation code, so it is the same message whatever domain
                // failed.
                errorMessage = string.Format(CultureInfo.CurrentCulture,
                                             Properties.Resources.ClassifyNoRuleFoundForObservationCode,
                                             observation.ObservationCode);
            }

            return isValid;
        }

        /// <summary>
        /// Get the leak tightness classification set of an observation. An error may only occur if the observation is a section.
        /// </summary>
        /// <param name="observation"></param>
        /// <param name="featureToMatchOfMainFeature"> The feature to match of the main feature. <i>May be null</i> </param>
        /// <param name="errorMessage"> A possible error. <i>May be null</i> </param>
        /// <returns>The leak tightness classification set. <i>May be null</i>.</returns>
        [CanBeNull]
        public virtual ClassificationSet GetLeakTightness([NotNull] Observation observation, [CanBeNull] IFeatureToMatch featureToMatchOfMainFeature, [CanBeNull] out string errorMessage)
        {
            // Default overload reports no error; override this one to report errors, or the one
            // below to return only the set.
            errorMessage = null;
            return GetLeakTightness(observation, featureToMatchOfMainFeature);
        }

        /// <summary>
        /// Get the leak tightness classification set of an observation. An error may only occur if the observation is a section.
        /// </summary>
        /// <param name="observation"></param>
        /// <param name="featureToMatchOfMainFeature"> The feature to match of the main feature. <i>May be null</i> </param>
        /// <returns>The leak tightness classification set. <i>May be null</i>.</returns>
        [CanBeNull]
        public virtual ClassificationSet GetLeakTightness([NotNull] Observation observation, [CanBeNull] IFeatureToMatch featureToMatchOfMainFeature)
        {
            // The compiler does not allow abstract methods with default implementations.
            // Hence, GetLeakTightness(Observation, IFeatureToMatch, out string) has to be overwritten
            // or this signature has to be overwritten.
            throw new NotImplementedException("At least one 'GetLeakTightness' method has to be implemented.");
        }

        /// <summary>
        /// Get the stability classification set of an observation. An error may only occur if the observation is a section.
        /// </summary>
        /// <param name="observation"></param>
        /// <param name="featureToMatchOfMainFeature"> The feature to match of the main feature. <i>May be null</i> </param>
        /// <param name="errorMessage"> A possible error. <i>May be null</i> </param>
        /// <returns>The stability classification set. <i>May be null</i>.</returns>
        [CanBeNull]
        public virtual ClassificationSet GetStability([NotNull] Observation observation, [CanBeNull] IFeatureToMatch featureToMatchOfMainFeature, [CanBeNull] out string errorMessage)
        {
            // Default overload reports no error; override this one to report errors, or the one
            // below to return only the set.
            errorMessage = null;
            return GetStability(observation, featureToMatchOfMainFeature);
        }
        /// <summary>
        /// Get the stability classification set of an observation. An error may only occur if the observation is a section.
        /// </summary>
        /// <param name="observation"></param>
        /// <param name="featureToMatchOfMainFeature"> The feature to match of the main feature. <i>May be null</i> </param>
        /// <returns>The stability classification set. <i>May be null</i>.</returns>
        [CanBeNull]
        public virtual ClassificationSet GetStability([NotNull] Observation observation, [CanBeNull] IFeatureToMatch featureToMatchOfMainFeature)
        {
            // The compiler does not allow abstract methods with default implementations.
            // Hence, GetStability(Observation, IFeatureToMatch, out string) has to be overwritten
            // or this signature has to be overwritten.
            throw new NotImplementedException("At least one 'GetStability' method has to be implemented.");
        }

        /// <summary>
        /// Get the operational classification set of an observation. An error may only occur if the observation is a section.
        /// </summary>
        /// <param name="observation"></param>
        /// <param name="featureToMatchOfMainFeature"> The feature to match of the main feature. <i>May be null</i> </param>
        /// <param name="errorMessage"> A possible error. <i>May be null</i> </param>
        /// <returns>The operational classification set. <i>May be null</i>.</returns>
        [CanBeNull]
        public virtual ClassificationSet GetOperational([NotNull] Observation observation, [CanBeNull] IFeatureToMatch featureToMatchOfMainFeature, [CanBeNull] out string errorMessage)
        {
            // Default overload reports no error; override this one to report errors, or the one
            // below to return only the set.
            errorMessage = null;
            return GetOperational(observation, featureToMatchOfMainFeature);
        }
        /// <summary>
        /// Get the operational classification set of an observation. An error may only occur if the observation is a section.
        /// </summary>
        /// <param name="observation"></param>
        /// <param name="featureToMatchOfMainFeature"> The feature to match of the main feature. <i>May be null</i> </param>
        /// <returns>The operational classification set. <i>May be null</i>.</returns>
        [CanBeNull]
        public virtual ClassificationSet GetOperational([NotNull] Observation observation, [CanBeNull] IFeatureToMatch featureToMatchOfMainFeature)
        {
            // The compiler does not allow abstract methods with default implementations.
            // Hence, GetOperational(Observation, IFeatureToMatch, out string) has to be overwritten
            // or this signature has to be overwritten.
            throw new NotImplementedException("At least one 'GetOperational' method has to be implemented.");
        }

        /// <summary>
        /// Returns the attribute whose value will apply to the main feature once matched import
        /// data is taken over.
        /// </summary>
        [CanBeNull]
        protected virtual Autodesk.Map.IM.Data.Attribute GetAttributeOfMainObject([NotNull] Observation observation, [CanBeNull] IFeatureToMatch featureToMatchOfMainFeature, [NotNull] string attributeName)
        {
            if (observation == null)
            {
                throw new ArgumentNullException("observation");
            }
            if (string.IsNullOrEmpty(attributeName))
            {
                throw new ArgumentNullException("attributeName");
            }

            IFeatureToMatch featureToMatch = featureToMatchOfMainFeature;
            // Result of a new or excluded feature is always the feature itself.
            // On not new and not excluded feature /w existing matching feature
            //  and conflict evaluation keeping the old value for this attribute
            //  - the attribute of the matching feature is returned, because the attribute is not overwritten.
            if (featureToMatch != null && !featureToMatch.IsExcluded && !featureToMatch.IsNewFeature && featureToMatch.MatchingFeature != null)
            {
                // Existing value of the matching feature is compared with the imported value of
                // the feature.
                AttributeComparison comparison = featureToMatch.CompareAttribute(featureToMatch.MatchingFeature, featureToMatch.Feature, attributeName);

                if (comparison != AttributeComparison.Equal)
                {
                    // Conficts have to be resolved
                    AttributeComparison resolvedConflict;
                    // A resolved conflict overrides the plain comparison result.
                    if (featureToMatch.IsConflictResolved(attributeName, out resolvedConflict))
                    {
                        comparison = resolvedConflict;
                    }

                    if (comparison == AttributeComparison.KeepOld)
                    {
                        // The old value is kept, so the attribute of the matching feature applies.
                        return featureToMatch.MatchingFeature.Attributes[attributeName];
                    }
                }
            }

            if (featureToMatch != null)
            {
                // All other matched cases, including new and excluded features, use the imported
                // feature's attribute.
                return featureToMatch.Feature.Attributes[attributeName];
            }
            else
            {
                if (observation.MainFeatureItem == null)
                {
                    // Without a feature to match and without a main feature there is no attribute
                    // to return.
                    return null;
                }
                else
                {
                    return observation.MainFeatureItem.Feature.Attributes[attributeName];
                }
            }
        }

        [NotNull]
        protected string GetMainAttributeRepresentation([NotNull] Observation observation, [NotNull] string mainObjectAttributeName)
        {
            if (observation == null)
            {
                throw new ArgumentNullException("observation");
            }

            if (string.IsNullOrEmpty(mainObjectAttributeName))
            {
                throw new ArgumentNullException("mainObjectAttributeName");
            }

            // Only manhole and section observations have a known main class; others return the
            // attribute name unchanged.
            string className = null;
            if (observation is ManholeObservation)
            {
                className = "WW_MANHOLE";
            }
            else if (observation is SectionObservation)
            {
                className = "WW_SECTION";
            }

            string result = mainObjectAttributeName;
            if (className != null)
            {
                TBConnection connection = observation.FeatureClass.Connection;
                FeatureClass featureClass = connection.FeatureClasses[className];
                // If the class is missing on this connection, the plain attribute name is
                // returned.
                if (featureClass != null)
                {
                    Autodesk.Map.IM.Data.Attribute attribute = featureClass.Attributes[mainObjectAttributeName];
                    // Captions are preferred over names, giving for example "Manhole.Depth" for a
                    // class caption "Manhole" and attribute caption "Depth".
                    result = (featureClass.Caption ?? featureClass.Name) + "." +
                        (attribute != null ? attribute.Caption ?? attribute.Name : mainObjectAttributeName);
                }
            }

            return result;
        }
    }
}
