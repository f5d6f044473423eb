/*
 * Works out the running application's language once, in two forms: a lowercase three-letter
 * Windows language code, and a culture name such as "de-DE". The default-name utilities use the
 * culture name as a table key. Either property triggers the load on its first read. The result
 * stays cached for the life of the process, including the English fallback used when no
 * application is available.
 */
using Autodesk.iLogic.Core;
using System;
using System.Globalization;

namespace Autodesk.iLogic.Core.Utility
{
    // This class is used for getting the user's current language

    internal class LanguageUtil
    {
        private static string _systemLanguage = null;
        private static string _systemLanguageName = null;

        internal static string SystemLanguageName
        {
            get
            {
                // Both properties test _systemLanguage, because LoadLanguage always sets both
                // fields together.
                if (_systemLanguage == null)
                {
                    LoadLanguage();
                }
                return _systemLanguageName;
            }
        }

        internal static string SystemLanguage
        {
            get
            {
                if (_systemLanguage == null)
                {
                    LoadLanguage();
                }
                return _systemLanguage;
            }
        }

        private static void LoadLanguage()
        {
            Inventor.Application app = iLogicCentral.Instance.Application;
            if (app == null)
            {
                _systemLanguage = "eng";
                _systemLanguageName = "en-US";
                return;
            }

            CultureInfo cultInfo = new CultureInfo(app.Locale);
            string lang = cultInfo.ThreeLetterWindowsLanguageName.ToLower();
            // US English reports "ENU", which is lowered and then folded into "eng" so that it
            // matches the fallback code.
            if (lang == "enu")
            {
                lang = "eng";
            }
            _systemLanguage = lang;
            _systemLanguageName = cultInfo.Name;
        }
    }
}
