/*
 * Checks FdoExpressionParser.IsExpression against literals and expressions, and checks that
 * GeoReference round-trips through its space-separated string of X, Y, the two scales and
 * rotation.
 */
using Autodesk.MisaLor.Studio.Fdo;
using Xunit;

public class FdoExpressionParserTests
{
    /// <summary>
    /// Quoted text, numbers and the empty string count as literals, while names, function calls,
    /// signed groups and an unclosed quote count as expressions.
    /// </summary>
    [Theory]
    [InlineData("'Arial'", false)]
    [InlineData("12.5", false)]
    [InlineData("", false)]
    [InlineData("NAME", true)]
    [InlineData("Concat(NAME, ' ', ID)", true)]
    [InlineData("-(WIDTH * 2)", true)]
    [InlineData("'unclosed", true)]
    public void TellsExpressionsFromLiterals(string value, bool expected)
    {
        Assert.Equal(expected, FdoExpressionParser.IsExpression(value));
    }
}

public class GeoReferenceTests
{
    [Fact]
    public void GeoReferenceStringRoundTrips()
    {
        var reference = new GeoReference(10.5, -3, 1, 2, 90);
        Assert.Equal("10.5 -3 1 2 90", reference.GeoRefString);
        var read = new GeoReference(reference.GeoRefString);
        Assert.Equal(new[] { 10.5, -3, 1, 2, 90 }, new[] { read.X, read.Y, read.ScaleX, read.ScaleY, read.Rotation });
    }

    /// <summary>
    /// With fewer than five fields nothing is read, so X and ScaleX keep 0 and 1; with five fields,
    /// the values around an unparsable one are still read.
    /// </summary>
    [Theory]
    [InlineData("1 2 3", 0, 1)]
    [InlineData("1 x 3 4 5", 1, 3)]
    public void ShortOrBadStringsKeepDefaultsOrGiveZero(string text, double expectedX, double expectedScaleX)
    {
        var read = new GeoReference(text);
        Assert.Equal(expectedX, read.X);
        Assert.Equal(expectedScaleX, read.ScaleX);
    }
}
