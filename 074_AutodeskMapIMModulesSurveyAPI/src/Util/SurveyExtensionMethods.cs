using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Survey.API.Util
{
  /// <summary>
  /// Contains general extension methods used in the Survey API
  /// </summary>
  internal static class SurveyExtensionMethods
  {
    /// <summary>
    /// Gets the settings for the od tb connection
    /// </summary>
    [NotNull]
    public static SurveySettings Settings([NotNull] this TBConnection connection)
    {
      // This is an extension method, so the explicit check is needed to throw
      // ArgumentNullException on a null receiver.
      if (connection == null) throw new ArgumentNullException("connection");

      return SurveySettings.GetSettings(connection);
    }
  }
}
