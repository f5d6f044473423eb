using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

using Autodesk.Map.IM.Tools.Extensions;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
	/// <summary>
	/// A dialog used to display a property grid with Save/OK and Cancel buttons
	/// </summary>
	public partial class PropertyEditorDialog : Form
	{
		/// <summary>
		/// Creates new instance
		/// </summary>
		public PropertyEditorDialog()
		{
			InitializeComponent();

			// Define icon
			this.Icon = ImageResources.Desktop.Icons.GetWindowIcon(ImageResources.Desktop.IconNames.EditPropertiesColor);
		}

		/// <summary>
		/// Displays the selected object in the property grid.
		/// </summary>
		[CanBeNull]
		public object SelectedObject
		{
			get => this.propertyGrid.SelectedObject;
			set
			{
				// Handlers are detached from the old selection before it is replaced and attached
				// to the new one. Otherwise changes to an object no longer shown would still
				// refresh this grid.
				this.propertyGrid.DeregisterUpdateEventHandlers(SelectedObjectPropertyChanged, SelectedObjectCollectionChanged);
				this.propertyGrid.SelectedObject = value;
				this.propertyGrid.RegisterUpdateEventHandlers(SelectedObjectPropertyChanged, SelectedObjectCollectionChanged);
			}
		}

		/// <summary>
		/// Displays the selected objects in the property grid.
		/// </summary>
		[CanBeNull]
		public object[] SelectedObjects
		{
			get => this.propertyGrid.SelectedObjects;
			set
			{
				// Same swap order as for SelectedObject.
				this.propertyGrid.DeregisterUpdateEventHandlers(SelectedObjectPropertyChanged, SelectedObjectCollectionChanged);
				this.propertyGrid.SelectedObjects = value;
				this.propertyGrid.RegisterUpdateEventHandlers(SelectedObjectPropertyChanged, SelectedObjectCollectionChanged);
			}
		}

		/// <summary>
		/// Hides unneeded items of the property grid's tool strip.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event arguments.</param>
		private void PropertyEditorDialog_Load([NotNull] object sender, [NotNull] EventArgs e)
		{
			HidePropertyBag(this.propertyGrid);
		}

		/// <summary>
		/// Unregisters object change handlers.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event arguments.</param>
		private void PropertyEditorDialog_FormClosed([NotNull] object sender, [NotNull] FormClosedEventArgs e)
		{
			// After closing, the edited objects no longer call back into this dialog.
			this.propertyGrid.DeregisterUpdateEventHandlers(SelectedObjectPropertyChanged, SelectedObjectCollectionChanged);
		}
		
		/// <summary>
		/// Handles changes to the object (or its properties) displayed in the property grid.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="args">The event arguments.</param>
		private void SelectedObjectPropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs args)
		{
			// A refresh redraws values that depend on the changed property.
			this.propertyGrid.Refresh();
		}

		/// <summary>
		/// Handles changes to a collection (or its items) displayed in the property grid.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="args">The event arguments.</param>
		private void SelectedObjectCollectionChanged([NotNull] object sender, [NotNull] NotifyCollectionChangedEventArgs args)
		{
			this.propertyGrid.Refresh();
		}

		/// <summary>
		/// Retrieve the internal ToolStrip used on the PropertyGrid control using reflection.
		/// </summary>
		/// <param name="propertyGrid">The PropertyGrid control</param>
		/// <returns></returns>
		[CanBeNull]
		private static ToolStrip GetTopToolStrip([NotNull] PropertyGrid propertyGrid)
		{
			try
			{
				// "_toolStrip" is a private field of PropertyGrid. If it is not found, null is
				// returned and the tool strip stays as it is.
				FieldInfo propertyGridView = propertyGrid.GetType().GetField("_toolStrip", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);

                if (propertyGridView != null)
				{
					ToolStrip topToolStrip = (ToolStrip)propertyGridView.GetValue(propertyGrid);
					return topToolStrip;
				}

                return null;
			}
			catch
			{
				// Any reflection failure leaves the tool strip unchanged instead of stopping the
				// dialog from loading.
				return null;
			}
		}

		/// <summary>
		/// Hides the fourth and fifth item of the property grid's top tool strip.
		/// </summary>
		private static void HidePropertyBag([NotNull] PropertyGrid propertyGrid)
		{
			if (propertyGrid == null)
			{
				throw new ArgumentNullException(nameof(propertyGrid));
			}

			ToolStrip tstrip = GetTopToolStrip(propertyGrid);

			// tstrip is null if the tool strip could not be retrieved
			if (tstrip != null)
			{
				// The items are addressed by position, so which buttons disappear depends on the
				// grid's tool strip layout.
				tstrip.Items[3].Visible = false;
				tstrip.Items[4].Visible = false;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
