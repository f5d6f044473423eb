using System;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer {
	/// <summary>
	/// This class holds all necessary information
	/// for a feature explorer button/menu item.
	/// </summary>
	public class Action {
		#region fields
		private string _id;
		private Image _image;
		private string _imagePath;
		private string _caption;
		private string _tooltip;
		private bool _enabled;
		private bool _allowed;
		private bool _visibleInToolbar;
		private bool _visibleInContextMenu;
		private ActionGroup _actionGroup;
		#endregion
		#region constructors
		/// <summary>
		/// Creates a new action with the specified action ID.
		/// </summary>
		/// <param name="id">ID of the action</param>
		public Action(string id) : this(id, null, null, false, false, false) {
		}

		/// <summary>
		/// Creates a new action with the specified action ID and action properties.
		/// </summary>
		/// <param name="id">ID of the action</param>
		/// <param name="image">Image</param>
		/// <param name="caption">Caption text</param>
		/// <param name="tooltip">Tooltip text</param>
		/// <param name="visible">Determines if the action is visible</param>
		/// <param name="allowed">Determines if the current user is allowed to execute the action</param>
		/// <param name="enabled">Determines if the action is enabled</param>
		public Action(string id, Image image, string caption, string tooltip, bool visible, bool allowed, bool enabled) : this(id, caption, tooltip, visible, allowed, enabled) {
			// The image is stored straight into the field, so no PropertyChange event is raised
			// while the action is being built.
			this._image = image;
		}

		/// <summary>
		/// Creates a new action with the specified action ID and action properties.
		/// </summary>
		/// <param name="id">ID of the action</param>
		/// <param name="icon">Icon</param>
		/// <param name="caption">Caption text</param>
		/// <param name="tooltip">Tooltip text</param>
		/// <param name="visible">Determines if the action is visible</param>
		/// <param name="allowed">Determines if the current user is allowed to execute the action</param>
		/// <param name="enabled">Determines if the action is enabled</param>
		public Action(string id, Icon icon, string caption, string tooltip, bool visible, bool allowed, bool enabled) : this(id, caption, tooltip, visible, allowed, enabled) {
			// A null icon leaves the image null, so no image is set and nothing is thrown.
			if (icon != null) {
				this._image = icon.ToBitmap();
			}
		}

		/// <summary>
		/// Creates a new action with the specified action ID and action properties.
		/// </summary>
		/// <param name="id">ID of the action</param>
		/// <param name="imagePath">Path to the image</param>
		/// <param name="caption">Caption text</param>
		/// <param name="tooltip">Tooltip text</param>
		/// <param name="visible">Determines if the action is visible</param>
		/// <param name="allowed">Determines if the current user is allowed to execute the action</param>
		/// <param name="enabled">Determines if the action is enabled</param>
		public Action(string id, string imagePath, string caption, string tooltip, bool visible, bool allowed, bool enabled) : this(id, caption, tooltip, visible, allowed, enabled) {
			this._imagePath = imagePath;
		}

		/// <summary>
		/// Creates a new action with the specified action ID and action properties.
		/// </summary>
		/// <param name="id">ID of the action</param>
		/// <param name="caption">Caption text</param>
		/// <param name="tooltip">Tooltip text</param>
		/// <param name="visible">Determines if the action is visible</param>
		/// <param name="allowed">Determines if the current user is allowed to execute the action</param>
		/// <param name="enabled">Determines if the action is enabled</param>
		protected Action(string id, string caption, string tooltip, bool visible, bool allowed, bool enabled) {
			// An empty id is rejected as well, and it raises ArgumentNullException, the same as a
			// null id.
			if (string.IsNullOrEmpty(id)) {
				throw new System.ArgumentNullException("id");
			}
			this._id = id;
			this._caption = caption;
			this._tooltip = tooltip;
			this._allowed = allowed;
			this._enabled = enabled;
			// A single visible flag sets both the context-menu visibility and the toolbar
			// visibility.
			this._visibleInContextMenu = visible;
			this._visibleInToolbar = visible;
		}
		#endregion
		#region properties

		/// <summary>
		/// ID of the action.
		/// </summary>
		public string Id {
			get {
				return _id;
			}
		}

		/// <summary>
		/// Action image. Prerequisite for image to be displayed: <see cref="VisibleInToolbar" /> must be set to <code>true</code>.
		/// </summary>
		public Image Image {
			get {
				return _image;
			}
			set {
				Image oldValue = _image;
				// Compares references only, so assigning a different Image object with the same
				// pixels still counts as a change and raises the event.
				if (oldValue != value) {
					_image = value;
					// A null image leaves the image path in place, so clearing the image can fall
					// back to the path.
					if (value != null) { // only clear ImagePath if value could be set
						// The image path is cleared without its own PropertyChange event, so
						// listeners only see the Image change.
						ClearImagePath();
					}
					PropertyChangeEventArgs args = new PropertyChangeEventArgs(ActionProperty.Image, oldValue, value);
					OnPropertyChange(args);
				}
			}
		}

		/// <summary>
		/// Sets the action icon by extracting the corresponding image. Prerequisite: <see cref="VisibleInToolbar" /> must be set to <code>true</code>.
		/// </summary>
		/// <param name="icon">The icon</param>
		public void SetIcon(Icon icon) {
			// Passing null clears the image through the Image setter, and the image path is kept.
			if (icon == null) {
				Image = null;
				return;
			}
			Image = icon.ToBitmap();
		}

		/// <summary>
		/// Path to the action image file. <br />
		/// Use <seealso cref="AbstractFeatureExplorerController.ImagesRootPath"/> to set the path for all explorers. <br />
		/// Prerequisite for image to be displayed: <see cref="VisibleInToolbar" /> must be set to <code>true</code>.
		/// </summary>
		public string ImagePath {
			get {
				// Callers never see null here; an unset path is returned as an empty string.
				if (this._imagePath == null) {
					return string.Empty;
				}
				return _imagePath;
			}
			set {
				string oldValue = _imagePath;
				if (oldValue != value) {
					_imagePath = value;
					// Setting the path to null or empty keeps the current image, so an explicit
					// image is not lost.
					if (!string.IsNullOrEmpty(value)) { //only clear image if an actual path has been set
						ClearImage();
					}
					PropertyChangeEventArgs args = new PropertyChangeEventArgs(ActionProperty.ImagePath, oldValue, value);
					OnPropertyChange(args);
				}
			}
		}

		/// <summary>
		/// Determines if the current user is allowed to execute the action.
		/// </summary>
		/// <remarks>If allowed is false, the enabled property is also set to false and will be visible but disabled.</remarks>
		public bool Allowed {
			get {
				return _allowed;
			}
			set {
				// Raises no event of its own. When the value is false, Enabled is forced off and
				// that raises an event. Setting the value back to true does not re-enable the
				// action.
				_allowed = value;
				if (!value) {
					Enabled = false;
				}
			}
		}

		/// <summary>
		/// Determines if the action is enabled.
		/// </summary>
		public bool Enabled {
			get {
				return _enabled;
			}
			set {
				bool oldValue = _enabled;
				if (oldValue != value) {
					_enabled = value;
					ActionProperty property = ActionProperty.Enabled;
					PropertyChangeEventArgs args = new PropertyChangeEventArgs(property, oldValue, value);
					OnPropertyChange(args);
				}
			}
		}

		/// <summary>
		/// Determines if the action is visible.
		/// </summary>
		public bool Visible {
			get {
				// An action counts as visible if either the toolbar flag or the context-menu flag
				// is set.
				return _visibleInContextMenu || _visibleInToolbar;
			}
			set {
				// The old value is the combined Visible value, so if only one flag is set,
				// assigning true still overwrites both flags without raising an event.
				bool oldValue = Visible;
				if (oldValue != value) {
					// Only one Visible event is raised, even though both per-surface flags may
					// change.
					_visibleInToolbar = _visibleInContextMenu = value;
					ActionProperty property = ActionProperty.Visible;
					PropertyChangeEventArgs args = new PropertyChangeEventArgs(property, oldValue, value);
					OnPropertyChange(args);
				}
			}
		}

		/// <summary>
		/// Determines if the action is visible in the toolbar.
		/// </summary>
		public bool VisibleInToolbar {
			get {
				return _visibleInToolbar;
			}
			set {
				bool oldValue = _visibleInToolbar;
				if (oldValue != value) {
					_visibleInToolbar = value;
					ActionProperty property = ActionProperty.VisibleInToolbar;
					PropertyChangeEventArgs args = new PropertyChangeEventArgs(property, oldValue, value);
					OnPropertyChange(args);
				}
			}
		}

		/// <summary>
		/// Determines if the action is visible in the context menu.
		/// </summary>
		public bool VisibleInContextMenu {
			get {
				return _visibleInContextMenu;
			}
			set {
				bool oldValue = _visibleInContextMenu;
				if (oldValue != value) {
					_visibleInContextMenu = value;
					ActionProperty property = ActionProperty.VisibleInContextMenu;
					PropertyChangeEventArgs args = new PropertyChangeEventArgs(property, oldValue, value);
					OnPropertyChange(args);
				}
			}
		}

		/// <summary>
		/// Tooltip text of the action.
		/// </summary>
		public string Tooltip {
			get {
				return _tooltip;
			}
			set {
				string oldValue = _tooltip;
				if (oldValue != value) {
					_tooltip = value;
					PropertyChangeEventArgs args = new PropertyChangeEventArgs(ActionProperty.Tooltip, oldValue, value);
					OnPropertyChange(args);
				}
			}
		}

		/// <summary>
		/// Caption text of the menu item.
		/// </summary>
		public string Caption {
			get {
				return _caption;
			}
			set {
				string oldValue = _caption;
				if (oldValue != value) {
					_caption = value;
					PropertyChangeEventArgs args = new PropertyChangeEventArgs(ActionProperty.Caption, oldValue, value);
					OnPropertyChange(args);
				}
			}
		}

		/// <summary>
		/// Group which this <see cref="Action" /> belongs to.
		/// </summary>
		public ActionGroup Group {
			get { return _actionGroup; }
			set { _actionGroup = value; }
		}

		#endregion
		#region methods

		private void ClearImagePath() {
			// Set to an empty string, not null; ImagePath returns empty in both cases.
			_imagePath = string.Empty;
		}

		private void ClearImage() {
			_image = null;
		}
		#endregion
		#region events

		/// <summary>
		/// Raises the <see cref="Execute" /> event.
		/// </summary>
		/// <param name="e">Provides data for the execute event.</param>
		public void OnExecute(SelectionEventArgs e) {
			if (Execute != null) {
				// Exceptions thrown by handlers are shown in the exception dialog rather than
				// passed to the caller. If one handler throws, the handlers after it in the
				// invocation list are not run.
				try {
					Execute(this, e);
				} catch (System.Exception x) {
					Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(x, true, false);
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="PropertyChange" /> event.
		/// </summary>
		/// <param name="e">Provides data for the property change event.</param>
		/// <exception cref="ArgumentNullException">If e is null.</exception>
		public void OnPropertyChange(PropertyChangeEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			// Suppresses the event when the old and new values are equal by value, which the
			// setters' reference check does not guarantee. If both values are null, the Equals
			// call is reached on a null OldValue.
			if (((e.OldValue == null && e.NewValue != null)
				 || (e.OldValue != null && e.NewValue == null)
				 || (!e.OldValue.Equals(e.NewValue)))) {
				if (PropertyChange != null) {
					PropertyChange(this, e);
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="AdaptActionToSelection" /> event.
		/// </summary>
		/// <param name="e">Provides data for the adapt action event.</param>
		public void OnAdaptActionToSelection(SelectionEventArgs e) {
			if (AdaptActionToSelection != null) {
				try {
					AdaptActionToSelection(this, e);
				} catch (System.Exception x) {
					Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(x, true, false);
				}
			}
		}

		/// <summary>
		/// Is raised when the associated ContextMenu of an <see cref="Action" /> is opening. Allows for canceling the menu opening event.
		/// </summary>
		public event EventHandler<MenuItemCancelEventArgs> MenuItemOpening;

		/// <summary>
		/// Is raised when the action is executed.
		/// </summary>
		public event EventHandler<SelectionEventArgs> Execute;

		/// <summary>
		/// Is raised when a property of the action changes.
		/// </summary>
		public event EventHandler<PropertyChangeEventArgs> PropertyChange;

		/// <summary>
		/// Is raised when a selection is changed.
		/// This way an action can be adapted to a changing selection (in the case of a desktop
		/// application this event is called by the context menu opening event because the selection
		/// is of interest for the context menu of an action.)
		/// </summary>
		public event EventHandler<SelectionEventArgs> AdaptActionToSelection;

		/// <summary>
		/// Raises the MenuItemOpening event <see cref="Action.MenuItemOpening"/>
		/// </summary>
		/// <param name="e">Arguments</param>
		public void OnMenuItemOpening(MenuItemCancelEventArgs e) {
			// Exceptions from these handlers are not caught here, unlike in Execute and
			// AdaptActionToSelection.
			if (MenuItemOpening != null) {
				MenuItemOpening(this, e);
			}
		}

		#endregion
	}
}
