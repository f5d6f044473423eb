using System;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Map
{
   /// <summary>
   /// Event arguments for regenerating the features
   /// When adding a feature that is already in the regeneration list, nothing will happen, 
   /// that is that feature will not be added again.
   /// </summary>
   public class RegeneratingFeaturesEventArgs : EventArgs
   {
      /// <summary>
      /// Both maps go from feature class ID to a set of feature IDs; the HashSet values make a
      /// repeated ID a no-op.
      /// </summary>
      readonly MultiHashMap<Int64, Int64, HashSet<Int64>> originalFeatures;
      /// <summary>
      /// Kept apart from the original map, so handlers can only add features and the original
      /// request stays readable unchanged.
      /// </summary>
      readonly MultiHashMap<Int64, Int64, HashSet<Int64>> additionalFeatures;
      /// <summary>
      /// The connection of the features to regenerate.
      /// </summary>
      public TBConnection Connection { get; private set; }

      /// <summary>
      /// The feature map additions to the regeneration. 
      /// Mapping from feature class ID to a set of feature IDs.
      /// </summary>
      public MultiHashMap<Int64, Int64, HashSet<Int64>> AdditionalFeatureMapForRegeneration
      {
         get { return additionalFeatures; }
      }

      /// <summary>
      /// The original feature map for regeneration. 
      /// Mapping from feature class ID to a set of feature IDs.
      /// </summary>
      public MultiHashMap<Int64, Int64, HashSet<Int64>> FeatureMapForRegeneration
      {
         get { return originalFeatures; }
      }

      /// <summary>
      /// Constructor
      /// </summary>
      public RegeneratingFeaturesEventArgs(TBConnection connection, MultiHashMap<Int64, Int64, HashSet<Int64>> originalFeatures)
      {
         // The original map is held by reference, not copied, so changes the caller makes later
         // are visible through FeatureMapForRegeneration.
         Connection = connection;
         this.originalFeatures = originalFeatures;
         // Built with the HashSet manipulator so that IDs under one class ID are de-duplicated.
         this.additionalFeatures = new MultiHashMap<Int64, Int64, HashSet<Int64>>(ContainerManipulators.HashSetManipulator<Int64>.Instance);
      }

      /// <summary>
      /// Adds a feature ID for the feature with the given feature class ID
      /// </summary>
      public void AddFeatures(Int64 featureClassID, Int64 fid)
      {
         // Adding an ID already present under the same class changes nothing.
         additionalFeatures.PutValue(featureClassID, fid);
      }

      /// <summary>
      /// Adds a list of feature IDs for the feature with the given feature class ID
      /// </summary>
      public void AddFeatures(Int64 featureClassID, System.Collections.Generic.ICollection<Int64> fids)
      {
         additionalFeatures.PutValues(featureClassID, fids);
      }

      /// <summary>
      /// Adds a feature IDs for the feature in the featurelist.
      /// </summary>
      public void AddFeatures(System.Collections.Generic.ICollection<Feature> featureList)
      {
         // Each feature is keyed by the ID of its own feature class, so a mixed list is spread
         // across several classes; a null list throws here.
         foreach (Feature feature in featureList)
         {
            this.additionalFeatures.PutValue(feature.FeatureClass.ID, feature.FID);
         }
      }

   }
}
