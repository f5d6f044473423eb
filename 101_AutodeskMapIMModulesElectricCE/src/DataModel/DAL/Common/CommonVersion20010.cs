using Autodesk.Map.IM.Data;


namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel.DAL.Common;

/// <summary>
/// Represents the module structure of the version 2.0010 for electric module
/// </summary>
public class CommonVersion20010 : IVersion20010
{
    /// <summary>
    /// Updates the module structure.
    /// </summary>
    /// <param name="version20010">Object model which needs to be changed.</param>
    public virtual void UpdateStructure(Version20010 version20010)
    {
    }
}
