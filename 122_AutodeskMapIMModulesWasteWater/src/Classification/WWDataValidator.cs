using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration;
using Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching;
using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification
{
    /// <summary>
    /// Classification (configuration items) specific for IMWW. This specifies an abstract interface that is implemented by IMWW business logic config providers; the rest of the business logic can only access these things via this interface, to provide easy updating if customer-specific business logic is to be used.
    /// <para>The WWDataValidator class is the data validator that is used for the IMWW default schema and datamodel. Use this class to validate IO/DAC data with the IMWW classification rules and inspection tables. This provides the default implementation of a <see cref="DataValidator"/>, configured by a <see cref="WWClassifierConfig"/> and a <see cref="DataMapManager{TDataModel}"/> derivative.</para>
    /// </summary>
    /// <seealso cref="WWClassifier"/>
    /// <seealso cref="WWClassifierConfig"/>
    /// <seealso cref="DataValidator"/>
    public abstract class WWDataValidator : DataValidator
    {
        /// <summary>
        /// The used WW classifier
        /// </summary>
        [NotNull]
        protected abstract WWClassifier WWClassifier { get; }

        /// <summary>
        /// The used classifier
        /// </summary>
        protected override Classifier Classifier
        {
            get { return WWClassifier; }
        }

        /// <summary>
        /// Checks whether the current values of the observation are valid, i.e. the observation could be classified.
        /// </summary>
        /// <param name="observation">The observation.</param>
        /// <param name="errorMessages">The error messages from the validation process.</param>
        /// <returns><c>true</c> if the observation is valid, <c>false</c> if not.</returns>
        public override bool ValidateObservation([NotNull] Observation observation, [NotNull] List<string> errorMessages)
        {
            // Stays null when no lookup map is set or the observation has no main feature; the
            // inspection table then validates without main-feature data.
            IFeatureToMatch mainFeatureMatching = null;
            if ((FidToFeatureToMatch != null) && (observation.MainFeatureFid != null))
            {
                FidToFeatureToMatch.TryGetValue(observation.MainFeatureFid.Value, out mainFeatureMatching);
            }

            // get the inspection table by observation code
            if (!WWClassifier.Config.DictInspectionTables.ContainsKey(observation.ObservationCode))
            {
                // An unknown code is still valid when the config marks it as a control code, so
                // control codes need no inspection table.
                var isControlCode = WWClassifier.Config.IsControlCode(observation);
                if (isControlCode)
                {
                    return true;
                }
                // Codes that are neither in the table map nor control codes fall through to the
                // final false with this message added.
                errorMessages.Add(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ValidatorErrorMainCodeNotFound, observation.ObservationCode));
            }
            else
            {
                var inspTableType = WWClassifier.Config.DictInspectionTables[observation.ObservationCode];
                // instantiate the inspection table and validate the observation
                var inspTable = (ClassificationTable)Activator.CreateInstance(inspTableType);
                string errorMessage;
                if (inspTable.IsValid(observation, mainFeatureMatching, out errorMessage))
                {
                    return true;
                }
                // Only reached on failure; the message from IsValid is added as given.
                errorMessages.Add(errorMessage);
            }
            return false;
        }
    }
}
