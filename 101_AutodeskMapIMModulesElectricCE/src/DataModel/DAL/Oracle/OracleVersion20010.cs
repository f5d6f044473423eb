using System.IO;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;


namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel.DAL.Oracle;

/// <summary>
/// Represents the module structure of the version 2.0010 for electric module for the oracle database.
/// </summary>
internal class OracleVersion20010 : IVersion20010
{
    /// <summary>
    /// Updates the module structure.
    /// </summary>
    /// <param name="version20010">Object model which needs to be changed.</param>
    public void UpdateStructure(Version20010 version20010)
    {
        #region EL_UTIL

        // This step only reinstalls and recompiles the package; it makes no label changes.
        string pkg_statement = GetEmbeddedResource("Autodesk.Map.IM.Modules.Electric.Common.Utils.EL_UTIL.pks");
        using (Command cmd = new Command(pkg_statement, version20010.TBConnection))
        {
            cmd.ExecuteNonQuery();
        }

        version20010.SendUpdateInfoMessage(Resources.PackageCreated, "EL_UTIL.pks");

        pkg_statement = GetEmbeddedResource("Autodesk.Map.IM.Modules.Electric.Common.Utils.EL_UTIL.pkb");
        using (Command cmd = new Command(pkg_statement, version20010.TBConnection))
        {
            cmd.ExecuteNonQuery();
        }

        version20010.SendUpdateInfoMessage(Resources.PackageCreated, "EL_UTIL.pkb");

        pkg_statement = "ALTER PACKAGE el_util COMPILE";
        using (Command cmd = new Command(pkg_statement, version20010.TBConnection))
        {
            cmd.ExecuteNonQuery();
        }

        #endregion
    }

    /// <summary>
    /// Gets the resource as string.
    /// </summary>
    /// <param name="resourceName">Name of the resource.</param>
    /// <returns>The resource as string.</returns>
    private string GetEmbeddedResource(string resourceName)
    {
        string contents = "";
        Assembly assembly = Assembly.GetAssembly(typeof(CrossSection));
        Stream stream = assembly.GetManifestResourceStream(resourceName);
        if (stream != null)
        {
            TextReader reader = new StreamReader(stream);
            contents = reader.ReadToEnd();
            reader.Close();
        }

        if (contents.EndsWith("/", System.StringComparison.Ordinal)) //remove last '/' from statement
        {
            contents = contents.Remove(contents.Length - 1);
        }

        contents = contents.Replace("\r\n", "\n");

        return contents;
    }
}
