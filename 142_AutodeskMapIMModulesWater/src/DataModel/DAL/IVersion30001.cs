using Autodesk.Map.IM.Collections;

namespace Autodesk.Map.IM.Modules.Water.DataModel.DAL
{
    /// <summary>
    /// Contract for the structure update to water data model 3.00.01; it follows the same pattern
    /// as the 2.00.01 contract.
    /// </summary>
    public interface IVersion30001
    {
        /// <summary>
        /// Update the structure of water data model version 3.00.01
        /// </summary>
        /// <param name="version30001">The version update to apply.</param>
        void UpdateStructure(Version30001 version30001);
    }
}
