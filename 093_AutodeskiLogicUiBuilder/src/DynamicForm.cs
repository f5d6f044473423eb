/*
 * Hosts a form built from a form specification in a sizable tool window, keeping its position,
 * size, splitters and layout customization in storage across sessions. The constructor styles the
 * form, builds the layout control, then either restores saved state or sizes and centres the
 * window. OnLoad installs a dialog hook for non-modal forms, OnShown removes the cover and loads
 * any saved customization, and the first layout pass after load restores splitters. Resize
 * tracking flags and the constructor's saved state feed the change check in OnFormClosing. A
 * static stack shared by all instances records modal forms between OnShown and OnFormClosed.
 */
using Autodesk.UiaSupport;
using Autodesk.AdUiaSupport;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Runtime;
using Autodesk.iLogic.UiBuilderCore.Storage;
using Autodesk.iLogic.UiBuilder.SpecEditView;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#nullable disable
namespace Autodesk.iLogic.UiBuilder
{
	public class DynamicForm : XtraForm
	{
		private FormImplementation m_formSpec;

		private UiStorage m_storage;

		private InventorConnector m_InventorConnect;

		private bool previewMode;

		private DpiConverter dpiConverter;

		private LayoutControl m_layoutControl;

		private UiLayoutControl m_uiLayoutControl;

		/// <summary>
		/// State loaded from storage in the constructor; OnFormClosing compares the current state
		/// against it to decide whether anything needs saving.
		/// </summary>
		private FormStatePersistWrapper originalStatePersist;

		/// <summary>
		/// True only when the loaded state was valid; gates the one-time splitter restore in
		/// OnLayout.
		/// </summary>
		private bool _originalStatePersistRestoreOk;

		/// <summary>
		/// Created only in OnLoad for non-modal forms that pass the tab-key check; uninstalled and
		/// cleared in OnFormClosing.
		/// </summary>
		private DialogHook dialogHook;

		private bool m_customizationApplied;

		/// <summary>
		/// Set by the customize menu item and cleared by the exit item; OnFormClosing uses it to
		/// run HideCustomization so open changes are saved.
		/// </summary>
		private bool inCustomization;

		/// <summary>
		/// Applied in the constructor and removed in OnShown; its delegate gives each covering user
		/// control the form's style or skin.
		/// </summary>
		private readonly FormCover _formCover;

		private bool _isLoaded;

		private bool _doneRestoreSplitters;

		/// <summary>
		/// Hook state captured by ShowCustomization so HideCustomization can put it back.
		/// </summary>
		private bool dialogHookEnabledSaved;

		private System.Drawing.Point _savedLocation;

		private System.Drawing.Size _savedSize;

		/// <summary>
		/// Sticky: once a resize or move ends with a different location, this stays true until the
		/// form closes.
		/// </summary>
		private bool _locationChanged;

		private bool _sizeChanged;

		/// <summary>
		/// Side in pixels of the square bottom-right corner that is cut out of the layout control's
		/// region and reported as a resize corner.
		/// </summary>
		private int sizeGripTolerance = 10;

		private const int WM_NCHITTEST = 132;

		private const int HTBOTTOMRIGHT = 17;

		private System.Drawing.Rectangle sizeGripRectangle;

		private IContainer components;

		private ContextMenuStrip contextMenuStrip1;

		private ToolStripMenuItem customizeLayoutToolStripMenuItem;

		private ToolStripMenuItem exitCustomizationModeToolStripMenuItem;

		private ToolStripMenuItem deleteCustomizatiToolStripMenuItem;

		public NonModalEventsHandler EventsManager { get; set; }

		/// <summary>
		/// Write-only; does nothing while EventsManager is null.
		/// </summary>
		internal bool InventorEventsEnabled
		{
			set
			{
				if (this.EventsManager != null)
				{
					this.EventsManager.RespondToChanges = value;
				}
			}
		}

		public FormReturn ReturnValue { get; internal set; }

		public Guid FormSpecGuid => this.m_formSpec.Guid;

		/// <summary>
		/// Keeps the delete-customization menu item visible exactly when a customization is
		/// applied.
		/// </summary>
		private bool CustomizationApplied
		{
			get
			{
				return this.m_customizationApplied;
			}
			set
			{
				this.m_customizationApplied = value;
				this.deleteCustomizatiToolStripMenuItem.Visible = value;
			}
		}

