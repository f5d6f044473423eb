/*
 * Holds feature items that carry geometry and adds one combined bounding box over all of them.
 * Enumeration is re-exposed with IGeometryFeatureItem elements by casting each item taken from the
 * base enumerator. GetBoudingCube walks that enumeration and loads each item's geometry before
 * reading its bounds.
 */
#region
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;
using log4net;
#endregion

namespace Autodesk.Map.IM.Modules.Common.API
{
    public class GeometryFeatureItemCollection<T> : FeatureItemCollection<T>, IEnumerable<IGeometryFeatureItem>
        where T : class, IGeometryFeatureItem
    {
        #region Fields

        /// <summary>
        /// Used only to record items whose geometry reports no bounds.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Cnstr/Dstr

        public GeometryFeatureItemCollection([NotNull]TBConnection connection)
            : base(connection)
        {
        }

        public GeometryFeatureItemCollection([NotNull]TBConnection connection, int capacity)
            : base(connection, capacity)
        {
        }

        public GeometryFeatureItemCollection([NotNull]TBConnection connection, [NotNull]IEnumerable<T> collection)
            : base(connection, collection)
        {
        }

        #endregion

        #region Overrides of FeatureItemCollection<T>

        /// <summary>
        /// Hides the base enumerator, so foreach over this collection yields IGeometryFeatureItem;
        /// each element is cast from IFeatureItem.
        /// </summary>
        public new IEnumerator<IGeometryFeatureItem> GetEnumerator()
        {
            IEnumerator<IFeatureItem> enumerator = base.GetEnumerator();
            while (enumerator.MoveNext())
            {
                yield return (IGeometryFeatureItem)enumerator.Current;
            }
        }

        #endregion

        /// <summary>
        /// Gets the bouding cube for all added item within the geometry.
        /// </summary>
        /// <returns>The cube or <c>null</c> if it could not be determined.</returns>
        [CanBeNull]
        public BoundingCube GetBoudingCube()
        {
            // Stays null when the collection is empty or when no item yields bounds, which is the
            // documented null result.
            BoundingCube result = null;
            foreach (IGeometryFeatureItem item in this)
            {
                // The geometry is loaded before it is read, so items whose geometry has not been
                // populated yet still count.
                item.LoadGeometry();
                if (item.Geometry != null)
                {
                    BoundingCube bc = item.Geometry.Bounds;
                    if (bc == null)
                    {
                        Log.DebugFormat("Bound = null for {0}", item.FIDGeom);
                    }
                    else
                    {
                        // The first non-null bounds becomes the accumulator, and each later one is
                        // merged into it with UpdateBounds.
                        if (result == null)
                        {
                            result = bc;
                        }
                        else
                        {
                            result.UpdateBounds(bc);
                        }
                    }
                }
            }
            return result;
        }
    }
}
