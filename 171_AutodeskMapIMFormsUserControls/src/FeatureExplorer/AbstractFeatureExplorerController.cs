using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer
{
    /// <summary>
    /// This class provides the controller for the feature explorer usercontrol.
    /// </summary>
    public abstract class AbstractFeatureExplorerController
    {
        /// <summary>
        /// The assembly name of the topobase management assembly.
        /// </summary>
        private const string TopobaseManagementAssembly = "Autodesk.Map.IM.Management.dll";

        /// <summary>
        /// The namespace and class name of the management class of the management assembly.
        /// </summary>
        private const string TopobaseManagementType = "Autodesk.Map.IM.Management.Management";

        /// <summary>
        /// The variable declaration of the double click member in the management class.
        /// </summary>
        private const string GenericDoubleClickMember = "GenericDoubleClick";

        /// <summary>
        /// The id of the open generic action.
        /// </summary>
        public const string OpenGenericAction = "TB_ACT_OPEN_GENERIC";

        /// <summary>
        /// The id of the open generic action separator.
        /// </summary>
        public const string OpenGenericActionSeparator = "TB_ACT_OPEN_GENERIC_SEPARATOR";

        /// <summary>
        /// The id of the highlight action.
        /// </summary>
        public const string HighlightAction = "TB_ACT_HIGHLIGHT";

        /// <summary>
        /// The id of the unhighlight action.
        /// </summary>
        public const string UnhighlightAction = "TB_ACT_UNHIGHLIGHT";

        /// <summary>
        /// The id of the zoom to action.
        /// </summary>
        public const string ZoomToAction = "TB_ACT_ZOOM_TO";

        /// <summary>
        /// The id of the delete action separator.
        /// </summary>
        public const string DeleteActionSeparator = "TB_ACT_DELETE_SEPARATOR";

        /// <summary>
        /// The id of the delete action.
        /// </summary>
        public const string DeleteAction = "TB_ACT_DELETE";

        /// <summary>
        /// The document.
        /// </summary>
        private readonly Document _document;

        /// <summary>
        /// Indicates if the selected nodes should be zoomed to or not.
        /// </summary>
        private bool _zoomOnClick;

        /// <summary>
        /// Indicates if double click should cause the opening of a generic features dialog.
        /// </summary>
        private bool _openGenericDialogOnDoubleClick;

        /// <summary>
        /// The settings thema this controller should be saved under.
        /// </summary>
        private readonly string SettingsThema = "TopobaseFeatureExplorerThema";

        /// <summary>
        /// The key of the settings for the zoom on click option.
        /// </summary>
        private readonly string SettingsKeyZoomOnClick = "TopobaseFeatureExplorerKeyZoomOnClick";

        /// <summary>
        /// Holds default and added actions in order; Actions returns this same list, so changes
        /// through it apply here directly.
        /// </summary>
        private readonly List<Action> _actions = new List<Action>();

        /// <summary>
        /// Initializes the Actions.
        /// </summary>
        [NotNull]
        public abstract ICollection<Action> InitActions();

        /// <summary>
        /// Initializes the Tree.
        /// </summary>
        public abstract void InitTree();

        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractFeatureExplorerController" /> class.
        /// </summary>
        /// <param name="document">The document.</param>
        protected AbstractFeatureExplorerController([NotNull] Document document) : this(document, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractFeatureExplorerController" /> class.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="settingsThema">The settings thema.</param>
        /// <param name="settingsKeyZoomOnClick">The settings key zoom on click.</param>
        protected AbstractFeatureExplorerController([NotNull] Document document, string settingsThema, string settingsKeyZoomOnClick)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            _document = document;

            /* use the given settings names if defined */
            if (!string.IsNullOrEmpty(settingsThema) && !string.IsNullOrEmpty(settingsKeyZoomOnClick))
            {
                SettingsThema = settingsThema;
                SettingsKeyZoomOnClick = settingsKeyZoomOnClick;
            }

            // Settings must be read after the names are chosen, since the reads use them.
            RetrieveSettings();
            RetrieveDoubleClickSettings(_document.ApplicationObject);

            InitDefaultActions();
        }

        /// <summary>
        /// initializes the default actions
        /// </summary>
        private void InitDefaultActions()
        {
            // The list is cleared first, so any actions present before are dropped.
            Actions.Clear();

            // The last three flags are true for every default action.
            Action a = new Action(OpenGenericAction, "Attributes", Resources.ShowForm, Resources.OpenTheGenericDialog, true, true, true);
            Actions.Add(a);
            Actions.Add(new ActionSeparator(OpenGenericActionSeparator));

            a = new Action(HighlightAction, "HighlightFeature", Resources.Highlight, Resources.HighlightTheSelectedFeature, true, true, true);
            Actions.Add(a);

            a = new Action(UnhighlightAction, "UnHighlightAll", Resources.Unhighlight, Resources.UnhiglightAllFeatures, true, true, true);
            Actions.Add(a);

            a = new Action(ZoomToAction, "ZoomInSelected", Resources.ZoomTo, Resources.ZoomToTheSelectedFeature, true, true, true);
            Actions.Add(a);
            Actions.Add(new ActionSeparator(DeleteActionSeparator));

            a = new Action(DeleteAction, "DeleteFeature", Resources.Delete, Resources.DeleteTheSelectedFeature, true, true, true);
            Actions.Add(a);
        }

        /// <summary>
        /// Removes an action with the specified Id.
        /// </summary>
        /// <param name="id">The Id.</param>
        public void RemoveAction(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id");
            }

            // Only the first action with a matching id is removed; the loop stops right after the
            // removal, so the list is not enumerated again after it changes.
            foreach (Action action in _actions)
            {
                if (id.Equals(action.Id))
                {
                    _actions.Remove(action);
                    // Visibility is turned off because the same action object may still be shown
                    // elsewhere.
                    action.Visible = false; // No longer visible if removed. Set visible to false if action is in use anywhere else.
                    break;
                }
            }
        }

        /// <summary>
        /// Gets the action with the specified Id;.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The Action.</returns>
        public Action GetAction(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id");
            }

            foreach (Action action in _actions)
            {
                // Ids are compared by ordinal, case-sensitive equality; null is returned when none
                // match.
                if (id.Equals(action.Id))
                {
                    return action;
                }
            }

            return null;
        }

        /// <summary>
        /// Adds the specified action to the actions.
        /// </summary>
        /// <param name="action">The action.</param>
        public void AddAction(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            _actions.Add(action);
        }

        /// <summary>
        /// Gets the Document.
        /// </summary>
        /// <value>The Document.</value>
        [NotNull]
        public Document Document
        {
            get
            {
                return _document;
            }
        }

        /// <summary>
        /// Gets the Actions for this instance.
        /// </summary>
        /// <value>The actions.</value>
        public IList<Action> Actions
        {
            get
            {
                return this._actions;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to ZoomOnClick.
        /// </summary>
        /// <value><c>true</c> if ZoomOnClick; otherwise, <c>false</c>.</value>
        public bool ZoomOnClick
        {
            get
            {
                return _zoomOnClick;
            }

            set
            {
                _zoomOnClick = value;
                // Every assignment is written to the user's settings at once, even when the value
                // does not change.
                this.SaveSettings();
            }
        }

        /// <summary>
        /// Gets a value indicating whether to OpenGenericFeatureDialogOnDoubleClick or not.
        /// </summary>
        /// <value><c>true</c> if OpenGenericFeatureDialogOnDoubleClick; otherwise, <c>false</c>.</value>
        public bool OpenGenericDialogOnDoubleClick
        {
            get
            {
                return _openGenericDialogOnDoubleClick;
            }
        }

        /// <summary>
        /// Checks if connected to the Map.
        /// </summary>
        /// <returns><c>true</c> if the Map is connected, otherwise <c>false</c></returns>
        protected virtual bool CheckConnectedToMap()
        {
            return this.Document.Map.IsConnected(true);
        }

        /// <summary>
        /// Retrieves the settings.
        /// </summary>
        private void RetrieveSettings()
        {
            // Read per user; without a stored value zoom on click is off.
            _zoomOnClick = this._document.Settings.ReadBoolean(SettingsThema, SettingsKeyZoomOnClick, Dependency.CurrentUser, false);
        }

        /// <summary>
        /// Saves the settings.
        /// </summary>
        private void SaveSettings()
        {
            _document.Settings.Write(SettingsThema, SettingsKeyZoomOnClick, Dependency.CurrentUser, _zoomOnClick);
        }

        /// <summary>
        /// Retrieves the settings for generic dialog opening on double click via the TopobaseManagement Addin.
        /// </summary>
        /// <param name="application">The application.</param>
        private void RetrieveDoubleClickSettings(Application application)
        {
            try
            {
                // Since TopobaseManagement Addin is a newer version, it should overwrite the settings using late binding
                Assembly topobaseManagementAssembly = Assembly.LoadFrom(application.BinDirectory + AbstractFeatureExplorerController.TopobaseManagementAssembly);
                Type managementType = topobaseManagementAssembly.GetType(AbstractFeatureExplorerController.TopobaseManagementType);
                // Without the type the default value stays false.
                if (managementType == null)
                {
                    return;
                } 
                
                BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod;
                object[] parameters = new object[] { application };
                // The static member is called with the application object and must return a bool;
                // other exceptions are not caught here and reach the constructor's caller.
                _openGenericDialogOnDoubleClick = (bool)managementType.InvokeMember(
                    AbstractFeatureExplorerController.GenericDoubleClickMember, flags, null, null, parameters, CultureInfo.CurrentCulture);
            }
            catch (FileNotFoundException)
            {
                // do nothing, the default value has not to be changed
            }
            catch (FileLoadException)
            {
                // do nothing, the default value has not to be changed
            }
        }

        /// <summary>
        /// Updates the feature count.
        /// </summary>
        /// <param name="treeNode">The tree node.</param>
        /// <returns>The sum of child labels.</returns>
        public abstract int UpdateFeatureCount(object treeNode);

        /// <summary>
        /// Removes the tree node.
        /// </summary>
        /// <param name="treeNode">The tree node.</param>
        public abstract void RemoveTreeNode(object treeNode);
    }
}
