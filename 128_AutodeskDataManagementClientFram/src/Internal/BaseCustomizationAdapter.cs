/*
 * Keeps a sorted in-memory list of quick-list column names and saves it through a preferences
 * service. The list is stored comma-joined under "Quicklist" and this instance's context key. The
 * context-menu handlers add or remove a name and write the whole list back straight away.
 * reloadQuickList reads the stored value back, but only when a list already exists. The class also
 * hit-tests grid cells for blank area outside the drawn icon or text, and moves appearance fonts
 * onto the application's main font.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;

using Autodesk.DataManagement.Client.Framework;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Forms.Services;
using Autodesk.DataManagement.Client.Framework.Internal;

namespace Autodesk.DataManagement.Client.Framework.Forms.Internal
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class BaseCustomizationAdapter
    {
        #region Members
        /// <summary>
        /// Passed with "Quicklist" on every Get and Set, so each context key has its own stored
        /// value.
        /// </summary>
        protected string m_contextKey;
        protected IApplicationPreferencesService m_prefService;

        /// <summary>
        /// Null until initial columns are given or an item is added; sorted after construction and
        /// after each add, but not after reload.
        /// </summary>
        protected List<string> m_QuickList;
        #endregion Members

        public BaseCustomizationAdapter(IApplicationPreferencesService prefService, string contextKey, IEnumerable<string> initalQuickListColumns)
        {
            m_contextKey = contextKey;
            m_prefService = prefService;
            // A null service falls back to the library's application preferences, so later members
            // use m_prefService without a null check.
            if (m_prefService == null)
            {
                m_prefService = Library.ApplicationPreferences;
            }

            if (initalQuickListColumns != null)
            {
                m_QuickList = new List<string>(initalQuickListColumns);
                // Sorts a copy, leaving the caller's sequence untouched.
                m_QuickList.Sort();
            }
        }

        public IEnumerable<IGridCustomizationColumnFilterProvider> CustomFilters { get; set; }
        
        public void AddCustomFilters(IEnumerable<IGridCustomizationColumnFilterProvider> filters)
        {
            // Replaces any earlier filters rather than appending to them.
            CustomFilters = filters;
        }

        internal void contextMenu_QuickListItemAdded(object sender, QuickListEventArgs e)
        {
            if (m_QuickList == null)
            {
                m_QuickList = new List<string>();
            }

            // A duplicate name is ignored but the list is still sorted and saved; e.g. [A, C] plus
            // B is saved as "A,B,C".
            if (!m_QuickList.Contains(e.ColumnName))
            {
                m_QuickList.Add(e.ColumnName);
            }
            m_QuickList.Sort();

            string changed = string.Join(",", m_QuickList);
            m_prefService.Set("Quicklist", m_contextKey, changed);
        }
        
        internal void contextMenu_QuickListItemRemoved(object sender, QuickListEventArgs e)
        {
            // Expects the list to exist already, as it does after construction with columns or
            // after an add.
            m_QuickList.Remove(e.ColumnName);

            string changed = string.Join(",", m_QuickList);
            m_prefService.Set("Quicklist", m_contextKey, changed);
        }

        protected void reloadQuickList()
        {
            if (m_QuickList != null)
            {
                // The empty default means nothing is stored, and the current list is kept.
                string changed = m_prefService.Get("Quicklist", m_contextKey, string.Empty);
                if (!string.IsNullOrEmpty(changed))
                {
                    string[] quickList = changed.Split(new char[] { ',' });
                    if ((quickList != null) && (quickList.Length > 0))
                    {
                        // Replaces the list in stored order without sorting; Split keeps empty
                        // entries, so "A,,B" yields three names.
                        m_QuickList = new List<string>(quickList);
                    }
                }
            }
        }        

        /// <summary>
        /// Image combo cells count as blank when the item's icon is null or fully transparent,
        /// picture edits never do, and other cells are blank outside the measured text span.
        /// </summary>
        protected bool isPointInCellWhiteSpace(System.Drawing.Point hitLocation, Rectangle cellRect, object cellValue, string displayText, RepositoryItem repositoryItem, AppearanceObject appearance)
        {
            bool whiteSpace = false;

            if (repositoryItem is RepositoryItemImageComboBox)
            {
                ImageComboBoxItem imageComboBoxItem = (repositoryItem as RepositoryItemImageComboBox).Items.GetItem(cellValue);
                if (imageComboBoxItem != null && imageComboBoxItem.Images is ImageList)
                {
                    ImageList imageList = imageComboBoxItem.Images as ImageList;
                    if (imageList != null)
                    {
                        System.Drawing.Image smallIcon = imageList.Images[imageComboBoxItem.ImageIndex];

                        if (smallIcon == null)
                        {
                            whiteSpace = true;
                        }
                        else if (ImageUtils.IsTransparentImage(smallIcon))
                        {
                            whiteSpace = true;
                        }
                    }
                }
            }
            else if (repositoryItem is RepositoryItemPictureEdit)
            {
                whiteSpace = false;
            }
            else
            {
                // Measures displayText in the appearance font on a temporary graphics context that
                // is released straight after.
                DevExpress.Utils.Drawing.GraphicsInfo gInfo = new DevExpress.Utils.Drawing.GraphicsInfo();
                gInfo.AddGraphics(null);
                int label_width = DevExpress.Utils.Text.TextUtils.GetStringSize(gInfo.Graphics, displayText, appearance.Font).Width;
                gInfo.ReleaseGraphics();
                if (appearance.TextOptions.HAlignment == DevExpress.Utils.HorzAlignment.Center)
                {
                    // Example: cell width 100, label 40 gives 30, and Inflate(-30, 0) trims 30
                    // from each side, leaving a centred 40-wide span.
                    int whitespace = cellRect.Width / 2 - label_width / 2;
                    cellRect.Inflate(new Size(-whitespace, 0));
                }
                else if (appearance.TextOptions.HAlignment == DevExpress.Utils.HorzAlignment.Far)
                {
                    // Example: Right 200, label 40 gives a span from 160 to 200.
                    cellRect.Location = new Point(cellRect.Right - label_width, cellRect.Y);
                    cellRect.Width = label_width;
                }
                else //DevExpress.Utils.HorzAlignment.Near and DevExpress.Utils.HorzAlignment.Default
                {
                    cellRect.Width = label_width;
                }

                // The height is unchanged, so only the horizontal position decides the result.
                if (!cellRect.Contains(hitLocation))
                {
                    whiteSpace = true;
                }
            }

            return whiteSpace;
        }

        protected static void syncAppearanceFonts(BaseAppearanceCollection appearances)
        {
            foreach (AppearanceObject appearance in appearances)
            {
                // Every font that differs from the main font is replaced with the main font in
                // that appearance's old style.
                Font systemFont = Library.ApplicationConfiguration.MainFont;
                if (!appearance.Font.Equals(systemFont))
                {
                    appearance.Font = createDerivativeFont(systemFont, appearance.Font.Style);
                }
            }
        }

        private static Font createDerivativeFont(Font baseFont, FontStyle style)
        {
            Font derivedFont = null;
            try
            {
                // If the family lacks the wanted style, the base font's own style is used; any
                // exception returns baseFont itself.
                if (!baseFont.FontFamily.IsStyleAvailable(style))
                {
                    style = baseFont.Style;
                }

                derivedFont = new Font(baseFont, style);
            }
            catch
            {
                derivedFont = baseFont;
            }

            return derivedFont;
        }
    }
}
