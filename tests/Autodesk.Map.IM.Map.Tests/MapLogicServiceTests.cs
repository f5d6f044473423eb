/*
 * Tests that MapLogicService refuses a null connection, and the messages NoTemplateException
 * builds with and without a template name.
 */
using System;
using Autodesk.Map.IM.Map;
using Xunit;

public class MapLogicServiceTests
{
    [Fact]
    public void CreatingAMapLogicNeedsAConnection()
    {
        Assert.Throws<ArgumentNullException>(() => MapLogicService.GetInstance().CreateMapLogic(null, null));
    }

    [Fact]
    public void MissingTemplateMessageNamesTheTemplateOrFallsBackToTheUnknownOne()
    {
        var named = new NoTemplateException("Water");
        Assert.True(named.IsTemplateNameValid);
        Assert.EndsWith(": Water", named.Message);
        Assert.StartsWith("Drawing template is missing", named.Message);

        // Without a name, IsTemplateNameValid is false but Template still holds a non-empty value.
        var unnamed = new NoTemplateException();
        Assert.False(unnamed.IsTemplateNameValid);
        Assert.False(string.IsNullOrEmpty(unnamed.Template));
        // The two messages differ only by the ": Water" suffix, so both start with the same
        // leading text.
        Assert.Equal(named.Message, unnamed.Message + ": Water");
    }
}
