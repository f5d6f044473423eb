using Autodesk.Map.IM.Collections;

namespace Autodesk.Map.IM.Modules.Water.DataModel.DAL
{
    /// <summary>
    /// Contract for the structure update to water data model 2.00.01; the implementer receives the
    /// update object that drives it.
    /// </summary>
    public interface IVersion20001
    {
        /// <summary>
        /// Updates the structure of water data model version 2.00.01
        /// </summary>
        /// <param name="version20001">The version update to apply.</param>
        void UpdateStructure(Version20001 version20001);
    }
}