		public bool IsDefaultThemeActive => this.m_formSpec.IsDefaultThemeActive;

		internal LayoutControl LayoutControl => this.m_layoutControl;

		/// <summary>
		/// Shared by every instance: each modal form pushes itself in OnShown, and OnFormClosed on
		/// a modal form pops the top entry.
		/// </summary>
		public static Stack<Form> ModalFormStack { get; } = new Stack<Form>();

		public DynamicForm(FormImplementation formSpec, UiStorage storage, InventorConnector connector, bool previewMode)
		{
			this.m_formSpec = formSpec;
			this.m_storage = storage;
			this.m_InventorConnect = connector;
			this.previewMode = previewMode;
			this.Tag = "DynamicForm";
			// The style is applied before InitializeComponent, and the cover is created with a
			// delegate that styles each covering control the same way.
			WinFormsTheme.EnsureInitialization();
			StyleOrSkin.Apply(formSpec.StyleAndSkinName, this.LookAndFeel, m_InventorConnect);
			_formCover = new FormCover(this, delegate (XtraUserControl userControl)
							{
								StyleOrSkin.Apply(formSpec.StyleAndSkinName, userControl.LookAndFeel, m_InventorConnect);
							});
			_formCover.Apply();

			this.InitializeComponent();
			this.dpiConverter = new DpiConverter(this);
			this.Text = formSpec.Name;
			// Must follow InitializeComponent, because it hides menu items created there.
			this.InitializeLayoutControl();
			this.exitCustomizationModeToolStripMenuItem.Visible = false;
			this.ApplySizeConstraints();
			// Manual placement lets a restored location take effect; centring is used only when no
			// valid state exists outside preview.
			base.StartPosition = FormStartPosition.Manual;
			
			this.originalStatePersist = new FormStatePersistWrapper(storage.LoadFormState(formSpec.FormSpecification), this.dpiConverter.DipToPixelsConversionFactors);
			bool hasValidSavedState = this.originalStatePersist.IsValid;
			if (!hasValidSavedState && !this.previewMode)
			{
				base.StartPosition = FormStartPosition.CenterScreen;
			}
			// With no valid state, or a saved size that is invalid, the client size is whatever
			// the layout control requires.
			if (!hasValidSavedState || !this.originalStatePersist.SizeIsValid)
			{
				base.ClientSize = this.m_layoutControl.GetRequiredClientSize(base.Padding);
			}
			if (hasValidSavedState)
			{
				this.originalStatePersist.RestoreToForm(this, this.m_layoutControl, !this.previewMode);
			}
			this._originalStatePersistRestoreOk = hasValidSavedState;
			
			// Style is applied again after the restore.
			StyleOrSkin.Apply(formSpec.StyleAndSkinName, this.LookAndFeel, m_InventorConnect);
			
			this.KeyPress += OnKeyPress;
			
			// Defaults to Cancel until other code sets a result.
			this.ReturnValue = new FormReturn(FormResult.Cancel);
			
			AccessibleRole = AccessibleRole.Window;
		}

		/// <summary>
		/// Creates the layout control, applies the spec's font to the form, and builds the spec's
		/// controls through UiLayoutControl.
		/// </summary>
		private void InitializeLayoutControl()
		{
			LayoutControl layoutControl = (this.m_layoutControl = LayoutControlFactory.CreateLayoutControl());
			base.Controls.Add(layoutControl);
			this.m_formSpec.ApplyAppearance(this);
			if (this.previewMode)
			{
				this.m_layoutControl.OptionsView.IsReadOnly = DevExpress.Utils.DefaultBoolean.True;
			}

			this.m_uiLayoutControl = new UiLayoutControl(layoutControl, this.m_formSpec, this.m_InventorConnect, null, false);
			// Customization needs both the spec flag and position and size saving enabled on the
			// connector.
			bool allowCustomization = this.m_formSpec.AllowCustomization && this.m_InventorConnect.EnablePositionAndSizeSaving;
			this.m_layoutControl.AllowCustomization = allowCustomization;
			if (this.previewMode)
			{
				this.m_layoutControl.SetReadOnlyForPreview();
				this.customizeLayoutToolStripMenuItem.Visible = false;
			}
			if (!allowCustomization)
			{
				this.ContextMenuStrip = null;
			}
			// The built-in customization is switched off again here; customization is entered only
			// through the context menu, and the current layout is stored as the default that
			// DeleteCustomization returns to.
			if (allowCustomization)
			{
				this.m_layoutControl.AllowCustomization = false;
				this.m_layoutControl.RegisterUserCustomizationForm(typeof(CustomCustomizationForm));
				this.m_layoutControl.SetDefaultLayout();
				this.m_layoutControl.OptionsSerialization.DiscardOldItems = true;
				this.m_layoutControl.ShowCustomization += new EventHandler(this.ShowCustomization);
				this.m_layoutControl.HideCustomization += new EventHandler(this.HideCustomization);
			}
		}

