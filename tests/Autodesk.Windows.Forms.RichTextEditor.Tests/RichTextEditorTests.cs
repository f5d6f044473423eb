/*
 * Checks a rich text editor control that converts between MText format codes and RTF. MText that
 * is set shows as formatted text with plain text behind it, and RTF reads back as MText with its
 * codes. Heights scale to RTF point sizes under any culture, and malformed MText is ignored. It
 * also checks a parser that splits a Concat expression into its fields or reports why it can't.
 * Each editor is disposed by its using block.
 */
using System.Globalization;
using System.Linq;
using System.Threading;
using Autodesk.Windows.Forms.RichTextEditor;
using Xunit;

public class RichTextEditorTests
{
    [Fact]
    public void MTextIsShownAsFormattedText()
    {
        using (var editor = new RichTextEditor())
        {
            // The braces scope a font code with bold on to "Bold" only, and the codes themselves
            // don't reach the plain text.
            editor.MText = @"{\fArial|b1|i0|c0|p34;Bold} plain";
            // The control's plain text can end with a newline, so that is trimmed before
            // comparing.
            Assert.Equal("Bold plain", editor.PlainText.TrimEnd('\n'));
        }
    }

    [Fact]
    public void RtfIsReadBackAsMTextWithItsFormatCodes()
    {
        using (var editor = new RichTextEditor())
        {
            editor.RTFText = @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0\fs20 Hello \b World\b0}";
            string mtext = editor.MText;
            // Before "Hello" the font code says bold off, after it a later code turns bold on for
            // "World", and "World" is the last run, so nothing follows it.
            Assert.Contains("|b0|", mtext.Substring(0, mtext.IndexOf("Hello")));
            Assert.Contains("|b1|", mtext.Substring(mtext.IndexOf("Hello")));
            Assert.EndsWith("World", mtext);
        }
    }

    [Fact]
    public void MTextWithAnUnendedFormatCodeLeavesTheContent()
    {
        using (var editor = new RichTextEditor())
        {
            editor.PlainText = "before";
            // Without its closing semicolon the code is unended, so the assignment leaves the
            // earlier text "before" as it was.
            editor.MText = @"\fArial|b1 text";
            Assert.Equal("before", editor.PlainText.TrimEnd('\n'));
        }
    }

    [Fact]
    public void EmptyContentGivesEmptyMText()
    {
        using (var editor = new RichTextEditor())
        {
            // An editor holding no text gives an empty string, not null.
            Assert.Equal("", editor.MText);
        }
    }

    [Fact]
    public void AnAbsoluteHeightIsScaledToPoints()
    {
        using (var editor = new RichTextEditor())
        {
            // the default scale 140 makes height 0.1 a 14 pt font, \fs28 in half-points
            editor.MText = @"\H0.1;Big";
            Assert.Matches(@"\\fs28\D", editor.RTFText);
        }
    }

    [Fact]
    public void AnUnderlineCodeAppliesToTheAccentedLetterAfterIt()
    {
        using (var editor = new RichTextEditor())
        {
            // The underline code has to carry over to the non-ASCII letter e with acute accent
            // that follows it.
            editor.MText = "\\L\u00e9";
            Assert.Contains(@"\ul", editor.RTFText);
        }
    }

    [Fact]
    public void HeightFactorsUseAPointUnderACommaCulture()
    {
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        // German culture writes decimals with a comma, and these checks show that heights are
        // still read and written with a point.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            using (var editor = new RichTextEditor())
            {
                // 8 pt is \fs16; 2.5 times that is \fs40
                editor.MText = @"\H2.5x;A";
                // The \D after the size keeps a longer number such as \fs400 from matching.
                Assert.Matches(@"\\fs40\D", editor.RTFText);

                editor.RTFText = @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0\fs20 Hello}";
                // The height factor written back out from RTF takes the form of digits, an
                // optional point and fraction, then x and a semicolon.
                Assert.Matches(@"\\H\d+(\.\d+)?x;", editor.MText);
            }
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ConcatExpressionIsSplitIntoItsFields()
    {
        var parser = new FdoConcatExprParser("Concat(Name, ' - ', Id)");
        Assert.Equal(ParseError.pe_Ok, parser.Status);
        // Fields keep their surrounding spaces, so they are trimmed here, and the quoted literal
        // keeps its quotes.
        Assert.Equal(new[] { "Name", "' - '", "Id" }, parser.Fields.Select(f => f.Trim()).ToArray());
    }

    [Theory]
    [InlineData("Join(Name, Id)", ParseError.pe_InvalidInput)]
    [InlineData("", ParseError.pe_InvalidInput)]
    [InlineData("Concat(Name, Id", ParseError.pe_InvalidNumber)]
    public void MalformedConcatExpressionsAreRejected(string expression, ParseError expected)
    {
        // A wrong function name and empty input both report pe_InvalidInput, while a missing
        // closing parenthesis reports pe_InvalidNumber.
        var parser = new FdoConcatExprParser(expression);
        Assert.Equal(expected, parser.Status);
        // On each of these errors Fields stays null, so Status is what to check before reading
        // Fields.
        Assert.Null(parser.Fields);
    }
}
