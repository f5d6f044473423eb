/*
 * Lists the feature classes, topics and domains on the parent form's open connection whose
 * captions begin with the typed text, and asks the parent to locate the chosen object in its tree.
 * Every change to the search box rebuilds the list. Go To, Enter or a double-click passes the
 * selected object to MainForm.FindObject, starting at RootNode. Closing the window by any route
 * reports back through CloseFindObjectForm.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Util.Help;

namespace Autodesk.Map.IM.Administrator {
  [Obsolete("This form is not used anymore", false)]
  public class FindObjectForm : Form {
    #region "Inner Class"

    /// <summary>
    /// Wraps a data object so the list box shows its caption plus a localized kind suffix, while
    /// Tag returns the wrapped object unchanged.
    /// </summary>
    class ComboBoxItemObject {

      #region "Private"
      
      private Object _obj;

      #endregion

      #region "Public Methods"

      public ComboBoxItemObject(Object obj) {
        _obj = obj;
      }

      public override String ToString() {
        if (_obj is Data.Topic) {
          Data.Topic topic = (Data.Topic)_obj;
          return (topic.Caption + Properties.Resources.FindObjectTopic);
        } else if (_obj is Data.FeatureClass) {
          Data.FeatureClass fc = (Data.FeatureClass)_obj;
          return (fc.Caption + Properties.Resources.FindObjectFeatureClass);
        } else if (_obj is Data.Domain) {
          Data.Domain domain = (Data.Domain)_obj;
          return (domain.Caption + Properties.Resources.FindObjectDomain);
        }
        // Objects of any other type are shown as empty text.
        return "";
      }

      public Object Tag {
        get { return _obj; }
      }

      #endregion

    }

    #endregion

    #region "Private Attributes"

    private Button btnCancel;
    private Label label1;
    private System.ComponentModel.Container components = null;
    private Button btnGoTo;
    private ListBox lbxObjects;
    private System.Windows.Forms.TextBox tbxSearchExpression;
    private Button bntHelp;
    private MainForm _parent;

    #endregion

    #region "Public Methods"

    public FindObjectForm(MainForm parent) {
      InitializeComponent();
      Icon = ImageResources.Desktop.Icons.GetWindowIcon(Properties.Resources.TopobaseAdminIconName);
      _parent = parent;
      // Must follow InitializeComponent because it fills controls created there; with an empty
      // search box every object is listed.
      InitObjectsListBox();
    }

    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #endregion

    #region "Private and Protected Methods"

    #region Windows Form Designer generated code

    private void InitializeComponent() {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(FindObjectForm));
      this.btnGoTo = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.lbxObjects = new System.Windows.Forms.ListBox();
      this.tbxSearchExpression = new System.Windows.Forms.TextBox();
      this.bntHelp = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // btnGoTo
      // 
      resources.ApplyResources(this.btnGoTo, "btnGoTo");
      this.btnGoTo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnGoTo.Name = "btnGoTo";
      this.btnGoTo.Click += new System.EventHandler(this.btnGoTo_Click);
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // lbxObjects
      // 
      this.lbxObjects.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      resources.ApplyResources(this.lbxObjects, "lbxObjects");
      this.lbxObjects.Name = "lbxObjects";
      this.lbxObjects.Sorted = true;
      this.lbxObjects.DoubleClick += new System.EventHandler(this.lbxObjects_DoubleClick);
      // 
      // tbxSearchExpression
      // 
      this.tbxSearchExpression.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      resources.ApplyResources(this.tbxSearchExpression, "tbxSearchExpression");
      this.tbxSearchExpression.Name = "tbxSearchExpression";
      this.tbxSearchExpression.TextChanged += new System.EventHandler(this.tbxSearchExpression_TextChanged);
      // 
      // bntHelp
      // 
      resources.ApplyResources(this.bntHelp, "bntHelp");
      this.bntHelp.Name = "bntHelp";
      this.bntHelp.UseVisualStyleBackColor = true;
      this.bntHelp.Click += new System.EventHandler(this.button1_Click);
      // 
      // FindObjectForm
      // 
      this.AcceptButton = this.btnGoTo;
      resources.ApplyResources(this, "$this");
      this.CancelButton = this.btnCancel;
      this.Controls.Add(this.bntHelp);
      this.Controls.Add(this.tbxSearchExpression);
      this.Controls.Add(this.lbxObjects);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnGoTo);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FindObjectForm";
      this.ShowInTaskbar = false;
      this.TopMost = true;
      this.Closing += new CancelEventHandler(FindObjectForm_Closing);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private void btnGoTo_Click(object sender, EventArgs e) {
      ComboBoxItemObject selected = (ComboBoxItemObject)lbxObjects.SelectedItem;
      if (selected != null) {
        // With nothing selected, the click does nothing.
        _parent.FindObject(_parent.RootNode, selected.Tag);
      }
    }

    private void btnCancel_Click(object sender, EventArgs e) {
      Close();
    }

    private void tbxSearchExpression_TextChanged(object sender, EventArgs e) {
      InitObjectsListBox();
    }

    private void InitObjectsListBox() {
      lbxObjects.Items.Clear();
      // Without an open connection the list stays empty, and the Go To button is disabled further
      // down.
      if (_parent.Connection != null && _parent.Connection.IsOpen) {
        // Both sides are upper-cased, and a match requires IndexOf to return 0, so the test is a
        // case-insensitive prefix match: "ro" matches "Roads" but not "Main Roads".
        String toCompare = tbxSearchExpression.Text.ToUpper();
        foreach (Data.FeatureClass fc in _parent.Connection.FeatureClasses) {
          if (toCompare.Length == 0 || fc.Caption.ToUpper().IndexOf(toCompare, StringComparison.Ordinal) == 0) {
            lbxObjects.Items.Add(new ComboBoxItemObject(fc));
          }
        }
        foreach (Data.Topic topic in _parent.Connection.Topics) {
          if (toCompare.Length == 0 || topic.Caption.ToUpper().IndexOf(toCompare, StringComparison.Ordinal) == 0) {
            lbxObjects.Items.Add(new ComboBoxItemObject(topic));
          }
        }
        foreach (Data.Domain domain in _parent.Connection.Domains) {
          if (toCompare.Length == 0 || domain.Caption.ToUpper().IndexOf(toCompare, StringComparison.Ordinal) == 0) {
            lbxObjects.Items.Add(new ComboBoxItemObject(domain));
          }
        }
      }
      // The list box is sorted, so index 0 is the alphabetically first match; preselecting it lets
      // Enter act at once.
      if (lbxObjects.Items.Count > 0) {
        lbxObjects.SelectedIndex = 0;
      }
      // Go To is enabled only when the filter left at least one entry.
      btnGoTo.Enabled = (lbxObjects.SelectedItem != null);
    }

    private void lbxObjects_DoubleClick(object sender, EventArgs e) {
      // A double-click takes the same path as the Go To button.
      btnGoTo_Click(sender, e);
    }

    private void FindObjectForm_Closing(object sender, CancelEventArgs e) {
      _parent.CloseFindObjectForm();
    }

    private void button1_Click(object sender, EventArgs e)
    {
        HelpUtility.ShowDesktopHelp(this, Properties.Resources.help_FindObject);
    }

    #endregion
  }
}
