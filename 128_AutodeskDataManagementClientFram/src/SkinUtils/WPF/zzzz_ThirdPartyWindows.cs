/*
 * Themes WPF windows and controls from XAML resource dictionaries, and defines settings objects
 * that callers fill in before showing find-and-replace, restriction and owned-window dialogs.
 * WPFThemeManager is a lazily created singleton that keeps one resource dictionary per theme. On
 * ApplyTheme it copies every entry of the dictionary for the current WinForms theme into the
 * target's resources, then passes that theme to the WPF theme provider and the text-box selection
 * helper. The settings classes validate their inputs as they are set and derive a few internal
 * values, such as the search type and whether all restrictions name one object.
 */
using System;

namespace Autodesk.DataManagement.Client.Framework.Forms.SkinUtils.WPF
{
    public class WPFThemeManager
    {
        public static WPFThemeManager Instance
        {
            get
            {
                // Creation is lazy and unlocked; the map it builds is tied to the creating
                // thread's dispatcher, which CheckThreadAccess accounts for.
                if (m_instance == null)
                {
                    m_instance = new WPFThemeManager();
                }

                return m_instance;
            }
        }

        public void Clear()
        {
            // This only drops the shared reference; the next Instance read builds a new manager
            // and reloads all three theme dictionaries.
            m_instance = null;
        }

        private WPFThemeManager()
        {
            ResetMap();
        }

        public void ApplyTheme(System.Windows.Window window)
        {
            // For a window that is already loaded, keys containing "Window" are skipped, so
            // window-level styles are applied only before the window loads; every other key is
            // always copied.
            ApplyTheme(window, key => !IsWindowStyle(key) || !window.IsLoaded);
        }

        public void ApplyTheme(System.Windows.Controls.Control userControl)
        {
            // User controls take every key of the theme.
            ApplyTheme(userControl, key => true);
        }

        private void ApplyTheme(System.Windows.Controls.Control userControl, Predicate<object> isKeyMustBeUpdated)
        {
            // This must run before copying, since resources bound to another thread's dispatcher
            // cannot be used here; the map is rebuilt if so.
            CheckThreadAccess();

            ApplyActionToThemeItem((key, themeResourceDictionary) =>
            {
                if (isKeyMustBeUpdated(key))
                {
                    // Assigning by key overwrites any entry with the same key in the control's own
                    // resources.
                    userControl.Resources[key] = themeResourceDictionary[key];
                }
            }, WinFormsTheme.Instance.CurrentTheme);

            // This runs even when the current theme has no dictionary in the map and nothing was
            // copied.
            Controls.WPF.Utilities.ActiveThemeProvider.Instance.CurrentTheme = WinFormsTheme.Instance.CurrentTheme;
            Controls.WPF.Utilities.TextBoxSelectionCustomizer.Instance.ConfigureAppToUpdateTextBoxSelectionColor();
        }

        private void ResetMap()
        {
            // Each dictionary loads its XAML from a pack URI into this assembly; for example, the
            // Dark theme resolves to .../SkinUtils/WPF/Themes/DarkTheme.xaml.
            m_themeNameToResourceMap = new System.Collections.Generic.Dictionary<Theme, System.Windows.ResourceDictionary>
                                            {
                                                { Theme.Default, new System.Windows.ResourceDictionary { Source = GetThemeUri(DefaultThemeResourceFileName) } },
                                                { Theme.Dark, new System.Windows.ResourceDictionary { Source = GetThemeUri(DarkThemeResourceFileName) } },
                                                { Theme.Light, new System.Windows.ResourceDictionary { Source = GetThemeUri(LightThemeResourceFileName) } }
                                            };
        }

        private void CheckThreadAccess()
        {
            foreach (var resourceDictionary in m_themeNameToResourceMap)
            {
                // Only the first resource that is a DispatcherObject with a dispatcher is checked;
                // it stands for the whole map, and either outcome ends the check.
                foreach (System.Collections.DictionaryEntry keyValuePair in resourceDictionary.Value)
                {
                    var resource = keyValuePair.Value as System.Windows.Threading.DispatcherObject;
                    if (resource != null && resource.Dispatcher != null)
                    {
                        if (resource.Dispatcher.CheckAccess())
                        {
                            return;
                        }

                        // The existing dictionaries belong to another thread, so all three are
                        // recreated on the calling thread.
                        ResetMap();
                        return;
                    }
                }
            }
        }

