/*
 * Applies DevExpress skins and matching colors to WinForms control trees, and keeps the active
 * theme's colors in shared static state. WinFormsTheme is a lazily built singleton: its
 * constructor registers the custom skins, maps each Theme to a skin name, reads the saved theme
 * and fills ThemeState. Switching themes sets the current scheme, refreshes ThemeState from the
 * chosen skin and then walks the controls. DevExpress controls get the skin through their
 * look-and-feel, and other controls get ThemeState colors. Many ThemeState getters read
 * WinFormsTheme.Instance, so touching them builds the singleton. The DisableTheme and NavPaneTree
 * attributes let control classes opt out or mark a navigation-pane tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;

namespace Autodesk.DataManagement.Client.Framework.Forms.SkinUtils
{
    public class WinFormsTheme
    {
        /// <summary>
        /// Raised at the end of ApplyMainFormTheme and of ApplyThemeAddin, with null event args.
        /// </summary>
        public event EventHandler OnApplyTheme;
        /// <summary>
        /// Raised only from ApplyMainFormTheme, before any control is re-themed.
        /// </summary>
        public event EventHandler OnPreApplyTheme;
        /// <summary>
        /// Persists the chosen Theme as an int in the application preferences, under the category
        /// and property names below.
        /// </summary>
        public static class SkinSetting
        {
            public const string CATEGORY = "Explorer Options";
            public const string PROPERTY = "CurrentSkin";
            /// <summary>
            /// Reads or writes the preference on each access; nothing is cached here.
            /// </summary>
            internal static Theme Setting
            {
                get 
                {
                    // InitTheme, cast to int, is passed to the preference read as its default
                    // argument.
                    int themeVal = ApplicationPreferences.Get(CATEGORY, PROPERTY, (int)WinFormsTheme.InitTheme);
                    // An int that no Theme member has, such as a stale or hand-edited value, is
                    // replaced by InitTheme rather than cast into an undefined Theme.
                    if (Enum.IsDefined(typeof(Theme), themeVal) == true)
                    {
                        return (Theme)themeVal;
                    }
                    return WinFormsTheme.InitTheme;//Default value
                }
                set
                {
                    ApplicationPreferences.Set(CATEGORY, PROPERTY, (int)value);
                }
            }
        }

        public static string LightThemeName = CustomThemeSkins.LightThemeName;
        private const string DarkThemeName = "dark theme";
        private const string DefaultThemeName = "DevExpress Style";

        /// <summary>
        /// Background given to read-only ComboBoxEdits (text editor disabled) in the Default theme,
        /// after they have been skinned.
        /// </summary>
        private static readonly Color DefaultWinFormComboBoxColor = Color.FromArgb(225, 225, 225);
        /// <summary>
        /// Back color that SetSkin gives a SeparatorControl in the Default theme.
        /// </summary>
        private static readonly Color DefaultSeparatorColor = Color.FromArgb(160, 160, 160);

        /// <summary>
        /// Maps each Theme to a pair holding the same Theme and its skin name. The field is static
        /// but is filled only by the private constructor. Indexing it with any Theme other than
        /// Default, Dark or Light throws KeyNotFoundException.
        /// </summary>
        private static Dictionary<Theme, KeyValuePair<Theme, string>> m_themes;
        /// <summary>
        /// The Value of this pair is the skin name handed to LookAndFeel.SkinName and to
        /// ThemeState.UpdateCurrentThemeColors. It stays Default until the constructor loads the
        /// saved choice.
        /// </summary>
        private static KeyValuePair<Theme, string> m_currentScheme = new KeyValuePair<Theme, string>(Theme.Default, DefaultThemeName);
        /// <summary>
        /// Equals m_currentScheme.Key == Theme.Default, and every method that changes the scheme
        /// resets it. SetSkin, TitleFontSize and the ThemeState getters (through IsDefault) branch
        /// on it.
        /// </summary>
        private static bool m_isDefault = true;
        private ImageResourceManager m_imageMgr = null;
        /// <summary>
        /// True while ApplyTheme is inside the subtree of a control whose class carries
        /// NavPaneTree(true). It makes plain TreeViews there use BrowserBackgroundColor instead of
        /// DialogTreeBackgroundColor, and it carries across the recursive calls.
        /// </summary>
        private bool m_isNavPaneTree = false;
        private static WinFormsTheme m_instance = null;

        /// <summary>
        /// Fallback theme used when no valid preference is stored. The constructor reads it, so it
        /// must be set before Instance is first accessed to affect the starting theme.
        /// </summary>
        public static Theme InitTheme { get; set; }

        /// <summary>
        /// 13 in the Default theme, 11 in any other theme.
        /// </summary>
        public int TitleFontSize
        {
            get
            {
                if (m_isDefault)
                {
                    return 13;
                }
                else
                {
                    return 11;
                }
            }
        }

        public bool IsDefault
        {
			get { return m_isDefault; }
        }

        public Theme CurrentTheme
        {
            get { return m_currentScheme.Key; }
        }

		/// <summary>
		/// Created on first read. The constructor reads preferences and calls
		/// ThemeState.UpdateCurrentThemeColors, so that work runs at whichever call first reaches
		/// Instance.
		/// </summary>
		public static WinFormsTheme Instance
		{
            get
            {
                if (m_instance == null)
                {
                    m_instance = new WinFormsTheme();
                }
				return m_instance;
			}
		}

        public ImageResourceManager ImageResourceManager
        {
            get
            {
                return m_imageMgr;
            }
        }

        /// <summary>
        /// Performs the same registration that the constructor performs.
        /// </summary>
        public void RegisterSkins()
        {
            CustomThemeSkins.Register();
        }

        private WinFormsTheme()
        {
            // Register the skins
            CustomThemeSkins.Register();
            
            m_imageMgr = new ImageResourceManager();
            
            // One lookup in this map gives both CurrentTheme and the skin name.
            m_themes = new Dictionary<Theme, KeyValuePair<Theme, string>>();
            m_themes.Add(Theme.Default, new KeyValuePair<Theme, string>(Theme.Default, DefaultThemeName));
            m_themes.Add(Theme.Dark, new KeyValuePair<Theme, string>(Theme.Dark, DarkThemeName));
            m_themes.Add(Theme.Light, new KeyValuePair<Theme, string>(Theme.Light, CustomThemeSkins.LightThemeName));

            // Load user preference settings
            m_currentScheme = m_themes[SkinSetting.Setting];
            m_isDefault = m_currentScheme.Key == Theme.Default;

            // Fills ThemeState from the loaded skin, so its colors are set before any form is
            // themed.
            ThemeState.UpdateCurrentThemeColors(m_currentScheme.Value);
        }

        /// <summary>
        /// Walks the form's control tree without raising OnPreApplyTheme or OnApplyTheme.
        /// </summary>
        public void ApplyThemeToForm(Form form)
        {
            ApplyTheme(form);
        }

        /// <summary>
        /// Themes the whole main form tree with the scheme already chosen, between the two events.
        /// Handlers receive this instance and null args.
        /// </summary>
        public void ApplyMainFormTheme(XtraForm mainForm)
        {
            // Need to do this before changing skin name.
            if (OnPreApplyTheme != null)
            {
                OnPreApplyTheme(this, null);
            }

            // Application Skin
            ApplyTheme(mainForm);

            if (OnApplyTheme != null)
            {
                OnApplyTheme(this, null);
            }
        }

        /// <summary>
        /// Switches to newTheme by updating the scheme and flag, saving the preference and
        /// rebuilding ThemeState colors. It then re-themes the main form, so the walk uses the new
        /// colors. At design time it does nothing, leaving the designer and the stored preference
        /// untouched.
        /// </summary>
        public void SetUpMainFormTheme(XtraForm mainForm, Theme newTheme)
        {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                return;
            }

            m_currentScheme = m_themes[newTheme];
            m_isDefault = (newTheme == Theme.Default);

            // Save the preference 
            SkinSetting.Setting = m_currentScheme.Key;

            ThemeState.UpdateCurrentThemeColors(m_currentScheme.Value);

            ApplyMainFormTheme(mainForm);
        }

        /// <summary>
        /// Switches the current theme like SetUpMainFormTheme, but it neither saves the preference
        /// nor walks any controls. It only refreshes ThemeState and raises OnApplyTheme, not
        /// OnPreApplyTheme.
        /// </summary>
        public void ApplyThemeAddin(Theme schemeName)
        {
            m_currentScheme = m_themes[schemeName];
            m_isDefault = (schemeName == Theme.Default);

            ThemeState.UpdateCurrentThemeColors(m_currentScheme.Value);

            if (OnApplyTheme != null)
            {
                OnApplyTheme(this, null);
            }
        }

        /// <summary>
        /// Themes the tab control's parent, and therefore the whole parent subtree including the
        /// tab control. A tab control with no parent is skipped, because ApplyTheme returns on
        /// null.
        /// </summary>
        public void ApplyThemeXtraTab(XtraTabControl tabControl)
        {
            ApplyTheme(tabControl.Parent);
            // In the Default theme each page's back color is set to SystemColors.Control after the
            // walk, replacing whatever the walk gave it.
            if (IsDefault)
            {
                foreach (object c in tabControl.TabPages)
                {
                    ((XtraTabPage)c).BackColor = SystemColors.Control;
                }
            }
        }
       
        /// <summary>
        /// Themes the control and then its children recursively. Controls implementing
        /// ISupportLookAndFeel get the current skin, and other controls get ThemeState colors.
        /// </summary>
        public void ApplyTheme(Control control)
        {
            // Null and TextBoxMaskBox controls are left as they are, and so are their children.
            if (control == null || control.GetType() == typeof(TextBoxMaskBox))
            {
                return;
            }

            // Attribute.GetCustomAttribute on a type also finds attributes inherited from base
            // classes. Subclasses of a DisableTheme class are therefore skipped too, along with
            // their whole subtree.
            Attribute themeAttribute = Attribute.GetCustomAttribute(control.GetType(), typeof(DisableTheme));
            if (themeAttribute != null)
            {
                return;
            }

            Control currentTreeParent = null;

            // Checked only while no nav-pane scope is open, so a NavPaneTree class nested inside
            // another neither reopens nor closes the outer scope. NavPaneTree(false) leaves the
            // scope closed, and the control that opens a scope is remembered in currentTreeParent.
            if (!m_isNavPaneTree)
            {
                Attribute navAttribute = Attribute.GetCustomAttribute(control.GetType(), typeof(NavPaneTree));
                if (navAttribute != null)
                {
                    m_isNavPaneTree = ((NavPaneTree)navAttribute).IsNavPaneTree;
                }

                if (m_isNavPaneTree)
                {
                    currentTreeParent = control;
                }
            }

            ISupportLookAndFeel ilf = control as ISupportLookAndFeel;
            if (ilf != null)
            {
                ComboBoxEdit cbe = ilf as ComboBoxEdit;

                // In a non-Default theme, read-only combo boxes drop their custom back color and
                // border so the skin paints them.
                if (cbe != null &&
                    cbe.Properties.TextEditStyle == DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor &&
                    CurrentTheme != Theme.Default)
                {
                    cbe.Properties.Appearance.Options.UseBackColor = false;
                    cbe.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
                }

                SetSkin(ilf);

                cbe = ilf as ComboBoxEdit;

                // After skinning in the Default theme, read-only combo boxes get the fixed grey
                // background and a HotFlat border instead.
                if (cbe != null &&
                    cbe.Properties.TextEditStyle == DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor &&
                    CurrentTheme == Theme.Default)
                {
                    cbe.Properties.Appearance.Options.UseBackColor = true;
                    cbe.Properties.Appearance.BackColor = DefaultWinFormComboBoxColor;
                    cbe.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
                }
            }
            
            // Only controls without a DevExpress look-and-feel receive explicit ThemeState colors.
            if (ilf == null)
            {
                SetThemeColors(control);
            }
            
            // Children are visited for every control that was not skipped, DevExpress containers
            // included.
            foreach (Control child in control.Controls)
            {
                ApplyTheme(child);
            }

            // Closing the scope only after all children have been visited means every descendant
            // was themed with the flag set. For example, with Panel(NavPaneTree) > TreeView, the
            // TreeView gets BrowserBackgroundColor and the flag clears when the Panel's call ends.
            if (m_isNavPaneTree && currentTreeParent == control)
            {
                // this control is the tree parent, reset it.
                m_isNavPaneTree = false;
            }
        }

        /// <summary>
        /// Sets the Office2003 style and paint style in Default and Skin otherwise, with the skin
        /// name set in both cases. UseDefaultLookAndFeel is turned off so these settings are used
        /// instead of the global default. A null controller is ignored.
        /// </summary>
        public void ApplyThemeToLookAndFeel(BarAndDockingController bdc)
        {
            if (bdc == null)
            {
                return;
            }

            // BeginUpdate and EndUpdate group the following changes into one update.
            bdc.BeginUpdate();

            bdc.LookAndFeel.UseDefaultLookAndFeel = false;
            if (m_isDefault)
            {
                bdc.LookAndFeel.Style = LookAndFeelStyle.Office2003;
                bdc.LookAndFeel.SkinName = m_currentScheme.Value;
                bdc.PaintStyleName = "Office2003";
            }
            else
            {
                bdc.LookAndFeel.Style = LookAndFeelStyle.Skin;
                bdc.LookAndFeel.SkinName = m_currentScheme.Value;
                bdc.PaintStyleName = "Skin";
            }

            bdc.EndUpdate();
        }

        /// <summary>
        /// Static, so it reads the static scheme and default flag. A control whose LookAndFeel is
        /// null is skipped.
        /// </summary>
        private static void SetSkin(ISupportLookAndFeel ilf)
        {
            if (ilf.LookAndFeel == null)
            {
                return;
            }

            // Default uses the Office2003 style with both flags true; other themes use the Skin
            // style with both flags false.
            if (m_isDefault)
            {
                ilf.LookAndFeel.SetStyle(LookAndFeelStyle.Office2003, true, true);
            }
            else
            {
                ilf.LookAndFeel.SetStyle(LookAndFeelStyle.Skin, false, false);
            }

            ilf.LookAndFeel.SkinName = m_currentScheme.Value;

            if (m_isDefault)
            {
                // Workaround: Default separator color is not fetched properly, need to set back color of this control.
                SeparatorControl separatorControl = ilf as SeparatorControl;
                if (separatorControl != null)
                {
                    separatorControl.BackColor = DefaultSeparatorColor;
                }
            }
        }

        /// <summary>
        /// Plain WinForms TreeViews get tree colors, and every other control gets
        /// ControlBackgroundColor and BrowserTextColor.
        /// </summary>
        private void SetThemeColors(Control control)
        {
            TreeView tree = control as System.Windows.Forms.TreeView;
            if (tree != null)
            {
                SetTreeViewColors(tree);
            }
            else
            {
                control.BackColor = ThemeState.ControlBackgroundColor;
                control.ForeColor = ThemeState.BrowserTextColor;
            }
        }

        /// <summary>
        /// Nav-pane trees use the browser background and trees elsewhere use the dialog tree
        /// background; both use BrowserTextColor for text.
        /// </summary>
        private void SetTreeViewColors(TreeView treeList)
        {
            if (m_isNavPaneTree)
            {
                treeList.BackColor = ThemeState.BrowserBackgroundColor;
            }
            else
            {
                treeList.BackColor = ThemeState.DialogTreeBackgroundColor;
            }

            treeList.ForeColor = ThemeState.BrowserTextColor;
        }
    }

    /// <summary>
    /// Global color store for the active theme. Plain properties are filled by
    /// UpdateCurrentThemeColors from the skin. Computed ones pick Windows system colors in the
    /// Default theme and skin colors otherwise, reading WinFormsTheme.Instance on each access.
    /// </summary>
    public static class ThemeState
    {
        public static bool IsDarkTheme { get; internal set; }

		/// <summary>
		/// Nullable colors stay null when the skin palette has no matching entry.
		/// </summary>
		public static Color? Palette2_5Color { get; private set; }

		public static Color? MessageBarColor { get; private set; }

		public static Color? TextColor { get; private set; }

		public static Color? HoverRectangleColor { get; private set; }

		public static Color? HoverBackgroundColor { get; private set; }

		public static Color HyperLinkColor { get; private set; }

		public static Color SplitterColor { get; private set; }

		public static Color WindowColor { get; private set; }

		public static Color BrowserBackgroundColor { get; private set; }

        public static Color DialogTreeBackgroundColor { get; private set; }

        public static Color vRedText { get; private set; }

		public static Color vBlueText { get; private set; }

		public static Color vBorderColor { get; private set; }

		public static Color BrushColor { get; private set; }

        public static Color GrayColor
        {
            get { return ColorTranslator.FromHtml("#FF808080"); }
        }

	    /// <summary>
	    /// Keeps BrushColor's RGB and sets alpha to 15 out of 255.
	    /// </summary>
	    public static Color Brush15PercentColor
	    {
            get { return Color.FromArgb(15,BrushColor); }
	    }

        public static Color BrowserTextColor { get; private set; }

        /// <summary>
        /// The Default theme uses the form background color, and skins use the skin's Control
        /// color. SetThemeColors paints non-DevExpress controls with this value.
        /// </summary>
        public static Color ControlBackgroundColor
        {
            get 
            {
                if(WinFormsTheme.Instance.IsDefault)
                {
                    return FormBackgroundColor;
                }

                return ControlBackColor;
 
            }
        }

        public static Color InactiveTextColor { get; private set; }

        public static Color HighlightAlternateColor { get; private set; }

        public static Color WindowTextColor 
        {
            get
            {
                if (WinFormsTheme.Instance.IsDefault)
                {
                    return SystemColors.WindowText;
                }
                return BrowserTextColor;
            }
        }

        public static Color GrayTextColor
        {
            get
            {
                if (WinFormsTheme.Instance.IsDefault)
                {
                    return SystemColors.GrayText;
                }
                return InactiveTextColor;
            }
        }

        public static Color HighlightTextColor
        {
            get
            {
                if (WinFormsTheme.Instance.IsDefault)
                {
                    return SystemColors.HighlightText;
                }
                return WindowColor;
            }
        }

        public static Color SelectedTextColor
        {
            get 
            {
                if (WinFormsTheme.Instance.IsDefault)
                {
                    return SystemColors.HighlightText;
                }
                return BrowserTextColor;
            }
        }

        public static Color HighlightColor
        {
            get
            {
                if (WinFormsTheme.Instance.IsDefault)
                {
                    return SystemColors.Highlight;
                }
                return HighlightAlternateColor;
            }
        }

        /// <summary>
        /// Dark uses a fixed grey, and any other theme uses the ColorUtils flat bar item colors.
        /// </summary>
        public static Color Hover_DropDownCheckButton
        {
            get
            {
                return WinFormsTheme.Instance.CurrentTheme == Theme.Dark
                    ? Color.FromArgb(99, 106, 118)
                    : ColorUtils.FlatBarItemHighLightBackColor;
            }
        }

        public static Color Checked_DropDownCheckButton
        {
            get
            {
                return WinFormsTheme.Instance.CurrentTheme == Theme.Dark
                    ? Color.FromArgb(99, 106, 118)
                    : ColorUtils.FlatBarItemPressedBackColor;
            }
        }
        
        
        public static Color FormBackgroundColor { get; private set; }

        public static Color ControlBackColor { get; private set; }

        public static Color FocusedStateColor { get; private set; }

        public static Color FocusedFindColor { get; private set; }

        public static Color FocusedStateSelectionColor
        {
            get
            {
                if (WinFormsTheme.Instance.IsDefault)
                {
                    return SystemColors.Highlight;
                }
                return FocusedStateColor;
            }

        }

        /// <summary>
        /// Default gives SystemColors.Window, Light gives BrowserBackgroundColor, and any other
        /// theme gives BrowserTextColor.
        /// </summary>
        public static Color FocusedStateSelectionTextColor
        {
            get
            {
                if (WinFormsTheme.Instance.IsDefault)
                {
                    return SystemColors.Window;
                }

                if (WinFormsTheme.Instance.CurrentTheme == Theme.Light)
                {
                    return BrowserBackgroundColor;
                }

                return BrowserTextColor;
            }
        }

        /// <summary>
        /// LightGray in Default; otherwise one fixed accent for Light and another for any other
        /// theme.
        /// </summary>
        public static Color GridViewRightClickSelectionBorderColor
        {
            get
            {
                if (WinFormsTheme.Instance.IsDefault)
                {
                    return Color.LightGray;
                }

                return WinFormsTheme.Instance.CurrentTheme == Theme.Light 
                    ? ColorTranslator.FromHtml("#0696d7") 
                    : ColorTranslator.FromHtml("#38abdf");
            }
        }

        /// <summary>
        /// Semi-transparent (alpha 89) colors with the same split between Default, Light and other
        /// themes.
        /// </summary>
        public static Color GridViewRightClickSelectionHaloBorderColor
        {
            get
            {
                if (WinFormsTheme.Instance.IsDefault)
                {
                    return Color.LightGray;
                }

                return WinFormsTheme.Instance.CurrentTheme == Theme.Light 
                    ? Color.FromArgb(89, 6, 150, 215)
                    : Color.FromArgb(89, 56, 171, 223);
            }
        }

        public static Color HeaderLabelControlTopLineColor { get; private set; }
        
        public static Color HeaderLabelControlBottomLineColor { get; private set; }

        public static Color SelectRectColor { get; private set; }

        /// <summary>
        /// Brush properties are created once at type initialization and then replaced by
        /// UpdateCurrentThemeColors. Code that kept an older brush keeps drawing with its old
        /// color.
        /// </summary>
        public static System.Drawing.Brush SelectRectBrush { get; private set; } = new SolidBrush(SelectRectColor);
        
        /// <summary>
        /// In Default the toast runs from InactiveCaption to Window. In skins both ends are
        /// EditableGridBackgroundColor, which gives a flat fill.
        /// </summary>
        public static Color ToastGradientStartColor
        {
            get 
            { 
                if(WinFormsTheme.Instance.IsDefault)
                {
                    return SystemColors.InactiveCaption;
                }

                return EditableGridBackgroundColor;
            }
        }
     
        public static Color ToastGradientFinishColor
        {
            get 
            {
                if (WinFormsTheme.Instance.IsDefault)
                {
                    return SystemColors.Window;
                }

                return EditableGridBackgroundColor;
            }
        }

        /// <summary>
        /// Office2003 button colors in Default; in skins, EditableGridBackgroundColor for both
        /// ends.
        /// </summary>
        public static Color ManagerGradientStartColor
        {
            get
            {
                if(WinFormsTheme.Instance.IsDefault)
                {
                    return DevExpress.Utils.Drawing.Office2003Colors.Default[DevExpress.Utils.Drawing.Office2003Color.Button1];
                }
                return EditableGridBackgroundColor;
            }
        }

        public static Color ManagerGradientFinishColor
        {
            get
            {
                if(WinFormsTheme.Instance.IsDefault)
                {
                    return DevExpress.Utils.Drawing.Office2003Colors.Default[DevExpress.Utils.Drawing.Office2003Color.Button2];
                }
                return EditableGridBackgroundColor;
            }
        }

        public static Color BomDiffBackgroundColor { get; private set; }
        public static Color BomDiffAddtionColor { get; private set; }
        public static Color BomDiffDeletionColor { get; private set; }
        public static Color BomDiffPropertyChangeColor  { get; private set; }
        public static Color UncommittedPropertyEditColor { get; private set; }
        public static Color DuplicatePositionNumberColor { get; private set; }
        public static Color ExcludedRowTextColor { get; private set; }
        public static Color ReadOnlyGridBackgroundColor { get; private set; }
        public static Color ReadOnlyGridLinesColor { get; private set; }
        public static Color EditableGridBackgroundColor { get; private set; }
        public static Color EditableGridLinesColor { get; private set; }
        public static Color ReadOnlyRowTextColor { get; private set; }
        public static Color ReadOnlyRowBackgroundColor { get; private set; }
        public static Brush DialogTreeBackgroundBrush { get; private set; } = new SolidBrush(DialogTreeBackgroundColor);
        public static Brush BrowserBackgroundBrush { get; private set; } = new SolidBrush(BrowserBackgroundColor);
        public static Brush SplitterBrush { get; private set; } = new SolidBrush(SplitterColor);
        public static Brush TextColorBrush { get; private set; } = new SolidBrush(BrowserTextColor);
        public static Brush FocusedFindColorBrush { get; private set; } = new SolidBrush(FocusedFindColor);

        public static Color BarItemHoverColor { get; private set; }
        public static Color? BarSeparatorColor { get; private set; }

        /// <summary>
        /// Reloads every stored color from the skin named themeName in SkinManager.Default. Most
        /// values come from the DefaultSkinPalette SVG palette through null-conditional lookups, so
        /// a missing palette or entry falls to the value after ??. Brushes are rebuilt last.
        /// </summary>
        public static void UpdateCurrentThemeColors(string themeName)
        {
            Skin commonSkin = SkinManager.Default.Skins[themeName].CommonSkin;

            BarItemHoverColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["Control Border"]?.Value ?? Color.FromKnownColor(KnownColor.Blue);

            // Top and bottom lines read the same palette entry and differ only in their fallbacks,
            // ControlDark versus ControlLightLight.
            HeaderLabelControlTopLineColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["HeaderLabelControlLineColor"]?.Value ?? Color.FromKnownColor(KnownColor.ControlDark);
            HeaderLabelControlBottomLineColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["HeaderLabelControlLineColor"]?.Value ?? Color.FromKnownColor(KnownColor.ControlLightLight);

            // ?? null keeps these nullable properties null when the entry is missing.
            BarSeparatorColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["TreeLine"]?.Value ?? null;

            Palette2_5Color = commonSkin.SvgPalettes["DefaultSkinPalette"]?["Color 2.5"]?.Value ?? null;
            MessageBarColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["MessageBar"]?.Value ?? null;
            TextColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["Text"]?.Value ?? BrowserTextColor;
            HyperLinkColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["Accent Paint Light"]?.Value ?? Color.FromKnownColor(KnownColor.Blue);

            SplitterColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["Brush Minor"]?.Value ?? commonSkin.Colors["WindowText"];
            HoverRectangleColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["Hover Rectangle"]?.Value ?? null;
            HoverBackgroundColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["Accent Brush Light"]?.Value ?? null;
            // Colors read directly from commonSkin.Colors or Elements have no fallback.
            WindowColor = commonSkin.Colors["Window"];
            BrowserBackgroundColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["Color 2"]?.Value ?? commonSkin.Colors["Window"];
            DialogTreeBackgroundColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["Color 1"]?.Value ?? commonSkin.Colors["Window"];
            BrowserTextColor = commonSkin.Colors["WindowText"];

            InactiveTextColor = commonSkin.Colors["DisabledText"];
            ControlBackColor = commonSkin.Colors["Control"];
            FormBackgroundColor = commonSkin.Elements["Form"].Color.BackColor;
            HighlightAlternateColor = commonSkin.Colors["HighlightAlternateColor"];

            vRedText = commonSkin.SvgPalettes["DefaultSkinPalette"]?["vRedText"]?.Value ?? Color.Red;
            vBlueText = commonSkin.SvgPalettes["DefaultSkinPalette"]?["vBlueText"]?.Value ?? Color.Blue;
            vBorderColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["vBorderColor"]?.Value ?? ColorTranslator.FromHtml("#1A3C3C3C");
            BrushColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["Brush"]?.Value ?? Color.LightGray;

            // Both read the Focused entry but fall back to Blue and Black respectively.
            FocusedStateColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["Focused"]?.Value ?? Color.Blue;
            FocusedFindColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["Focused"]?.Value ?? Color.Black;
            
            SelectRectColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["Accent Paint"]?.Value ?? Color.Black;

            // Several BOM colors reuse general palette entries; for example, additions, property
            // changes and uncommitted edits all take Accent Paint Light.
            BomDiffBackgroundColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["Color 2.5"]?.Value ??Color.Yellow;
            BomDiffAddtionColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["Accent Paint Light"]?.Value ?? Color.Blue;
            BomDiffDeletionColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["vRedText"]?.Value ?? Color.Red;
            BomDiffPropertyChangeColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["Accent Paint Light"]?.Value ?? Color.Blue;
            UncommittedPropertyEditColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["Accent Paint Light"]?.Value ?? Color.Blue;
            DuplicatePositionNumberColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["BOMDuplicatePosition"]?.Value ?? Color.Yellow;
            ExcludedRowTextColor = commonSkin.Colors["DisabledText"];
            ReadOnlyGridBackgroundColor = commonSkin.Colors["Control"];
            ReadOnlyGridLinesColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["HeaderLabelControlLineColor"]?.Value ?? commonSkin.Colors["DisabledText"];
            EditableGridBackgroundColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["Color 1"]?.Value ?? commonSkin.Colors["Window"];
            EditableGridLinesColor = commonSkin.SvgPalettes["DefaultSkinPalette"]?["HeaderLabelControlLineColor"]?.Value ?? commonSkin.Colors["DisabledText"];
            ReadOnlyRowTextColor = commonSkin.Colors["DisabledText"];
            ReadOnlyRowBackgroundColor = commonSkin.Colors["Control"];

            // Brushes are built after all the colors above, so each one matches the values from
            // this call.
            BrowserBackgroundBrush = new SolidBrush(BrowserBackgroundColor);
            DialogTreeBackgroundBrush = new SolidBrush(DialogTreeBackgroundColor);
            SplitterBrush = new SolidBrush(SplitterColor);
            TextColorBrush = new SolidBrush(BrowserTextColor);
            FocusedFindColorBrush = new SolidBrush(FocusedFindColor);
            SelectRectBrush = new SolidBrush(SelectRectColor);
        }
    }
    
    /// <summary>
    /// Marks a control class whose instances, and all their child controls, ApplyTheme leaves
    /// untouched.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DisableTheme : Attribute
    {
        public DisableTheme()
        {
        }
    }

    /// <summary>
    /// Marks a control class as a navigation-pane tree host; ApplyTheme then colors plain TreeViews
    /// below it with BrowserBackgroundColor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class NavPaneTree : Attribute
    {
        public bool IsNavPaneTree { get; set; } = true;

        /// <summary>
        /// The isDialogTree argument becomes IsNavPaneTree, so passing false leaves the scope
        /// closed.
        /// </summary>
        public NavPaneTree(bool isDialogTree)
        {
            IsNavPaneTree = isDialogTree;
        }
    }
}
