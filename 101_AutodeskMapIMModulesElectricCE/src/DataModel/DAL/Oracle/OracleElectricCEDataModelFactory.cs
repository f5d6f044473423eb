namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel.DAL.Oracle;

/// <summary>
/// Implementation of <see cref="OracleElectricCEDataModelFactory"/>.
/// This class creates new <see cref="IVersion10014" />, <see cref="IVersion20002" />, <see cref="IVersion20010" />, <see cref="IVersion30002" />  object for Oracle databases.
/// </summary>
public class OracleElectricCEDataModelFactory : ElectricCEDataModelFactory
{
    /// <summary>
    /// Gets the type of the database.
    /// </summary>
    /// <returns>The type of the database.</returns>
    protected override string DatabaseType
    {
        // Overriding the database type together with the version getters keeps the reported type
        // and the returned steps consistent.
        get { return "Oracle"; }
    }

    /// <summary>
    /// Gets the version 1.0014 <see cref="IVersion10014"/>.
    /// </summary>
    /// <returns>The version 1.0014.</returns>
    public override IVersion10014 GetVersion10014()
    {
        // Versions 1.0014 and 2.0002 return subclasses of the common steps that replace the common
        // UpdateStructure.
        return new DataModel.DAL.Oracle.OracleVersion10014();
    }

    /// <summary>
    /// Gets the version 2.0002 <see cref="IVersion20002"/>.
    /// </summary>
    /// <returns>The version 2.0002.</returns>
    public override IVersion20002 GetVersion20002()
    {
        return new DataModel.DAL.Oracle.OracleVersion20002();
    }

    /// <summary>
    /// Gets the version 2.0010 <see cref="IVersion20010"/>.
    /// </summary>
    /// <returns>The version 2.0010.</returns>
    public override IVersion20010 GetVersion20010()
    {
        // Versions 2.0010 and 3.0002 implement the interfaces directly and do not derive from the
        // common steps.
        return new DataModel.DAL.Oracle.OracleVersion20010();
    }

    /// <summary>
    /// Gets the version 3.0002 <see cref="IVersion30002"/>.
    /// </summary>
    /// <returns>The version 3.0002.</returns>
    public override IVersion30002 GetVersion30002()
    {
        return new DataModel.DAL.Oracle.OracleVersion30002();
    }
}
