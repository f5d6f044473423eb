/*
 * This Oracle variant of the placeholder label query adds FROM DUAL, because Oracle requires a
 * FROM clause.
 */
using Autodesk.Map.IM.Plot.Data.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Data.Model;

public class Version30000Oracle : Version30000
{
  [NotNull]
  protected override string GetPlaceholderLabelSelect()
  {
    return $"SELECT '{Resources.text_UseTBVariable?.Replace("'", "''")}' FROM DUAL";
  }
}
