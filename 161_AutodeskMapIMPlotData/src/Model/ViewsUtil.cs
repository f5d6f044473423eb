using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using System;


namespace Autodesk.Map.IM.Plot.Data.Model
{
  /// <summary>
  /// Provides a utility methods for dealing with architectural view definitions.
  /// </summary>
  internal class ViewsUtil
  {
    /// <summary>
    /// Adds a new feature class for view.
    /// </summary>
    /// <param name="updater">The updater.</param>
    /// <param name="viewName">The view name.</param>
    /// <param name="fcType">Type of the fc.</param>
    /// <param name="parentFc">The parent fc.</param>
    /// <exception cref="StructureUpdateException">If the dictionary entry for the setup table definition cannot be created.</exception>
    internal static void AddFeatureClassForView(DocumentStructureUpdateVersionBase updater, string viewName, FeatureClassType fcType, FeatureClass parentFc)
    {
      // Makes the call idempotent when the update step is rerun.
      if (updater.TBConnection.FeatureClasses.Contains(viewName))
      {
        // Adding this view is not necessary if it already exists
        return;
      }

      // Adding a new feature class for the setup table...
      var newFc = new FeatureClass(updater.TBConnection, viewName, Properties.Resources.ViewWithPlaceholderForCaption(parentFc.Caption), fcType, parentFc.ParentTopic, parentFc.ID,
        parentFc.Dimensions, parentFc.Tolerance, parentFc.CoordinateSystem, parentFc.SpatialMask, parentFc.MinX, parentFc.MaxX, parentFc.MinY, parentFc.MaxY, parentFc.MinZ,
        parentFc.MaxZ, true) { TableDoesNotExist = true };
      if (!newFc.Create(true))
      {
        throw new StructureUpdateException(Properties.Resources.UpdateMessageTBDictionaryEntryCreationFailed(viewName));
      }
    }

    /// <summary>
    /// Reloads the feature classes.
    /// </summary>
    /// <param name="updater">The updater.</param>
    internal static void ReloadFeatureClasses(DocumentStructureUpdateVersionBase updater)
    {
      // Clears cached feature classes so newly created view classes are picked up on next access.
      updater.TBConnection.FeatureClasses.Reset();
    }
  }
}
