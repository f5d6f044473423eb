using System;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Modules.Gas.Properties;

namespace Autodesk.Map.IM.Modules.Gas.Forms
{
  using Button = System.Windows.Forms.Button;
  using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;
  using Label = System.Windows.Forms.Label;
  using ListBox = System.Windows.Forms.ListBox;

  /// <summary>
  /// Class to present Features of an Array and get the users selection in this list.
  /// </summary>
  internal class FeatureSelector : DocumentForm
  {
    #region Designer

    private ListBox _lbFeatures;
    private Button _btnOk;
    private Button _btnCancel;
    private Button _btnHelp;
    private Label _lblTitle;
    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    #endregion

    #region Attributes
    //features to be shown
    private FeatureList _features;
    //attribute to be shown for each feature
    string _attrNameToShow;
    //Flag that indicates, if the selected feature should be drawn on the map.
    private bool _highlightFeature;
    #endregion

    #region Constructors
    /// <summary>
    /// Requires an active document.
    /// </summary>
    /// <param name="document">The active document.</param>
    /// <param name="features">The features to be shown.</param>
    /// <param name="attrNameToShow">The name of the attribute.</param>
    /// <param name="highlightFeature">Flag that indicates, if the selected feature should be drawn on the map.</param>
    internal FeatureSelector(Document document, FeatureList features, string attrNameToShow, bool highlightFeature)
      : base(document)
    {
      // This check runs only after the base constructor has already received the document.
      if (document == null)
      {
        throw new ArgumentNullException("document");
      }
      if (features == null)
      {
        throw new ArgumentNullException("features");
      }

      this.InitializeComponent();
      this.TopLevel = true;
      this._features = features;
      this._attrNameToShow = attrNameToShow;
      this._highlightFeature = highlightFeature;
    }

    internal FeatureSelector(Document document, string fcName, long[] fids, string attrNameToShow, bool highlightFeature)
      :base(document)
    {
      if (document == null)
      {
        throw new ArgumentNullException("document");
      }
      if (string.IsNullOrEmpty(fcName))
      {
        throw new ArgumentNullException("fcName");
      }
      // An empty id array is rejected with the same exception as null, so the dialog never opens
      // with nothing to pick.
      if (fids == null || fids.Length == 0)
      {
        throw new ArgumentNullException("fids");
      }

      this.InitializeComponent();
      this.TopLevel = true;
      // The features for the given ids are read from the named feature class once, when the dialog
      // is built.
      this._features = base.Document.Connection.FeatureClasses[fcName].GetFeatures(false, fids) as FeatureList;
      this._attrNameToShow = attrNameToShow;
      this._highlightFeature = highlightFeature;
    }
    #endregion

    #region Default Constructor (Designtime)
    /// <summary>
    /// Erstellt eine neue <see cref="FeatureSelector"/>. (nur für Designertest)
    /// </summary>
    [Obsolete("Use FeatureSelector(dialog) ! This Constructor is only for Designtime behaviors.", true)]
    public FeatureSelector()
    {
      // Obsolete with error set to true turns any call from code into a compile error. Only the
      // designer may use this constructor.
      Document = null;
      InitializeComponent();
    }
    #endregion

    #region Interface

