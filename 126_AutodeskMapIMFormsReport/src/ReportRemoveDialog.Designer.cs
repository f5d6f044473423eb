using Autodesk.Map.IM.Data.Tools;
using Microsoft.VisualBasic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace Autodesk.Map.IM.Forms.Report
{
  [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
  internal class ReportRemoveDialog : Form
  {
    private System.ComponentModel.IContainer components;
    private Button _ButtonOK;
    private Button _ButtonCancel;
    private ListBox _ListReports;
    private Panel _Panel1;
    private Label _LabelTitle;
    private Button _bntHelp;
    private Panel _Panel2;

    public ReportRemoveDialog()
    {
      this.InitializeComponent();
    }

    // Dispose löscht die vom Formular erstellte Komponentenliste.
    [DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    internal virtual Button ButtonOK 
    {
      get 
      {
        return this._ButtonOK;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        EventHandler eventHandler = new EventHandler(this.ButtonOK_Click);
        Button button = this._ButtonOK;
        if (button != null)
          button.Click -= eventHandler;
        this._ButtonOK = value;
        button = this._ButtonOK;
        if (button == null)
          return;
        button.Click += eventHandler;
      }
    }

    internal virtual Button ButtonCancel
    {
      get
      {
        return this._ButtonCancel;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        this._ButtonCancel = value;
      }
    }

    internal virtual ListBox ListReports
    {
      get
      {
        return this._ListReports;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        EventHandler eventHandler = new EventHandler(this.ListReports_SelectedIndexChanged);
        ListBox listBox = this._ListReports;
        if (listBox != null)
          listBox.SelectedIndexChanged -= eventHandler;
        this._ListReports = value;
        listBox = this._ListReports;
        if (listBox == null)
          return;
        listBox.SelectedIndexChanged += eventHandler;
      }
    }

    internal virtual Panel Panel1
    {
      get
      {
        return this._Panel1;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        this._Panel1 = value;
      }
    }

    internal virtual Label LabelTitle
    {
      get
      {
        return this._LabelTitle;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        this._LabelTitle = value;
      }
    }

    internal virtual Button bntHelp
    {
      get
      {
        return this._bntHelp;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        EventHandler eventHandler = new EventHandler(this.bntHelp_Click);
        Button button = this._bntHelp;
        if (button != null)
          button.Click -= eventHandler;
        this._bntHelp = value;
        button = this._bntHelp;
        if (button == null)
          return;
        button.Click += eventHandler;
      }
    }

    internal virtual Panel Panel2
    {
      get
      {
        return this._Panel2;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      set
      {
        this._Panel2 = value;
      }
    }

    // Hinweis: Die folgende Prozedur ist für den Windows Form-Designer erforderlich.
    // Das Bearbeiten ist mit dem Windows Form-Designer möglich.  
    // Das Bearbeiten mit dem Code-Editor ist nicht möglich.
    [DebuggerStepThrough()]
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(Autodesk.Map.IM.Forms.Report.ReportRemoveDialog));
      this.ButtonOK = new System.Windows.Forms.Button();
      this.ButtonCancel = new System.Windows.Forms.Button();
      this.ListReports = new System.Windows.Forms.ListBox();
      this.Panel1 = new System.Windows.Forms.Panel();
      this.LabelTitle = new System.Windows.Forms.Label();
      this.Panel2 = new System.Windows.Forms.Panel();
      this.bntHelp = new System.Windows.Forms.Button();
      this.Panel1.SuspendLayout();
      this.Panel2.SuspendLayout();
      this.SuspendLayout();
      // 
      // ButtonOK
      // 
      resources.ApplyResources(this.ButtonOK, "ButtonOK");
      this.ButtonOK.Name = "ButtonOK";
      // 
      // ButtonCancel
      // 
      resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
      this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.ButtonCancel.Name = "ButtonCancel";
      // 
      // ListReports
      // 
      resources.ApplyResources(this.ListReports, "ListReports");
      this.ListReports.Name = "ListReports";
      this.ListReports.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
      // 
      // Panel1
      // 
      this.Panel1.Controls.Add(this.ListReports);
      this.Panel1.Controls.Add(this.LabelTitle);
      resources.ApplyResources(this.Panel1, "Panel1");
      this.Panel1.Name = "Panel1";
      // 
      // LabelTitle
      // 
      resources.ApplyResources(this.LabelTitle, "LabelTitle");
      this.LabelTitle.Name = "LabelTitle";
      // 
      // Panel2
      // 
      this.Panel2.Controls.Add(this.bntHelp);
      this.Panel2.Controls.Add(this.ButtonCancel);
      this.Panel2.Controls.Add(this.ButtonOK);
      resources.ApplyResources(this.Panel2, "Panel2");
      this.Panel2.Name = "Panel2";
      // 
      // bntHelp
      // 
      resources.ApplyResources(this.bntHelp, "bntHelp");
      this.bntHelp.Name = "bntHelp";
      this.bntHelp.UseVisualStyleBackColor = true;
      // 
      // ReportRemoveDialog
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.Panel1);
      this.Controls.Add(this.Panel2);
      this.Name = "ReportRemoveDialog";
      this.ShowIcon = false;
      this.Panel1.ResumeLayout(false);
      this.Panel2.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #region "ReportRemoveDialog"

    private ReportEngineBase mReportEngine;

    public ReportRemoveDialog(ReportEngineBase reportEngine) : this()
    {
      this.mReportEngine = reportEngine;
    }

    private Autodesk.Map.IM.Forms.Report.Definition.Report mReport;
    private DesignerForm mDesignerForm;

    private ConnectionTools mConnectionTools;

    public DialogResult ShowDialog(DesignerForm designerForm, Autodesk.Map.IM.Forms.Report.Definition.Report report)
    {
      this.mDesignerForm = designerForm;
      this.mConnectionTools = designerForm.ConnectionTools;
      this.mReport = report;
      this.FillList();
      DialogResult m = this.ShowDialog();
      return m;
    }

    private void FillList()
    {
      this.ListReports.Items.Clear();
      List<KeyValueItem> all = (List<KeyValueItem>)ReportHelper.GetSortedReportCaptions(this.mConnectionTools.Connection);
      this.ListReports.Items.AddRange(all.ToArray());
    }

    private void ButtonOK_Click(object sender, EventArgs e)
    {
      if (this.ListReports.Items.Count != 0 && this.ListReports.SelectedItems.Count != 0 && MessageBox.Show(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.DeleteSelectedReports, Autodesk.Map.IM.Forms.Report.My.Resources.Resources.DeleteReportTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
      {
        IEnumerator enumerator1 = this.ListReports.SelectedItems.GetEnumerator();
        try
        {
          while (enumerator1.MoveNext())
          {
            KeyValueItem k = (KeyValueItem)enumerator1.Current;
            long id = Convert.ToInt64(Math.Round(Conversion.Val(k.Key)));
            this.mReportEngine.Reports().Remove(id);
            if (this.mReport != null && id == this.mReport.Id)
              this.mDesignerForm.CloseReport();
          }
        }
        finally
        {
          IDisposable disposable = enumerator1 as IDisposable;
          if (disposable != null)
            disposable.Dispose();
        }
        int selectedIndex = this.ListReports.SelectedIndex;
        this.FillList();
        if (selectedIndex > this.ListReports.Items.Count - 1)
          selectedIndex = this.ListReports.Items.Count - 1;
        this.ListReports.SelectedIndex = selectedIndex;
      }
    }
    #endregion

    private void bntHelp_Click(object sender, EventArgs e)
    {
      Autodesk.Map.IM.Util.Help.HelpUtility.ShowDesktopHelp(this, Autodesk.Map.IM.Forms.Report.My.Resources.Resources.help_ReportRemoveDialog);
    }

    private void ListReports_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.ButtonOK.Enabled = this.ListReports.SelectedItems.Count > 0;
    }
  }
}