		/// <summary>
		/// Rebuilds the controls for a new spec while keeping the selected tabs: the selection is
		/// read from the new spec before clearing and restored after the controls are rebuilt, and
		/// ActiveControl is reset so no removed control keeps focus.
		/// </summary>
		internal void RefreshLayout(FormImplementation formSpec)
		{
			TabPageSelection tabPageSelection = new TabPageSelection();
			tabPageSelection.SaveSelectedTabs(formSpec);
			base.ActiveControl = null;
			this.m_layoutControl.Clear(true, true);
			this.Text = formSpec.Name;
			this.m_formSpec = formSpec;
			this.ApplySizeConstraints();
			StyleOrSkin.Apply(this.m_formSpec.StyleAndSkinName, this.LookAndFeel, m_InventorConnect);
			this.m_uiLayoutControl = new UiLayoutControl(this.m_layoutControl, this.m_formSpec, this.m_InventorConnect, null, false);
			if (this.previewMode)
			{
				this.m_layoutControl.SetReadOnlyForPreview();
			}
			this.RefreshClientSize();
			this.m_layoutControl.BestFit();
			tabPageSelection.RestoreSelectedTabs(formSpec);
			// Runs last because the tab-key check depends on the rebuilt controls.
			UpdateDialogHook();
		}

		internal TabPageSelection GetTabPageSelection()
		{
			TabPageSelection tabPageSelection = new TabPageSelection();
			tabPageSelection.SaveSelectedTabs(this.m_formSpec);
			return tabPageSelection;
		}

		internal void RestoreTabPageSelection(TabPageSelection tabSelection)
		{
			tabSelection.RestoreSelectedTabs(this.m_formSpec);
		}

		/// <summary>
		/// Keeps the current client size when it is close to the required size, otherwise snaps the
		/// out-of-range dimensions to it. Example: required 400x300 and current 500x400 keeps width
		/// 500 (500 &lt; 600) but height 400 is not below 375, so the size becomes 500x300.
		/// </summary>
		private void RefreshClientSize()
		{
			System.Drawing.Size requiredClientSize = this.m_layoutControl.GetRequiredClientSize(base.Padding);
			int width = requiredClientSize.Width;
			int height = requiredClientSize.Height;
			int dimensionsOutOfRange = 2;
			if (base.ClientSize.Width >= width && base.ClientSize.Width < width * 3 / 2)
			{
				width = base.ClientSize.Width;
				dimensionsOutOfRange--;
			}
			if (base.ClientSize.Height >= height && base.ClientSize.Height < height * 5 / 4)
			{
				height = base.ClientSize.Height;
				dimensionsOutOfRange--;
			}
			// Nothing is assigned when both dimensions are within range.
			if (dimensionsOutOfRange > 0)
			{
				base.ClientSize = new System.Drawing.Size(width, height);
			}
		}

		private void ApplySizeConstraints()
		{
			this.m_formSpec.ApplySizeConstraints(this);
		}

		/// <summary>
		/// Sets the native window owner, restyles the layout control, and installs the dialog hook
		/// only for a non-modal form whose tab-key check passes; _isLoaded is set last so OnLayout
		/// can then restore splitters.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			WinAPI.SetWindowOwner(base.Handle, CommonFormProperties.CommonWindowOwner);
			if (m_layoutControl is not null)
			{
				StyleOrSkin.Apply(this.m_formSpec.StyleAndSkinName, m_layoutControl.LookAndFeel, null);
			}
			if (!base.Modal && LayoutControlCheckTabKey.TabKeyIsOk(this.m_layoutControl))
			{
				this.dialogHook = new DialogHook(base.Handle);
				this.dialogHook.Install();
			}
			this._isLoaded = true;
		}

