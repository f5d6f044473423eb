/*
 * Exposes the map's extents as an MdfBox2D that is read from, and written to, the native map
 * definition.
 */
namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public partial class MdfMapDefinition
    {
        /// <summary>The map's extents, kept in the native map definition.</summary>
        public unsafe MdfBox2D Extents
        {
            get
            {
                MdfModel.MapDefinition* p = GetInternalMapDefinition();
                // Indices 0 to 3 are read in the order CopyExtents takes MinX, MinY, MaxX, MaxY.
                // The two orders must stay the same, or a set followed by a get swaps bounds.
                return new MdfBox2D(MdfModel.UnmanagedDataManager.GetExtents(p, 0), MdfModel.UnmanagedDataManager.GetExtents(p, 1),
                    MdfModel.UnmanagedDataManager.GetExtents(p, 2), MdfModel.UnmanagedDataManager.GetExtents(p, 3));
            }
            set
            {
                MdfModel.UnmanagedDataManager.CopyExtents(GetInternalMapDefinition(), value.MinX, value.MinY, value.MaxX, value.MaxY);
            }
        }
    }
}
