/*
 * Shows a Vault navigation path as an owner-drawn drop-down list and lets the user jump to any
 * folder in it. SetDataSource subscribes to the navigation model; each NavigationPathLoaded event
 * rebuilds the list through load, and each ParentChanged event empties it. load fills the items,
 * then starts one asynchronous fetch of entity icons tagged with a fresh Guid, and only the
 * callback carrying the current tag stores images. The shared m_images and m_levels maps then
 * drive the icon and indentation drawn for each item, and a committed selection calls Navigate on
 * the model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Controls.Designers;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Results;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
	[Designer(typeof(HorizontalResizeOnlyControlDesigner))]
	public class ClassicVaultNavigationPathComboboxControl : UserControl
	{
		private IVaultNavigationModel m_navModel;

		private Connection m_conn;

		private PropertyDefinition m_entityIconPropDef;

		private VaultNavigationPathSettings m_settings;

		private IContainer components;

		private ComboBox comboBox1;

		/// <summary>
		/// Icons keyed by entity; clear disposes every image before emptying the map, so these
		/// images belong to this control.
		/// </summary>
		private Dictionary<IEntity, Image> m_images = new Dictionary<IEntity, Image>();

		/// <summary>
		/// Tag of the icon request currently in flight. Results carrying an older tag are ignored,
		/// and the field goes back to Guid.Empty once a request reports no more values.
		/// </summary>
		private Guid m_activePropertyRetrievalThread = Guid.Empty;

		/// <summary>
		/// Indent depth of each item, set by its position in the path, for example 0, 1, 2. Extra
		/// top-level entities always get 0.
		/// </summary>
		private Dictionary<IEntity, int> m_levels = new Dictionary<IEntity, int>();

		public event EventHandler<ExceptionEventArgs> Exception;

		public ClassicVaultNavigationPathComboboxControl()
		{
			InitializeComponent();
			// Uses whichever is taller: the font height plus 2, or 20 scaled for DPI.
			comboBox1.ItemHeight = Math.Max(Font.Height + 2, WindowUtilities.ScaleLength(20));
		}

		/// <summary>
		/// Clears old items and images first, then unhooks the previous model's handlers so events
		/// from it no longer reach this control, before hooking the new model and loading its
		/// current path.
		/// </summary>
		public void SetDataSource(Connection conn, IVaultNavigationModel navModel, VaultNavigationPathSettings settings)
		{
			clear();
			m_conn = conn;
			m_settings = settings;
			if (m_navModel != null)
			{
				m_navModel.ParentChanged -= navModel_ParentChanged;
				m_navModel.NavigationPathLoaded -= navModel_NavigationPathLoaded;
				m_navModel.Exception -= navModel_Exception;
			}
			m_entityIconPropDef = m_conn.PropertyManager.GetPropertyDefinitionBySystemName("EntityIcon");
			m_navModel = navModel;
			navModel.ParentChanged += navModel_ParentChanged;
			navModel.NavigationPathLoaded += navModel_NavigationPathLoaded;
			navModel.Exception += navModel_Exception;
			load();
		}

		private void clear()
		{
			foreach (Image value in m_images.Values)
			{
				value.Dispose();
			}
			m_images.Clear();
			comboBox1.Items.Clear();
			m_levels.Clear();
		}

		/// <summary>
		/// Does nothing until the model has a path. Entities from the settings' TopLevelEntities
		/// that are not the path root are added ahead of the path at level 0 and are also included
		/// in the icon request. If the root is one of them, the path is added at that point in the
		/// loop instead.
		/// </summary>
		private void load()
		{
			IEnumerable<IEntity> navigationPath = m_navModel.NavigationPath;
			if (navigationPath == null)
			{
				return;
			}
			List<IEntity> iconEntities = new List<IEntity>(navigationPath);
			comboBox1.BeginUpdate();
			IEntity rootEntity = navigationPath.First();
			bool rootIsTopLevel = false;
			List<PropertyDefinition> iconPropDefs;
			if (m_settings != null && m_settings.TopLevelEntities != null)
			{
				foreach (IEntity topLevelEntity in m_settings.TopLevelEntities)
				{
					if (topLevelEntity.Equals(rootEntity))
					{
						addFolderHeirarchy(navigationPath, true);
						rootIsTopLevel = true;
					}
					else
					{
						m_levels[topLevelEntity] = 0;
						comboBox1.Items.Add(topLevelEntity);
						iconEntities.Add(topLevelEntity);
					}
				}
			}
			if (!rootIsTopLevel)
			{
				addFolderHeirarchy(navigationPath, true);
			}
			comboBox1.EndUpdate();
			m_activePropertyRetrievalThread = Guid.NewGuid();
			iconPropDefs = new List<PropertyDefinition>();
			iconPropDefs.Add(m_entityIconPropDef);
			// The Guid tag travels with the request, so entityIconPropertyRetrievalResults can
			// drop results from a request that a later load has replaced.
			m_conn.PropertyManager.GetPropertyValuesAsync(
				iconEntities,
				iconPropDefs,
				null,
				m_activePropertyRetrievalThread,
				entityIconPropertyRetrievalResults);
		}

		/// <summary>
		/// The exception is rethrown when nobody subscribes or no subscriber sets Handled.
		/// </summary>
		private void fireExceptionEventHandler(Exception ex)
		{
			EventHandler<ExceptionEventArgs> exception = this.Exception;
			bool handled = false;
			if (exception != null)
			{
				ExceptionEventArgs exceptionEventArgs = new ExceptionEventArgs(ex);
				exception(this, exceptionEventArgs);
				handled = exceptionEventArgs.Handled;
			}
			if (!handled)
			{
				throw ex;
			}
		}

		private void navModel_ParentChanged(object sender, EventArgs e)
		{
			clear();
		}

		private void navModel_NavigationPathLoaded(object sender, EventArgs e)
		{
			load();
		}

		/// <summary>
		/// Forwards the model's exception with the model as sender and never rethrows, unlike
		/// fireExceptionEventHandler.
		/// </summary>
		private void navModel_Exception(object sender, ExceptionEventArgs e)
		{
			EventHandler<ExceptionEventArgs> exception = this.Exception;
			if (exception != null)
			{
				exception(sender, e);
			}
		}

		private void addFolderHeirarchy(IEnumerable<IEntity> folders, bool selectLastFolder)
		{
			int level = 0;
			foreach (IEntity folder in folders)
			{
				m_levels[folder] = level++;
				comboBox1.Items.Add(folder);
			}
			if (selectLastFolder)
			{
				// Selects the last entity added, which is the end of the path.
				comboBox1.SelectedIndex = comboBox1.Items.Count - 1;
			}
		}

		private bool entityIconPropertyRetrievalResults(GetPropertyValuesResults results)
		{
			Exception error = results.Error;
			object tag = results.Tag;
			if (!m_activePropertyRetrievalThread.Equals(tag))
			{
				return true;
			}
			PropertyValues propertyValues = results.PropertyValues;
			// With no values the request is finished. On an error, the error (or each inner
			// exception of an AggregateException) is raised through the Exception event.
			if (propertyValues == null)
			{
				m_activePropertyRetrievalThread = Guid.Empty;
				if (error != null)
				{
					AggregateException ex = error as AggregateException;
					if (ex != null)
					{
						foreach (Exception innerException in ex.InnerExceptions)
						{
							fireExceptionEventHandler(innerException);
						}
					}
					else
					{
						fireExceptionEventHandler(error);
					}
					return false;
				}
				return true;
			}
			// Entities whose icon value is missing or is not an ImageInfo keep whatever image they
			// already had; the Refresh redraws the items with the new icons.
			foreach (KeyValuePair<IEntity, PropertyValue> value in propertyValues.GetValues(m_entityIconPropDef))
			{
				if (value.Value != null && value.Value.Value is ImageInfo imageInfo)
				{
					m_images[value.Key] = imageInfo.GetImage();
				}
			}
			comboBox1.Refresh();
			return true;
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			// Width follows the inner combo box, and the height adds the control's vertical
			// padding.
			return new Size(comboBox1.Width, comboBox1.Height + base.Padding.Vertical);
		}

		private void comboBox1_DrawItem(object sender, DrawItemEventArgs e)
		{
			if (e.Index < 0)
			{
				return;
			}
			e.DrawBackground();
			bool isSelected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
			bool isEditBox = (e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit;
			if (!(comboBox1.Items[e.Index] is IEntity entity))
			{
				return;
			}
			int level = 0;
			m_levels.TryGetValue(entity, out level);
			// Dropdown rows indent 8 pixels per level; the edit box never indents. For example,
			// level 2 in the list starts at Left + 5 + 16.
			float left = (float)e.Bounds.Left + 5f + (float)(isEditBox ? 0 : (level * 8));
			Image icon = null;
			if (m_images.TryGetValue(entity, out icon))
			{
				float dpiScale = (float)WindowUtilities.GetDpiScale();
				// The icon is scaled by the DPI factor and centred vertically within the item
				// bounds.
				e.Graphics.DrawImage(icon, left, (float)e.Bounds.Top + ((float)e.Bounds.Height - (float)icon.Height * dpiScale) / 2f, (float)icon.Width * dpiScale, (float)icon.Height * dpiScale);
				if (entity.LinkInfo != null)
				{
					using (Image image = Resource.EntityLink_16)
					{
						// Linked entities get a link overlay aligned to the bottom-left of the
						// icon.
						e.Graphics.DrawImage(image, left, (float)e.Bounds.Bottom - (float)image.Height * dpiScale, (float)image.Width * dpiScale, (float)image.Height * dpiScale);
					}
				}
				// Text begins right after the scaled icon, or at the indent when no icon has
				// loaded yet.
				left += (float)icon.Width * dpiScale;
			}
			using (StringFormat format = new StringFormat
			{
				LineAlignment = StringAlignment.Center
			})
			{
				Brush brush = ((!isSelected) ? SystemBrushes.WindowText : SystemBrushes.HighlightText);
				RectangleF rectangle2 = e.Bounds;
				rectangle2.Offset(left, 0f);
				e.Graphics.DrawString(entity.EntityName, Font, brush, rectangle2, format);
			}
		}

		private void comboBox1_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// The navigation is posted to the UI message loop instead of running inside the combo
			// box event. It is skipped when the chosen entity is already the model's Parent.
			BeginInvoke(new MethodInvoker(delegate
			{
				if (comboBox1.SelectedItem is IEntity entity && (m_navModel.Parent == null || !m_navModel.Parent.Equals(entity)))
				{
					m_navModel.Navigate(entity, NavigationContext.NewContext);
				}
			}));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ClassicVaultNavigationPathComboboxControl));
			comboBox1 = new ComboBox();
			SuspendLayout();
			resources.ApplyResources(comboBox1, "comboBox1");
			comboBox1.DrawMode = DrawMode.OwnerDrawFixed;
			comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBox1.FormattingEnabled = true;
			comboBox1.Name = "comboBox1";
			comboBox1.DrawItem += comboBox1_DrawItem;
			comboBox1.SelectionChangeCommitted += comboBox1_SelectionChangeCommitted;
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(comboBox1);
			Name = "VaultNavigationPathComboboxControl";
			ResumeLayout(false);
		}
	}
}