    #region Zu überschreibende Methoden
    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    #region Windows Form-Designer Initialisierung
    /// <summary>
    /// Initialisieren von Formular-Designerunterstützung
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FeatureSelector));
      this._lbFeatures = new System.Windows.Forms.ListBox();
      this._btnOk = new System.Windows.Forms.Button();
      this._btnCancel = new System.Windows.Forms.Button();
      this._lblTitle = new System.Windows.Forms.Label();
      this._btnHelp = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // _lbFeatures
      // 
      resources.ApplyResources(this._lbFeatures, "_lbFeatures");
      this._lbFeatures.Name = "_lbFeatures";
      this._lbFeatures.DoubleClick += new System.EventHandler(this._lbFeatures_DoubleClick);
      this._lbFeatures.SelectedValueChanged += new System.EventHandler(this._lbFeatures_SelectedValueChanged);
      // 
      // _btnOk
      // 
      resources.ApplyResources(this._btnOk, "_btnOk");
      this._btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this._btnOk.Name = "_btnOk";
      // 
      // _btnCancel
      // 
      resources.ApplyResources(this._btnCancel, "_btnCancel");
      this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._btnCancel.Name = "_btnCancel";
      // 
      // _lblTitle
      // 
      resources.ApplyResources(this._lblTitle, "_lblTitle");
      this._lblTitle.Name = "_lblTitle";
      // 
      // _btnHelp
      // 
      resources.ApplyResources(this._btnHelp, "_btnHelp");
      this._btnHelp.Name = "_btnHelp";
      this._btnHelp.UseVisualStyleBackColor = true;
      this._btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
      // 
      // FeatureSelector
      // 
      this.AcceptButton = this._btnOk;
      resources.ApplyResources(this, "$this");
      this.CancelButton = this._btnCancel;
      this.Controls.Add(this._btnHelp);
      this.Controls.Add(this._lblTitle);
      this.Controls.Add(this._btnOk);
      this.Controls.Add(this._lbFeatures);
      this.Controls.Add(this._btnCancel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.KeyPreview = true;
      this.Name = "FeatureSelector";
      this.Load += new System.EventHandler(this.FeatureSelector_Load);
      this.ResumeLayout(false);
    }
    #endregion
 
    #endregion

    #region Somestuff
     #region Helperclass FeatureView
    /// <summary>
    /// Helperklasse zum Anzeigen von Features in der Liste.
    /// </summary>
    private class FeatureView
    {
      #region Attributes
      private Feature _feature;
      private Autodesk.Map.IM.Data.Attribute _attr;
      #endregion

      #region Constructor
      /// <summary>
      /// Requires an active feature.
      /// </summary>
      /// <param name="feature">The active feature.</param>
      /// <param name="attrName">The name of the attribute to be shown.</param>
      internal FeatureView(Feature feature, string attrName)
      {
        this._feature = feature;
        // The attribute is looked up once for each feature. A name that one feature lacks throws,
        // and because this runs while the list fills on Load, that stops the whole fill.
        this._attr = feature.Attributes[attrName];
        if (this._attr == null)
        {
          throw new ArgumentException("Attribute not found.", "attrName");
        }
      }
      #endregion

      #region Properties
      /// <summary>
      /// Returns the active Feature.
      /// </summary>
      internal Feature Feature
      {
        get
        {
          return this._feature;
        }
      }
      #endregion

      #region Overrides
      /// <summary>
      /// Gets the visible string for the feature in the list.
      /// </summary>
      /// <returns>Returns the name of the feature.</returns>
      public override string ToString()
      {
        // A null or empty value falls back to the id, for example "FID = 42", so no row is blank.
        if (this._attr.IsDBNull || this._attr.ValueString.Length == 0)
        {
          return "FID = " + this._feature.FID.ToString();
        }
        else
        {
          return this._attr.ValueString;
        }
      }
      #endregion
    }      
    #endregion
   #endregion

    #region Properties
    /// <summary>
    /// Returns or sets the text of the title label.
    /// </summary>
    internal string Title
    {
      get
      {
        return this._lblTitle.Text;
      }
      set
      {
        this._lblTitle.Text = value;
      }
    }

    /// <summary>
    /// Gibt das ausgewählte Feature zurück oder <b>null</b>.
    /// </summary>
    internal Feature SelectedFeature
    {
      get
      {
        // A feature is returned only after the dialog closed with OK and a row is selected. Cancel
        // or no selection gives null.
        if (DialogResult.OK == DialogResult && this._lbFeatures.SelectedIndex != -1)
        {
          return (this._lbFeatures.SelectedItem as FeatureView).Feature;
        }
        else
        {
          return null;
        }
      }
    }
    #endregion

    #region Events

    private void FeatureSelector_Load(object sender, EventArgs e)
    {
      if (DesignMode)
      {
        return;
      }
      // The list is filled on Load, not in the constructor, and this is skipped in the designer.
      foreach (Feature feature in this._features)
      {
        this._lbFeatures.Items.Add(new FeatureView(feature, this._attrNameToShow));
      }
    }

    private void _lbFeatures_SelectedValueChanged(object sender, EventArgs e)
    {
      // Without the flag, the map is never touched from this dialog.
      if (!this._highlightFeature)
      {
        return;
      }
      if (this._lbFeatures.SelectedIndex != -1)
      {
        Feature feature = (this._lbFeatures.SelectedItem as FeatureView).Feature;
        // Only the chosen feature is drawn. Clearing the selection removes the highlights.
        base.Document.Map.HighlightFeatures(new FeatureList(feature), MapLogic.HighlightModes.Highlight, false);
      }
      else
      {
        base.Document.Map.UnhighlightFeatures();
      }
    }

    private void _lbFeatures_DoubleClick(object sender, EventArgs e)
    {
      // Setting DialogResult closes a modal form, so a double-click acts like OK with the clicked
      // row selected.
      DialogResult = System.Windows.Forms.DialogResult.OK;
    }
    #endregion

    private void btnHelp_Click(object sender, EventArgs e)
    {
      base.Application.ShowHelp(Resources.help_FeatureSelector);
    }
  }
}
