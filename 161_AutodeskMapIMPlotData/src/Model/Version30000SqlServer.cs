/*
 * This SQL Server variant of the placeholder label query is a bare SELECT of the quote-escaped
 * resource text.
 */
using Autodesk.Map.IM.Plot.Data.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Data.Model;

public sealed class Version30000SqlServer : Version30000
{
  [NotNull]
  protected override string GetPlaceholderLabelSelect()
  {
    return $"SELECT '{Resources.text_UseTBVariable?.Replace("'", "''")}'";
  }
}
