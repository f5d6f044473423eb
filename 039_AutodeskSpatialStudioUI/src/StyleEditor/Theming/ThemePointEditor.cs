/*
 * Edits a point style theme on a working copy of its rules, where the editor control shows only
 * the first and last symbolizations. SetRules fills the working style fts from the caller's style,
 * then hooks OnSymbolChanged to the ModelChanged events of the first and last symbolizations. Each
 * edit to either end re-runs RuleInterpolator over all rules in fts, which the preview displays.
 * Reset puts default symbolizations at both ends and interpolates again. OK copies the working
 * rules back into the caller's style only when something changed, and Cancel just closes. SetRules
 * must run before the rule accessors are used, since they index into fts.PointRules.
 */
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using DefaultSymbolizations = Autodesk.MisaLor.Studio.UI.DefaultSymbolizations;
using RuleInterpolator = Autodesk.MisaLor.Studio.UI.StyleEditor.Theming.RuleInterpolator;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Theming
{
  public partial class ThemePointEditor : Form
  {
    public ThemePointEditor()
    {
      InitializeComponent();
      // Starts as an empty style, so the first SetRules call has no handlers to detach.
      this.fts = new PointTypeStyle();
      this.changing = false;
    }

    /// <summary>
    /// Setting this replaces the working style without attaching handlers, and a later SetRules
    /// clears and refills whatever style was set here.
    /// </summary>
    public PointTypeStyle FeatureTypeStyle
    {
      set
      {
        this.fts = value;
      }
    }

    public Autodesk.Gis.UI.StyleEditor.IStyleEditorContext StyleEditorContext
    {
      get
      {
        return markSymbolEditor.StyleEditorContext;
      }
      set
      {
        markSymbolEditor.StyleEditorContext = value;
      }
    }

    public VectorLayerDefinition Layer
    {
      set
      {
        markSymbolEditor.Layer = value;
      }
    }

    /// <summary>
    /// Indexing fails if fts has no rules. With a single rule, First and Last return the same
    /// symbolization.
    /// </summary>
    private PointSymbolization2D FirstSymbolization
    {
      get
      {
        return this.fts.PointRules[0].PointSymbolization2D;
      }
    }
    private PointSymbolization2D LastSymbolization
    {
      get
      {
        return this.fts.PointRules[this.fts.PointRules.Count - 1].PointSymbolization2D;
      }
    }

    private PointRule FirstRule
    {
      get { return this.fts.PointRules[0] as PointRule; }
    }

    private PointRule LastRule
    {
      get { return this.fts.PointRules[this.fts.PointRules.Count - 1] as PointRule; }
    }

    /// <summary>
    /// Loads the working copy from tempFts. If numRules equals tempFts's rule count, every rule is
    /// cloned. Otherwise the first rule is cloned numRules times; for example, numRules 5 with
    /// 1 existing rule gives a working style of 5 rules.
    /// </summary>
    public void SetRules(PointTypeStyle tempFts, int numRules)
    {
      this.oldFts = tempFts;
      this.numRules = numRules;

      // Handlers on the previous endpoints are detached before the rules are cleared, so old
      // symbolizations stop calling into this form. Removing with a new delegate works because
      // delegates compare equal by target and method.
      if (this.fts.PointRules.Count > 0)
      {
        if (null != this.FirstSymbolization)
        {
          this.FirstSymbolization.ModelChanged -= new System.EventHandler(this.OnSymbolChanged);
        }
        if (null != this.LastSymbolization)
        {
          this.LastSymbolization.ModelChanged -= new System.EventHandler(this.OnSymbolChanged);
        }
      }

      this.fts.PointRules.Clear();

      if (this.numRules == this.oldFts.PointRules.Count) //already has rules, clone
      {
        for (int i = 0; i < this.numRules; ++i)
        {
          PointRule rule = this.oldFts.PointRules[i].Clone() as PointRule;
          // A cloned rule with no symbolization gets an empty one, so the editor and the handler
          // hooks below always have an object.
          if (null == rule.PointSymbolization2D)
          {
            rule.PointSymbolization2D = new PointSymbolization2D();
          }
          this.fts.PointRules.Add(rule);
        }
      }
      else
      {
        // Here every rule in the working style starts as a copy of the source's first rule.
        for (int i = 0; i < this.numRules; ++i)
        {
          PointRule rule = this.oldFts.PointRules[0].Clone() as PointRule;
          if (null == rule.PointSymbolization2D)
          {
            rule.PointSymbolization2D = new PointSymbolization2D();
          }
          this.fts.PointRules.Add(rule);
        }
      }

      // Freshly loaded rules count as unchanged, so OK writes nothing back unless an edit or Reset
      // follows.
      this.hasChanged = false;

      // The editor edits only the two endpoints; the rules between them come from interpolation.
      this.markSymbolEditor.FirstSymbolization = this.FirstSymbolization;
      this.markSymbolEditor.LastSymbolization = this.LastSymbolization;

      if (null != this.FirstSymbolization)
      {
        this.FirstSymbolization.ModelChanged += new System.EventHandler(this.OnSymbolChanged);
      }
      if (null != this.LastSymbolization)
      {
        this.LastSymbolization.ModelChanged += new System.EventHandler(this.OnSymbolChanged);
      }
      this.ftsPreview.Object = this.fts;
      this.EnableButtons();
    }

    private void OnSymbolChanged(object sender, System.EventArgs e)
    {
      // The changing flag makes a ModelChanged raised during interpolation return at once instead
      // of interpolating again inside itself.
      if (this.markSymbolEditor.ReactToChanges && !this.changing)
      {
        this.changing = true;

        // The endpoints are passed as clones, separate objects from the rules held in fts, which
        // is also passed.
        PointRule firstPointRule = this.FirstRule.Clone() as PointRule;
        PointRule lastPointRule = this.LastRule.Clone() as PointRule;

        RuleInterpolator.InterpolatePointSymbolization(firstPointRule, lastPointRule, this.fts);

        this.hasChanged = true;
        this.changing = false;
        this.EnableButtons();
      }
    }

    /// <summary>
    /// Both buttons are enabled unconditionally, whatever the edit state.
    /// </summary>
    private void EnableButtons()
    {
      this.okButton.Enabled = true;
      this.cancelButton.Enabled = true;
    }

    protected override void Dispose(bool disposing)
    {
      // Unhooking means the symbolizations no longer reach this form through ModelChanged after
      // disposal; it is skipped when no rules were loaded.
      if (disposing && this.fts.PointRules.Count > 0)
      {
        if (null != this.FirstRule)
        {
          this.FirstSymbolization.ModelChanged -= new System.EventHandler(this.OnSymbolChanged);
        }
        if (null != this.LastRule)
        {
          this.LastSymbolization.ModelChanged -= new System.EventHandler(this.OnSymbolChanged);
        }
      }
      base.Dispose(disposing);
    }

    private void okButton_Click(object sender, System.EventArgs e)
    {
      // The caller's rules are replaced by clones, so later changes to the working copy do not
      // reach the caller's style. The designer gives this button DialogResult OK.
      if (this.hasChanged)
      {
        this.oldFts.PointRules.Clear();
        foreach (PointRule rule in this.fts.PointRules)
        {
          this.oldFts.PointRules.Add(rule.Clone() as PointRule);
        }
      }
      this.Close();
    }

    private void cancelButton_Click(object sender, System.EventArgs e)
    {
      this.Close();
    }

    private void buttonReset_Click(object sender, System.EventArgs e)
    {
      // For each endpoint the handler is detached from the symbolization about to be replaced, a
      // default is installed and handed to the editor, and the handler is attached to the new
      // object.
      this.FirstSymbolization.ModelChanged -= new System.EventHandler(this.OnSymbolChanged);

      this.FirstRule.PointSymbolization2D = DefaultSymbolizations.DefaultPointSymbolization2D();
      this.markSymbolEditor.FirstSymbolization = FirstSymbolization;

      this.FirstSymbolization.ModelChanged += new System.EventHandler(this.OnSymbolChanged);
      this.LastSymbolization.ModelChanged -= new System.EventHandler(this.OnSymbolChanged);

      this.LastRule.PointSymbolization2D = DefaultSymbolizations.DefaultPointSymbolization2D();
      this.markSymbolEditor.LastSymbolization = LastSymbolization;

      this.LastSymbolization.ModelChanged += new System.EventHandler(this.OnSymbolChanged);

      PointRule firstPointRule = this.FirstRule.Clone() as PointRule;
      PointRule lastPointRule = this.LastRule.Clone() as PointRule;

      RuleInterpolator.InterpolatePointSymbolization(firstPointRule, lastPointRule, this.fts);

      // Marked as changed so OK copies the reset and interpolated rules back.
      this.hasChanged = true;
    }

    #region Private Members
        private System.Windows.Forms.Panel stylePanel;
        private ThemeMarkSymbolEditor markSymbolEditor;
        private System.Windows.Forms.HelpProvider helpProvider;
        /// <summary>
        /// fts is the working copy this dialog edits; oldFts is the style given to SetRules and
        /// overwritten on OK.
        /// </summary>
        private PointTypeStyle fts;
        private PointTypeStyle oldFts;
        private int numRules;
        private System.Windows.Forms.Panel previewPanel;
        private Autodesk.Gis.Forms.CaptionBar previewCaptionBar;
        private Autodesk.Spatial.Studio.UI.StyleEditor.SymbolizationPreview ftsPreview;
        private System.Windows.Forms.Panel lastPanel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.Button okButton;
        /// <summary>
        /// changing guards OnSymbolChanged against re-entry; hasChanged decides whether OK writes
        /// back.
        /// </summary>
        private bool changing;
        private bool hasChanged;

        #endregion
  }
}