        private bool IsWindowStyle(object key)
        {
            // This is a plain, case-sensitive substring match on the key's text, so any key whose
            // ToString contains "Window", such as "MainWindowStyle", counts.
            return key.ToString().Contains(windowComponentsKeyWord);
        }

        private void ApplyActionToThemeItem(Action<object, System.Windows.ResourceDictionary> actionToApply, Theme theme)
        {
            System.Windows.ResourceDictionary themeResourceDictionary;

            // A theme outside the map leaves the action uncalled.
            if (m_themeNameToResourceMap.TryGetValue(theme, out themeResourceDictionary))
            {
                foreach (var key in themeResourceDictionary.Keys)
                {
                    actionToApply(key, themeResourceDictionary);
                }
            }
        }

        private System.Uri GetThemeUri(string resourceFileNameWithoutExtention)
        {
            return new System.Uri(string.Format(pathToResourceFiles, resourceFileNameWithoutExtention));
        }

        private const string pathToResourceFiles = "pack://application:,,,/Autodesk.DataManagement.Client.Framework.Forms;component/SkinUtils/WPF/Themes/{0}.xaml";
        private const string windowComponentsKeyWord = "Window";
        private const string DarkThemeResourceFileName = "DarkTheme";
        private const string DefaultThemeResourceFileName = "DefaultTheme";
        private const string LightThemeResourceFileName = "LightTheme";

        private static WPFThemeManager m_instance;
        private System.Collections.Generic.IDictionary<Theme, System.Windows.ResourceDictionary> m_themeNameToResourceMap;
    }
}

