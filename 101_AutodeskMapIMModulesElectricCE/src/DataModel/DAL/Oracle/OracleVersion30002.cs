namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel.DAL.Oracle;

/// <summary>
/// Represents the module structure of the version 3.0002 for electric module for the oracle database.
/// </summary>
internal class OracleVersion30002 : IVersion30002
{
    /// <summary>
    /// Updates the module structure.
    /// </summary>
    /// <param name="version30002">Object model which needs to be changed.</param>
    public void UpdateStructure(Version30002 version30002)
    {
    }
}
