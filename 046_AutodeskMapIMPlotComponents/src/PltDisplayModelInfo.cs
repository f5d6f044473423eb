/*
 * Provides a WinForms control in which the user picks a display model, one of its maps, or a
 * "current map style" entry, and keeps a plot dialog's DISPLAYMODEL and DISPLAYMODEL_MAP
 * attributes in step with that choice. LoadValues stores the connection and fills the display
 * model list: last used models from the settings provider, a separator, an optional reset entry
 * and an "open" entry. Picking an entry runs HandleDisplayModelChanged, which lets special entries
 * act, loads the model from the repositories, fills the map list and raises DisplayModelSelected.
 * The flags isSettingDisplayModel, isLoadingDisplayModelMaps and handlingRecordMoved stop
 * programmatic SelectedIndex changes from re-running that handling or raising events.
 * RegisterDialogRecordEvents binds RecordMoved, which reads a record into the control, and
 * RecordUpdating, which writes the selection back only after the user changed it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using JetBrains.Annotations;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Map.IM.Display.DisplayModelManagement;
using Autodesk.Map.IM.Display.DisplayModelManagement.Schema;
using Autodesk.Map.IM.Display.GraphicsGeneration;
using Autodesk.Map.IM.Display.Settings;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using CancelEventArgs = System.ComponentModel.CancelEventArgs;
using CancelEventHandler = System.ComponentModel.CancelEventHandler;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Plot.Components
{
  /// <summary>
  /// Display model info component
  /// </summary>
  public class PltDisplayModelInfo : UserControl, IPltUiControllable
  {
    #region fields

    /// <summary>
    /// Set by LoadValues; most loading, drawing and dialog-binding code goes through it to reach
    /// the document's services, so LoadValues must run before them.
    /// </summary>
    IPlotConnection connection;
    /// <summary>
    /// Set by OnDisplayModelSelected outside record moves and cleared by DialogRecordMoved;
    /// DialogRecordUpdating writes attributes only while it is true.
    /// </summary>
    bool displayModelSelectionChanged;
    /// <summary>
    /// When not empty, pushed into the model through EnforceDocumentName before
    /// DrawCurrentDisplayModel draws it.
    /// </summary>
    string documentName;

    /// <summary>
    /// Backing field of AllowCurrentMapStyle; decides whether LoadValues inserts the current map
    /// style item at index 0.
    /// </summary>
    bool allowCurrentMapStyle;
    /// <summary>
    /// Indicates that the load process issued from DialogRecordMoved event handler is in progress
    /// </summary>
    bool isLoadingDisplayModelMaps;
    /// <summary>
    /// Indicates that the loading of a display model is in the process.
    /// </summary>
    bool isSettingDisplayModel;
    /// <summary>
    /// Indicates that the update process issued from DialogRecordMoved event handler is in progress
    /// </summary>
    bool handlingRecordMoved;
    /// <summary>
    /// Set by an item's ItemSelected handler, through CancelSelection, to tell
    /// HandleDisplayModelChanged to stop after the notification because the selection was restored.
    /// </summary>
    bool cancelSelection;
    /// <summary>
    /// Resource ids of the selected model and map; null means nothing is selected, and
    /// DialogRecordUpdating then writes empty strings.
    /// </summary>
    IPlotDisplayModelInfo currentDisplayModelInfo;
    /// <summary>
    /// True while the current map style item is the active choice; OnDisplayModelSelected,
    /// HandleDisplayModelChanged and LoadValues keep it up to date.
    /// </summary>
    bool isCurrentMapStyle;
    /// <summary>
    /// Created lazily by the DisplayModelSettingsProvider getter unless a caller assigns one.
    /// </summary>
    IPltDisplayModelSettingsProvider displayModelSettingsProvider;
    /// <summary>
    /// Unscaled sizes; SetButtonSizes and SetComboBoxSizes apply them multiplied by
    /// currentScaleFactor.
    /// </summary>
    Size logicalButtonSize;
    Size logicalComboboxSize;
    /// <summary>
    /// Read only when LoadLastDisplayModels rebuilds the list, to decide whether the reset entry is
    /// added, and by TrySelectDisplayModel for a null info.
    /// </summary>
    bool allowDisplayModelUnset;
    /// <summary>
    /// Last scaling factor other than 1:1 passed to ScaleControl; starts at 1:1, so logical sizes
    /// apply unscaled until a scale happens.
    /// </summary>
    SizeF currentScaleFactor;

    System.ComponentModel.IContainer components;
    System.Windows.Forms.Label lblDisplayModel;
    System.Windows.Forms.Label lblModelMap;
    System.Windows.Forms.ErrorProvider displayModelErrorProvider;
    System.Windows.Forms.ErrorProvider displayModelMapErrorProvider;
    System.Windows.Forms.ToolTip selectedDisplayModelTooltip;
    internal System.Windows.Forms.ComboBox cmbModelMap;
    internal System.Windows.Forms.ComboBox cmbDisplayModel;
    internal System.Windows.Forms.Button btnGenerateNew;
    System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    System.Windows.Forms.Panel panel1;
    System.Windows.Forms.Panel panel2;
    System.Windows.Forms.Panel panel3;

    #endregion

    #region Ctor

    /// <summary>
    /// Ctor.
    /// </summary>
    public PltDisplayModelInfo()
    {
      // Defaults come before InitializeComponent; the error icons are loaded after it, because
      // that method creates the two error providers.
      allowDisplayModelUnset = true;
      currentScaleFactor = new SizeF(1, 1);
      InitializeComponent();

      Autodesk.Map.IM.Forms.ControlHiPPIHelper.LoadErrorIconDPIAware(ref displayModelErrorProvider);
      Autodesk.Map.IM.Forms.ControlHiPPIHelper.LoadErrorIconDPIAware(ref displayModelMapErrorProvider);

      this.GetDisplayModelFromDwg = true;
      this.AllowRemoveDisplayModel = true;
      this.AllowDefaultRepositoryFallback = false;
      this.SilentDisplayModelLoadErrorHandling = false;
    }

    #endregion

    #region internal types

    /// <summary>
    /// Marks combo item types that are commands or decoration rather than values;
    /// HandleDisplayModelChanged never leaves such an item selected.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal class UnselectableItemAttribute : System.Attribute
    {}

    /// <summary>
    /// Base of every entry in both combo boxes: holds the shown text and tooltip and an
    /// ItemSelected event through which an entry can act when chosen.
    /// </summary>
    public abstract class ComboBoxItem : IEquatable<ComboBoxItem>
    {
      private string text;
      private string tooltip;

      internal ComboBoxItem(string text, string tooltip)
      {
        // Text is required because ToString, drawing and GetHashCode all use it.
        if (text == null)
          throw new ArgumentNullException("text");

        this.text = text;
        // With no tooltip given, the tooltip falls back to the text.
        this.tooltip = string.IsNullOrEmpty(tooltip) ? text : tooltip;
      }

      internal string Text
      {
        get { return text; }
      }

      internal string Tooltip
      {
        get { return tooltip; }
      }

      /// <summary>
      /// The object the item stands for (read by DefaultTextComboBoxItem.Tag).
      /// </summary>
      internal object ItemTag { get; set; }

      public override string ToString()
      {
        return text;
      }

      public override int GetHashCode()
      {
        return text.GetHashCode();
      }

      public override bool Equals(object obj)
      {
        return Equals(obj as ComboBoxItem);
      }

      /// <summary>
      /// The base type compares by reference only; DisplayModelComboBoxItem overrides this to
      /// compare by resource id.
      /// </summary>
      public virtual bool Equals(ComboBoxItem other)
      {
        return other != null && object.ReferenceEquals(this, other);
      }

      internal bool IsSelectable
      {
        get
        {
          // Inherited attributes count too, so a subclass of an unselectable type is also
          // unselectable.
          UnselectableItemAttribute[] attrs = GetType().GetCustomAttributes(typeof(UnselectableItemAttribute), true) as UnselectableItemAttribute[];
          return (attrs == null || attrs.Length == 0);
        }
      }

      /// <summary>
      /// Raised through NotifyCurrentlySelected when HandleDisplayModelChanged sees the item
      /// chosen; the separator, reset and open entries attach their actions here.
      /// </summary>
      internal event EventHandler ItemSelected;

      internal void NotifyCurrentlySelected()
      {
        OnItemSelected(new EventArgs());
      }

      private void OnItemSelected(EventArgs args)
      {
        if (ItemSelected != null)
          ItemSelected(this, args);
      }
    }

    /// <summary>
    /// Entry for a display model, or for a map in the map list, keyed by resource id. It also
    /// stands for the current map style entry when IsCurrentMapStyle is set.
    /// </summary>
    internal class DisplayModelComboBoxItem : ComboBoxItem
    {
      private IDisplayModel displayModel;
      private string resourceId;
      private bool isCurrentMapStyle;

      /// <summary>
      /// The text is the definition's name, and the resource id becomes the tooltip through the
      /// other constructor.
      /// </summary>
      internal DisplayModelComboBoxItem(IDisplayModel displayModel)
          : this(displayModel.ResourceId, ((DisplayModelType)displayModel.Definition).Name)
      {
        this.displayModel = displayModel;
      }

      /// <summary>
      /// The name becomes the shown text and the resource id the tooltip, so a probe item built as
      /// (id, id) still matches a real item by id.
      /// </summary>
      internal DisplayModelComboBoxItem(string resourceId, string name) :
          base(name, resourceId)
      {
        // An empty id is rejected because equality, hashing and lookups all depend on it.
        if (string.IsNullOrEmpty(resourceId))
          throw new ArgumentException("The resource ID has to be a valid string", "resourceId");
        this.resourceId = resourceId;
      }

      public override int GetHashCode()
      {
        return this.resourceId.GetHashCode();
      }

      public override bool Equals(object obj)
      {
        return Equals(obj as DisplayModelComboBoxItem);
      }

      public override bool Equals(ComboBoxItem other)
      {
        DisplayModelComboBoxItem otherDM = other as DisplayModelComboBoxItem;
        // Two current map style items are equal whatever their ids, which lets
        // SetCurrentMapStyleItem find the existing one with a fresh probe; otherwise the ids are
        // compared with ResourceIdComparer.
        return otherDM != null && ((this.IsCurrentMapStyle && otherDM.isCurrentMapStyle) || ResourceIdComparer.Instance.Equals(this.resourceId, otherDM.resourceId));
      }

      internal string ResourceId
      {
        get { return resourceId; }
      }

      internal bool IsCurrentMapStyle
      {
        get { return isCurrentMapStyle; }
        set { isCurrentMapStyle = value; }
      }

      public IDisplayModel DisplayModel
      {
        get { return displayModel; }
        set
        {
          // A model whose resource id differs from the item's is ignored, so an item stays bound
          // only to its own model.
          if (value != null && ResourceIdComparer.Instance.Equals(value.ResourceId, resourceId))
            displayModel = value;
        }
      }
    }

    /// <summary>
    /// Drawn as a horizontal line by DrawItem; its ItemSelected handler restores the previous
    /// selection.
    /// </summary>
    [UnselectableItem]
    private class SeparatorComboBoxItem : ComboBoxItem
    {
      internal SeparatorComboBoxItem()
          : base(string.Empty, null)
      {
      }
    }

    /// <summary>
    /// Command entries such as "reset" and "open"; what they do is attached to ItemSelected in
    /// LoadLastDisplayModels.
    /// </summary>
    [UnselectableItem]
    private class SpecialActionComboBoxItem : ComboBoxItem
    {
      internal SpecialActionComboBoxItem(string actionName)
          : base(actionName, null)
      {
      }
    }

    /// <summary>
    /// Supplies the last used display models from the graphics generator's settings of the given
    /// application.
    /// </summary>
    internal class DefaultDisplayModelSettingsProvider : IPltDisplayModelSettingsProvider
    {
      Autodesk.Map.IM.Forms.Application application;

      public DefaultDisplayModelSettingsProvider(Autodesk.Map.IM.Forms.Application application)
      {
        this.application = application;
      }

      public IEnumerable<KeyValuePair<string, string>> GetLastUsedDisplayModels()
      {
        // With no application, service or settings, the sequence is empty and the list gets no
        // history entries.
        var service = this.application == null ? null : this.application.Services.GetService<IGraphicsGenerator>();
        var settings = service == null ? null : service.Settings;
        if (settings != null)
        {
          foreach (var kvp in settings.LastUsedDisplayModelDictionary)
            yield return kvp;
        }
      }

      public void RemoveEntry(string dmResourceId)
      {
      }
    }

    #endregion

    #region public events
    /// <summary>
    /// Event raised when a display model has been selected - opened or newly created.
    /// </summary>
    public event EventHandler<DisplayModelEventArgs> DisplayModelSelected;
    /// <summary>
    /// Event raised when a request to generate a new display mode has been issued by user.
    /// The handler should return false to allow the default implementation to handle
    /// a display model generation, that is running the DM generator and handle its result.
    /// </summary>
    public event CancelEventHandler GenerateNewDisplayModelRequested;

    /// <summary>
    /// Raise event handler
    /// </summary>
    /// <param name="eventArgs"></param>
    protected virtual void OnDisplayModelSelected(DisplayModelEventArgs eventArgs)
    {
      // Record moves load values on their own, so they must not mark the selection as changed by
      // the user or notify listeners.
      if (handlingRecordMoved)
        return;

      this.displayModelSelectionChanged = true;
      // Read from the combo box rather than the event arguments, so picking the current map style
      // entry sets the flag even though the arguments carry no model.
      isCurrentMapStyle = (cmbDisplayModel.SelectedItem is DisplayModelComboBoxItem item && item.IsCurrentMapStyle);
      // The generate button needs a real model with at least one map and is disabled for the
      // current map style.
      btnGenerateNew.Enabled = (!this.IsCurrentMapStyle && null != eventArgs.DisplayModel && 0 != cmbModelMap.Items.Count);

      if (DisplayModelSelected != null)
        this.DisplayModelSelected(this, eventArgs);
    }

    /// <summary>
    /// Raise event handler
    /// </summary>
    /// <param name="eventArgs"></param>
    protected virtual void OnGenerateNewDisplayModelRequested(CancelEventArgs eventArgs)
    {
      if (this.GenerateNewDisplayModelRequested != null)
        this.GenerateNewDisplayModelRequested(this, eventArgs);
    }
    #endregion

    #region properties

    /// <summary>
    /// Gets the selected Plot attribute values related to the DM and map style.
    /// </summary>
    /// <remarks>This property returns null if there's no DM selected and there's no current map style selection</remarks>
    [Browsable(false)]
    public IPlotDisplayModelInfo DisplayModelInfo
    {
      get { return this.currentDisplayModelInfo; }
    }

    /// <summary>
    /// Gets the currently selected display model.
    /// </summary>
    public IDisplayModel SelectedDisplayModel
    {
      get
      {
        // Returns the model bound to the selected item; items from the history list have no model
        // until HandleDisplayModelChanged loads one.
        DisplayModelComboBoxItem item = this.cmbDisplayModel.SelectedItem as DisplayModelComboBoxItem;
        if (item != null)
        {
          IDisplayModel displayModel = item.DisplayModel;
          return displayModel;
        }
        return null;
      }
    }

    /// <summary>
    /// Gets the currently selected display model map
    /// </summary>
    public IDisplayModelMap SelectedDisplayModelMap
    {
      get
      {
        IDisplayModel displayModel = SelectedDisplayModel;
        if (displayModel == null)
          return null;
        IPlotDisplayModelInfo dmInfo = this.DisplayModelInfo;
        if (dmInfo == null || string.IsNullOrEmpty(dmInfo.DisplayModelMap))
          return null;
        // The map is looked up in the selected model by the stored map resource id.
        var map = displayModel[dmInfo.DisplayModelMap];
        return map;
      }
    }

    /// <summary>
    /// Rebuilds the stored selection from the connection's factory; an empty model id clears it to
    /// null, and mapResourceId may be null until a map is chosen.
    /// </summary>
    private void UpdateSelected(string dmResourceId, string mapResourceId)
    {
      if (string.IsNullOrEmpty(dmResourceId))
      {
        this.currentDisplayModelInfo = null;
        return;
      }

      this.currentDisplayModelInfo = this.connection.CreatePlotDisplayModelInfoInstance();
      this.currentDisplayModelInfo.DisplayModel = dmResourceId;
      this.currentDisplayModelInfo.DisplayModelMap = mapResourceId;
    }

    /// <summary>
    /// Gets / sets the current map style mode.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool IsCurrentMapStyle
    {
      get { return this.isCurrentMapStyle; }
      set { this.isCurrentMapStyle = value; }
    }

    public bool GenerateNewButtonVisible
    {
      get { return this.btnGenerateNew.Visible; }
      set { this.btnGenerateNew.Visible = value; }
    }

    [Localizable(true)]
    public string DisplayModelCaption
    {
      get { return this.lblDisplayModel.Text; }
      set { this.lblDisplayModel.Text = value; }
    }

    /// <summary>
    /// Sets / gets the sizes of the buttons.
    /// </summary>
    public Size ButtonSizes
    {
      get { return this.logicalButtonSize; }
      set
      {
        logicalButtonSize = value;
        SetButtonSizes();
      }
    }

    /// <summary>
    /// Sets / gets the sizes of the comboboxes.
    /// </summary>
    public Size ComboboxSizes
    {
      get { return this.logicalComboboxSize; }
      set
      {
        this.logicalComboboxSize = value;
        SetComboBoxSizes();
      }
    }

    /// <summary>
    /// Gets / sets the value indicating that the user is allowed not to choose selection (no explicit DM selection is permitted).
    /// </summary>
    /// <remarks>This property can only be effectively changed before the controls' Load event occurs. In all other cases the setter has no effect.</remarks>
    public bool AllowDisplayModelUnset
    {
      get { return this.allowDisplayModelUnset; }
      set { this.allowDisplayModelUnset = value; }
    }

    /// <summary>
    /// Gets / sets the value indicating that the current map style is selected explicitly.
    /// </summary>
    /// <remarks>If the control doesn't allow current map style selection it doesn't regard the value of IsCurrentMapStyle property.</remarks>
    [DefaultValue(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool AllowCurrentMapStyle
    {
      get { return this.allowCurrentMapStyle; }
      set
      {
        this.allowCurrentMapStyle = value;
        // With an empty list the item isn't inserted now; LoadValues inserts it after filling the
        // list.
        if (this.cmbDisplayModel.Items.Count == 0)
          return;
        this.SetCurrentMapStyleItem(value);
      }
    }

    /// <summary>
    /// Gets / sets the value indicating to look up the default repository if the specified resource can't be found in the common repository
    /// </summary>
    [DefaultValue(false)]
    public bool AllowDefaultRepositoryFallback
    {
      get;
      set;
    }

    /// <summary>
    /// If set silently handles DM loading errors by showing them in the ErrorProvider control.
    /// </summary>
    [DefaultValue(false)]
    public bool SilentDisplayModelLoadErrorHandling
    {
      get;
      set;
    }

    /// <summary>
    /// Gets / sets the value indicating to get the displaymodel info attributes from DWG displaymodel properties
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool GetDisplayModelFromDwg
    {
      get;
      set;
    }

    /// <summary>
    /// Gets / sets the value indicating that the DM can be removed from the combobox.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool AllowRemoveDisplayModel
    {
      get;
      set;
    }

    /// <summary>
    /// Gets / sets the value indicating that the user is allowed to change
    /// the selected display model
    /// </summary>
    public bool ReadOnly
    {
      // Reports read-only when either combo box is disabled.
      get { return !this.cmbDisplayModel.Enabled || !this.cmbModelMap.Enabled; }
      set
      {
        // The setter re-enables or disables the generate button only from IsCurrentMapStyle,
        // whatever value is passed.
        this.btnGenerateNew.Enabled = !this.IsCurrentMapStyle;
        this.cmbDisplayModel.Enabled= !value;
        this.cmbModelMap.Enabled = !value;
      }
    }

    /// <summary>
    /// Gets the connection object.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IPlotConnection Connection
    {
      get { return this.connection; }
    }

    /// <summary>
    /// Sets or gets the associated document name
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string DocumentName
    {
        get { return documentName; }
        set { documentName = value; }
    }

    /// <summary>
    /// Gets / sets the helper object the DM settings services are delegated to.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IPltDisplayModelSettingsProvider DisplayModelSettingsProvider
    {
      get
      {
        if (displayModelSettingsProvider == null)
        {
          // Uses the connection's application when one is set, otherwise the active one. With no
          // application, a new empty provider is returned each call and nothing is cached.
          Autodesk.Map.IM.Forms.Application app = this.connection == null ? Autodesk.Map.IM.Forms.Application.Active : this.connection.Document.ApplicationObject;
          if (app == null)
            return new DefaultDisplayModelSettingsProvider(null);

          displayModelSettingsProvider = new DefaultDisplayModelSettingsProvider(app);
        }
        return displayModelSettingsProvider;
      }
      set
      {
        this.displayModelSettingsProvider = value;
      }
    }

    /// <summary>
    /// Gets the value indicating that the current display model selection has changed (since the recent setting either in DialogRecordMoved or LoadValues).
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool DisplayModelChanged
    {
      get { return this.displayModelSelectionChanged; }
    }

    #endregion
    #region private methods

    /// <summary>
    /// Action of the "open" entry, run during HandleDisplayModelChanged: asks for a display model
    /// file under the current repository directory, or the working directory without a graphics
    /// generator, and adds it; on cancel or load failure the earlier selection is restored.
    /// </summary>
    private void OpenFromLocationSelected(object sender, System.EventArgs e)
    {
      IGraphicsGenerator igg = this.connection.Document.ApplicationObject.Services.GetService<IGraphicsGenerator>();
      string initialDirectory = igg == null ? System.Environment.CurrentDirectory : igg.DisplayModelRepository.RepositoryDirectory.FullName;

      using (OpenFileDialog ofd = new OpenFileDialog())
      {
        ofd.InitialDirectory = initialDirectory;
        // The resource string is a filter pattern whose placeholder receives the file extension.
        ofd.Filter = string.Format(Autodesk.Map.IM.Plot.Components.Properties.Resources.txt_DisplayModelFileExtension,
                                   ".tbdm");
        ofd.Multiselect = false;
        if (ofd.ShowDialog() == DialogResult.OK)
        {
          if (!string.IsNullOrEmpty(ofd.FileName))
          {
            // The chosen path becomes a repository-relative id before loading; on success
            // AddDisplayModel has already selected the new item and stored its id, so
            // HandleDisplayModelChanged finds it current and doesn't reload it.
            IDisplayModel dm = this.LoadAndAddDisplayModel(this.MatchDisplayModelToRepositoryPath(initialDirectory, ofd.FileName), true);
            if (null == dm)
            {
              this.CancelSelection();
              return;
            }
          }
        }
        else
        {
          this.CancelSelection();
        }
      }
    }

    /// <summary>
    /// Puts back the selection that matches the stored state and sets cancelSelection so the
    /// running HandleDisplayModelChanged stops. The current map style goes back to index 0, a
    /// stored model to its item and no selection to -1; isSettingDisplayModel keeps these index
    /// changes from being handled again.
    /// </summary>
    private void CancelSelection()
    {
      try
      {
        isSettingDisplayModel = true;

        if (this.IsCurrentMapStyle)
        {
          // The current map style item, when present, is always at index 0 because
          // SetCurrentMapStyleItem inserts it there and AddDisplayModel inserts after it.
          DisplayModelComboBoxItem currentMapStyleItem = this.cmbDisplayModel.Items.Count == 0 ? null : this.cmbDisplayModel.Items[0] as DisplayModelComboBoxItem;
          if (currentMapStyleItem != null && currentMapStyleItem.IsCurrentMapStyle)
          {
            this.cancelSelection = true;
            this.cmbDisplayModel.SelectedIndex = 0;
            return;
          }
        }
        else if (this.currentDisplayModelInfo != null &&
            !string.IsNullOrEmpty(this.currentDisplayModelInfo.DisplayModel))
        {
          // The probe uses the id as its name; matching goes by resource id only, so any item for
          // that model is found.
          int selectedIndex = this.cmbDisplayModel.Items.IndexOf(new DisplayModelComboBoxItem(this.currentDisplayModelInfo.DisplayModel, this.currentDisplayModelInfo.DisplayModel));
          if (-1 != selectedIndex)
          {
            this.cancelSelection = true;
            this.cmbDisplayModel.SelectedIndex = selectedIndex;
            return;
          }
        }
        else if (this.currentDisplayModelInfo == null)
        {
          // nothing was selected
          this.cancelSelection = true;
          this.cmbDisplayModel.SelectedIndex = -1;
        }
      }
      finally
      {
        this.isSettingDisplayModel = false;
      }
    }

    /// <summary>
    /// Runs when the display model selection changes unless code is setting it. It first lets the
    /// chosen item act, then loads the chosen model, or clears the state for the current map style
    /// or no selection, and raises DisplayModelSelected. Finally it moves the selection onto the
    /// nearest selectable item above it and handles that item too.
    /// </summary>
    private void HandleDisplayModelChanged(object sender, EventArgs e)
    {
      if (isSettingDisplayModel)
        return;

      this.selectedDisplayModelTooltip.SetToolTip(this.cmbDisplayModel, string.Empty);
      ComboBoxItem item = this.cmbDisplayModel.SelectedItem as ComboBoxItem;
      if (item == null)
        return;

      bool selectNextItem = false;
      try
      {
        cancelSelection = false;
        // Special entries act here; the reset entry sets the index to -1, which re-enters this
        // method and returns early because nothing is selected, and the code below then clears the
        // state.
        item.NotifyCurrentlySelected();
        if (cancelSelection)
        {
          this.cancelSelection = false;
          return;
        }

        this.IsCurrentMapStyle = false;
        if (this.cmbDisplayModel.SelectedItem is DisplayModelComboBoxItem selectedItem)
        {
          this.selectedDisplayModelTooltip.SetToolTip(this.cmbDisplayModel, selectedItem.Tooltip);
          if (!selectedItem.IsCurrentMapStyle)
          {
            string resourceId = selectedItem.ResourceId;

            // The model is loaded only when it differs from the stored one, so reselecting the
            // same model, or one just added by AddDisplayModel, doesn't reload it.
            if (null == this.DisplayModelInfo ||
              !ResourceIdComparer.Instance.Equals(resourceId, this.DisplayModelInfo.DisplayModel))
            {
              IDisplayModel model = this.LoadDisplayModel(resourceId);
              if (model != null)
              {
                selectedItem.DisplayModel = model;
                // The map id is left null here; filling the map list in the next step selects its
                // first map, and OnModelMapSelectedIndexChanged stores that id while
                // isLoadingDisplayModelMaps holds back the event.
                this.UpdateSelected(resourceId, null);
                this.LoadDisplayMaps(model);
                IGraphicsGenerator igg = this.connection.Document.ApplicationObject.Services.GetService<IGraphicsGenerator>();
                // The loaded model also becomes the graphics generator's current model.
                if (igg != null)
                  igg.DisplayModel = model;
                this.OnDisplayModelSelected(new DisplayModelEventArgs(this.currentDisplayModelInfo.DisplayModel, model));
              }
              else
              {
                // A failed load has already been reported through HandleDisplayModelLoadException;
                // the state is cleared and listeners get null.
                this.LoadDisplayMaps(null);
                this.UpdateSelected(null, null);
                this.OnDisplayModelSelected(new DisplayModelEventArgs(null, null));
              }
            }
          }
          else
          {
            this.LoadDisplayMaps(null);
            this.IsCurrentMapStyle = true;
            this.UpdateSelected(null, null);
            this.OnDisplayModelSelected(new DisplayModelEventArgs(null, null));
          }
        }
        else
        {
          this.LoadDisplayMaps(null);
          this.UpdateSelected(null, null);
          this.OnDisplayModelSelected(new DisplayModelEventArgs(null, null));
        }
      }
      finally
      {
        try
        {
          this.isSettingDisplayModel = true;

          var selectedIndex = -1;
          // selection was cleared so select the closest selectable item
          var currentSelectedIndex = this.cmbDisplayModel.SelectedIndex;
          // Example: items are model A(0), model B(1), separator(2), reset(3), open(4). If the
          // open action keeps index 4, the loop skips 4, 3 and 2 and stops at 1, so B is selected.
          // An index of -1 leaves the loop unentered.
          for (var itemIndex = currentSelectedIndex; itemIndex >= 0; itemIndex--)
          {
            var currentItem = cmbDisplayModel.Items[itemIndex] as ComboBoxItem;
            if (currentItem != null && currentItem.IsSelectable)
            {
              selectedIndex = itemIndex;
              selectedDisplayModelTooltip.SetToolTip(this.cmbDisplayModel, currentItem.Tooltip);
              break;
            }
          }

          // When the selection moved, the new item has not been processed yet, so the method runs
          // again for it after the flag is cleared.
          selectNextItem = (selectedIndex != currentSelectedIndex);
          cmbDisplayModel.SelectedIndex = selectedIndex;
        }
        finally
        {
          this.isSettingDisplayModel = false;
          if (selectNextItem)
            this.HandleDisplayModelChanged(this.cmbDisplayModel, new System.EventArgs());
        }
      }
    }

    /// <summary>
    /// Removes the item from the list and from the settings provider's history. The flag is saved
    /// and restored rather than reset, so callers already holding it keep it.
    /// </summary>
    private void RemoveDmComboBoxItem(DisplayModelComboBoxItem dmComboBoxItem)
    {
      bool tmpIsSettingDisplayModel = isSettingDisplayModel;
      try
      {
        isSettingDisplayModel = true;

        cmbDisplayModel.Items.Remove(dmComboBoxItem);
        this.DisplayModelSettingsProvider.RemoveEntry(dmComboBoxItem.ResourceId);
      }
      finally
      {
        isSettingDisplayModel = tmpIsSettingDisplayModel;
      }
    }

    /// <summary>
    /// Owner-draws the display model list: separators as a line across the middle of the row, the
    /// current map style entry in bold and every other entry as plain text.
    /// </summary>
    private void DrawItem(object sender, DrawItemEventArgs e)
    {
      e.DrawBackground();
      e.DrawFocusRectangle();

      int itemIndex = e.Index;
      // Windows asks to draw index -1 for an empty edit area, so only indices inside the list are
      // drawn.
      if (itemIndex < 0 || itemIndex >= this.cmbDisplayModel.Items.Count)
        return;

      ComboBoxItem item = this.cmbDisplayModel.Items[itemIndex] as ComboBoxItem;
      if (item == null)
        return;

      if (item is SeparatorComboBoxItem)
      {
        Rectangle rc = e.Bounds;
        int x0 = rc.X + 1;
        int y = rc.Y + rc.Height / 2 + 1;
        int width = rc.Width - 1;
        int y1 = y;
        e.Graphics.DrawLine(System.Drawing.Pens.Black, x0, y, width, y1);
        return;
      }

      using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(e.ForeColor))
      {
        if (item is DisplayModelComboBoxItem dmItem && dmItem.IsCurrentMapStyle)
        {
          using (Font font = new Font(e.Font.FontFamily, e.Font.Size, FontStyle.Bold))
          {
            e.Graphics.DrawString(item.Text, font, brush, e.Bounds);
            return;
          }
        }

        e.Graphics.DrawString(item.Text, e.Font, brush, e.Bounds);
      }
    }

    private void GenerateNewButtonClick(object sender, EventArgs e)
    {
      // A model must be selected first; the current map style counts as no selection here.
      if (this.currentDisplayModelInfo == null)
      {
        PltTools.ShowError(Autodesk.Map.IM.Plot.Components.Properties.Resources.msg_SelectDisplayModelFirst);
        return;
      }

      CancelEventArgs args = new CancelEventArgs(false);
      // A handler that sets Cancel takes over generation; otherwise the selected model is drawn.
      this.OnGenerateNewDisplayModelRequested(args);
      if (args.Cancel)
        return;

      this.DrawCurrentDisplayModel();
    }

    /// <summary>
    /// Stores the chosen map id in the current selection and notifies listeners, except while code
    /// is filling or choosing maps.
    /// </summary>
    private void OnModelMapSelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (this.isSettingDisplayModel)
        return;

      if (this.cmbModelMap.Items.Count == 0)
        return;

      DisplayModelComboBoxItem dmItem =
        this.cmbDisplayModel.SelectedItem as DisplayModelComboBoxItem;
      if (dmItem == null) return;

      IPlotDisplayModelInfo dmInfo = this.DisplayModelInfo;
      if (dmInfo == null)
        return;

      DisplayModelComboBoxItem mapItem = this.cmbModelMap.SelectedItem as DisplayModelComboBoxItem;
      if (mapItem == null)
        return;
      IDisplayModel dm = dmItem.DisplayModel;
      if (dm == null)
        return;

      dmInfo.DisplayModelMap = mapItem.ResourceId;
      // While maps are being loaded, the id is still stored but no event is raised, so
      // programmatic map choices don't count as user changes.
      if (!this.isLoadingDisplayModelMaps)
        this.OnDisplayModelSelected(new DisplayModelEventArgs(dmInfo.DisplayModel, dm));
    }

    /// <summary>
    /// Lets the user remove a history entry with the Delete key after confirming; the current map
    /// style entry and command entries can't be removed.
    /// </summary>
    private void HandleDisplayModelComboBoxKeyUp(object sender, KeyEventArgs e)
    {
      if (!AllowRemoveDisplayModel)
        return;

      DisplayModelComboBoxItem selectedItem =
        this.cmbDisplayModel.SelectedItem as DisplayModelComboBoxItem;
      if (selectedItem == null || selectedItem.IsCurrentMapStyle || !selectedItem.IsSelectable)
        return;

      // The confirmation defaults to the second button, "No", and is shown only for the Delete key
      // because of the short-circuit.
      if (Keys.Delete == e.KeyCode &&
          DialogResult.Yes == MessageBox.Show(Autodesk.Map.IM.Plot.Components.Properties.Resources.msg_RemovePlotDisplayModel,
            ProductInfo.CurrentProductName,
            MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
      {
        // Maps and stored state are cleared before the item goes, so nothing refers to the removed
        // model.
        this.LoadDisplayMaps(null);
        this.UpdateSelected(null, null);
        this.RemoveDmComboBoxItem(selectedItem);

        bool tmpIsSettingDisplayModel = this.isSettingDisplayModel;
        try
        {
          this.isSettingDisplayModel = true;
          // The flag keeps the -1 from re-entering HandleDisplayModelChanged; listeners are told
          // once, explicitly, below.
          this.cmbDisplayModel.SelectedIndex = -1;
        }
        finally
        {
          this.isSettingDisplayModel = tmpIsSettingDisplayModel;
        }
        this.OnDisplayModelSelected(new DisplayModelEventArgs(null, null));
      }
    }

    /// <summary>
    /// If the selected dialog record changes the DM, current map style and maps based on the selected record should be selected
    /// </summary>
    private void DialogRecordMoved(object sender, EventArgs e)
    {
      this.ClearErrors();

      Dialog dialog = sender as Dialog;
      if (dialog == null)
        return;

      this.displayModelSelectionChanged = false;
      try
      {
        this.handlingRecordMoved = true;

        this.currentDisplayModelInfo = null;
        // An unavailable record gives id 0, which is treated like a new record with no feature.
        long fid = dialog.Record.Available ? dialog.Record.Fid() : 0;
        Feature feature = fid <= 0 ? null : dialog.FeatureClass.GetFeature(fid);

        if (null == feature)
        {
          // create a new record
          this.LoadLastDisplayModels(true);
          return;
        }

        Attribute attrDM = null;
        Attribute attrMap = null;
        // Clearing both selections first means a record without stored ids shows no selection.
        this.cmbDisplayModel.SelectedIndex = -1;
        this.cmbModelMap.SelectedIndex = -1;

        bool isPlotFeactureClass = dialog.FeatureClass.Name == "PLT_PLOT";
        bool isMapFeatureClass = dialog.FeatureClass.Name == "PLT_PLOT_MAP";
        if (isPlotFeactureClass)
        {
          attrDM = feature.Attributes["DISPLAYMODEL"];
          attrMap = feature.Attributes["DISPLAYMODEL_MAP"];
        }
        else if (isMapFeatureClass)
        {
          attrDM = feature.Attributes["DISPLAYMODEL"];
          attrMap = feature.Attributes["DISPLAYMODEL_MAP"];
        }
        else
        {
          PltTools.ShowError(String.Format(Autodesk.Map.IM.Plot.Components.Properties.Resources.error_FeatureClassIsNotSupported0, dialog.FeatureClass.Name));
          return;
        }

        string dmResourceId = (null == attrDM ? null : attrDM.ValueString);
        string mapResourceId = (null == attrMap ? null : attrMap.ValueString);

        bool isLoadException = false;
        // A model is loaded only when both ids are present; with either missing the map list is
        // just emptied.
        if (!string.IsNullOrEmpty(dmResourceId) && !string.IsNullOrEmpty(mapResourceId))
        {
          DisplayModelException dmEx;
          // Loading also inserts and selects the model; SelectDisplayModelMap then switches to the
          // stored map when the model has more than one.
          IDisplayModel dm = this.LoadAndAddDisplayModel(dmResourceId, true, out dmEx);

          if (null != dm)
            this.SelectDisplayModelMap(mapResourceId);
          else
          {
            this.LoadDisplayMaps(null);

            isLoadException = true;
            this.HandleDisplayModelLoadException(dmEx);
          }
        }
        else
        {
          this.LoadDisplayMaps(null);
        }

        IPlotMap plotMap = null;
        IPlotBase plotBase = null;
        if (isPlotFeactureClass)
        {
          plotBase = this.connection.Library.FindPlotBase(fid);
        }
        else if (isMapFeatureClass)
        {
          plotMap = this.connection.Library.FindPlotMap(fid);
          plotBase = plotMap.Parent;
        }

        // Without a plot in the library the model list keeps its current enabled state.
        if (plotBase == null)
          return; //----->>>>>>>>>>>>>>>

        IPlot plot = plotBase as IPlot;
        IPlotTemplate template = plot == null ? null : plot.PlotTemplate;
        // A plot without a template leaves the user free to choose a model.
        if (template == null)
        {
          this.cmbDisplayModel.Enabled = true;
          return; //----->>>>>>>>>>>
        }

        if (isPlotFeactureClass)
        {
          // When the record's model failed to load and the template's model loads, the user may
          // pick another model and is told which one the template uses; otherwise the template
          // decides and the list is locked.
          if (isLoadException)
          {
            IDisplayModel dm;
            DisplayModelException dmEx;
            if (this.LoadDisplayModel(template.DisplayModel.DisplayModel, out dm, out dmEx))
            {
              this.cmbDisplayModel.Enabled = true;

              this.IndicateError(String.Format(Autodesk.Map.IM.Plot.Components.Properties.Resources.error_PlotDmNotLoadedSelectDmOfTemplate,
                ((DisplayModelType)dm.Definition).Name, template.Name));
              return; //----->>>>>>>>>>>>>>>>
            }
          }

          this.cmbDisplayModel.Enabled = false;
          return; //----->>>>>>>>>>>>>>>>>
        }
        else if (isMapFeatureClass)
        {
          // The template map is found by the record's draw index; without one the model list is
          // locked.
          IPlotMap templateMap = plotMap == null ? null : template.GetMap(plotMap.DrawIndex);
          if (templateMap == null)
          {
            this.cmbDisplayModel.Enabled = false;
            return; //----->>>>>>>>>>
          }

          IPlotDisplayModelInfo templateDmInfo = templateMap.DisplayModel;
          bool dmInTemplate = (templateDmInfo != null && !string.IsNullOrEmpty(templateDmInfo.DisplayModel));
          if (isLoadException)
          {
            bool dmInTemplateInvalid = false;
            if (dmInTemplate)
            {
              IDisplayModel dm;
              DisplayModelException dmEx;
              FeatureClass dmTableFc = this.Connection.GetPlotFeatureClass("PLT_PLOT_MAP");
              // The template's model is loaded only with read access to PLT_PLOT_MAP; if that or
              // the load fails, the error is generic and the list stays locked.
              if (dmTableFc.IsDatabaseOperationAllowed(PrivilegeType.Read) &&
                this.LoadDisplayModel(templateDmInfo.DisplayModel, out dm, out dmEx))
                this.IndicateError(String.Format(Autodesk.Map.IM.Plot.Components.Properties.Resources.error_MphDmNotLoadedSelectDmOfTemplate,
                  ((DisplayModelType)dm.Definition).Name, template.Name));
              else
              {
                this.IndicateError(Autodesk.Map.IM.Plot.Components.Properties.Resources.error_MphDmNotLoaded);
                dmInTemplateInvalid = true;
              }
            }
            this.cmbDisplayModel.Enabled = !dmInTemplateInvalid;
            return; //------------>>>>>>>>>>>>.
          }

          // Without a load error, the list is editable only when the template map names no model.
          this.cmbDisplayModel.Enabled = !dmInTemplate;
          return; //------>>>>>>>>>
        }
      }
      finally
      {
        this.handlingRecordMoved = false;
      }
    }

    /// <summary>
    /// Copies the selection into the dialog's DISPLAYMODEL and DISPLAYMODEL_MAP controls before a
    /// save, but only when the update isn't already cancelled and the user changed the selection
    /// since the last record move. No selection is written as empty strings.
    /// </summary>
    private void DialogRecordUpdating(object sender, RecordModifyCancelEventArgs e)
    {
      Dialog dialog = sender as Dialog;
      if (dialog == null)
        return;

      if (e.Cancel)
        return;

      if (false == this.displayModelSelectionChanged)
        return;

      bool setEmptyStrings = (null == this.currentDisplayModelInfo);
      // switch to the PLT_PLOT attribute names
      if ("PLT_PLOT" == dialog.FeatureClass.Name)
      {
        dialog.Controls.Item("DISPLAYMODEL").Value =
          (setEmptyStrings ? string.Empty : this.currentDisplayModelInfo.DisplayModel);

        dialog.Controls.Item("DISPLAYMODEL_MAP").Value =
          (setEmptyStrings ? string.Empty : this.currentDisplayModelInfo.DisplayModelMap);

      }
      // Attribute names in the PLT_PLOT_MAP is the same as in PLT_PLOT now
      else if ("PLT_PLOT_MAP" == dialog.FeatureClass.Name)
      {
        dialog.Controls.Item("DISPLAYMODEL").Value =
          (setEmptyStrings ? string.Empty : this.currentDisplayModelInfo.DisplayModel);

        dialog.Controls.Item("DISPLAYMODEL_MAP").Value =
          (setEmptyStrings ? string.Empty : this.currentDisplayModelInfo.DisplayModelMap);
      }
      else
      {
        PltTools.ShowError(String.Format(Autodesk.Map.IM.Plot.Components.Properties.Resources.error_FeatureClassIsNotSupported0, dialog.FeatureClass.Name));
        // Any other feature class cancels the update after the error is shown.
        e.Cancel = true;
        return;
      } 
    }

    /// <summary>
    /// Turns a file path inside the repository into a repository-relative id with forward slashes.
    /// Example: repository "D:\Models" and file "D:\Models\Sub\a.tbdm" give "/Sub/a.tbdm"; the
    /// prefix test ignores case, and a path outside the repository is returned unchanged.
    /// </summary>
    private string MatchDisplayModelToRepositoryPath(string repositoryPath, string displayModelPath)
    {
      if (null == repositoryPath)
      {
        if (null == displayModelPath)
          throw new ArgumentNullException("displayModelPath");
        return displayModelPath;
      }

      if (repositoryPath.Length > 0 &&
          displayModelPath.StartsWith(repositoryPath, StringComparison.InvariantCultureIgnoreCase))
      {
        return displayModelPath.Substring(repositoryPath.Length).Replace("\\", "/");
      }

      return displayModelPath;
    }

    private IDisplayModel LoadAndAddDisplayModel(string modelResourceId, bool selectLoadedItem)
    {
      DisplayModelException dmEx;
      return this.LoadAndAddDisplayModel(modelResourceId, selectLoadedItem, out dmEx);
    }

    /// <summary>
    /// Loads the model, adds it to the top of the list and selects it; DisplayModelSelected is
    /// raised only when selectLoadedItem is set. Returns null with the load exception, if any, in
    /// dmLoadException.
    /// </summary>
    private IDisplayModel LoadAndAddDisplayModel(string modelResourceId, bool selectLoadedItem, out DisplayModelException dmLoadException)
    {
      dmLoadException = null;
      IDisplayModel displayModel;
      if (!this.LoadDisplayModel(modelResourceId, out displayModel, out dmLoadException))
        return null;
      if (null == displayModel)
        return null;

      int displayModelIndex = this.AddDisplayModel(displayModel);
      if (-1 != displayModelIndex && selectLoadedItem)
        OnDisplayModelSelected(new DisplayModelEventArgs(modelResourceId, displayModel));
      return displayModel;
    }

    /// <summary>
    /// Clears earlier errors and reports one message chosen by exception type; a missing resource
    /// message also names the repository directory. A null exception, as when a repository returned
    /// no model, only clears the errors.
    /// </summary>
    private void HandleDisplayModelLoadException([NotNull] DisplayModelException dmEx)
    {
      this.ClearErrors();

      if (null == dmEx)
        return;

      string errorMessage;
      if (dmEx is ResourceDoesNotExistException)
      {
        IGraphicsGenerator igg = this.connection.Document.ApplicationObject.Services.GetService<IGraphicsGenerator>();
        if (igg == null)
          throw new InvalidOperationException("IGraphicsGenerator service must be registered.");

        var rdnex = (ResourceDoesNotExistException)dmEx;
        errorMessage = String.Format(Autodesk.Map.IM.Plot.Components.Properties.Resources.error_DisplayModelResourceNotExistsException, rdnex.ResourceId, igg.DisplayModelRepository.RepositoryDirectory);
      }
      else if (dmEx is ResourceExistsException)
      {
        var reex = (ResourceExistsException)dmEx;
        errorMessage = String.Format(Autodesk.Map.IM.Plot.Components.Properties.Resources.error_DisplayModelResourceExistsException, reex.ResourceId);
      }
      else if (dmEx is ResourceInvalidException)
      {
        var riex = (ResourceInvalidException)dmEx;
        errorMessage = String.Format(Autodesk.Map.IM.Plot.Components.Properties.Resources.error_DisplayModelResourceInvalidException, riex.ResourceId);
      }
      else
      {
        // Other display model exceptions reuse the "resource exists" message with their resource
        // id.
        errorMessage = String.Format(Autodesk.Map.IM.Plot.Components.Properties.Resources.error_DisplayModelResourceExistsException, dmEx.ResourceId);
      }

      this.IndicateError(errorMessage);
    }

    /// <summary>
    /// Loads a model and reports any failure itself; returns null on failure.
    /// </summary>
    private IDisplayModel LoadDisplayModel([NotNull] string modelResouceId)
    {
      this.ClearErrors();

      IDisplayModel dm;
      DisplayModelException dmEx;
      if (!this.LoadDisplayModel(modelResouceId, out dm, out dmEx))
      {
        this.HandleDisplayModelLoadException(dmEx);
        return null;
      }

      return dm;
    }

    /// <summary>
    /// Tries each repository from GetValidRepositories in order. The first repository that doesn't
    /// throw decides the result, and a null model there returns false with no exception. Exceptions
    /// of the four listed kinds move on to the next repository; dmEx then holds the one from the
    /// last repository tried.
    /// </summary>
    private bool LoadDisplayModel([NotNull] string modelResouceId, out IDisplayModel displayModel, out DisplayModelException dmEx)
    {
      dmEx = null;
      foreach (IDisplayModelRepository dmRepository in this.GetValidRepositories())
      {
        dmEx = null;
        try
        {
          displayModel = dmRepository.Load(modelResouceId);
          return (null != displayModel);
        }
        catch (ResourceDoesNotExistException resDoesNotExistEx)
        {
          dmEx = resDoesNotExistEx;
          // continue with next repository
        }
        catch (ResourceExistsException resExistsEx)
        {
          dmEx = resExistsEx;
          // continue with next repository
        }
        catch (ResourceInvalidException resInvalidEx)
        {
          dmEx = resInvalidEx;
          // continue with next repository
        }
        catch (DisplayModelException displayModelEx)
        {
          dmEx = displayModelEx;
          // continue with next repository
        }
      }

      displayModel = null;
      return false;
    }

    /// <summary>
    /// Inserts or removes the current map style combobox item.
    /// </summary>
    /// <param name="addItem"></param>
    private void SetCurrentMapStyleItem(bool addItem)
    {
      // A probe item is enough to find an existing current map style item, because two such items
      // compare equal whatever their ids.
      DisplayModelComboBoxItem cboMapStyle = new DisplayModelComboBoxItem(
        "CurrentMapStyle", Resources.comboBoxItem_CurrentMapStyle);
      cboMapStyle.IsCurrentMapStyle = true;
      bool containsItem = this.cmbDisplayModel.Items.Contains(cboMapStyle);

      // Index 0 is reserved for this item; CancelSelection, AddDisplayModel, LoadValues and
      // TrySelectCurrentMapStyle all look for it there.
      if (addItem && !containsItem)
        this.cmbDisplayModel.Items.Insert(0, cboMapStyle);
      else if (!addItem && containsItem)
        this.cmbDisplayModel.Items.Remove(cboMapStyle);
    }

    /// <summary>
    /// Empties both lists and, unless clearOnly is set, refills the model list in this order: last
    /// used models, separator, reset entry when unset is allowed, then the open entry. The current
    /// map style item is not added here. isSettingDisplayModel stops the clearing and filling from
    /// running the selection handler.
    /// </summary>
    private void LoadLastDisplayModels(bool clearOnly)
    {
      try
      {
        this.isSettingDisplayModel = true;
        this.isCurrentMapStyle = false;
        this.cmbDisplayModel.Items.Clear();
        this.LoadDisplayMaps(null);
        if (clearOnly)
          return;

        // Each history pair is turned into an item by key and value; the value becomes the shown
        // name.
        foreach (KeyValuePair<string, string> kvp in this.DisplayModelSettingsProvider.GetLastUsedDisplayModels())
          this.cmbDisplayModel.Items.Add(new DisplayModelComboBoxItem(kvp.Key, kvp.Value));

        SeparatorComboBoxItem separatorItem = new SeparatorComboBoxItem();
        separatorItem.ItemSelected += (e, m) =>
          {
            this.CancelSelection();
          };
        this.cmbDisplayModel.Items.Add(separatorItem);

        if (this.allowDisplayModelUnset)
        {
          SpecialActionComboBoxItem itemToResetDm = new SpecialActionComboBoxItem(Resources.menu_ResetDisplayModel);
          itemToResetDm.ItemSelected += (e, m) =>
            {
              this.cmbDisplayModel.SelectedIndex = -1;
            };
          this.cmbDisplayModel.Items.Add(itemToResetDm);
        }

        SpecialActionComboBoxItem item = new SpecialActionComboBoxItem(Resources.menu_OpenDisplayModel);
        item.ItemSelected += this.OpenFromLocationSelected;
        this.cmbDisplayModel.Items.Add(item);

        // The list ends with no selection, so a rebuilt list never shows a command entry as
        // chosen.
        if (-1 != this.cmbDisplayModel.SelectedIndex)
        {
          this.cmbDisplayModel.SelectedIndex = -1;
        }
      }
      finally
      {
        this.isSettingDisplayModel = false;
      }
    }

    /// <summary>
    /// Puts the model at the top of the list, after the current map style item when present, and
    /// selects it without running the selection handler. It then fills the maps and stores the
    /// model id with the first map's id. An existing item for the same id is removed first, so a
    /// model never appears twice.
    /// </summary>
    private int AddDisplayModel(IDisplayModel dm)
    {
      try
      {
        this.isSettingDisplayModel = true;
        this.isLoadingDisplayModelMaps = true;

        DisplayModelComboBoxItem item =new DisplayModelComboBoxItem(dm);
        int selectedItemIndex = this.cmbDisplayModel.Items.IndexOf(item);
        if (-1 != selectedItemIndex)
        {
          this.cmbDisplayModel.Items.RemoveAt(selectedItemIndex);
        }

        int itemIndex = 0;
        if (0 < this.cmbDisplayModel.Items.Count)
        {
          DisplayModelComboBoxItem firstItem = this.cmbDisplayModel.Items[0] as DisplayModelComboBoxItem;
          if (firstItem != null && firstItem.IsCurrentMapStyle)
            itemIndex = 1;
        }
        this.cmbDisplayModel.Items.Insert(itemIndex, item);
        // Both flags are set, so this selection and the map filling below raise no events; callers
        // decide whether to notify.
        this.cmbDisplayModel.SelectedIndex = itemIndex;

        string dmMapId = this.LoadDisplayMaps(dm);
        this.UpdateSelected(dm.ResourceId, dmMapId);

        return itemIndex;
      }
      finally
      {
        this.isSettingDisplayModel = false;
        this.isLoadingDisplayModelMaps = false;
      }
    }

    /// <summary>
    /// Draws the selected model with the graphics generator. The progress bar is forced on during
    /// drawing and set back to its earlier value afterwards.
    /// </summary>
    private void DrawCurrentDisplayModel()
    {
      DisplayModelComboBoxItem selectedItem = this.cmbDisplayModel.SelectedItem as DisplayModelComboBoxItem;
      if (selectedItem == null)
        return;

      IDisplayModel dm = selectedItem.DisplayModel;
      if (dm == null)
        return;

      if (!string.IsNullOrEmpty(this.documentName))
        dm.EnforceDocumentName(this.documentName);
      
      // Nullable, so the setting is put back only if it was read before a failure.
      bool? isProgressBarVisible = default;
      try
      {
        IGraphicsGenerator igg = this.connection.Document.ApplicationObject.Services.GetService<IGraphicsGenerator>();
        if (igg == null)
          throw new InvalidOperationException("IGraphicsGenerator service must be registered.");

        igg.DisplayModel = dm;
        try
        {
          isProgressBarVisible = igg.ShowProgressBar;
          igg.ShowProgressBar = true;
          igg.Draw(DrawingOptionsTypes.ClickDisplayModelDrawOptions);
        }
        finally
        {
          if (isProgressBarVisible.HasValue)
            igg.ShowProgressBar = isProgressBarVisible.Value;
        }
      }
      catch (System.Exception except)
      {
        var parentForm = this.ParentForm;
        var errorHandler = new PltGlobalExceptionHandler(parentForm, true, false);
        // Errors the global handler doesn't handle are rethrown unchanged.
        if (!errorHandler.Handle(except))
        {
          throw;
        }
      }
    }

    /// <summary>
    /// Refills the map list from the model and selects its first map, returning that map's id, or
    /// null when there is no model or it has no maps. The list and its label show only when there
    /// are two or more maps. The loading flag is saved and restored, so the SelectedIndex change
    /// raises no DisplayModelSelected even when called under an outer flag.
    /// </summary>
    private string LoadDisplayMaps(IDisplayModel displayModel)
    {
      bool tmpIsSettingDisplayModel = this.isLoadingDisplayModelMaps;
      try
      {
        this.isLoadingDisplayModelMaps = true;

        bool modelMapsAvailable = (null != displayModel) && (0 < displayModel.Maps.Count);
        bool dmMapsVisible = (null != displayModel) && (1 < displayModel.Maps.Count);

        this.cmbModelMap.Items.Clear();
        this.lblModelMap.Visible = dmMapsVisible;
        this.cmbModelMap.Visible = dmMapsVisible;

        if (modelMapsAvailable)
        {
          foreach (IDisplayModelMap dmMap in displayModel.Maps)
            this.cmbModelMap.Items.Add(new DisplayModelComboBoxItem(dmMap.ResourceId, ((DisplayModelMapType)dmMap.Definition).Name));
          this.cmbModelMap.BringToFront();
          this.cmbModelMap.SelectedIndex = 0;
          return displayModel.Maps[0].ResourceId;
        }

        return null;
      }
      finally
      {
        this.isLoadingDisplayModelMaps = tmpIsSettingDisplayModel;
      }
    }

    /// <summary>
    /// Selects the map with the given id and stores it in the current selection. With fewer than
    /// two maps, or when the id isn't found, the first map chosen by LoadDisplayMaps stays.
    /// </summary>
    private void SelectDisplayModelMap(string displayModelMap)
    {
      if (null == this.currentDisplayModelInfo)
        return; //------------>>>>>>

      if (this.cmbModelMap.Items.Count < 2)
        return; //--------->>>>>>>>

      try
      {
        this.isLoadingDisplayModelMaps = true;

        for (int itemIndex = 0; itemIndex < cmbModelMap.Items.Count; itemIndex++)
        {
          // The cast holds because LoadDisplayMaps fills the map list only with
          // DisplayModelComboBoxItem entries.
          DisplayModelComboBoxItem mapItem = (DisplayModelComboBoxItem)cmbModelMap.Items[itemIndex];
          if (ResourceIdComparer.Instance.Equals(displayModelMap, mapItem.ResourceId))
          {
            this.cmbModelMap.SelectedIndex = itemIndex;
            this.currentDisplayModelInfo.DisplayModelMap = mapItem.ResourceId;

            return; //---------->>>>>>>>
          }
        }
      }
      finally
      {
        this.isLoadingDisplayModelMaps = false;
      }
    }

    private void SetComboBoxSizes()
    {
      // An empty logical size means the size was never set, so the designer size is kept.
      if (logicalComboboxSize.IsEmpty)
        return;

      this.cmbDisplayModel.SetControlSizeScaled(logicalComboboxSize, this.currentScaleFactor);
      this.cmbModelMap.SetControlSizeScaled(logicalComboboxSize, this.currentScaleFactor);
    }

    private void SetButtonSizes()
    {
     if (!logicalButtonSize.IsEmpty)
      {
        this.btnGenerateNew.SetControlSizeScaled(logicalButtonSize, true, this.currentScaleFactor);
      }
    }

    /// <summary>
    /// Silent mode puts the message on the error icon beside the model list instead of showing a
    /// message box.
    /// </summary>
    private void IndicateError([NotNull] string errorMessage)
    {
      if (this.SilentDisplayModelLoadErrorHandling)
        this.displayModelErrorProvider.SetError(this.cmbDisplayModel, errorMessage);
      else
        PltTools.ShowError(errorMessage);
    }

    private void ClearErrors()
    {
      this.displayModelErrorProvider.SetError(this.cmbDisplayModel, string.Empty);
      this.displayModelMapErrorProvider.SetError(this.cmbModelMap, string.Empty);
    }

    /// <summary>
    /// Yields the graphics generator's current repository and, when the fallback is allowed and it
    /// differs, a repository built from the default path. Being an iterator, the service check and
    /// its exception happen only when enumeration starts.
    /// </summary>
    private IEnumerable<IDisplayModelRepository> GetValidRepositories()
    {
      IGraphicsGenerator igg = this.connection.Document.ApplicationObject.Services.GetService<IGraphicsGenerator>();
      if (igg == null)
        throw new InvalidOperationException("IGraphicsGenerator service must be registered.");

      string defaultRepositoryPath = igg.Settings.DefaultRepositoryPath;
      DirectoryInfo defaultRepo = new DirectoryInfo(defaultRepositoryPath);
      IDisplayModelRepository defaultDmRepository = DisplayModelsRepositoryFactory.Create(defaultRepo, igg.Settings);
      IDisplayModelRepository currentDmRepository = igg.DisplayModelRepository;

      yield return currentDmRepository;

      if (this.AllowDefaultRepositoryFallback && !defaultDmRepository.Equals(currentDmRepository))
        yield return defaultDmRepository;
    }

    #endregion
    #region private control events

    /// <summary>
    /// Builds the layout panels, labels, both drop-down lists, the button, the error providers and
    /// the tooltip, and applies their resources. The owner-drawn model list is wired to DrawItem,
    /// HandleDisplayModelChanged and HandleDisplayModelComboBoxKeyUp, the map list to
    /// OnModelMapSelectedIndexChanged and the button to GenerateNewButtonClick.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PltDisplayModelInfo));

      this.lblDisplayModel = new System.Windows.Forms.Label();
      this.lblModelMap = new System.Windows.Forms.Label();
      this.cmbModelMap = new System.Windows.Forms.ComboBox();
      this.displayModelErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this.cmbDisplayModel = new System.Windows.Forms.ComboBox();
      this.displayModelMapErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this.btnGenerateNew = new System.Windows.Forms.Button();
      this.selectedDisplayModelTooltip = new System.Windows.Forms.ToolTip(this.components);
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.panel1 = new System.Windows.Forms.Panel();
      this.panel2 = new System.Windows.Forms.Panel();
      this.panel3 = new System.Windows.Forms.Panel();

      ((System.ComponentModel.ISupportInitialize)(this.displayModelErrorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.displayModelMapErrorProvider)).BeginInit();
      this.tableLayoutPanel1.SuspendLayout();
      this.panel1.SuspendLayout();
      this.panel2.SuspendLayout();
      this.panel3.SuspendLayout();
      this.SuspendLayout();
      //
      // lblDisplayModel
      //
      resources.ApplyResources(this.lblDisplayModel, "lblDisplayModel");
      this.lblDisplayModel.Name = "lblDisplayModel";
      //
      // lblModelMap
      //
      resources.ApplyResources(this.lblModelMap, "lblModelMap");
      this.lblModelMap.Name = "lblModelMap";
      //
      // cmbModelMap
      //
      this.cmbModelMap.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.cmbModelMap, "cmbModelMap");
      this.cmbModelMap.Name = "cmbModelMap";
      this.cmbModelMap.SelectedIndexChanged += new System.EventHandler(this.OnModelMapSelectedIndexChanged);
      //
      // errorProvider
      //
      this.displayModelErrorProvider.ContainerControl = this;
      //
      // cmbDisplayModel
      //
      this.cmbDisplayModel.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.cmbDisplayModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbDisplayModel.FormattingEnabled = true;
      resources.ApplyResources(this.cmbDisplayModel, "cmbDisplayModel");
      this.cmbDisplayModel.Name = "cmbDisplayModel";
      this.cmbDisplayModel.DrawItem += new DrawItemEventHandler(this.DrawItem);
      this.cmbDisplayModel.SelectedIndexChanged += new System.EventHandler(this.HandleDisplayModelChanged);
      this.cmbDisplayModel.KeyUp += new System.Windows.Forms.KeyEventHandler(this.HandleDisplayModelComboBoxKeyUp);
      //
      // modelMapErrorProvider
      //
      this.displayModelMapErrorProvider.ContainerControl = this;
      //
      // btnGenerateNew
      //
      resources.ApplyResources(this.btnGenerateNew, "btnGenerateNew");
      this.btnGenerateNew.MinimumSize = new System.Drawing.Size(75, 23);
      this.btnGenerateNew.Name = "btnGenerateNew";
      this.btnGenerateNew.UseVisualStyleBackColor = true;
      this.btnGenerateNew.Click += new System.EventHandler(this.GenerateNewButtonClick);
      //
      // tableLayoutPanel1
      //
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.panel1, 2, 0);
      this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 0);
      this.tableLayoutPanel1.MinimumSize = new System.Drawing.Size(0, 100);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      //
      // panel1
      //
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Controls.Add(this.btnGenerateNew);
      this.panel1.Name = "panel1";
      //
      // panel2
      //
      resources.ApplyResources(this.panel2, "panel2");
      this.panel2.Controls.Add(this.cmbModelMap);
      this.panel2.Controls.Add(this.lblModelMap);
      this.panel2.Name = "panel2";
      //
      // panel3
      //
      resources.ApplyResources(this.panel3, "panel3");
      this.panel3.Controls.Add(this.cmbDisplayModel);
      this.panel3.Controls.Add(this.lblDisplayModel);
      this.panel3.Name = "panel3";
      //
      // PltDisplayModelInfo
      //
      resources.ApplyResources(this, "$this");
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.tableLayoutPanel1);
      this.MinimumSize = new System.Drawing.Size(300, 87);
      this.Name = "PltDisplayModelInfo";
      ((System.ComponentModel.ISupportInitialize)(this.displayModelErrorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.displayModelMapErrorProvider)).EndInit();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.panel2.ResumeLayout(false);
      this.panel2.PerformLayout();
      this.panel3.ResumeLayout(false);
      this.panel3.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    /// <summary>
    /// Scale the Control.
    /// </summary>
    /// <param name="factor">The factor to scale in.</param>
    /// <param name="specified">Defines the bounds that are resolved</param>
    protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
    {
      base.ScaleControl(factor, specified);
      // A 1:1 factor is ignored so it can't overwrite a real scaling factor captured earlier.
      if (factor.Height == 1f && factor.Width == 1f)
      {
        return;
      }

      this.currentScaleFactor = factor;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    #endregion

    #region IValidatable

    /// <summary>
    /// Validate children controls - it is extended to cover custom controls
    /// which use underlying error provider component for displaying error
    /// infomations.
    /// </summary>
    /// <returns>true if the input is considered valid.</returns>
    public override bool ValidateChildren()
    {
      // Each validator runs, because &= doesn't short-circuit, so both error providers get updated
      // even when the first check fails.
      bool result = true;

      result &= PltErrorProviderValidator.RequiredComboboxSelectedValidator(this.cmbDisplayModel, this.displayModelErrorProvider, Autodesk.Map.IM.Plot.Components.Properties.Resources.error_DisplayModel);
      result &= PltErrorProviderValidator.RequiredComboboxSelectedValidator(this.cmbModelMap, this.displayModelMapErrorProvider, Resources.error_DisplayModelMapRequired);

      return result;
    }

    #endregion

    #region public methods

    /// <summary>
    /// Initialize combobox components to default value.
    /// </summary>
    /// <param name="connection">The plot connection.</param>
    /// <param name="selectCurrentMapStyle">Indicates whether the current display model should be selected.</param>
    public void LoadValues(IPlotConnection connection, bool selectCurrentMapStyle)
    {
      // The list is filled first; the current map style item is then chosen when both settings
      // allow it and it sits at index 0.
      this.LoadValues(connection, null);
      if (this.allowCurrentMapStyle && selectCurrentMapStyle && 0 < this.cmbDisplayModel.Items.Count)
      {
        DisplayModelComboBoxItem item = this.cmbDisplayModel.Items[0] as DisplayModelComboBoxItem;
        if (item != null && item.IsCurrentMapStyle)
        {
          try
          {
            // Both flags are set so selecting it loads nothing and raises no event; the button
            // state and mode flag are set by hand instead.
            this.isSettingDisplayModel = true;
            this.isLoadingDisplayModelMaps = true;

            this.cmbDisplayModel.SelectedIndex = 0;
            this.btnGenerateNew.Enabled = false;
            this.isCurrentMapStyle = true;
          }
          finally
          {
            this.isSettingDisplayModel = false;
            this.isLoadingDisplayModelMaps = false;
          }
        }
      }
    }

    /// <summary>
    /// Initialize combobox components to specific DM infos.
    /// </summary>
    /// <remarks>If the infos are not given (null) then the AutoCAD DWG with its DisplayModel property content is gathered via
    /// API and parsed.
    /// </remarks>
    public void LoadValues(IPlotConnection connection, IPlotDisplayModelInfo info)
    {
      // Stores the connection, clears any stored selection and rebuilds the list from history.
      // When no info is given and DWG reading is on, the model and map of the map document tied to
      // the active AutoCAD drawing are used. The model is then added and selected without raising
      // DisplayModelSelected.
      this.ClearErrors();

      this.isCurrentMapStyle = false;
      this.connection = connection;
      this.UpdateSelected(null, null);
      this.LoadLastDisplayModels(false);

      if (null == info && this.GetDisplayModelFromDwg)
      {
        PltAutoCadConnector pac = PltAutoCadConnector.GetCurrent(this.connection);
        Autodesk.AutoCAD.ApplicationServices.Document doc = pac.ActiveDocument;
        if (null != doc)
        {
          IMapDocumentManager mapDocumentManager = this.connection.Document.ApplicationObject.Services.GetService<IMapDocumentManager>();
          if (mapDocumentManager != null)
          {
            IMapDocument mapDocument = mapDocumentManager.GetAssociatedMapDocument(doc);
            if (mapDocument != null)
            {
              IDisplayModel dm = mapDocument.DisplayModel;
              IDisplayModelMap dmMap = mapDocument.DisplayModelMap;
              string resId = (null == dm ? null : dm.ResourceId);
              string resMapId = (null == dmMap ? null : dmMap.ResourceId);

              // Both ids are needed; a drawing that names only one of them leaves info null.
              if (!string.IsNullOrEmpty(resId) && !string.IsNullOrEmpty(resMapId))
              {
                info = this.connection.CreatePlotDisplayModelInfoInstance();
                info.DisplayModel = resId;
                info.DisplayModelMap = resMapId;
              }
            }
          }
        }
      }

      if (null != info)
      {
        IDisplayModel dm = this.LoadAndAddDisplayModel(info.DisplayModel, false);
        if (null != dm && !string.IsNullOrEmpty(info.DisplayModelMap) && 0 < this.cmbModelMap.Items.Count)
        {
          try
          {
            this.isLoadingDisplayModelMaps = true;
            // The probe matches the map by resource id, since the id also serves as its name.
            DisplayModelComboBoxItem item = new DisplayModelComboBoxItem(info.DisplayModelMap, info.DisplayModelMap);
            // select the first found
            int itemIndex = this.cmbModelMap.Items.IndexOf(item);
            if (-1 != itemIndex)
              this.cmbModelMap.SelectedIndex = itemIndex;
          }
          finally
          {
            this.isLoadingDisplayModelMaps = false;
          }
        }
      }

      // Inserted last, at index 0, so the loaded model item moves to index 1.
      if (this.allowCurrentMapStyle)
        this.SetCurrentMapStyleItem(true);
    }

    /// <summary>
    /// Tries to select a display model specified by given info.
    /// </summary>
    public bool TrySelectDisplayModel(IPlotDisplayModelInfo displayModelInfo)
    {
      // Null info means "no model"; it is accepted only when unset is allowed, and success is
      // checked by reading the index back.
      if (null == displayModelInfo)
      {
        if (!this.AllowDisplayModelUnset)
          return false; //------>>>>>>>>>

        this.cmbDisplayModel.SelectedIndex = -1;
        return (-1 == this.cmbDisplayModel.SelectedIndex);
      }

      string dmResId = displayModelInfo.DisplayModel;
      string mapResId = displayModelInfo.DisplayModelMap;

      if (string.IsNullOrEmpty(dmResId) || string.IsNullOrEmpty(mapResId))
        return false; //---------->>>>>>>>>>

      int dmIndex = this.cmbDisplayModel.Items.IndexOf(new DisplayModelComboBoxItem(dmResId, dmResId));
      if (-1 == dmIndex)
        return false; //----------->>>>>>>>>

      // Setting the index runs HandleDisplayModelChanged, which loads the model and its maps;
      // reading the index back catches a load failure or a selection that moved.
      this.cmbDisplayModel.SelectedIndex = dmIndex;
      if (dmIndex != this.cmbDisplayModel.SelectedIndex)
        return false; //----------->>>>>>>>>

      int mapCount = this.cmbModelMap.Items.Count;
      if (0 == mapCount)
        return false; //---------->>>>>>>>

      // With one map it is already selected by LoadDisplayMaps, so the map id isn't checked.
      if (1 == mapCount)
        return true; //--------- no need to set the map >>>>>>>>

      int mapIndex = this.cmbModelMap.Items.IndexOf(new DisplayModelComboBoxItem(mapResId, mapResId));
      if (-1 == mapIndex)
        return false; //---------->>>>>>>>

      this.cmbModelMap.SelectedIndex = mapIndex;
      if (mapIndex != this.cmbModelMap.SelectedIndex)
        return false; //---------->>>>>>>>

      return true;
    }

    /// <summary>
    /// Tries to select the current display model map style.
    /// </summary>
    public bool TrySelectCurrentMapStyle()
    {
      if (!this.AllowCurrentMapStyle || this.cmbDisplayModel.Items.Count == 0)
        return false;

      DisplayModelComboBoxItem item = this.cmbDisplayModel.Items[0] as DisplayModelComboBoxItem;
      if (item == null || !item.IsCurrentMapStyle)
        return false;

      // Selecting index 0 runs HandleDisplayModelChanged, which clears the maps and sets
      // IsCurrentMapStyle; the read-back confirms the item stayed selected.
      this.cmbDisplayModel.SelectedIndex = 0;

      item = this.cmbDisplayModel.SelectedItem as DisplayModelComboBoxItem;
      return (item != null && item.IsCurrentMapStyle);
    }

    /// <summary>
    /// Reset combobox to internal null state.
    /// </summary>
    /// <param name="clearAllItems">True if everything except the internal state should be cleared, false if it should leave the list filled in with the last used display models.</param>
    public void Reset(bool clearAllItems)
    {
      // Leaves the stored selection and the connection untouched; with clearAllItems both lists
      // are emptied without running the selection handler.
      try
      {
        this.isSettingDisplayModel = true;
        this.isCurrentMapStyle = false;

        if (clearAllItems)
        {
          this.cmbDisplayModel.Items.Clear();
          this.LoadDisplayMaps(null);
        }
      }
      finally
      {
        this.isSettingDisplayModel = false;
      }
    }

    /// <summary>
    /// Register dialog events to handle data binding.
    /// </summary>
    /// <param name="dialog">The Dialog to bind.</param>
    /// <param name="actions">The record actions to support the binding functionality.</param>
    public void RegisterDialogRecordEvents(Dialog dialog, RecordActions actions)
    {
      // Each handler is attached only when its flag is in actions.
      if ((RecordActions.MOVED & actions) == RecordActions.MOVED)
      {
        dialog.RecordMoved
          += new RecordMovedEventHandler(this.DialogRecordMoved);
      }

      if ((RecordActions.UPDATING & actions) == RecordActions.UPDATING)
      {
        dialog.RecordUpdating
          += new RecordModifyCancelEventHandler(this.DialogRecordUpdating);
      }

    }

    #endregion
    /// <summary>
    /// do this notification after recreating UI controls
    /// </summary>
    public void PerformPostLayout()
    {
      // Reapplies the logical sizes with the stored scaling factor to freshly recreated controls.
      this.SetButtonSizes();
      this.SetComboBoxSizes();
    }
  }
}