namespace Autodesk.DataManagement.Client.Framework.Forms.Settings
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    [System.ComponentModel.Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public class FindAndReplaceSettings
    {
        public enum SearchTypes
        {
            Default,
            Find,
            Replace,
            NamingSchemeChange,
        }

        public FindAndReplaceSettings(
            Dictionary<string, Interfaces.IFindAndReplaceProvider> providers,
            SearchTypes searchType = SearchTypes.Default)
        {
            // This sets CurrentProvider first, since the Default search type is resolved from it.
            UpdateProviders(providers);

            if (searchType == SearchTypes.Default)
            {
                // Default becomes Replace when the current provider supports replacing, and Find
                // otherwise.
                SearchType = CurrentProvider.IsReplaceSupported ? SearchTypes.Replace : SearchTypes.Find;
            }
            else
            {
                SearchType = searchType;
            }
        }

        public void UpdateProviders(Dictionary<string, Interfaces.IFindAndReplaceProvider> providers)
        {
            if (providers == null)
            {
                throw new ArgumentNullException("providers");
            }

            // The first entry in enumeration order becomes CurrentProvider, so it alone is
            // required to be non-null.
            if (!providers.Any() || providers.First().Value == null)
            {
                throw new ArgumentException("providers");
            }

            Providers = providers;
            CurrentProvider = providers.First().Value;
        }

        public Dictionary<string, Interfaces.IFindAndReplaceProvider> Providers { get; private set; }

        public Interfaces.IFindAndReplaceProvider CurrentProvider { get; set; }

        /// <summary>
        /// The constructor fixes this value; UpdateProviders does not recompute it when the
        /// providers change.
        /// </summary>
        public SearchTypes SearchType { get; private set; }

        public string OptionsLabel { get; set; }

        public System.Windows.Forms.Form MainForm { get; set; }
    }
    public class ShowRestrictionsSettings
    {
        public enum IconType
        {
            Error,
            Warning,
            Info
        }

        public ShowRestrictionsSettings(string caption, IconType icon)
        {
            Caption = caption;
            Icon = icon;
            ShowDetailsArea = false;
        }

        public void SetDescription(string singular, string multiple = null)
        {
            if (String.IsNullOrEmpty(singular))
            {
                throw new ArgumentNullException("singular");
            }

            try  // will fail if too many format items
            {
                // Formatting with one argument accepts only the placeholder {0}; a {1} or
                // malformed braces throw, and the error is rewrapped as an ArgumentException.
                String.Format(singular, "test value");
            }
            catch (System.FormatException ex)
            {
                throw new ArgumentException("Format error in singular description string.", ex);
            }

            SingleObjectDescription = singular;
            // Without a plural form, the singular text is used for several objects too.
            MultipleObjectDescription = String.IsNullOrEmpty(multiple) ? singular : multiple;
        }

        public void AllowContinuation(string continueQuestion, bool allowCancel = false)
        {
            ContinuationQuestion = continueQuestion;
            Buttons = allowCancel ? ButtonConfiguration.YesNoCancel : ButtonConfiguration.YesNo;
        }

        public void AllowOverride(string overrideCheckboxLabel, string overrideQuestion = null, bool checkboxChecked = false)
        {
            OverrideAllowed = true;
            OverrideEnabled = checkboxChecked;
            OverrideCheckboxLabel = overrideCheckboxLabel;
            OverrideQuestion = overrideQuestion;
        }

        public void AddRestriction(Framework.Currency.Restriction restriction)
        {
            if (restriction == null)
            {
                throw new ArgumentNullException("restriction");
            }

            // The loop compares the new restriction's name with every stored one, itself included,
            // so the flag reflects the whole list: adding "A" then "A" keeps a single object named
            // "A", and a later "B" clears it to empty.
            m_restrictions.Add(restriction);
            var first = true;
            foreach (var i in Restrictions)
            {
                if (!restriction.RestrictedObjectName.Equals(i.RestrictedObjectName))
                {
                    first = false;
                    break;
                }
            }

            SingleRestrictedObject = first;
            if (first)
            {
                SingleRestrictedObjectName = restriction.RestrictedObjectName;
            }
            else
            {
                SingleRestrictedObjectName = String.Empty;
            }
        }

        internal bool SingleRestrictedObject;
        internal string SingleRestrictedObjectName;
        internal string Caption { get; set; }

        internal IconType Icon { get; set; }

        internal string SingleObjectDescription { get; set; }

        internal string MultipleObjectDescription { get; set; }

        internal string ContinuationQuestion { get; set; }

        internal string OverrideQuestion { get; set; }

        internal string OverrideCheckboxLabel { get; set; }

        internal enum ButtonConfiguration : int
        {
            Close,
            YesNo,
            YesNoCancel
        }

        internal bool OverrideAllowed;
        internal bool OverrideEnabled;
        /// <summary>
        /// This stays Close, the enum's zero value, unless AllowContinuation picks YesNo or
        /// YesNoCancel.
        /// </summary>
        internal ButtonConfiguration Buttons;

        public IEnumerable<Framework.Currency.Restriction> Restrictions => m_restrictions;

        public string GridLabel { get; set; }

        public string RestrictedObjectNameColumnCaption { get; set; }

        public string RestrictionColumnCaption { get; set; }

        public string ReasonColumnCaption { get; set; }

        public bool ShowDetailsArea { get; set; }

        private List<Framework.Currency.Restriction> m_restrictions = new List<Framework.Currency.Restriction>();
    }
    public class WindowSettings
    {
        public enum ParentType
        {
            NoParent,
            UseCurrentlyActiveWindow,
            UseSpecificWindow,
            WindowsFormsControl,
        }

        public WindowSettings()
        {
            ParentAlgorithm = ParentType.UseCurrentlyActiveWindow;
            // By default the parent choice is the currently active window, with no handle held.
            ParentWindowHandle = IntPtr.Zero;
        }

        public ParentType ParentAlgorithm { get; private set; }

        public IntPtr ParentWindowHandle { get; private set; }

        public void SetParent(ParentType alg)
        {
            // This overload passes a zero handle, so it never throws.
            SetParent(alg, IntPtr.Zero);
        }

        public void SetParent(ParentType alg, IntPtr parent)
        {
            // A handle is accepted only with UseSpecificWindow or WindowsFormsControl (the handle of a
            // WinForms control that becomes the owner), but UseSpecificWindow with a zero
            // handle is not rejected.
            if (parent != IntPtr.Zero && alg != ParentType.UseSpecificWindow && alg != ParentType.WindowsFormsControl)
            {
                throw new InvalidOperationException("If a parent is specified, the UseSpecificAlgorithm parent type must be used");
            }

            ParentAlgorithm = alg;
            ParentWindowHandle = parent;
        }
    }
}
