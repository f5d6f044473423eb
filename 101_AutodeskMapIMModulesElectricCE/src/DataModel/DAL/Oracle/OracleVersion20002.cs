using System;
using System.IO;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.ElectricCE.DataModel.DAL.Common;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;


namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel.DAL.Oracle;

/// <summary>
/// Represents the module structure of the version 2.0002 for electric module for the oracle database.
/// </summary>
internal class OracleVersion20002 : CommonVersion20002
{
    /// <summary>
    /// Updates the module structure.
    /// </summary>
    /// <param name="version20002">Object model which needs to be changed.</param>
    public override void UpdateStructure(Version20002 version20002)
    {
        #region EL_UTIL

        string pkg_statement = GetEmbeddedResource("Autodesk.Map.IM.Modules.Electric.Common.Utils.EL_UTIL.pks");
        using (Command cmd = new Command(pkg_statement, version20002.TBConnection))
        {
            cmd.ExecuteNonQuery();
        }

        version20002.SendUpdateInfoMessage(Resources.PackageCreated, "EL_UTIL.pks");

        pkg_statement = GetEmbeddedResource("Autodesk.Map.IM.Modules.Electric.Common.Utils.EL_UTIL.pkb");
        using (Command cmd = new Command(pkg_statement, version20002.TBConnection))
        {
            cmd.ExecuteNonQuery();
        }

        version20002.SendUpdateInfoMessage(Resources.PackageCreated, "EL_UTIL.pkb");

        pkg_statement = "ALTER PACKAGE el_util COMPILE";
        using (Command cmd = new Command(pkg_statement, version20002.TBConnection))
        {
            cmd.ExecuteNonQuery();
        }

        #endregion

        // IDs 880 to 887 match the common step, but here the Oracle segment label queries are kept
        // because ClearOracleQueries is not called.
        for (int cnt = 880; cnt <= 887; cnt++)
        {
            AddLabelRegenerationDefinition(version20002, cnt);
        }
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
