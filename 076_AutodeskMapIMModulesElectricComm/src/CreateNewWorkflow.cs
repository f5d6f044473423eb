using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;


namespace Autodesk.Map.IM.Modules.Electric.Common
{
    #region class CreateNewWorkflow
    /// <summary>
    /// This class is designed to be a template method pattern.
    /// It contains the common features for the create workflows
    /// (create new conductor and create new duct)
    /// </summary>
    public abstract class CreateNewWorkflow
    {
        #region class fields
        protected FeatureItemCollection<IFeatureItem> newFeatures;
        protected CreateNewWorkflowData data;
        protected IElectricHelper electricHelper;
        #endregion class fields

        #region abstract methods
        /// <summary>
        /// Decides if duct or conductor has to be created and creats it at the default location
        /// </summary>
        /// <returns></returns>
        protected abstract IFeatureItem CreateNewFeatureOnDefaultLocation(CreateNewWorkflowData workflowData);

        /// <summary>
        /// Calls a selection and returns a selected object.
        /// </summary>
        /// <returns></returns>
        protected abstract Selection SelectFeature(out bool enterPressed);

        /// <summary>
        /// The segments of the selected object are added to the selectedSegments.
        /// If this is empty, a new object is created, which will be placed on the selectedSegments
        /// </summary>
        /// <param name="selection">a selection</param>
        protected abstract void CreateNewFeatureOnSelection(CreateNewWorkflowData workflowData, Selection selection);

        /// <summary>
        /// Suggests similar features for the last selected segment
        /// </summary>
        protected abstract void SuggestSimilarFeaturesForLastSelectedFeature(CreateNewWorkflowData workflowData);

        /// <summary>
        /// Calls a selection in a loop and returns a selected object.
        /// </summary>
        /// <returns></returns>
        protected abstract Selection SelectFeatureToContinue(out bool enterPressed);

        /// <summary>
        /// Confirms the suggested features and adds selection (if not null) to consumed features
        /// </summary>
        /// <param name="selectionOrNull"></param>
        /// <returns></returns>
        protected abstract void ConfirmSuggestedFeatures(CreateNewWorkflowData workflowData, Selection selectionOrNull);

        /// <summary>
        /// Continues the feature on the segments of the selection.
        /// </summary>
        /// <param name="selection"></param>
        protected abstract void ContinueFeatureOnSelection(CreateNewWorkflowData workflowData, Selection selection);

        /// <summary>
        /// Adds the most similar sublines to selectedSegments
        /// </summary>
        protected abstract void ContinueFeatureOnDefaultLocation(CreateNewWorkflowData workflowData);
        #endregion abstract methods

        #region class properties
        public bool ContinuousCreation { get; set; }
        #endregion class properties

        #region constructors
        /// <summary>
        /// ContinuousCreation starts as true, so Execute keeps looping until a selection is
        /// cancelled.
        /// </summary>
        protected CreateNewWorkflow(CreateNewWorkflowData data)
        {
            ContinuousCreation = true;
            newFeatures = new FeatureItemCollection<IFeatureItem>(data.Connection);
            this.data = data;
            electricHelper = ElectricHelper.GetInstance(data.Connection);
        }
        #endregion constructors

        #region public methods

        /// <summary>
        /// Runs one creation pass per iteration. Cancelling a selection leaves the method through
        /// break, and any feature built so far is still stored by the finally block.
        /// </summary>
        public void Execute()
        {
            do //Loop to redo CreateNewWorkflow in case ContinuousCreation is true
            {
                bool addNewFeatureToHistory = true;
                try
                {
                    // The segments are sorted before they are highlighted and before Reset copies
                    // them into RemainingSegments, so the remaining list follows this order.
                    data.SelectedSegments.Sort();

                    electricHelper.HighlightFeatures(data.SelectedSegments);

                    //reset the class fields
                    data.Reset();

                    
                    bool continueAfterDefaultCreation;
 
                    //selection for new feature begin
                    Selection selection = SelectFeature(out continueAfterDefaultCreation);

                    // A null selection with Enter pressed means a feature at the default location;
                    // a null selection without Enter means the user cancelled and the outer loop
                    // ends.
                    if (selection == null)
                    {
                        if (continueAfterDefaultCreation)
                        {
                            //default drawing operation, no duct/conductor selected
                            CreateNewFeatureOnDefaultLocation(data);
                            
                            // continue jumps to the loop condition, but the finally block still
                            // runs first and stores the default feature.
                            continue;
                        }
                        else
                        {
                            // Leaves the outer do loop entirely, even when ContinuousCreation is
                            // true.
                            break;
                        }                        
                    }

                    //drawing operation for new feature begin, first selection
                    CreateNewFeatureOnSelection(data, selection);


                    // Keeps asking while nothing is selected yet or segments remain uncovered,
                    // unless a step asked to stop.
                    while (!data.TerminateLoopAndFinishFeature && (data.SelectedSegments.Count == 0 || data.RemainingSegments.Count != 0))
                    {
                        //drawing operation for new feature continue, selection logic
                        SuggestSimilarFeaturesForLastSelectedFeature(data);

                        selection = SelectFeatureToContinue(out continueAfterDefaultCreation);
                        if (selection == null)
                        {
                            if (continueAfterDefaultCreation)
                            {
                                // Enter with pending suggestions accepts them; with none, the
                                // feature is extended by the default rule instead.
                                if (data.SuggestedFeatures.Count > 0)
                                {
                                    //the user wants to continue the drawing operation with the suggested sections
                                    ConfirmSuggestedFeatures(data, null);
                                }
                                else
                                {
                                    //the user wants to continue the drawing operation with the default suggestion
                                    ContinueFeatureOnDefaultLocation(data);
                                }
                            }
                            else
                            {
                                // This break only ends the inner loop; the feature is finished and
                                // the outer loop starts a new pass.
                                break;
                            }
                        }
                        else
                        {
                            //the user has drawn a polyline to continue the drawing operation
                            ConfirmSuggestedFeatures(data, selection);
                            // Suggestions are confirmed before the drawn selection is applied, so
                            // the suggestions are taken into account first.
                            ContinueFeatureOnSelection(data, selection);
                        }
                    } //while
                }
                finally
                {
                    //add the new feature to the list of new features
                    if (data.NewFeature != null)
                    {
                        newFeatures.Add(data.NewFeature);

					    //Apply history feature if history duct or conductor was chosen
						if (data.HistoryFeatureOrNull != null)
						{
                            // When history came from an existing feature, the feature is not also
                            // added to history as new.
                            electricHelper.ApplyHistoryFeature(data.NewFeature, data.HistoryFeatureOrNull, true);
							addNewFeatureToHistory = false;
						}

                        //add the new feature to the container
                        AddNewFeatureToFeatureContainer(data, addNewFeatureToHistory);
                    }
                }
            }
            while (ContinuousCreation);
        }

        /// <summary>
        /// Wraps the single feature in a list because the helper adds features in batches.
        /// </summary>
        private void AddNewFeatureToFeatureContainer(CreateNewWorkflowData data, bool addToHistory)
        {
            //add the new feature to container and history
            List<IFeatureItem> fiList = new List<IFeatureItem>();
            fiList.Add(data.NewFeature);
            electricHelper.AddFeaturesToContainer(data.FeatureContainer, fiList, addToHistory);
        }

		/// <summary>
		/// Gets the new features.
		/// </summary>
		/// <returns></returns>
        public FeatureItemCollection<IFeatureItem> GetNewFeatures()
        {
            return newFeatures;
        }

		#endregion public methods
    }
    #endregion class CreateNewWorkflow
}
