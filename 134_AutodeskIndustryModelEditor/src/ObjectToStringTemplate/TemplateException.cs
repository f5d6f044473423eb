/*
 * Reports a failure that occurred while filling a template tag. It keeps the template and the tag,
 * and builds an extended message that shows the line containing the failing tag, with carets under
 * it and its line and column.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;

namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate
{
  [Serializable()]
  public class TemplateException : ApplicationException
  {
    public Template Template
    {
      get { return template; }
    }

    public int ContentIndex
    {
      get { return contentIndex; }
    }

    public int Length
    {
      get { return length; }
    }
    public TemplateTagElement TagElement
    {
      get { return tagElement; }
    }

    /// <summary>
    /// Holds the multi-line report, while Message keeps only the plain text passed in.
    /// </summary>
    public string MessageExtended
    {
      get { return extendedMessage; }
    }
    private readonly Template template;
    private readonly int contentIndex, length;
    private readonly TemplateTagElement tagElement;
    protected string extendedMessage;

    protected TemplateException()
    {
    }

    protected TemplateException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    internal TemplateException(string message, Template template, TemplateTagElement tagElement, Exception innerException)
      : base(message, innerException)
    {
      this.tagElement = tagElement;
      this.template = template;
      // The tag's start offset and total length in Content locate the failing span and set the
      // number of carets.
      contentIndex = tagElement.StartIndex;
      length = tagElement.LengthTotal;

      StringBuilder sb = new StringBuilder();
      if (!String.IsNullOrEmpty(message))
      {
        sb.AppendLine(message);
      }
      MatchCollection creMatches;
      sb.AppendFormat("Template: {0}", this.Template.GetFullPath()).AppendLine();
      sb.AppendFormat("Tag: [{0}]", tagElement.FullTagElement).AppendLine();
      // Searching right to left makes the first match the last line break before the tag, and its
      // end is where the failing line starts.
      creMatches = Regex.Matches(template.Content.Substring(0, contentIndex), @"(\r\n|\n\r|\n|\r)", RegexOptions.Compiled | RegexOptions.RightToLeft);
      MatchCollection matchesNewlinesAfterError = Regex.Matches(template.Content.Substring(contentIndex), @"(\r\n|\n\r|\n|\r)", RegexOptions.Compiled);
      var startIndexNewLine = 0;
      if (creMatches.Count > 0)
      {
        startIndexNewLine = creMatches[0].Index + creMatches[0].Length;
      }
      var endIndexNewLine = template.Content.Length;
      if (matchesNewlinesAfterError.Count > 0)
      {
        // The first line break after the tag is found in the remaining text, so contentIndex is
        // added to turn it into an offset in the whole content.
        endIndexNewLine = matchesNewlinesAfterError[0].Index + contentIndex;
      }
      sb.AppendLine(template.Content.Substring(startIndexNewLine, endIndexNewLine - startIndexNewLine));
      // Every character except tabs becomes a space, so the carets line up under the tag even on
      // tab-indented lines.
      string lineTillError = Regex.Replace(template.Content.Substring(startIndexNewLine, contentIndex - startIndexNewLine), @"[^\t]", " ");
      sb.Append(lineTillError);
      sb.Append("".PadRight(length, '^'));
      creMatches = Regex.Matches(template.Content.Substring(0, contentIndex), @"(\r\n|\n\r|\n|\r)", RegexOptions.Compiled | RegexOptions.RightToLeft);
      // The line is the number of breaks before the tag plus one, and the column is zero-based.
      // For "ab\ncd[x]" with the tag at 5 and length 3, this gives "cd[x]", then two spaces and
      // "^^^", then " -> (2, 2)".
      sb.AppendFormat(" -> ({0}, {1})", creMatches.Count + 1, contentIndex - startIndexNewLine);
      this.extendedMessage = sb.ToString();
    }
  }
}
