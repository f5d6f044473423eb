using Autodesk.Map.IM.Collections;

namespace Autodesk.Map.IM.Modules.Water.DataModel.DAL
{
    /// <summary>
    /// Contract for the 5.00.00 structure update; unlike the earlier contracts it receives the
    /// update plug-in itself rather than a version update object.
    /// </summary>
    public interface IVersion50000
    {
        /// <summary>
        /// Update the structure of water data model version 5.00.00
        /// </summary>
        /// <param name="waterUpdatePlugIn">The update plug-in performing the update.</param>
        void UpdateStructure(WaterUpdatePlugIn waterUpdatePlugIn);
    }
}
