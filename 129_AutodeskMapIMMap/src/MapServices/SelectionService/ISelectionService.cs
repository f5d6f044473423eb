using System;
using Autodesk.Map.IM.Map.PromptResults;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Map.MapServices.SelectionService
{
   
    /// <summary>
    /// Provides service to prompt the user to select data
    /// </summary>
    public interface ISelectionService : IMapService
    {
        /// <summary>
        /// This method prompt the user to select a single feature, and returns it.  
        /// </summary>
        /// <param name="promptMessage">A message to prompt the user to select the features, 
        /// it must not be null or empty.</param>
        /// <returns>Selected Feature</returns>      
        [NotNull]
        MapPromptFeatureResult SelectFeature([NotNull] string promptMessage);

        /// <summary>
        /// This method prompt the user to select a single feature, and returns it.  
        /// </summary>
        /// <param name="promptMessage">A message to prompt the user to select the features, 
        /// it must not be null or empty.</param>
        /// <param name="returnViews">>Boolean value to indicate if the return should be the overridden 
        /// view if an override exists.</param>
        /// <returns>Selected view record</returns>        
        [NotNull]
        MapPromptFeatureResult SelectFeature([NotNull] string promptMessage, bool returnViews);

        /// <summary>
        /// This method prompt the user to select multiple features, and returns it.  
        /// </summary>
        /// <param name="promptMessage">A message to prompt the user to select the features,
        /// it must not be null or empty.</param>
        /// <returns>Selected ViewResult</returns>
        [NotNull]
        MapPromptFeatureListResult SelectFeatures([NotNull] string promptMessage);

        /// <summary>
        /// This method prompt the user to select multiple features, and returns it.  
        /// </summary>
        /// <param name="promptMessage">A message to prompt the user to select the features, 
        ///it must not be null or empty.</param>
        /// <param name="returnViews">>Boolean value to indicate if the return should be the overridden 
        /// view if an override exists.</param>
        /// <returns>Selected ViewResult</returns>
        [NotNull]
        MapPromptFeatureListResult SelectFeatures([NotNull] string promptMessage, bool returnViews);
    }
}
