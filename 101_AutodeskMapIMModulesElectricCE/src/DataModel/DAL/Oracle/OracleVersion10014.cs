/*
 * Oracle variant of the 1.0014 upgrade. It first installs and compiles the EL_UTIL package from
 * spec and body scripts stored as resources in the assembly that defines CrossSection. It then
 * builds the same eight label definitions, IDs 890 to 897, but with label text produced by
 * el_util.GETCSLABELTEXT. It reuses the inherited AddCrossSectionComplexLabel and does not call
 * base.UpdateStructure, so the SetCrossSectionLabelText_BIU rule is not added by this path.
 */
using System.IO;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.ElectricCE.DataModel.DAL.Common;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;


namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel.DAL.Oracle;

/// <summary>
/// Represents the module structure of the version 1.0014 for electric module for the oracle database.
/// </summary>
internal class OracleVersion10014 : CommonVersion10014
{
    /// <summary>
    /// Updates the module structure.
    /// </summary>
    /// <param name="version10014">Object model which needs to be changed.</param>
    public override void UpdateStructure(Version10014 version10014)
    {
        long cntId = 890;
        TBConnection con = version10014.TBConnection;

        #region EL_UTIL

        // The spec is run before the body, because an Oracle package body needs its specification,
        // and both are followed by an explicit compile.
        string pkg_statement = GetEmbeddedResource("Autodesk.Map.IM.Modules.Electric.Common.Utils.EL_UTIL.pks");
        using (Command cmd = new Command(pkg_statement, con))
        {
            cmd.ExecuteNonQuery();
        }

        version10014.SendUpdateInfoMessage(Resources.PackageCreated, "EL_UTIL.pks");

        pkg_statement = GetEmbeddedResource("Autodesk.Map.IM.Modules.Electric.Common.Utils.EL_UTIL.pkb");
        using (Command cmd = new Command(pkg_statement, con))
        {
            cmd.ExecuteNonQuery();
        }

        version10014.SendUpdateInfoMessage(Resources.PackageCreated, "EL_UTIL.pkb");

        pkg_statement = "ALTER PACKAGE el_util COMPILE";
        using (Command cmd = new Command(pkg_statement, con))
        {
            cmd.ExecuteNonQuery();
        }

        #endregion

        #region Update Cross Sections

        // The doubled single quotes are needed because this text is placed inside a quoted literal
        // in the template. At run time it concatenates the material value, a space and the first
        // dimension.
        string sqlSnippetGetDescription_Duct = "select\r\n  mat.value || '' '' || d.dimension_1\r\nfrom\r\n  el_duct d, el_duct_material_tbd mat\r\nwhere\r\n  d.fid = :1\r\n  and d.id_material = mat.id";

        string sqlSnippetGetDescription_Conductor =
            "select\r\n  mat.value || '' '' || sect.value\r\nfrom\r\n  el_conductor c, el_conductor_material_tbd mat, el_conductor_section_tbd sect\r\nwhere\r\n  c.fid = :1\r\n  and c.id_material = mat.id\r\n  and c.id_section = sect.id";

        // Placeholders {0} and {1} are inserted as quoted SQL text and {2} and {3} as bare
        // numbers, while $id is left as written. For example, Format(…, 1, 0) yields
        // GETCSLABELTEXT($id, '…duct snippet…', '…conductor snippet…', 1, 0).
        string sqlTemplateComplexLabel =
            "select\r\n  el_util.GETCSLABELTEXT(\r\n  $id,\r\n  '{0}',\r\n  '{1}',\r\n  {2},\r\n  {3}) labeltext\r\nfrom\r\n  dual";

        string sqlGeomQueryComplexLabel = "select\r\n  fid, geom\r\nfrom\r\n  el_cs_origin\r\nwhere\r\n  fid = ?";
        FeatureClass fc = con.FeatureClasses["EL_CS_ORIGIN"];
        FeatureClass lblFc = fc.LabelFeatureClass;

        // This return comes after the package install, so EL_UTIL is created and compiled even
        // when no label definitions are added.
        if (lblFc == null)
        {
            return;
        }

        // The number pairs passed below run (0,0), (1,0), (0,1), (1,1), (0,2), (1,2), (0,3),
        // (1,3). The first number is 1 exactly for the Color variants, and the second runs 0 to 3
        // for FullTree, GroupedTree, FullLine and GroupedLine.
        string sqlSelectComplexLabel = string.Format(sqlTemplateComplexLabel, sqlSnippetGetDescription_Duct,
            sqlSnippetGetDescription_Conductor, 0, 0);

        AddCrossSectionComplexLabel(version10014, cntId++, lblFc.Name,
            Resources.CrossSectionComplexLabel_FullTree, sqlSelectComplexLabel, sqlGeomQueryComplexLabel);

        sqlSelectComplexLabel = string.Format(sqlTemplateComplexLabel, sqlSnippetGetDescription_Duct,
            sqlSnippetGetDescription_Conductor, 1, 0);

        AddCrossSectionComplexLabel(version10014, cntId++, lblFc.Name,
            Resources.CrossSectionComplexLabel_FullTreeColor, sqlSelectComplexLabel, sqlGeomQueryComplexLabel);

        sqlSelectComplexLabel = string.Format(sqlTemplateComplexLabel, sqlSnippetGetDescription_Duct,
            sqlSnippetGetDescription_Conductor, 0, 1);

        AddCrossSectionComplexLabel(version10014, cntId++, lblFc.Name,
            Resources.CrossSectionComplexLabel_GroupedTree, sqlSelectComplexLabel, sqlGeomQueryComplexLabel);

        sqlSelectComplexLabel = string.Format(sqlTemplateComplexLabel, sqlSnippetGetDescription_Duct,
            sqlSnippetGetDescription_Conductor, 1, 1);

        AddCrossSectionComplexLabel(version10014, cntId++, lblFc.Name,
            Resources.CrossSectionComplexLabel_GroupedTreeColor, sqlSelectComplexLabel, sqlGeomQueryComplexLabel);

        sqlSelectComplexLabel = string.Format(sqlTemplateComplexLabel, sqlSnippetGetDescription_Duct,
            sqlSnippetGetDescription_Conductor, 0, 2);

        AddCrossSectionComplexLabel(version10014, cntId++, lblFc.Name, Resources.CrossSectionComplexLabel_FullLine,
            sqlSelectComplexLabel, sqlGeomQueryComplexLabel);

        sqlSelectComplexLabel = string.Format(sqlTemplateComplexLabel, sqlSnippetGetDescription_Duct,
            sqlSnippetGetDescription_Conductor, 1, 2);

        AddCrossSectionComplexLabel(version10014, cntId++, lblFc.Name,
            Resources.CrossSectionComplexLabel_FullLineColor, sqlSelectComplexLabel, sqlGeomQueryComplexLabel);

        sqlSelectComplexLabel = string.Format(sqlTemplateComplexLabel, sqlSnippetGetDescription_Duct,
            sqlSnippetGetDescription_Conductor, 0, 3);

        AddCrossSectionComplexLabel(version10014, cntId++, lblFc.Name, Resources.CrossSectionComplexLabel_GroupedLine,
            sqlSelectComplexLabel, sqlGeomQueryComplexLabel);

        sqlSelectComplexLabel = string.Format(sqlTemplateComplexLabel, sqlSnippetGetDescription_Duct,
            sqlSnippetGetDescription_Conductor, 1, 3);

        AddCrossSectionComplexLabel(version10014, cntId++, lblFc.Name,
            Resources.CrossSectionComplexLabel_GroupedLineColor, sqlSelectComplexLabel, sqlGeomQueryComplexLabel);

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
        // Resources are looked up in the assembly that defines CrossSection, not in this module's
        // assembly.
        Assembly assembly = Assembly.GetAssembly(typeof(CrossSection));
        Stream stream = assembly.GetManifestResourceStream(resourceName);
        // If the named resource is not found, the stream is null and the method returns an empty
        // string.
        if (stream != null)
        {
            TextReader reader = new StreamReader(stream);
            contents = reader.ReadToEnd();
            reader.Close();
        }

        // Removes the trailing slash that marks the end of a script, but only when the slash is
        // the very last character, with no line break after it.
        if (contents.EndsWith("/", System.StringComparison.Ordinal)) //remove last '/' from statement
        {
            contents = contents.Remove(contents.Length - 1);
        }

        contents = contents.Replace("\r\n", "\n");

        return contents;
    }
}
