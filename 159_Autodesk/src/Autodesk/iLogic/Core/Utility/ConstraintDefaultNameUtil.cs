/*
 * Converts an assembly constraint name in one language's default form, such as "Mate:1", into the
 * same default name for the application's current locale. FindConstraint uses that conversion as a
 * fallback when the name as written cannot be looked up. Nine static tables each hold one
 * constraint type's default word per locale key. GetLocalDefaultName reads
 * LanguageUtil.SystemLanguageName to pick the target word from the table that contains the input
 * word.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Autodesk.iLogic.Core.Utility
{
    // This class is used for handling non US-En default names for Constraints
    // Overview: The function GetLocalDefaultName takes in a string with an assumed default
    // name. The method breaks it down into two parts - a constraint type match (ex Mate), 
    // and a number (1). It then looks for the table of translations that contains the
    // constraint type match and gets the name for the user's current iLogic locale
    // from that table. If it finds a match, it combines the user's locale name and number
    // to return back to the caller.

    internal class ConstraintDefaultNameUtil
    {

        /// <summary>
        /// Keys are locale names compared ignoring case, so the SystemLanguageName lookup is
        /// case-insensitive. Values are only matched against input and are never used as keys. A
        /// key with a suffix such as -2019RTM adds another spelling that is recognized on input.
        /// Its value is returned only when SystemLanguageName equals that exact key. Two locales
        /// may share a value, as pt-BR and it-IT do here.
        /// </summary>
        private static SortedDictionary<string, string> _mateTranslations = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {"en-US", "Mate" },
            {"ja-JP", "メイト" },
            {"de-DE", "Passend" },
            {"cs-CZ", "Proti sobě" },
            {"pt-BR", "Coincidente" },
            {"pl-PL", "Zestawiające" },
            {"pl-PL-2019RTM", "Zestawiający" },
            {"ru-RU", "Совмещение" },
            {"it-IT", "Coincidente" },
            {"fr-FR", "Placage" },
            {"es-ES", "Coincidencia" },
            {"ko-KR", "메이트" },
            {"zh-TW", "貼合" },
            {"zh-CN", "配合" },
        };

        /// <summary>
        /// pt-BR-2022 adds a second Portuguese spelling that is recognized on input. A pt-BR user
        /// still gets "Alinhamento", because TryGetValue looks up "pt-BR".
        /// </summary>
        private static SortedDictionary<string, string> _flushTranslations = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {"en-US", "Flush" },
            {"ja-JP", "フラッシュ" },
            {"de-DE", "Fluchtend" },
            {"cs-CZ", "Stejný směr" },
            {"pt-BR", "Alinhamento" },
            {"pt-BR-2022", "Alinhado" },
            {"pl-PL", "Równoległe" },
            {"pl-PL-2019RTM", "Równoległy" },
            {"ru-RU", "Заподлицо" },
            {"it-IT", "Allineato" },
            {"fr-FR", "Affleurement" },
            {"es-ES", "Nivelación" },
            {"ko-KR", "플러쉬" },
            {"zh-TW", "齊平" },
            {"zh-CN", "表面齐平" },
        };

        private static SortedDictionary<string, string> _angleTranslations = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {"en-US", "Angle" },
            {"ja-JP", "角度" },
            {"de-DE", "Winkel" },
            {"cs-CZ", "Úhel" },
            {"pt-BR", "Ângulo" },
            {"pl-PL", "Kątowe" },
            {"pl-PL-2019RTM", "Kąt" },
            {"ru-RU", "Угол" },
            {"it-IT", "Angolo" },
            {"fr-FR", "Angle" },
            {"es-ES", "Ángulo" },
            {"ko-KR", "각도" },
            {"zh-TW", "角度" },
            {"zh-CN", "角度" },
        };

        private static SortedDictionary<string, string> _tangentTranslations = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {"en-US", "Tangent" },
            {"ja-JP", "正接" },
            {"de-DE", "Tangential" },
            {"cs-CZ", "Tečnost" },
            {"pt-BR", "Tangente" },
            {"pl-PL", "Styczny" },
            {"ru-RU", "Касательность" },
            {"it-IT", "Tangente" },
            {"fr-FR", "Tangente" },
            {"es-ES", "Tangente" },
            {"ko-KR", "접선" },
            {"zh-TW", "相切" },
            {"zh-CN", "相切" },
        };

        private static SortedDictionary<string, string> _insertTranslations = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {"en-US", "Insert" },
            {"ja-JP", "挿入" },
            {"de-DE", "Einfügen" },
            {"cs-CZ", "Vložit" },
            {"pt-BR", "Inserir" },
            {"pl-PL", "Wstawiające" },
            {"pl-PL-2019RTM", "Wstaw" },
            {"ru-RU", "Вставка" },
            {"it-IT", "Inserimento" },
            {"it-IT-2019RTM", "Perno/foro" },
            {"fr-FR", "Logement"},
            {"es-ES", "Insertar" },
            {"ko-KR", "삽입" },
            {"zh-TW", "插入" },
            {"zh-CN", "插入" },
        };

        /// <summary>
        /// ru-RU and ru-RU-2019RTM hold different words. Both are recognized on input, and a ru-RU
        /// user gets the ru-RU value.
        /// </summary>
        private static SortedDictionary<string, string> _rotationTranslations = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {"en-US", "Rotation" },
            {"ja-JP", "回転" },
            {"de-DE", "Drehung" },
            {"cs-CZ", "Rotace" },
            {"pt-BR", "Rotação" },
            {"pl-PL", "Obrót" },
            {"ru-RU", "ЗубчПер"},
            {"ru-RU-2019RTM", "Направление навивки"},
            {"it-IT", "Rotazione" },
            {"fr-FR", "Rotation" },
            {"es-ES", "Rotación" },
            {"ko-KR", "회전" },
            {"zh-TW", "旋轉" },
            {"zh-CN", "转动" },
        };

        /// <summary>
        /// These values contain a slash but no digits, so a whole value such as
        /// "Drehung/Translation" fits the name group of the pattern in GetLocalDefaultName.
        /// </summary>
        private static SortedDictionary<string, string> _rotationTranslationTranslations = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {"en-US", "Rotation/Translation" },
            {"ja-JP", "回転/移動" },
            {"de-DE", "Drehung/Translation"},
            {"cs-CZ", "Rotace/Posunutí"},
            {"pt-BR", "Rotação/Translação"},
            {"pl-PL", "Obrót/przesunięcie"},
            {"ru-RU", "РеечПер"},
            {"it-IT", "Rotazione/Traslazione" },
            {"fr-FR", "Rotation/Translation"},
            {"es-ES", "Rotación/Traslación"},
            {"ko-KR", "회전/변환"},
            {"zh-TW", "旋轉/轉換"},
            {"zh-CN", "转动/平动"},
        };

        private static SortedDictionary<string, string> _transitionalTranslations = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {"en-US", "Transitional" },
            {"ja-JP", "タッチ" },
            {"de-DE", "Übergang" },
            {"cs-CZ", "Přechodová" },
            {"pt-BR", "Transicional" },
            {"pl-PL", "Przejściowe" },
            {"pl-PL-2019RTM", "Przejściowy" },
            {"ru-RU", "Обкатка" },
            {"it-IT", "Transitorio" },
            {"fr-FR", "Transition" },
            {"es-ES", "Transicional" },
            {"ko-KR", "전이" },
            {"zh-TW", "轉移" },
            {"zh-CN", "过渡" },
        };

        private static SortedDictionary<string, string> _symmetryTranslations = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {"en-US", "Symmetry" },
            {"ja-JP", "対称度" },
            {"de-DE", "Symmetrie" },
            {"cs-CZ", "Souměrnost" },
            {"pt-BR", "Simetria" },
            {"pl-PL", "Symetria" },
            {"ru-RU", "Симметрия" },
            {"ru-RU-2019RTM", "Допуск симметричности" },
            {"it-IT", "Simmetria" },
            {"fr-FR", "Symétrie" },
            {"es-ES", "Simetría" },
            {"ko-KR", "대칭" },
            {"zh-TW", "對稱" },
            {"zh-CN", "对称" },               
        };

        /// <summary>
        /// Returns the locale-specific default name, or null in three cases: the input is not
        /// name:digits, no table holds the name, or the matching table has no entry for the current
        /// locale. For example, with SystemLanguageName "de-DE", "Mate:3" splits into "Mate" and
        /// "3". "Mate" is found in the mate table, so the result is "Passend:3". With "en-US",
        /// "Passend:3" turns back into "Mate:3". "Mate3" has no colon and yields null.
        /// </summary>
        internal static string GetLocalDefaultName(string inputName)
        {
            // The name group may itself contain colons, so it ends at the last colon that is
            // followed only by digits: "A:B:12" gives name "A:B" and number "12". Because of the
            // anchors, the whole input matches at most once, so Count is 0 or 1. An empty string
            // does not match.
            Regex regEx = new Regex(@"^(?<ConstName>[^\d]+):(?<ConstNumber>\d+)$");
            MatchCollection matches = regEx.Matches(inputName);
            if (matches.Count == 1)
            {
                string defaultName = matches[0].Groups["ConstName"].Value;
                string defaultNumber = matches[0].Groups["ConstNumber"].Value;
                
                SortedDictionary<string, string>[] translationsList = new[]
                {
                    _mateTranslations,
                    _flushTranslations,
                    _angleTranslations,
                    _tangentTranslations,
                    _insertTranslations,
                    _rotationTranslations,
                    _rotationTranslationTranslations,
                    _transitionalTranslations,
                    _symmetryTranslations
                };
                
                // Tables are searched in array order, and the first table that holds the name
                // decides the result.
                foreach(var translations in translationsList)
                {
                    foreach(KeyValuePair<string, string> translation in translations)
                    {
                        // A value from any locale matches, not only the current one, and case is
                        // ignored, so "mate:2" is accepted. "Angle" is both the en-US and the
                        // fr-FR value, which does not matter because only the table is used.
                        if (translation.Value.Equals(defaultName, StringComparison.OrdinalIgnoreCase))
                        {
                            string iLogicLocalized = null;
                            if (translations.TryGetValue(LanguageUtil.SystemLanguageName, out iLogicLocalized))
                            {
                                // The digits are joined as text, so leading zeros survive:
                                // "Mate:007" becomes "Passend:007".
                                return iLogicLocalized + ":" + defaultNumber;
                            }
                            // Once a table has claimed the name, the search stops. A missing
                            // locale entry returns null here instead of trying later tables.
                            return null;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the constraint stored under the given name, or else under its locale
        /// translation, or else null. Exceptions from either indexer lookup or from
        /// GetLocalDefaultName are swallowed by the catch blocks. That includes a null name
        /// reaching Regex.Matches, which throws ArgumentNullException. Callers therefore get a
        /// constraint or null instead of an exception.
        /// </summary>
        internal static Inventor.AssemblyConstraint FindConstraint(Inventor.AssemblyComponentDefinition compDef, string constraintName)
        {
            try
            {
                // Try the constraint name the user passed in first, in case it's not a non-English default name.
                return compDef.Constraints[constraintName];
            }
            catch
            {
                try
                {
                    // Figure out what non-English default name the user's trying to find,
                    // then search for it in the constraint list.
                    if (GetLocalDefaultName(constraintName) is string localDefaultName)
                    {
                        return compDef.Constraints[localDefaultName];
                    }
                }
                catch
                {
                }
            }
            return null;
        }
    }
}
