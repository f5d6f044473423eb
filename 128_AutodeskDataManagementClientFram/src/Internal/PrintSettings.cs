/*
 * Holds page orientation, paper kind and four margins as one lazily created instance backed by
 * ApplicationPreferences under a single context. The constructor reads each stored value, passing
 * the field initializer (portrait, Letter, 100 per margin) as the default. Every setter writes its
 * new value back at once, so a change persists without a separate save step. PrintManager reads
 * these values and writes to them whenever page settings change.
 */
using System.ComponentModel;
using DevExpress.Drawing.Printing;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;

namespace Autodesk.DataManagement.Client.Framework.Forms.Internal
{
    /// <summary>
    /// Hidden from editor completion and from property browsers.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public class PrintSettings
    {
        /// <summary>
        /// Context under which all six values are stored.
        /// </summary>
        private const string m_persistContext = "PrintSettings";

        /// <summary>
        /// Keys for the stored values, one per property.
        /// </summary>
        private const string PropertyLandscape = "Landscape";
        private const string PropertyPaperKind = "PaperKind";
        private const string PropertyMarginLeft = "MarginLeft";
        private const string PropertyMarginRight = "MarginRight";
        private const string PropertyMarginTop = "MarginTop";
        private const string PropertyMarginBottom = "MarginBottom";

        private static PrintSettings m_instance;
        private bool m_landscape;
        /// <summary>
        /// These initializers are the defaults passed to ApplicationPreferences when the settings
        /// load.
        /// </summary>
        private DXPaperKind m_paperKind = DXPaperKind.Letter;
        private int m_marginLeft = 100;
        private int m_marginRight = 100;
        private int m_marginTop = 100;
        private int m_marginBottom = 100;

        /// <summary>
        /// Private, so the only instance is the one Instance creates; loading happens once, on
        /// first access.
        /// </summary>
        private PrintSettings()
        {
            LoadPreferences();
        }

        public static PrintSettings Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new PrintSettings();
                }
                return m_instance;
            }
        }

        public bool Landscape
        {
            get { return m_landscape; }
            set
            {
                m_landscape = value;
                ApplicationPreferences.Set(m_persistContext, PropertyLandscape, m_landscape);
            }
        }

        public DXPaperKind PaperKind
        {
            get { return m_paperKind; }
            set
            {
                m_paperKind = value;
                // Stored as an int and cast back to DXPaperKind when the settings load.
                ApplicationPreferences.Set(m_persistContext, PropertyPaperKind, (int)m_paperKind);
            }
        }

        public int MarginLeft
        {
            get { return m_marginLeft; }
            set
            {
                m_marginLeft = value;
                ApplicationPreferences.Set(m_persistContext, PropertyMarginLeft, m_marginLeft);
            }
        }

        public int MarginRight
        {
            get { return m_marginRight; }
            set
            {
                m_marginRight = value;
                ApplicationPreferences.Set(m_persistContext, PropertyMarginRight, m_marginRight);
            }
        }

        public int MarginTop
        {
            get { return m_marginTop; }
            set
            {
                m_marginTop = value;
                ApplicationPreferences.Set(m_persistContext, PropertyMarginTop, m_marginTop);
            }
        }

        public int MarginBottom
        {
            get { return m_marginBottom; }
            set
            {
                m_marginBottom = value;
                ApplicationPreferences.Set(m_persistContext, PropertyMarginBottom, m_marginBottom);
            }
        }

        /// <summary>
        /// Each Get receives the current field value as its default, so a value that was never
        /// stored keeps its initializer.
        /// </summary>
        private void LoadPreferences()
        {
            m_landscape = ApplicationPreferences.Get(m_persistContext, PropertyLandscape, m_landscape);
            m_paperKind = (DXPaperKind)ApplicationPreferences.Get(m_persistContext, PropertyPaperKind, (int)m_paperKind);
            m_marginLeft = ApplicationPreferences.Get(m_persistContext, PropertyMarginLeft, m_marginLeft);
            m_marginRight = ApplicationPreferences.Get(m_persistContext, PropertyMarginRight, m_marginRight);
            m_marginTop = ApplicationPreferences.Get(m_persistContext, PropertyMarginTop, m_marginTop);
            m_marginBottom = ApplicationPreferences.Get(m_persistContext, PropertyMarginBottom, m_marginBottom);
        }
    }
}
