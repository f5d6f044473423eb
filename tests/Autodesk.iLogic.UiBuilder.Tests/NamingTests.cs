/*
 * Pins down how ItemNameRegistry builds unique names: the suffix format, case handling, blank
 * input and forced suffixes.
 */
using Autodesk.iLogic.UiBuilder;
using Xunit;

public class NamingTests
{
    [Fact]
    public void UniqueNameAddsSuffixesIgnoringCase()
    {
        var registry = new ItemNameRegistry();
        registry.AddName("Width");
        Assert.Equal("Box", registry.UniqueName("Box"));
        // Box was registered when it was returned, and the clash check ignores case, so box gets
        // _1.
        Assert.Equal("box_1", registry.UniqueName("box"));
        Assert.Equal("WIDTH_1", registry.UniqueName("WIDTH"));
    }

    [Theory]
    [InlineData("", "_1")]
    [InlineData("   ", "_1")]
    public void BlankBaseNameAlwaysGetsSuffix(string baseName, string expected)
    {
        // A blank or all-space base is not kept, so only the suffix comes back.
        Assert.Equal(expected, new ItemNameRegistry().UniqueName(baseName));
    }

    [Fact]
    public void ForcedSuffixStartsAtStartIndex()
    {
        var registry = new ItemNameRegistry(" ", 1, true);
        // Tab 1 then Tab 2 show the space separator, numbering from 1, and a suffix added even to
        // a free name.
        Assert.Equal("Tab 1", registry.UniqueName("Tab"));
        Assert.Equal("Tab 2", registry.UniqueName("Tab"));
    }
}