		/// <summary>
		/// Customization is loaded only after the form is shown and the cover removed.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			this._formCover.Remove();
			if (this.m_layoutControl != null)
			{
				this.LoadCustomization(this.m_layoutControl);
			}
			if (base.Modal)
			{
				ModalFormStack.Push(this);
			}
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			// Runs once, on the first layout after load, and only when saved state was restored.
			if (_isLoaded && _originalStatePersistRestoreOk && !_doneRestoreSplitters)
			{
				originalStatePersist.RestoreSplitterLocationsToForm();
				_doneRestoreSplitters = true;
			}
		}

		/// <summary>
		/// Validation is disabled first so invalid input cannot block closing; state is saved only
		/// when the document is open and not closing, and saving is enabled.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.CausesValidation = false;
			this.AutoValidate = AutoValidate.Disable;
			if (this.EventsManager != null)
			{
				this.EventsManager.RemoveHandlers();
			}
			if (this.dialogHook is not null)
			{
				this.dialogHook.Uninstall();
				this.dialogHook = null;
			}
			if (!this.m_InventorConnect.DocumentIsClosing && this.m_InventorConnect.DocumentIsOpen && this.m_InventorConnect.EnablePositionAndSizeSaving)
			{
				// An open customization is saved and closed before state is captured.
				if (this.inCustomization)
				{
					this.HideCustomization(this.m_layoutControl, null);
				}
				// The storage connection is re-established before the current state is built and
				// saved.
				this.m_storage = this.m_InventorConnect.EnsureStorageConnection(this.m_storage);
				FormStatePersistWrapper currentStatePersist = new FormStatePersistWrapper(this, this.m_layoutControl, this.m_storage, this.dpiConverter.DipToPixelsConversionFactors);
				if (currentStatePersist.Changed(this.originalStatePersist, this._sizeChanged, this._locationChanged, !this.previewMode))
				{
					currentStatePersist.Save(this.m_formSpec.FormSpecification, this.originalStatePersist, !this.previewMode);
				}
			}
			// Activation passes back to the managed owner, or else to the native owner window.
			if (base.Owner != null)
			{
				base.Owner.Activate();
			}
			else
			{
				WinAPI.SetActiveWindow(WinAPI.GetWindowOwner(base.Handle));
			}
			base.OnFormClosing(e);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			if (base.Modal && ModalFormStack.Count > 0)
			{
				ModalFormStack.Pop();
			}
			base.OnFormClosed(e);
		}

		/// <summary>
		/// Re-runs the tab-key check after the controls change; does nothing without a hook or
		/// while the layout control is disposing.
		/// </summary>
		internal void UpdateDialogHook()
		{
			if (this.dialogHook is not null && this.m_layoutControl is not null && !this.m_layoutControl.Disposing)
			{
				bool enabled = LayoutControlCheckTabKey.TabKeyIsOk(this.m_layoutControl);
				this.dialogHook.Enabled = enabled;
			}
		}

		/// <summary>
		/// Disables validation and the hook before Close so validation cannot block it; used by the
		/// Escape handlers.
		/// </summary>
		public void SafeClose()
		{
			base.CausesValidation = false;
			this.AutoValidate = AutoValidate.Disable;
			if (this.dialogHook is not null)
			{
				this.dialogHook.Enabled = false;
			}
			base.Close();
		}

		/// <summary>
		/// Disables the hook while customizing and keeps the layout control's own customization
		/// form hidden.
		/// </summary>
		private void ShowCustomization(object sender, EventArgs e)
		{
			if (this.dialogHook is not null)
			{
				this.dialogHookEnabledSaved = this.dialogHook.Enabled;
				this.dialogHook.Enabled = false;
			}
			this.m_layoutControl.CustomizationForm.Visible = false;
		}

		/// <summary>
		/// Restores the hook, saves the layout of the sender to storage, and marks the
		/// customization as applied; OnFormClosing also calls it directly.
		/// </summary>
		private void HideCustomization(object sender, EventArgs e)
		{
			if (this.dialogHook is not null)
			{
				this.dialogHook.Enabled = this.dialogHookEnabledSaved;
			}
			LayoutControlCustomizationPersist LayoutControlCustomizationPersist = new LayoutControlCustomizationPersist(sender as LayoutControl, m_storage);
			LayoutControlCustomizationPersist.Save(this.m_formSpec.FormSpecification);
			this.CustomizationApplied = true;
		}

		/// <summary>
		/// Nothing is loaded when the spec disallows customization; after a successful restore,
		/// UnhideAll runs on the layout.
		/// </summary>
		private void LoadCustomization(LayoutControl layout)
		{
			if (!this.m_formSpec.AllowCustomization)
			{
				return;
			}
			LayoutControlCustomizationPersist customizationPersist = new LayoutControlCustomizationPersist(layout, this.m_storage);
			this.CustomizationApplied = customizationPersist.Restore(this.m_formSpec.FormSpecification);
			if (this.CustomizationApplied)
			{
				this.m_formSpec.UnhideAll(layout);
			}
		}

		/// <summary>
		/// Returns to the default layout stored in InitializeLayoutControl, restyles it, and
		/// removes the stored customization.
		/// </summary>
		private void DeleteCustomization(object sender, EventArgs e)
		{
			this.m_layoutControl.RestoreDefaultLayout();
			StyleOrSkin.Apply(this.m_formSpec.StyleAndSkinName, this.m_layoutControl.LookAndFeel, null);
			this.m_storage.DeleteCustomization(this.m_formSpec.FormSpecification);
			this.CustomizationApplied = false;
		}

		public void UpdateParameter(string parameterName)
		{
			this.m_uiLayoutControl.UpdateControls(parameterName);
		}

		public void SetEnabled(bool value)
		{
			this.m_layoutControl.Enabled = value;
		}

		private void customizeLayoutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.inCustomization = true;
			this.m_layoutControl.ShowCustomizationForm();
			this.customizeLayoutToolStripMenuItem.Visible = false;
			this.exitCustomizationModeToolStripMenuItem.Visible = true;
		}

		private void exitCustomizationModeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.inCustomization = false;
			this.m_layoutControl.HideCustomizationForm();
			this.customizeLayoutToolStripMenuItem.Visible = true;
			this.exitCustomizationModeToolStripMenuItem.Visible = false;
		}

		/// <summary>
		/// Leaves customization mode first so the customization form is hidden before the default
		/// layout returns.
		/// </summary>
		private void deleteCustomizatiToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (this.inCustomization)
			{
				this.exitCustomizationModeToolStripMenuItem_Click(sender, e);
			}
			this.DeleteCustomization(sender, e);
		}

		/// <summary>
		/// Escape closes every form, modal or not, and is reported as handled.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Escape)
			{
				this.SafeClose();
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// While UIA recording is on, a message with id 0x101 and key value 9 also raises a custom
		/// key press; the message always continues to the base handler.
		/// </summary>
		protected override bool ProcessKeyPreview(ref Message m)
		{
			if (UIASupport.IsUIARecordingEnabled)
			{
				int keyValue = (int)m.WParam;
				if (m.Msg == 0x101 && keyValue == 9)
				{
					InputHelper.CreateCustomKeyPressEvent(this, base.Handle, keyValue);
				}
			}
			return base.ProcessKeyPreview(ref m);
		}

		/// <summary>
		/// Handles only non-modal forms; the key press is marked handled.
		/// </summary>
		private void OnKeyPress(object sender, KeyPressEventArgs e)
		{
			if ((int)e.KeyChar == (int)Keys.Escape && !base.Modal)
			{
				e.Handled = true;
				this.SafeClose();
			}
		}

		/// <summary>
		/// Any NullReferenceException from BestFit is ignored so resizing continues.
		/// </summary>
		private void OnResize(object sender, EventArgs e)
		{
			this._formCover.OnResizeForm();
			if (this.m_layoutControl is not null)
			{
				try
				{
					this.m_layoutControl.BestFit();
				}
				catch (NullReferenceException)
				{
				}
			}
		}

		/// <summary>
		/// Captures location and size when a user resize or move begins, for comparison in
		/// OnResizeEnd.
		/// </summary>
		protected override void OnResizeBegin(EventArgs e)
		{
			base.OnResizeBegin(e);
			this._savedLocation = base.Location;
			this._savedSize = base.Size;
		}

		protected override void OnResizeEnd(EventArgs e)
		{
			base.OnResizeEnd(e);
			this._locationChanged = this._locationChanged || base.Location != this._savedLocation;
			this._sizeChanged = this._sizeChanged || base.Size != this._savedSize;
		}

		/// <summary>
		/// For hit tests the base result is computed first, then overridden with the bottom-right
		/// resize code when the point is inside the grip square; UIA requests return a provider for
		/// this window, creating and registering one on first request.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_NCHITTEST)
			{
				base.WndProc(ref m);
				// The screen point is packed as two signed 16-bit halves of LParam; for example
				// 0x00C80064 gives x 100, y 200 before conversion to client coordinates.
				System.Drawing.Point p = base.PointToClient(new System.Drawing.Point((short)((int)m.LParam & 0xFFFF), (short)((int)m.LParam >> 16)));
				if (this.sizeGripRectangle.Contains(p))
				{
					m.Result = (IntPtr)HTBOTTOMRIGHT;
				}
			}
			else if (UiaObjectAccessor.IsGetUiaObject(m))
			{
				UiaAccessibleObjectBase ab = UiaObjectAccessor.TryGetAccessible(base.Handle);
				if (ab == null)
				{
					ab = new DynamicFormAccessible(this, null);
					UiaObjectAccessor.AddFormAcessible((FormAccessible)ab);
				}
				m.Result = UiaCoreProviderApi.UiaReturnRawElementProvider(m.HWnd, m.WParam, m.LParam, ElementProxy.StaticWrap(ab));
			}
			else
			{
				base.WndProc(ref m);
			}
		}

		/// <summary>
		/// Cuts the grip square out of the layout control's region so the hit test reaches the
		/// form. Example: client 300x200 with tolerance 10 gives the square (290, 190, 10, 10).
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			if (this.m_layoutControl != null)
			{
				System.Drawing.Region region = new System.Drawing.Region(new System.Drawing.Rectangle(0, 0, base.ClientRectangle.Width, base.ClientRectangle.Height));
				this.sizeGripRectangle = new System.Drawing.Rectangle(base.ClientRectangle.Width - this.sizeGripTolerance, base.ClientRectangle.Height - this.sizeGripTolerance, this.sizeGripTolerance, this.sizeGripTolerance);
				region.Exclude(this.sizeGripRectangle);
				this.m_layoutControl.Region = region;
				base.Invalidate();
			}
		}

		/// <summary>
		/// Disposes the designer container, the layout control and the dialog hook.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components is not null)
			{
				components.Dispose();
			}
			if (disposing)
			{
				if (m_layoutControl is not null)
				{
					m_layoutControl.Dispose();
				}
				if (dialogHook is not null)
				{
					dialogHook.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the context menu with its three items and makes the form a sizable tool window
		/// with no maximize box, no taskbar entry and a visible size grip, with Resize wired to
		/// OnResize.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DynamicForm));
			this.contextMenuStrip1 = new ContextMenuStrip(this.components);
			this.customizeLayoutToolStripMenuItem = new ToolStripMenuItem();
			this.exitCustomizationModeToolStripMenuItem = new ToolStripMenuItem();
			this.deleteCustomizatiToolStripMenuItem = new ToolStripMenuItem();
			this.contextMenuStrip1.SuspendLayout();
			base.SuspendLayout();
			this.contextMenuStrip1.Items.AddRange(new ToolStripItem[3] { this.customizeLayoutToolStripMenuItem, this.exitCustomizationModeToolStripMenuItem, this.deleteCustomizatiToolStripMenuItem });
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
			this.customizeLayoutToolStripMenuItem.Name = "customizeLayoutToolStripMenuItem";
			resources.ApplyResources(this.customizeLayoutToolStripMenuItem, "customizeLayoutToolStripMenuItem");
			this.customizeLayoutToolStripMenuItem.Click += new EventHandler(this.customizeLayoutToolStripMenuItem_Click);
			this.exitCustomizationModeToolStripMenuItem.Name = "exitCustomizationModeToolStripMenuItem";
			resources.ApplyResources(this.exitCustomizationModeToolStripMenuItem, "exitCustomizationModeToolStripMenuItem");
			this.exitCustomizationModeToolStripMenuItem.Click += new EventHandler(this.exitCustomizationModeToolStripMenuItem_Click);
			this.deleteCustomizatiToolStripMenuItem.Name = "deleteCustomizatiToolStripMenuItem";
			resources.ApplyResources(this.deleteCustomizatiToolStripMenuItem, "deleteCustomizatiToolStripMenuItem");
			this.deleteCustomizatiToolStripMenuItem.Click += new EventHandler(this.deleteCustomizatiToolStripMenuItem_Click);
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ContextMenuStrip = this.contextMenuStrip1;
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.Name = "DynamicForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Show;
			this.Resize += new EventHandler(OnResize);
			this.contextMenuStrip1.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
