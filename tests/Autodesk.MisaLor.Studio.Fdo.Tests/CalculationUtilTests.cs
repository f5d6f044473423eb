using System.Collections;
using Autodesk.MisaLor.Studio.Fdo;
using Xunit;

public class CalculationUtilTests
{
    /// <summary>
    /// Removing "Area" finds "Density", which uses it, and "Label", which uses Density, but not
    /// "Name", whose text and function only mention the word.
    /// </summary>
    [Fact]
    public void DependenciesAreFoundThroughOtherCalculations()
    {
        Hashtable calculations = new Hashtable
        {
            { "Area", "Width * Height" },
            { "Density", "Population / Area" },
            { "Label", "Concat(\"Density\", ' per km2')" },
            { "Name", "Concat('Area', Area2)" },
        };

        ArrayList dependents = CalculationUtil.CheckForDependencies("Area", calculations);

        Assert.Equal(new[] { "Area", "Density", "Label" }, ((string[])dependents.ToArray(typeof(string))).OrderedAsFound());
    }

    /// <summary>A rename reaches plain and quoted uses; literals and function names stay.</summary>
    [Fact]
    public void RenamingACalculationRewritesTheExpressionsThatUseIt()
    {
        Hashtable calculations = new Hashtable
        {
            { "Density", "Population / Area + \"Area\"" },
            { "Name", "Area('Area')" },
        };

        CalculationUtil.RenameCalculation("Area", "Plot Area", calculations);

        Assert.Equal("Population / \"Plot Area\" + \"Plot Area\"", calculations["Density"]);
        Assert.Equal("Area('Area')", calculations["Name"]);
    }
}

internal static class OrderExtensions
{
    /// <summary>The dependency search walks a Hashtable, so the order after the first name is not fixed.</summary>
    public static string[] OrderedAsFound(this string[] names)
    {
        System.Array.Sort(names, 1, names.Length - 1, System.StringComparer.Ordinal);
        return names;
    }
}
