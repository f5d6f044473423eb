/*
 * Checks the observations of manholes and sections against the classification rule groups of a
 * classifier that a subclass supplies, without changing any data. ValidateManhole and
 * ValidateSection pass each observation of the feature to ValidateObservation. That method picks
 * the manhole or section rule groups by the observation's runtime type, takes the first group that
 * yields a matching rule table and lets that table validate the observation, passing this
 * validator along. Messages go into the caller's list, and a feature passes only if every one of
 * its observations passes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration;
using Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification
{
    public abstract class DataValidator : IDataValidator
    {
        public abstract string Name { get; }

        public abstract IEnumerable<long> SupportedCodingSystemIDs { get; }

        /// <summary>
        /// Source of the rule groups used by ValidateObservation, which reads them without a null
        /// check, so a subclass must always return an instance.
        /// </summary>
        [NotNull]
        protected abstract Classifier Classifier { get; }

        /// <summary>
        /// The casted dataMatchers are stored in fidToFeatureToMatch.
        /// </summary>
        public IDictionary<long, IFeatureToMatch> FidToFeatureToMatch { get; set; }

        public bool ValidateManhole(Manhole manhole, List<string> errorMessages)
        {
            if (manhole == null)
            {
                throw new ArgumentNullException("manhole");
            }
            if (errorMessages == null)
            {
                throw new ArgumentNullException("errorMessages");
            }

            var ret = true;
            foreach (ManholeObservation manholeObservation in manhole.ManholeObservations)
            {
                // The non-short-circuiting &= means every observation is still validated and adds
                // its messages after an earlier one fails; a manhole with no observations yields
                // true.
                ret &= ValidateObservation(manholeObservation, errorMessages);
            }
            return ret;
        }

        public bool ValidateSection(Section section, List<string> errorMessages)
        {
            if (section == null)
            {
                throw new ArgumentNullException("section");
            }
            if (errorMessages == null)
            {
                throw new ArgumentNullException("errorMessages");
            }

            var ret = true;
            foreach (SectionObservation sectionObservation in section.SectionObservations)
            {
                // Same accumulation as for manholes: all observations are checked, and an empty
                // list gives true.
                ret &= ValidateObservation(sectionObservation, errorMessages);
            }
            return ret;
        }

        public virtual bool ValidateObservation(Observation observation, List<string> errorMessages)
        {
            // A missing code fails at once with its own message, so no rule lookup is tried.
            if (string.IsNullOrEmpty(observation.ObservationCode))
            {
                errorMessages.Add(Resources.DataValidationNoObservationCodeFound);
                return false;
            }

            // Observation types other than manhole or section observations get no rule groups;
            // they fail with only a log warning and add nothing to the message list.
            var classificationRuleGroups = observation is ManholeObservation
                ? Classifier.ManholeClassificationRuleGroups
                : observation is SectionObservation
                    ? Classifier.SectionClassificationRuleGroups
                    : null;

            if (classificationRuleGroups == null)
            {
                logger.WarnFormat("Unknown type ({0}) of observation. Can not validate.", observation.GetType());
                return false;
            }

            // Groups are tried in the order the classifier yields them; the first matching table
            // decides the result and later groups are not consulted.
            foreach (var group in classificationRuleGroups)
            {
                IClassificationRuleTable usedTable;
                if (group.GetMatchingClassificationRuleTable(observation, out usedTable))
                {
                    return usedTable.ValidateObservation(observation, this, errorMessages);
                }
            }

            // Reached when no group matches, including when the classifier has no groups at all;
            // reuses the classification text for a missing rule.
            errorMessages.Add(string.Format(CultureInfo.CurrentCulture, Resources.ClassifyNoRuleFoundForObservationCode, observation.ObservationCode));
            return false;
        }

        #region Logging
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
    }
}
