/*
 * A fixed, topmost search dialog that passes the typed text and three option checkboxes to
 * SqlTreeView.SelectNode. A user close only clears the text and hides the form, so the same
 * instance can be shown again. The form truly closes only when the tree is disposed or its
 * document or application unloads, and each of those handlers sets allowClosing first.
 */
using Autodesk.Map.IM.Forms.SqlTreeView.Properties;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.SqlTreeView {
    using Button = System.Windows.Forms.Button;
    using CheckBox = System.Windows.Forms.CheckBox;
    using Label = System.Windows.Forms.Label;
    using TextBox = System.Windows.Forms.TextBox;
  public class SearchNodeForm : Form {
    private readonly SqlTreeView tree;
    private TextBox tbxSearchText;
    private Button btnSearchNext;
    private Button btnAbort;
    private Label lblSearchFor;
    private CheckBox cbxMatchCase;
    /// <summary>
    /// Stays false until the tree or its host goes away; while it is false, Closing is cancelled.
    /// </summary>
    private bool allowClosing;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private CheckBox cbxBeginSearchOnTop;
        private ToolTip tipStar;
        private CheckBox cbxMatchExactly;

        public SearchNodeForm(SqlTreeView tree) {
            InitializeComponent();

      this.tree = tree;

      // With a document, only its unload is watched; without one, the application's unload is;
      // with neither, only the tree's disposal closes the form.
      tree.Disposed += _tree_Disposed;
      if (tree.Document != null) {
        tree.Document.Unload += document_Unload;
      } else if (tree.Application != null) {
        tree.Application.Unload += application_Unload;
      }

      this.tipStar.SetToolTip(this.tbxSearchText, Resources.UseStarAsWildcard);
    }

    private void btnSearchNext_Click(object sender, EventArgs e) {
      var success = tree.SelectNode(tbxSearchText.Text, this.cbxMatchExactly.Checked, cbxMatchCase.Checked,
                                    cbxBeginSearchOnTop.Checked);
      // After a miss the next search is passed true for beginning on top, and after a hit it is
      // passed false.
      cbxBeginSearchOnTop.Checked = !success;
      tbxSearchText.Focus();
    }

    private void btnAbort_Click(object sender, EventArgs e) {
      tbxSearchText.Text = string.Empty;
      Hide();
    }

    private void tbxSearchText_TextChanged(object sender, EventArgs e) {
      // Empty text disables the search button, and with it the Enter key through AcceptButton.
      btnSearchNext.Enabled = tbxSearchText.Text.Length > 0;
    }

    private void SearchNodeForm_Closing(object sender, CancelEventArgs e) {
      // Cancelling and hiding mirrors btnAbort, so Escape, the close box and Abort all leave the
      // form reusable.
      e.Cancel = !allowClosing;
      if (!allowClosing) {
        tbxSearchText.Text = string.Empty;
        Hide();
      }
    }

    private void document_Unload(object sender, EventArgs e) {
      allowClosing = true;
      Close();
    }

    private void application_Unload(object sender, EventArgs e) {
      allowClosing = true;
      Close();
    }

    private void _tree_Disposed(object sender, EventArgs e) {
      allowClosing = true;
      Close();
    }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchNodeForm));
            this.tbxSearchText = new System.Windows.Forms.TextBox();
            this.btnSearchNext = new System.Windows.Forms.Button();
            this.btnAbort = new System.Windows.Forms.Button();
            this.lblSearchFor = new System.Windows.Forms.Label();
            this.cbxMatchCase = new System.Windows.Forms.CheckBox();
            this.cbxBeginSearchOnTop = new System.Windows.Forms.CheckBox();
            this.tipStar = new System.Windows.Forms.ToolTip(this.components);
            this.cbxMatchExactly = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // tbxSearchText
            // 
            resources.ApplyResources(this.tbxSearchText, "tbxSearchText");
            this.tbxSearchText.HideSelection = false;
            this.tbxSearchText.Name = "tbxSearchText";
            this.tbxSearchText.TextChanged += new System.EventHandler(this.tbxSearchText_TextChanged);
            // 
            // btnSearchNext
            // 
            resources.ApplyResources(this.btnSearchNext, "btnSearchNext");
            this.btnSearchNext.Name = "btnSearchNext";
            this.btnSearchNext.Click += new System.EventHandler(this.btnSearchNext_Click);
            // 
            // btnAbort
            // 
            resources.ApplyResources(this.btnAbort, "btnAbort");
            this.btnAbort.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnAbort.Name = "btnAbort";
            this.btnAbort.Click += new System.EventHandler(this.btnAbort_Click);
            // 
            // lblSearchFor
            // 
            resources.ApplyResources(this.lblSearchFor, "lblSearchFor");
            this.lblSearchFor.Name = "lblSearchFor";
            // 
            // cbxMatchCase
            // 
            resources.ApplyResources(this.cbxMatchCase, "cbxMatchCase");
            this.cbxMatchCase.Name = "cbxMatchCase";
            // 
            // cbxBeginSearchOnTop
            // 
            resources.ApplyResources(this.cbxBeginSearchOnTop, "cbxBeginSearchOnTop");
            this.cbxBeginSearchOnTop.Name = "cbxBeginSearchOnTop";
            // 
            // cbxMatchExactly
            // 
            resources.ApplyResources(this.cbxMatchExactly, "cbxMatchExactly");
            this.cbxMatchExactly.Name = "cbxMatchExactly";
            // 
            // SearchNodeForm
            // 
            this.AcceptButton = this.btnSearchNext;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnAbort;
            this.Controls.Add(this.cbxMatchExactly);
            this.Controls.Add(this.cbxBeginSearchOnTop);
            this.Controls.Add(this.cbxMatchCase);
            this.Controls.Add(this.btnAbort);
            this.Controls.Add(this.btnSearchNext);
            this.Controls.Add(this.tbxSearchText);
            this.Controls.Add(this.lblSearchFor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchNodeForm";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SearchNodeForm_Closing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
  }
}
