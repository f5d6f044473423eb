using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Data.Doc.Topologies;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls
{
    /// <summary>
    /// <para>Provides the concrete implementation of the <see cref="AbstractTracingData"/> abstract base class.</para>
    /// </summary>
    public class TracingFeatureSelectionData : AbstractTracingData
    {
        /// <summary>
        /// Start, stop and end features and both "allowed" flags live in the controller's container
        /// data, so this class only forwards to it. The validator and the editor flag are kept
        /// here.
        /// </summary>
        private ITracingFeatureSelectionValidator tracingFeatureSelectionValidator;
        /// <summary>
        /// Held locally rather than in the container data. Changing it therefore affects only this
        /// instance, and its setter raises StopConditionEditorVisible.
        /// </summary>
        private bool stopConditionEditorVisible;

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="TracingFeatureSelectionData"/> class.
        /// </summary>
        /// <param name="abstractTracingController">The tracing controller that holds the tracing container data.</param>
        /// <param name="tracingFeatureSelectionValidator">The validator used to check selected features.</param>
        /// <param name="stopFeaturesAllowed">Whether stop features may be selected.</param>
        /// <param name="stopConditionEditorVisible">Whether the stop condition editor is shown.</param>
        public TracingFeatureSelectionData(
            AbstractTracingController abstractTracingController, 
            ITracingFeatureSelectionValidator tracingFeatureSelectionValidator, 
            bool stopFeaturesAllowed, 
            bool stopConditionEditorVisible) : base(abstractTracingController)
        {
            #region Validators

            if (tracingFeatureSelectionValidator == null)
            {
                throw new ArgumentNullException("tracingFeatureSelectionValidator");
            }

            #endregion Validators

            this.tracingFeatureSelectionValidator = tracingFeatureSelectionValidator;
            // This setter goes through TracingContainerData. Construction therefore throws
            // InvalidOperationException if the controller, or its container data, is null at this
            // point.
            StopFeaturesAllowed = stopFeaturesAllowed;
            this.stopConditionEditorVisible = stopConditionEditorVisible;
        }
        #endregion Construction

        #region Properties

        /// <summary>
        /// Provides a handle to the underlying <see cref="ITracingContainerData"/> whose property gets and sets are
        /// used to satisfy the request of calling members on this class.
        /// </summary>
        private ITracingContainerData TracingContainerData
        {
            get
            {
                // Resolved on every access and never cached, so container data that the controller
                // replaces later is picked up on the next call. A missing controller or missing
                // data throws instead of returning null.
                if (AbstractTracingController == null)
                {
                    throw new InvalidOperationException("The AbstractTracingController cannot be null.");
                }
                if (AbstractTracingController.TracingContainerData == null)
                {
                    throw new InvalidOperationException("The ITracingContainerData cannot be null.");
                }
                return AbstractTracingController.TracingContainerData;
            }
        }

        /// <summary>
        /// Retrieves the currently set collecction of the <see cref="Feature">Features</see> that are
        /// marked as start <see cref="Feature">Features</see> for the tracing operation.
        /// </summary>
        public IList<Feature> StartFeatures
        {
            get { return TracingContainerData.StartFeatures; }
            set
            {
                // The notification is raised after the write and on every set, even when the same
                // list is assigned again.
                TracingContainerData.StartFeatures = value;
                NotifyPropertyChanged("StartFeatures");
            }
        }

        /// <summary>
        /// Retrieves the currently set collecction of the <see cref="Feature">Features</see> that are
        /// marked as stop <see cref="Feature">Features</see> for the tracing operation.
        /// </summary>
        public IList<Feature> StopFeatures
        {
            get { return TracingContainerData.StopFeatures; }
            set
            {
                TracingContainerData.StopFeatures = value;
                NotifyPropertyChanged("StopFeatures");
            }
        }

        /// <summary>
        /// Retrieves the currently set collecction of the <see cref="Feature">Features</see> that are
        /// marked as end <see cref="Feature">Features</see> for the tracing operation.
        /// </summary>
        public IList<Feature> EndFeatures
        {
            get { return TracingContainerData.EndFeatures; }
            set
            {
                TracingContainerData.EndFeatures = value;
                NotifyPropertyChanged("EndFeatures");
            }
        }

        /// <summary>
        /// Gets a <see cref="bool">bool</see> flag value indicating whether the tracing
        /// should result in marking additional <see cref="Feature">Features</see> as stop
        /// <see cref="Feature">Features</see>.
        /// </summary>
        public bool StopFeaturesAllowed
        {
            // No change notification is raised, unlike the feature-list setters. Bound controls
            // are not told when this flag changes.
            get { return TracingContainerData.IsStopFeatureSelectionAllowed; }
            set { TracingContainerData.IsStopFeatureSelectionAllowed = value; }
        }

        /// <summary>
        /// Gets a <see cref="bool">bool</see> flag value indicating whether the tracing
        /// should result in marking additional <see cref="Feature">Features</see> as 
        /// <see cref="Feature">Features</see> where the ending point of the trace should occur.
        /// </summary>
        public bool EndFeaturesAllowed
        {
            get { return TracingContainerData.IsEndFeatureSelectionAllowed; }
            set { TracingContainerData.IsEndFeatureSelectionAllowed = value; }
        }

        /// <summary>
        /// Gets a <see cref="bool">bool</see> flag value indicating whether the <see cref="ExpressionListControl">ExpressionListControl</see>
        /// is shown or not in the TracingContainerControl.
        /// </summary>
        public bool StopConditionEditorVisible
        {
            get
            {
                return stopConditionEditorVisible;
            }
            set
            {
                // Raises the notification even when the value is unchanged.
                stopConditionEditorVisible = value;
                NotifyPropertyChanged("StopConditionEditorVisible");
            }
        }

        /// <summary>
        /// Gets a <see cref="ITracingFeatureSelectionValidator">ITracingFeatureSelectionValidator</see> that is used
        /// to validate tracing <see cref="Feature">Features</see>.
        /// </summary>
        public ITracingFeatureSelectionValidator TracingFeatureSelectionValidator
        {
            get { return tracingFeatureSelectionValidator; }
            // Unlike the constructor, this setter accepts null. The Validate methods below call
            // the validator without a null check.
            set { tracingFeatureSelectionValidator = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Adds a supplied <see cref="Feature">Feature</see> as a start <see cref="Feature">Feature</see> for
        /// the tracing operation.
        /// </summary>
        /// <param name="feature">The <see cref="Feature">Feature</see> to add as a start feature to the
        /// collection of start <see cref="Feature">Features</see>.</param>
        public void AddStartFeature(Feature feature)
        {
            #region Validators

            // A null feature is ignored silently. The validators, by contrast, throw
            // ArgumentNullException for null.
            if (feature == null)
            {
                return;
            }

            #endregion Validators

            // Add and Remove methods raise no property change notification. Only assigning a whole
            // list through the properties does.
            TracingContainerData.AddStartFeature(feature);
        }

        /// <summary>
        /// Adds a supplied collection of <see cref="Feature">Feature</see> as a start
        /// <see cref="Feature">Feature</see> for the tracing operation.
        /// </summary>
        /// <param name="features">The collection of <see cref="Feature">Feature</see> to add as a
        /// start feature to the collection of start <see cref="Feature">Features</see>.</param>
        public void AddStartFeatures(ICollection<Feature> features)
        {
            #region Validators

            // Only null is ignored; an empty collection is still forwarded.
            if (features == null)
            {
                return;
            }

            #endregion Validators

            TracingContainerData.AddStartFeatures(features);
        }

        /// <summary>
        /// Adds a supplied <see cref="Feature">Feature</see> as a stop <see cref="Feature">Feature</see> for
        /// the tracing operation.
        /// </summary>
        /// <param name="feature">The <see cref="Feature">Feature</see> to add as a stop feature to the
        /// collection of stop <see cref="Feature">Features</see>.</param>
        public void AddStopFeature(Feature feature)
        {
            #region Validators

            if (feature == null)
            {
                return;
            }

            #endregion Validators

            TracingContainerData.AddStopFeature(feature);
        }

        /// <summary>
        /// Adds a supplied collection of <see cref="Feature">Feature</see> as a stop
        /// <see cref="Feature">Feature</see> for the tracing operation.
        /// </summary>
        /// <param name="features">The collection of <see cref="Feature">Feature</see> to add as a
        /// stop feature to the collection of stop <see cref="Feature">Features</see>.</param>
        public void AddStopFeatures(ICollection<Feature> features)
        {
            #region Validators

            if (features == null)
            {
                return;
            }

            #endregion Validators

            TracingContainerData.AddStopFeatures(features);
        }

        /// <summary>
        /// Adds a supplied <see cref="Feature">Feature</see> as a end <see cref="Feature">Feature</see> for
        /// the tracing operation.
        /// </summary>
        /// <param name="feature">The <see cref="Feature">Feature</see> to add as an end feature to the
        /// collection of end <see cref="Feature">Features</see>.</param>
        public void AddEndFeature(Feature feature)
        {
            #region Validators

            if (feature == null)
            {
                return;
            }

            #endregion Validators

            TracingContainerData.AddEndFeature(feature);
        }

        /// <summary>
        /// Adds a supplied collection of <see cref="Feature">Feature</see> as a end
        /// <see cref="Feature">Feature</see> for the tracing operation.
        /// </summary>
        /// <param name="features">The collection of <see cref="Feature">Feature</see> to add as a
        /// end feature to the collection of end <see cref="Feature">Features</see>.</param>
        public void AddEndFeatures(ICollection<Feature> features)
        {
            #region Validators

            if (features == null)
            {
                return;
            }

            #endregion Validators

            TracingContainerData.AddEndFeatures(features);
        }

        /// <summary>
        /// Remove (unmark) the supplied <see cref="Feature">Feature</see> from being either a
        /// start, stop or end feature for the tracing operation.
        /// </summary>
        /// <param name="feature">The <see cref="Feature">Feature</see> to remove from the list
        /// of start, stop or end features. The feature could be in one of the collections, then remove the feature from the
        /// corresponding collections, or the feature could be in all the collections, then remove the feature from the 
        /// corresponding collections. We will remove all the instances of the selected feature in the start, stop and end collections.</param>
        public void RemoveFeature(Feature feature)
        {
            #region Validators

            if (feature == null)
            {
                return;
            }

            #endregion Validators

            // Removes the feature from every role it holds, whether start, stop or end, not only
            // from one list.
            TracingContainerData.RemoveFeature(feature);
        }

        /// <summary>
        /// Validates whether the <see cref="Feature"/> is suitable to be set as a start <see cref="Feature"/>
        /// for the tracing operation.
        /// </summary>
        /// <param name="selectedFeature">A selected <see cref="Feature"/> to set as a start feature for tracing.</param>
        /// <param name="errorMessage">The message that is set is there is an error in the supplied <see cref="Feature"/>.</param>
        /// <param name="additionalSelectedFeatures">Returns additional from the validator class selected features.</param>
        /// <returns>True if the <see cref="Feature"/> is considered suitable as a start <see cref="Feature"/>, false otherwise.</returns>
        /// <remarks><para>If the supplied <see cref="Feature"/> is null, an <see cref="ArgumentNullException"/> is thrown.</para></remarks>
        public bool ValidateStartFeature(ref Feature selectedFeature, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures)
        {
            // Only start validation receives the container's filtered feature classes. Stop and
            // end validation check nothing but the validator's own rules. The validator may
            // replace selectedFeature through ref.
            return tracingFeatureSelectionValidator.ValidateStartFeature(ref selectedFeature, 
                                                                         TracingContainerData.TracingValidatorFilteredFeatureClasses, 
                                                                         out errorMessage, 
                                                                         out additionalSelectedFeatures);
        }

        /// <summary>
        /// Validates whether the <see cref="Feature"/> is suitable to be set as a stop <see cref="Feature"/>
        /// for the tracing operation.
        /// </summary>
        /// <param name="selectedFeature">A selected <see cref="Feature"/> to set as a stop feature for tracing.</param>
        /// <param name="errorMessage">The message that is set is there is an error in the supplied <see cref="Feature"/>.</param>
        /// <param name="additionalSelectedFeatures">Returns additional from the validator class selected features.</param>
        /// <returns>True if the <see cref="Feature"/> is considered suitable as a stop <see cref="Feature"/>, false otherwise.</returns>
        /// <remarks><para>If the supplied <see cref="Feature"/> is null, an <see cref="ArgumentNullException"/> is thrown.</para></remarks>
        public bool ValidateStopFeature(ref Feature selectedFeature, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures)
        {
            // The out values are whatever the validator sets. Callers should check the result
            // before using additionalSelectedFeatures, which may be null.
            return tracingFeatureSelectionValidator.ValidateStopFeature(ref selectedFeature, out errorMessage, out additionalSelectedFeatures);
        }

        /// <summary>
        /// Validates whether the <see cref="Feature"/> is suitable to be set as an end <see cref="Feature"/>
        /// for the tracing operation.
        /// </summary>
        /// <param name="selectedFeature">A selected <see cref="Feature"/> to set as an end feature for tracing.</param>
        /// <param name="errorMessage">The message that is set is there is an error in the supplied <see cref="Feature"/>.</param>
        /// <param name="additionalSelectedFeatures">Returns additional from the validator class selected features.</param>
        /// <returns>True if the <see cref="Feature"/> is considered suitable as a end <see cref="Feature"/>, false otherwise.</returns>
        /// <remarks><para>If the supplied <see cref="Feature"/> is null, an <see cref="ArgumentNullException"/> is thrown.</para></remarks>
        public bool ValidateEndFeature(ref Feature selectedFeature, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures)
        {
            return tracingFeatureSelectionValidator.ValidateEndFeature(ref selectedFeature, out errorMessage, out additionalSelectedFeatures);
        }
        #endregion Methods

    }
}
