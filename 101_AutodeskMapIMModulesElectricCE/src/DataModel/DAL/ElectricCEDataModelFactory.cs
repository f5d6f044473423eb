using Autodesk.Map.IM.Modules.Common.DataModel;
using JetBrains.Annotations;


namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel.DAL;

/// <summary>
/// Implementation of <see cref="ElectricCEDataModelFactory"/>.
/// This class creates new <see cref="IVersion10014" />, <see cref="IVersion20002" />, <see cref="IVersion20010" />, <see cref="IVersion30002" /> objects.
/// </summary>
public class ElectricCEDataModelFactory : ModulesDataModelFactory
{
    /// <summary>
    /// Spelled as it stands; the module name is matched by this exact string, so changing the
    /// spelling would change the module name the base factory sees.
    /// </summary>
    internal const string ElecticCEModulName = "ElectricCE";

    /// <summary>
    /// Gets the name of the module.
    /// </summary>
    /// <returns>The name of this module.</returns>
    [NotNull]
    protected sealed override string ModuleName
    {
        get { return ElecticCEModulName; }
    }

    /// <summary>
    /// Gets the type of the database.
    /// </summary>
    /// <returns>The type of the database.</returns>
    protected override string DatabaseType
    {
        // The common factory reports the shared database type; the Oracle subclass overrides this
        // to select its own steps.
        get { return CommonDatabase; }
    }

    /// <summary>
    /// Gets the version 1.0014 <see cref="IVersion10014"/>.
    /// </summary>
    /// <returns>The version 1.0014.</returns>
    public virtual IVersion10014 GetVersion10014()
    {
        // Each getter is virtual so a database-specific factory can return its own step for that
        // version while the rest stay common.
        return new DataModel.DAL.Common.CommonVersion10014();
    }

    /// <summary>
    /// Gets the version 2.0002 <see cref="IVersion20002"/>.
    /// </summary>
    /// <returns>The version 2.0002.</returns>
    public virtual IVersion20002 GetVersion20002()
    {
        return new DataModel.DAL.Common.CommonVersion20002();
    }

    /// <summary>
    /// Gets the version 2.0010 <see cref="IVersion20010"/>.
    /// </summary>
    /// <returns>The version 2.0010.</returns>
    public virtual IVersion20010 GetVersion20010()
    {
        return new DataModel.DAL.Common.CommonVersion20010();
    }

    /// <summary>
    /// Gets the version 3.0002 <see cref="IVersion30002"/>.
    /// </summary>
    /// <returns>The version 3.0002.</returns>
    public virtual IVersion30002 GetVersion30002()
    {
        return new DataModel.DAL.Common.CommonVersion30002();
    }
}
