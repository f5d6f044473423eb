/*
 * Shows a navigation model's current path as an owner-drawn, indented drop-down list and navigates
 * the model when the user picks an entry. SetDataSource stores the connection and settings, moves
 * the event subscriptions from any previous model to the new one, and then loads. The model's
 * ParentChanged event empties the list and its NavigationPathLoaded event rebuilds it. Loading
 * fills the list with the configured top-level entities and the path, records an indent level for
 * each entry, and then requests the EntityIcon property asynchronously under a fresh Guid token.
 * The callback drops results whose token no longer matches, caches the returned images and
 * repaints, and the draw handler reads the cached levels and images.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Forms.Integration;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using static Autodesk.DataManagement.Client.Framework.Vault.Forms.Library;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Results;


namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    [System.ComponentModel.Designer(typeof(Autodesk.DataManagement.Client.Framework.Forms.Controls.Designers.HorizontalResizeOnlyControlDesigner))]
    public class ClassicVaultNavigationPathComboboxControl : UserControl
    {
        IVaultNavigationModel m_navModel;
        /// <summary>
        /// Icons keyed by entity, filled by the icon retrieval callback and disposed in clear; an
        /// entity with no entry is drawn as text only.
        /// </summary>
        Dictionary<IEntity, Image> m_images = new Dictionary<IEntity, Image>();
        /// <summary>
        /// Tag of the newest icon request; a result carrying any other tag is discarded, so a
        /// callback from an earlier load cannot write icons into a rebuilt list.
        /// </summary>
        Guid m_activePropertyRetrievalThread = Guid.Empty;
        Connection m_conn;
        /// <summary>
        /// Indent depth per entity: 0 for configured top-level entries, and the position within the
        /// path for path entries.
        /// </summary>
        Dictionary<IEntity, int> m_levels = new Dictionary<IEntity, int>();
        PropertyDefinition m_entityIconPropDef;
        VaultNavigationPathSettings m_settings;

        private System.ComponentModel.IContainer components = null;
        private ComboBox comboBox1;

        public event EventHandler<ExceptionEventArgs> Exception;

        public ClassicVaultNavigationPathComboboxControl()
        {
            InitializeComponent();
            // Item height is the font height plus two pixels, but never below 20 scaled for DPI; a
            // 13-pixel font at 100% scale gives max(15, 20) = 20.
            this.comboBox1.ItemHeight = Math.Max(this.Font.Height + 2, WindowUtilities.ScaleLength(20));
        }

        public void SetDataSource(Connection conn, IVaultNavigationModel navModel, VaultNavigationPathSettings settings)
        {
            // Old items and images are dropped before the new source is stored, so nothing from
            // the previous connection survives the reload.
            this.clear();
            m_conn = conn;
            m_settings = settings;

            // Detaching from the previous model keeps its events from clearing or rebuilding this
            // list later.
            if (m_navModel != null)
            {
                m_navModel.ParentChanged -= new EventHandler(navModel_ParentChanged);
                m_navModel.NavigationPathLoaded -= new EventHandler(navModel_NavigationPathLoaded);
                m_navModel.Exception -= new EventHandler<ExceptionEventArgs>(navModel_Exception);
            }

            // Looked up once per data source; load always requests only this property.
            m_entityIconPropDef = m_conn.PropertyManager.GetPropertyDefinitionBySystemName("EntityIcon");
            m_navModel = navModel;
            navModel.ParentChanged += new EventHandler(navModel_ParentChanged);
            navModel.NavigationPathLoaded += new EventHandler(navModel_NavigationPathLoaded);
            navModel.Exception += new EventHandler<ExceptionEventArgs>(navModel_Exception);
            this.load();
        }

        private void clear()
        {
            // The control owns these images, so they are disposed here before the cache and the
            // items that used them are emptied.
            foreach (Image im in m_images.Values) im.Dispose();
            m_images.Clear();
            comboBox1.Items.Clear();
            m_levels.Clear();
        }

        private void load()
        {
            IEnumerable<IEntity> entities = m_navModel.NavigationPath;
            if (entities == null) return;
            // Copy of the path that also collects the top-level entities not matched to the path,
            // so one request covers every listed item.
            List<IEntity> entitiesWithoutIcons = new List<IEntity>(entities);
            this.comboBox1.BeginUpdate();
            IEntity lastEntity = entities.First();

            bool addedTopLevelEntities = false;

            if (m_settings != null)
            {
                if (m_settings.TopLevelEntities != null)
                {
                    foreach (var topLevelEntity in m_settings.TopLevelEntities)
                    {
                        // A top-level entity equal to the path's first entry is replaced by the
                        // whole path at that position; e.g. top-level A, B, C and path B, F1, F2
                        // give A(0), B(0), F1(1), F2(2), C(0) with F2 selected.
                        if (topLevelEntity.Equals(lastEntity))
                        {
                            addFolderHeirarchy(entities, true);
                            addedTopLevelEntities = true;
                        }
                        else
                        {
                            m_levels[topLevelEntity] = 0;
                            comboBox1.Items.Add(topLevelEntity);
                            entitiesWithoutIcons.Add(topLevelEntity);
                        }
                    }
                }
            }

            // With no match, the path is appended after every top-level entity.
            if (!addedTopLevelEntities) addFolderHeirarchy(entities, true);
            this.comboBox1.EndUpdate();

            // A new token is issued before the request, which turns any request still running into
            // a stale one.
            m_activePropertyRetrievalThread = Guid.NewGuid();
            var propDefs = new List<PropertyDefinition>();
            propDefs.Add(m_entityIconPropDef);
            m_conn.PropertyManager.GetPropertyValuesAsync(entitiesWithoutIcons, propDefs, null, m_activePropertyRetrievalThread, this.entityIconPropertyRetrievalResults);
        }

        private void fireExceptionEventHandler(Exception ex)
        {
            var exceptionHandled = false;
            var ehandler = this.Exception;

            if (ehandler != null)
            {
                var args = new ExceptionEventArgs(ex);
                ehandler(this, args);
                exceptionHandled = args.Handled;
            }

            if (!exceptionHandled) throw ex;
        }

        private void navModel_ParentChanged(object sender, EventArgs e)
        {
            this.clear();
        }

        private void navModel_NavigationPathLoaded(object sender, EventArgs e)
        {
            this.load();
        }

        /// <summary>
        /// Forwards the model's exception with the model as sender; unlike
        /// fireExceptionEventHandler, nothing is rethrown when no subscriber handles it.
        /// </summary>
        private void navModel_Exception(object sender, ExceptionEventArgs e)
        {
            this.Exception?.Invoke(sender, e);
        }

        /// <summary>
        /// Levels count up from 0 in path order. A SelectedIndex set in code does not raise
        /// SelectionChangeCommitted, so this selection never triggers navigation.
        /// </summary>
        private void addFolderHeirarchy(IEnumerable<IEntity> folders, bool selectLastFolder)
        {
            int i = 0;

            foreach (IEntity folder in folders)
            {
                m_levels[folder] = i++;
                this.comboBox1.Items.Add(folder);
            }

            if (selectLastFolder)
            {
                this.comboBox1.SelectedIndex = this.comboBox1.Items.Count - 1;
            }
        }

        private bool entityIconPropertyRetrievalResults(GetPropertyValuesResults results)
        {
            Exception err = results.Error;
            object retrieveUid = results.Tag;

            // A result tagged with an older token belongs to a list that has since been rebuilt,
            // so it is ignored.
            if (!m_activePropertyRetrievalThread.Equals(retrieveUid)) return true;

            PropertyValues propVals = results.PropertyValues;

            // With no values, the token is cleared. The error, or each inner exception of an
            // AggregateException, goes to the Exception event.
            if (propVals == null)
            {
                m_activePropertyRetrievalThread = Guid.Empty;
                if (err != null)
                {
                    if (err is AggregateException aggrEx)
                    {
                        foreach (Exception ex in aggrEx.InnerExceptions) this.fireExceptionEventHandler(ex);
                    }
                    else
                    {
                        this.fireExceptionEventHandler(err);
                    }
                    return false;
                }
                return true;
            }

            // Only values holding an ImageInfo become icons; entities with any other value stay
            // text-only.
            foreach (var item in propVals.GetValues(m_entityIconPropDef))
            {
                if (item.Value != null)
                {
                    if (item.Value.Value is ImageInfo ii)
                    {
                        m_images[item.Key] = ii.GetImage();
                    }
                }
            }

            // Repaints so the owner-drawn items pick up the new icons.
            comboBox1.Refresh();
            return true;
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // The size follows the inner combo box plus vertical padding and does not depend on
            // proposedSize.
            return new Size(comboBox1.Width, comboBox1.Height + this.Padding.Vertical);
        }

        private void comboBox1_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Index is -1 when the edit portion is drawn with no selection.
            if (e.Index < 0) return;

            e.DrawBackground();
            bool drawAsSelected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            bool drawAsCombobox = (e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit;
            IEntity entity = comboBox1.Items[e.Index] as IEntity;

            if (entity == null) return;

            int level = 0;
            m_levels.TryGetValue(entity, out level);
            // Drop-down entries are indented 8 pixels per level, while the closed box's edit
            // portion is not; level 2 in the list starts 5 + 16 pixels from the left edge.
            float left = e.Bounds.Left + 5 + (drawAsCombobox ? 0 : (level * 8));

            Image image = null;

            if (m_images.TryGetValue(entity, out image))
            {
                float scale = (float)WindowUtilities.GetDpiScale();
                // The icon is scaled by DPI and centred vertically; a 16-pixel icon at scale 1.5
                // is drawn 24 pixels high, so in a 30-pixel row it starts 3 pixels from the top.
                e.Graphics.DrawImage(image, left, e.Bounds.Top + (e.Bounds.Height - (image.Height * scale)) / 2, image.Width * scale, image.Height * scale);

                if (entity.LinkInfo != null)
                {
                    // Linked entities get an overlay at the icon's left edge, aligned to the
                    // bottom of the row.
                    using (Image linkOverlay = Resource.EntityLink_16)
                    {
                        e.Graphics.DrawImage(linkOverlay, left, e.Bounds.Bottom - (linkOverlay.Height * scale), linkOverlay.Width * scale, linkOverlay.Height * scale);
                    }
                }
                // Text starts just after the scaled icon.
                left += image.Width * scale;
            }

            StringFormat sFormat = new StringFormat();
            sFormat.LineAlignment = StringAlignment.Center;
            Brush br = drawAsSelected ? SystemBrushes.HighlightText : SystemBrushes.WindowText;
            RectangleF rect = e.Bounds;
            rect.Offset(left, 0);
            e.Graphics.DrawString(entity.EntityName, this.Font, br, rect, sFormat);
        }

        private void comboBox1_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Deferring with BeginInvoke lets the selection-change event finish before navigation
            // runs; nothing happens if the chosen entity is already the model's parent.
            this.BeginInvoke(new MethodInvoker(() =>
                {
                    IEntity entity = comboBox1.SelectedItem as IEntity;
                    if (entity != null)
                    {
                        if (m_navModel.Parent == null || !m_navModel.Parent.Equals(entity)) m_navModel.Navigate(entity, Currency.NavigationContext.NewContext);
                    }
                })
            );
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClassicVaultNavigationPathComboboxControl));
            this.comboBox1 = new ComboBox();
            this.SuspendLayout();
            // 
            // comboBox1
            // 
            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.DrawMode = DrawMode.OwnerDrawFixed;
            this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.DrawItem += new DrawItemEventHandler(this.comboBox1_DrawItem);
            this.comboBox1.SelectionChangeCommitted += new EventHandler(this.comboBox1_SelectionChangeCommitted);
            // 
            // ClassicVaultNavigationPathComboboxControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.comboBox1);
            this.Name = "VaultNavigationPathComboboxControl";
            this.ResumeLayout(false);
        }
    }
}
