using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms.UserControls.Properties;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
    /// <summary>
    /// Provides a default <see cref="ITracingFeatureSelectionValidator"/> validator for the tracing
    /// feature selections.
    /// </summary>
    public class TracingFeatureSelectionDefaultValidator : ITracingFeatureSelectionValidator
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="TracingFeatureSelectionDefaultValidator"/> class.
        /// </summary>
        public TracingFeatureSelectionDefaultValidator(LogicalTopology logicalTopology, ITracingContainerData tracingContainerData)
        {
            #region Validators

            // Both dependencies are required up front, so the validation methods never need to
            // null-check them.
            if (logicalTopology == null)
            {
                throw new ArgumentNullException("logicalTopology");
            }
            if (tracingContainerData == null)
            {
                throw new ArgumentNullException("tracingContainerData");
            }

            #endregion Validators

            this.logicalTopology = logicalTopology;
            this.tracingContainerData = tracingContainerData;
        }
        #endregion Construction

        #region Properties
        private LogicalTopology LogicalTopology
        {
            get { return logicalTopology; }
        }
        private ITracingContainerData TracingContainerData
        {
            get { return tracingContainerData; }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Checks whether the feature class of the supplied feature is one of the filtered feature classes.
        /// </summary>
        /// <param name="feature">The feature to check.</param>
        /// <param name="filteredFeatureClasses">The feature classes the feature must belong to.</param>
        /// <param name="errorMessage">The error message if the check fails, null otherwise.</param>
        /// <returns>True if the feature belongs to one of the filtered feature classes, false otherwise.</returns>
        bool ValidateMinimumSpanningTreeCondition(Feature feature, ICollection<FeatureClass> filteredFeatureClasses, out string errorMessage)
        {
            #region Validators

            // feature is not null-checked here; ValidateStartFeature rejects null before calling
            // this. The message below speaks of point features whatever the filtered classes are.
            if (filteredFeatureClasses == null)
            {
                throw new ArgumentNullException("filteredFeatureClasses");
            }

            #endregion Validators

            // Membership uses the collection's Contains, so its equality rules decide what counts
            // as the same feature class.
            if (filteredFeatureClasses.Contains(feature.FeatureClass))
            {
                errorMessage = null;
                return true;
            }

            errorMessage = Resources.TRSelectPointFeatureAsStartFeature;
            return false;
        }
        #endregion Methods

        #region ITracingFeatureSelectionValidator Members

        /// <summary>
        /// Determines whether the supplied <see cref="Feature"/> is a valid start feature for
        /// the tracing operation.
        /// </summary>
        /// <param name="feature">The <see cref="Feature"/> to verify if it is a valid start
        /// feature for the tracing operation.</param>
        /// <param name="filteredFeatureClasses">If specified, these <see cref="Feature"/>
        /// <see cref="FeatureClass">FeatureClasses</see> are used for validating and finding the start <see cref="Feature">Features</see></param>
        /// <param name="errorMessage">The error message if the supplied <see cref="Feature"/> is not
        /// a valid start <see cref="Feature"/> for the tracing operation.</param>
        /// <returns>True if the supplied <see cref="Feature"/> is a valid start <see cref="Feature"/> for
        /// the tracing operation, false otherwise.</returns>
        /// <remarks><para>If the supplied <see cref="Feature"/> is null, an <see cref="ArgumentNullException"/> is thrown.</para></remarks>
        public bool IsValidStartFeature(Feature feature, ICollection<FeatureClass> filteredFeatureClasses, out string errorMessage)
        {
            // Because ref is applied to the local parameter, any replacement made by the validator
            // is not returned to the caller, and additional features are discarded.
            ICollection<Feature> additionalSelectedFeatures;
            return ValidateStartFeature(ref feature, filteredFeatureClasses, out errorMessage, out additionalSelectedFeatures);
        }

        /// <summary>
        /// Validates the supplied <see cref="Feature"/> for being a valid start <see cref="Feature"/> for
        /// the tracing operation.
        /// </summary>
        /// <param name="selectedFeature">The <see cref="Feature"></see> to verify if it is a valid start
        /// feature for the tracing operation.</param>
        /// <param name="filteredFeatureClasses">If specified, these <see cref="Feature"/>
        /// <see cref="FeatureClass">FeatureClasses</see> are used for validating and finding the start <see cref="Feature">Features</see></param>
        /// <param name="errorMessage">The error message if the supplied <see cref="Feature"/> is not
        /// a valid start <see cref="Feature"/> for the tracing operation.</param>
        /// <param name="additionalSelectedFeatures">Returns additional selected features if necessary.</param>
        /// <returns>True if the supplied <see cref="Feature"/> is a valid start <see cref="Feature"/> for
        /// the tracing operation, false otherwise.</returns>
        /// <remarks><para>If the supplied <see cref="Feature"/> is null, an <see cref="ArgumentNullException"/> is thrown.</para></remarks>
        public bool ValidateStartFeature(ref Feature selectedFeature, ICollection<FeatureClass> filteredFeatureClasses, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures)
        {
            #region Validators

            if (selectedFeature == null)
            {
                throw new ArgumentNullException("selectedFeature");
            }

            #endregion Validators

            // A non-empty filter replaces the topology check entirely. For example, a feature
            // whose class is in the filter is accepted even if it is not a base class of the
            // topology. A null or empty filter falls through to the topology check.
            if (filteredFeatureClasses != null && filteredFeatureClasses.Count > 0)
            {
                if (ValidateMinimumSpanningTreeCondition(selectedFeature, filteredFeatureClasses, out errorMessage))
                {
                    errorMessage = null;
                    additionalSelectedFeatures = null;
                    return true;
                }
                // errorMessage is already set by ValidateMinimumSpanningTreeCondition on this
                // path.
                additionalSelectedFeatures = null;
                return false;
            }
            // Membership in the topology's base classes is the only rule when no filter is given.
            // This validator never returns additional features; they are always null.
            if (this.LogicalTopology.BaseClasses.Contains(selectedFeature.FeatureClass))
            {
                errorMessage = null;
                additionalSelectedFeatures = null;
                return true;
            }
            // LogicalTopology is cast to Topology to read its name for the message. A
            // LogicalTopology that is not a Topology makes this throw InvalidCastException instead
            // of returning false.
            errorMessage = string.Format(Resources.TRFeatureNotPartOfTopology, ((Topology)LogicalTopology).Name);
            additionalSelectedFeatures = null;
            return false;
        }

        /// <summary>
        /// Determines whether the supplied <see cref="Feature"/> is a valid stop feature for
        /// the tracing operation.
        /// </summary>
        /// <param name="feature">The <see cref="Feature"/> to verify if it is a valid stop
        /// feature for the tracing operation.</param>
        /// <param name="errorMessage">The error message if the supplied <see cref="Feature"/> is not
        /// a valid stop <see cref="Feature"/> for the tracing operation.</param>
        /// <returns>True if the supplied <see cref="Feature"/> is a valid stop <see cref="Feature"/> for
        /// the tracing operation, false otherwise.</returns>
        /// <remarks><para>If the supplied <see cref="Feature"/> is null, an <see cref="ArgumentNullException"/> is thrown.</para></remarks>
        public bool IsValidStopFeature(Feature feature, out string errorMessage)
        {
            ICollection<Feature> additionalSelectedFeatures;
            return ValidateStopFeature(ref feature, out errorMessage, out additionalSelectedFeatures);
        }

        /// <summary>
        /// Validates the supplied <see cref="Feature"/> for being a valid stop <see cref="Feature"/> for
        /// the tracing operation.
        /// </summary>
        /// <param name="selectedFeature">The <see cref="Feature"></see> to verify if it is a valid stop
        /// feature for the tracing operation.</param>
        /// <param name="errorMessage">The error message if the supplied <see cref="Feature"/> is not
        /// a valid stop <see cref="Feature"/> for the tracing operation.</param>
        /// <param name="additionalSelectedFeatures">Returns additional selected features if necessary.</param>
        /// <returns>True if the supplied <see cref="Feature"/> is a valid stop <see cref="Feature"/> for
        /// the tracing operation, false otherwise.</returns>
        /// <remarks><para>If the supplied <see cref="Feature"/> is null, an <see cref="ArgumentNullException"/> is thrown.</para></remarks>
        public bool ValidateStopFeature(ref Feature selectedFeature, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures)
        {
            #region Validators

            if (selectedFeature == null)
            {
                throw new ArgumentNullException("selectedFeature");
            }

            #endregion Validators

            // Stop features take no filter, so only topology membership is checked, even when
            // start features are filtered.
            if (this.LogicalTopology.BaseClasses.Contains(selectedFeature.FeatureClass))
            {
                errorMessage = null;
                additionalSelectedFeatures = null;
                return true;
            }
            errorMessage = string.Format(Resources.TRFeatureNotPartOfTopology, ((Topology)LogicalTopology).Name);
            additionalSelectedFeatures = null;
            return false;
        }

        /// <summary>
        /// Determines whether the supplied <see cref="Feature"/> is a valid end feature for
        /// the tracing operation.
        /// </summary>
        /// <param name="feature">The <see cref="Feature"/> to verify if it is a valid end
        /// feature for the tracing operation.</param>
        /// <param name="errorMessage">The error message if the supplied <see cref="Feature"/> is not
        /// a valid end <see cref="Feature"/> for the tracing operation.</param>
        /// <returns>True if the supplied <see cref="Feature"/> is a valid end <see cref="Feature"/> for
        /// the tracing operation, false otherwise.</returns>
        /// <remarks><para>If the supplied <see cref="Feature"/> is null, an <see cref="ArgumentNullException"/> is thrown.</para></remarks>
        public bool IsValidEndFeature(Feature feature, out string errorMessage)
        {
            ICollection<Feature> additionalSelectedFeatures;
            return ValidateEndFeature(ref feature, out errorMessage, out additionalSelectedFeatures);
        }

        /// <summary>
        /// Validates the supplied <see cref="Feature"/> for being a valid end <see cref="Feature"/> for
        /// the tracing operation.
        /// </summary>
        /// <param name="selectedFeature">The <see cref="Feature"></see> to verify if it is a valid end
        /// feature for the tracing operation.</param>
        /// <param name="errorMessage">The error message if the supplied <see cref="Feature"/> is not
        /// a valid end <see cref="Feature"/> for the tracing operation.</param>
        /// <param name="additionalSelectedFeatures">Returns additional selected features if necessary.</param>
        /// <returns>True if the supplied <see cref="Feature"/> is a valid end <see cref="Feature"/> for
        /// the tracing operation, false otherwise.</returns>
        /// <remarks><para>If the supplied <see cref="Feature"/> is null, an <see cref="ArgumentNullException"/> is thrown.</para></remarks>
        public bool ValidateEndFeature(ref Feature selectedFeature, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures)
        {
            #region Validators

            if (selectedFeature == null)
            {
                throw new ArgumentNullException("selectedFeature");
            }

            #endregion Validators

            // End features follow the same rule as stop features: topology membership only.
            if (this.LogicalTopology.BaseClasses.Contains(selectedFeature.FeatureClass))
            {
                errorMessage = null;
                additionalSelectedFeatures = null;
                return true;
            }
            errorMessage = string.Format(Resources.TRFeatureNotPartOfTopology, ((Topology)LogicalTopology).Name);
            additionalSelectedFeatures = null;
            return false;
        }
        #endregion

        #region Fields
        private readonly LogicalTopology logicalTopology;
        private readonly ITracingContainerData tracingContainerData;
        #endregion Fields
    }
}
