using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Graphic.Exceptions;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.BaseFeatureRules.DeleteChildFeatures
{
  /// <summary>
  ///  This implementation of IFeatureAssignLogic is the default implementation. The methods within
  /// derive their logic from standards defined within the Feature Definition Language Design
  /// documents.
  /// </summary>
  public partial class DefaultFeatureAssignLogic : IFeatureAssignLogic
  {
    /// <summary>
    /// The default priority -- this is used to check for priorities that actually have
    /// a priority. Setting something to this would allow for the default feature rules
    /// to execute.
    /// </summary>
    public const Int32 DefaultPriority = Int32.MaxValue;

    /// <summary>
    /// Gets the priority for this feature rule.
    /// </summary>
    /// <value> The priority of this feature rule.</value>
    public virtual Int32 Priority
    {
      // Int32.MaxValue is the lowest possible precedence, so any rule that overrides this with a
      // smaller value is presumably tried before this default.
      get { return DefaultPriority; }
    }

    /// <summary>
    /// Identifies a new parent for orphaned child features.
    /// </summary>
    /// <param name="relation">The relation currently being processed.</param>
    /// <param name="oldParentFeature">The old parent feature.</param>
    /// <param name="newParentFeatures">The new parent features.</param>
    /// <param name="childFeature">The child feature.</param>
    /// <returns>
    /// The index based upon the new parent features of the features that the child
    /// feature should be assigned to. If null is specified, the child feature does not
    /// need to move.
    /// </returns>
    public virtual Int32? AssignChildFeature(Relation relation, Feature oldParentFeature, IList<Feature> newParentFeatures, Feature childFeature)
    {
      // By default unless overriden, we use the logic described in the FDL design document 
      // (this will mean to avoid a key violation we may delete the remaining feature)

      // First, attempt to find the closest spatial extent ("Subdivision" logic)
      Int32? rs = FindClosestFeature(childFeature, newParentFeatures);

      // If unsuccessful, we are going to use the largest of the new parent
      // features ("Dissolution" Logic)
      if (!rs.HasValue)
        rs = FindLargestFeature(newParentFeatures);

      // If still no value, we return a zero (default to the first feature).
      if (!rs.HasValue)
        rs = 0;

      // The result is never null here, so the child is always moved to some new parent; with an
      // empty new parent list the caller still receives index 0 and must check it.
      return rs;
    }

    /// <summary>
    /// Determines whether we can allow nulls in manipulating the children.
    /// </summary>
    /// <returns>True if nulls are allowed.</returns>
    /// This method will guarantee no nulls! We don't want to be orphaning features.
    public virtual Boolean AllowNullValue()
    {
      // Returning false means a child is always assigned a parent rather than having its parent
      // reference cleared.
      return false;
    }

    /// <summary>
    /// Ends the relation.
    /// </summary>
    public virtual void RelationEnded()
    {
    }

    /// <summary>
    /// Starts the relation.
    /// </summary>
    public virtual void RelationStarted()
    {
    }

    /// <summary>
    /// Finds the closest feature to the test feature within the given features.
    /// </summary>
    /// <param name="testFeature">The test feature.</param>
    /// <param name="features">The features.</param>
    /// <returns>
    /// The closest feature, or <see langword="null"/> if none could be determined.
    /// </returns>
    protected virtual Int32? FindClosestFeature([NotNull] Feature testFeature, [NotNull] IList<Feature> features)
    {
      if (testFeature == null)
        throw new ArgumentNullException("testFeature");
      if (features == null)
        throw new ArgumentNullException("features");

      // Stays null for attribute-table children, children without geometry and an empty candidate
      // list, which sends the caller on to the largest-feature fallback.
      Int32? rs = null;
      
      // Make sure the feature to be reassigned is having a geometry (even if
      // the feature class definition's FeatureClass's SpatialProperties class's 
      // ContainsGeometry not according).
      // (Note: The tenporary view used for orphaned feature investatigation
      // has that property is always defined as 'AlwaysContainsGeometry'.)
      if (!testFeature.FeatureClass.IsAttributeTable && features.Count > 0)
      {
        Geometry geometry = testFeature.Geometry;
        if (geometry != null)
        {
          // Convert the features to geometries.
          IEnumerable<Geometry> assignableGeometries = features
            .Select(feature => feature.FeatureClass.IsAttributeTable ? null : feature.Geometry);
          // Skipped candidates map to null rather than being removed, so the index returned here
          // lines up with the features list.
          rs = FindClosestFeature(geometry, assignableGeometries.ToArray());
        }
      }

      return rs;
    }

    /// <summary>
    /// Finds the index of the closest geometry to the test geometry within the given
    /// geometries.
    /// </summary>
    /// <param name="testGeometry">The test geometry.</param>
    /// <param name="geometries">The geometries.</param>
    /// <returns>
    /// The index of the closest geometry, or <see langword="null"/> if none could be
    /// determined.
    /// </returns>
    protected virtual Int32? FindClosestFeature([NotNull] Geometry testGeometry, [NotNull] IList<Geometry> geometries)
    {
      if (testGeometry == null)
        throw new ArgumentNullException("testGeometry");
      if (geometries == null)
        throw new ArgumentNullException("geometries");

      // Null means no single closest geometry: none was measurable, or the best distance was tied.
      Int32? rs = null;
      try
      {
        // Building the distance function can itself throw InvalidGeometryException, which the
        // outer catch turns into a null result.
        Func<Geometry, Double> distanceTo = testGeometry.Distance2DFunction();
        // NaN marks "nothing found yet"; a NaN distance is never accepted as the first candidate.
        Double closestDistance = Double.NaN;
        for (Int32 i = 0, c = geometries.Count; i < c; i++)
        {
          Geometry geometry = geometries[i];
          if (geometry != null)
          {
            try
            {
              Double distance = distanceTo(geometry);
              if (Double.IsNaN(closestDistance))
              {
                if (!Double.IsNaN(distance))
                {
                  closestDistance = distance;
                  rs = i;
                }
              }
              else if (distance < closestDistance)
              {
                closestDistance = distance;
                // A later strictly smaller distance replaces an earlier tie, so a tie only blocks
                // the result while it is still the minimum. For distances 5, 5, 3 the result is
                // index 2; for 3, 5, 3 it is null.
                rs = i;
              }
              else if (distance == closestDistance)
              {
                // two features with the same distance is not supported
                // by this default algorithm, return no closest feature
                rs = null;
              }
            }
            catch (InvalidGeometryException)
            {
              // ignore and continue the loop
            }
          }
        }
      }
      catch (InvalidGeometryException)
      {
        // Null returned
      }

      return rs;
    }

    /// <summary>
    /// Finds the largest feature in the given features.
    /// </summary>
    /// <param name="features">The features.</param>
    /// <returns>The index of the largest feature, or <see langword="null"/> if none
    /// could be determined.</returns>
    protected virtual Int32? FindLargestFeature(IList<Feature> features)
    {
      // Attribute-table features map to null rather than being removed, so the returned index
      // lines up with the features list.
      return FindLargestFeature(features.Select(x => {
          return x.FeatureClass.IsAttributeTable ? null : x.Geometry; }
        ).ToArray());
    }

    /// <summary>
    /// Finds the largest geometry in the given geometries. When geometries are of equal
    /// size, no geometry is selected.
    /// </summary>
    /// <param name="geometries">The geometries.</param>
    /// <returns>The index of the largest geometry, or <see langword="null"/> if none
    /// could be determined.</returns>
    protected virtual Int32? FindLargestFeature(IList<Geometry> geometries)
    {
      Double maxX = Double.NegativeInfinity;
      Double maxY = Double.NegativeInfinity;
      // Starting at -1 lets the first geometry win even when its z flag is 0.
      Int32 maxZ = -1; // geometries with Z are larger than without
      Int32? rs = null;
      for (Int32 i = 0, c = geometries.Count; i < c; i++)
      {
        Geometry geometry = geometries[i];
        if (geometry != null)
        {
          try
          {
            Double x = 0d, y = 0d;
            Int32 z = 0;
            // Candidates are ranked by x first, then y, then z. For sizes (10, 2, 0) and (10, 5,
            // 0), the second wins on y.
            CalculateSize(geometry, ref x, ref y, ref z);
            Boolean isNew = x > maxX
              || (x == maxX && y > maxY)
              || (x == maxX && y == maxY && z > maxZ);
            if (isNew)
            {
              maxX = x;
              maxY = y;
              maxZ = z;
              // A later strictly larger size replaces an earlier tie, so only a tie at the maximum
              // gives null.
              rs = i;
            }
            else if (x == maxX && y == maxY && z == maxZ)
            {
              // two features have the same size, return nothing
              // this algorithm doesn't support such a scenario
              rs = null;
            }
          }
          catch (InvalidGeometryException)
          {
            // ignore and continue the loop
          }
        }
      }

      return rs;
    }
  }
}
