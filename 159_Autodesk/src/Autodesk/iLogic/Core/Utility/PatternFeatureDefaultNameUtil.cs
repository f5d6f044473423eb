using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.iLogic.Core;
using Inventor;

namespace Autodesk.iLogic.Core.Utility
{
    // This class is used for handling non US-En default names for Patterns
    // Overview: The function GetLocalDefaultName takes in a string with an assumed default
    // name. The method breaks it down into two parts - a pattern type match (ex Rectangular Pattern), 
    // and a number (1). It then looks for the table of translations that contains the
    // pattern type match and gets the name for the user's current iLogic locale
    // from that table. If it finds a match, it combines the user's locale name and number
    // to return back to the caller.

    internal class PatternFeatureDefaultNameUtil
    {        
        /// <summary>
        /// Same scheme as the constraint tables, but these names are matched with no separator
        /// before the number, for example "Rectangular Pattern1".
        /// </summary>
        private static SortedDictionary<string, string> _rectPatternTranslations = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {"en-US", "Rectangular Pattern" },
            {"ja-JP", "矩形状パターン" },
            {"de-DE", "Rechteckige Anordnung" },
            {"cs-CZ", "Obdélníkové pole" },
            {"pt-BR", "Padrão retangular" },
            {"pl-PL", "Szyk prostokątny" },
            {"ru-RU", "Прямоугольный массив" },
            {"it-IT", "Serie rettangolare" },
            {"fr-FR", "Réseau rectangulaire" },
            {"es-ES", "Patrón rectangular" },
            {"ko-KR", "직사각형 패턴" },
            {"zh-TW", "矩形陣列" },
            {"zh-CN", "矩形阵列" },
            {"hu-HU", "Négyszögletes kiosztás" },
        };

        private static SortedDictionary<string, string> _circPatternTranslations = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {"en-US", "Circular Pattern" },
            {"ja-JP", "円形状パターン" },
            {"de-DE", "Runde Anordnung" },
            {"cs-CZ", "Kruhové pole" },
            {"pt-BR", "Padrão circular" },
            {"pl-PL", "Szyk kołowy" },
            {"ru-RU", "Круговой массив" },
            {"it-IT", "Serie circolare" },
            {"fr-FR", "Réseau circulaire" },
            {"es-ES", "Patrón circular" },
            {"ko-KR", "원형 패턴" },
            {"zh-TW", "環形陣列" },
            {"zh-CN", "环形阵列" },
            {"hu-HU", "Poláris kiosztás" },
        };

        private static SortedDictionary<string, string> _sketchDrivenPatternTranslations = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {"en-US", "Sketch Driven Pattern" },
            {"ja-JP", "スケッチ駆動パターン" },
            {"de-DE", "Skizzenbasierte Anordnung" },
            {"cs-CZ", "Pole řízené náčrtem" },
            {"pt-BR", "Padrão orientado a esboço" },
            {"pl-PL", "Szyk sterowany szkicem" },
            {"ru-RU", "Массив по эскизу" },
            {"it-IT", "Modello basato su schizzo" },
            {"fr-FR", "Réseau basé sur une esquisse" },
            {"es-ES", "Patrón del boceto de referencia" },
            {"ko-KR", "스케치 연계 패턴" },
            {"zh-TW", "草圖驅動式陣列" },
            {"zh-CN", "草图驱动的阵列" },
            {"hu-HU", "Vázlat alapú kiosztás" },
        };

        /// <summary>
        /// Search order for GetLocalDefaultName; the first table containing the name wins.
        /// </summary>
        private static SortedDictionary<string, string>[] _allDictionaries = new[]
        {
            _rectPatternTranslations,
            _circPatternTranslations,
            _sketchDrivenPatternTranslations,
        };

        /// <summary>
        /// Example: "Runde Anordnung2" becomes "Circular Pattern2" under en-US. Returns null when
        /// the input does not fit, the name is unknown, or the locale has no entry.
        /// </summary>
        internal static string GetLocalDefaultName(string inputName)
        {
            // The name part may not contain digits and the trailing part must be all digits, so a
            // space or colon before the number becomes part of the name and then fails the table
            // lookup.
            Regex regEx = new Regex(@"^(?<PattName>[^\d]+)(?<PattNumber>\d+)$");
            MatchCollection matches = regEx.Matches(inputName);
            if (matches.Count == 1)
            {
                string defaultName = matches[0].Groups["PattName"].Value;
                string defaultNumber = matches[0].Groups["PattNumber"].Value;
                
                foreach (var translations in _allDictionaries)
                {
                    foreach (KeyValuePair<string, string> translation in translations)
                    {
                        if (translation.Value.Equals(defaultName, StringComparison.OrdinalIgnoreCase))
                        {
                            string iLogicLocalized = null;
                            if (translations.TryGetValue(LanguageUtil.SystemLanguageName, out iLogicLocalized))
                            {
                                return iLogicLocalized + defaultNumber;
                            }
                            return null;
                        }
                    }
                }
            }

            return null;
        }

    }
}
