using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration
{
    /// <summary>
    /// Classification (configuration of classes) specific for IMWW. 
    /// <para>Applies a regular expression to the observation code and assigns a damage class and also a combination of damage cause and damage code, if the regular expression matches.</para>
    /// </summary>
    public class ObservationCodeClassificationRuleCell : ClassificationRuleCell
    {
        private Regex observationCodeRegex;

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservationCodeClassificationRuleCell"/> class.
        /// </summary>
        /// <remarks>
        /// This constructor is deprecated and is for compatibility with IMWW 2015 WBM cold version.
        /// </remarks>
        /// <param name="observationCodePattern">The observation code pattern.</param>
        /// <param name="damageClass">The damage class.</param>
        [DelegationMethod]
        public ObservationCodeClassificationRuleCell([NotNull]string observationCodePattern, int? damageClass)
            : this(observationCodePattern, true, damageClass)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservationCodeClassificationRuleCell" /> class.
        /// </summary>
        /// <param name="observationCodePattern">The observation code pattern.</param>
        /// <param name="appendFillingCharacters">if set to <c>true</c> insert a ".*" after the observation code pattern.</param>
        /// <param name="damageClass">The damage class.</param>
        /// <exception cref="System.ArgumentNullException">observationCodePattern</exception>
        public ObservationCodeClassificationRuleCell([NotNull]string observationCodePattern, bool appendFillingCharacters, int? damageClass)
            : base(damageClass)
        {
            // An empty pattern is rejected as well, although the exception type names only null.
            if (string.IsNullOrEmpty(observationCodePattern))
                throw new System.ArgumentNullException("observationCodePattern");
            // Appending ".*" turns the pattern into a prefix match on the code.
            if (appendFillingCharacters)
                observationCodePattern = "(?:" + observationCodePattern + ").*";
            // Anchoring forces the whole code to match, so without ".*" the pattern must cover the
            // entire code.
            ObservationCodePattern = "^(?:" + observationCodePattern + ")$";
        }

        /// <summary>
        /// Gets or sets the observation code pattern.
        /// </summary>
        /// <value>The observation code pattern.</value>
        public string ObservationCodePattern { get; private set; }

        /// <summary>
        /// Gets the observation code regex.
        /// </summary>
        [NotNull]
        private Regex ObservationCodeRegex
        {
            // The regex is built lazily once and reused; this lazy setup is not synchronized, so
            // concurrent first calls may each build one.
            get { return observationCodeRegex ?? (observationCodeRegex = new Regex(ObservationCodePattern)); }
        }

        public override bool IsApplicableForValues(VerifiedObservationValues observationValues, out string errorMessage)
        {
            errorMessage = null;
            return ObservationCodeRegex.IsMatch(observationValues.ObservationCode);
        }
    }
}
