/*
 * Declares lookup and storage of dimension mapping settings, keyed by language and publisher and
 * optionally a version, plus default map strings for a named dimension on an href, and the list of
 * supported languages.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface ITakeoffDefaultMapping
    {
        IDictionary<string, string> GetDimensionMappingSettings(string strLanguage, string strPublisher);

        /// <summary>
        /// SaveSettings takes the same language, publisher and version keys as this overload.
        /// </summary>
        IDictionary<string, string> GetDimensionMappingSettings(string strLanguage, string strPublisher, string strVersion);

        IList<string> GetDefaultMapStrings(string dimensioName, string href);
        IList<string> GetDefaultMapStrings(string dimensioName, string href, string language);

        void SaveSettings(Dictionary<string, string> dimensionDic, string strLanguage, string strPublisher, string strVersion);

        ReadOnlyCollection<string> SupportedLanguages { get; }
    }
}
