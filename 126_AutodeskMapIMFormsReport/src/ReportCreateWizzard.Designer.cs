namespace Autodesk.Map.IM.Forms.Report;

internal partial class ReportCreateWizzard
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private global::System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components is not null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private global::System.Windows.Forms.Label _Label1;

    internal virtual global::System.Windows.Forms.Label Label1
    {
        get
        {
            return _Label1;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized
        )]
        set
        {
            _Label1 = value;
        }
    }

    private global::System.Windows.Forms.Button _ButtonOK;

    internal virtual global::System.Windows.Forms.Button ButtonOK
    {
        get
        {
            return _ButtonOK;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized
        )]
        set
        {
            _ButtonOK = value;
        }
    }

    private global::System.Windows.Forms.TextBox _TextTitle;

    internal virtual global::System.Windows.Forms.TextBox TextTitle
    {
        get
        {
            return _TextTitle;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized
        )]
        set
        {
            _TextTitle = value;
        }
    }

    private global::System.Windows.Forms.Label _LabelTitle;

    internal virtual global::System.Windows.Forms.Label LabelTitle
    {
        get
        {
            return _LabelTitle;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized
        )]
        set
        {
            _LabelTitle = value;
        }
    }

    private global::System.Windows.Forms.Label _LabelColumns;

    internal virtual global::System.Windows.Forms.Label LabelColumns
    {
        get
        {
            return _LabelColumns;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized
        )]
        set
        {
            _LabelColumns = value;
        }
    }

    private global::System.Windows.Forms.CheckedListBox _ListColumns;

    private global::System.Windows.Forms.CheckedListBox ListColumns
    {
        get
        {
            return _ListColumns;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized
        )]
        set
        {
            _ListColumns = value;
        }
    }

    private global::System.Windows.Forms.ComboBox _ListStyle;

    internal virtual global::System.Windows.Forms.ComboBox ListStyle
    {
        get
        {
            return _ListStyle;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized
        )]
        set
        {
            _ListStyle = value;
        }
    }

    private global::System.Windows.Forms.Label _LabelStyle;

    internal virtual global::System.Windows.Forms.Label LabelStyle
    {
        get
        {
            return _LabelStyle;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized
        )]
        set
        {
            _LabelStyle = value;
        }
    }

    private global::System.Windows.Forms.ComboBox _ListTable;

    internal virtual global::System.Windows.Forms.ComboBox ListTable
    {
        get
        {
            return _ListTable;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized
        )]
        set
        {
            global::System.EventHandler value_SelectedIndexChanged = ListTable_SelectedIndexChanged;
            if (_ListTable is not null)
            {
                _ListTable.SelectedIndexChanged -= value_SelectedIndexChanged;
            }

            _ListTable = value;
            if (_ListTable is not null)
            {
                _ListTable.SelectedIndexChanged += value_SelectedIndexChanged;
            }
        }
    }

    private global::System.Windows.Forms.Panel _Panel1;

    internal virtual global::System.Windows.Forms.Panel Panel1
    {
        get
        {
            return _Panel1;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized
        )]
        set
        {
            _Panel1 = value;
        }
    }

    private global::System.Windows.Forms.Button _ButtonToBottom;

    internal virtual global::System.Windows.Forms.Button ButtonToBottom
    {
        get
        {
            return _ButtonToBottom;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized
        )]
        set
        {
            global::System.EventHandler value_Click = ButtonToBottom_Click;
            if (_ButtonToBottom is not null)
            {
                _ButtonToBottom.Click -= value_Click;
            }

            _ButtonToBottom = value;
            if (_ButtonToBottom is not null)
            {
                _ButtonToBottom.Click += value_Click;
            }
        }
    }

    private global::System.Windows.Forms.Button _ButtonToTop;

    internal virtual global::System.Windows.Forms.Button ButtonToTop
    {
        get
        {
            return _ButtonToTop;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized
        )]
        set
        {
            global::System.EventHandler value_Click = ButtonToTop_Click;
            if (_ButtonToTop is not null)
            {
                _ButtonToTop.Click -= value_Click;
            }

            _ButtonToTop = value;
            if (_ButtonToTop is not null)
            {
                _ButtonToTop.Click += value_Click;
            }
        }
    }

    private global::System.Windows.Forms.Button _ButtonUp;

    internal virtual global::System.Windows.Forms.Button ButtonUp
    {
        get
        {
            return _ButtonUp;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized
        )]
        set
        {
            global::System.EventHandler value_Click = ButtonUp_Click;
            if (_ButtonUp is not null)
            {
                _ButtonUp.Click -= value_Click;
            }

            _ButtonUp = value;
            if (_ButtonUp is not null)
            {
                _ButtonUp.Click += value_Click;
            }
        }
    }

    private global::System.Windows.Forms.Button _ButtonDown;

    internal virtual global::System.Windows.Forms.Button ButtonDown
    {
        get
        {
            return _ButtonDown;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized
        )]
        set
        {
            global::System.EventHandler value_Click = ButtonDown_Click;
            if (_ButtonDown is not null)
            {
                _ButtonDown.Click -= value_Click;
            }

            _ButtonDown = value;
            if (_ButtonDown is not null)
            {
                _ButtonDown.Click += value_Click;
            }
        }
    }

    private global::System.Windows.Forms.Panel _Panel2;

    internal virtual global::System.Windows.Forms.Panel Panel2
    {
        get
        {
            return _Panel2;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized
        )]
        set
        {
            _Panel2 = value;
        }
    }

    private global::System.Windows.Forms.Button _ButtonCheckAll;

    internal virtual global::System.Windows.Forms.Button ButtonCheckAll
    {
        get
        {
            return _ButtonCheckAll;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized
        )]
        set
        {
            global::System.EventHandler value_Click = ButtonCheckAll_Click;
            if (_ButtonCheckAll is not null)
            {
                _ButtonCheckAll.Click -= value_Click;
            }

            _ButtonCheckAll = value;
            if (_ButtonCheckAll is not null)
            {
                _ButtonCheckAll.Click += value_Click;
            }
        }
    }

    private global::System.Windows.Forms.Button _ButtonUnCheckAll;

    internal virtual global::System.Windows.Forms.Button ButtonUnCheckAll
    {
        get
        {
            return _ButtonUnCheckAll;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized
        )]
        set
        {
            global::System.EventHandler value_Click = ButtonUnCheckAll_Click;
            if (_ButtonUnCheckAll is not null)
            {
                _ButtonUnCheckAll.Click -= value_Click;
            }

            _ButtonUnCheckAll = value;
            if (_ButtonUnCheckAll is not null)
            {
                _ButtonUnCheckAll.Click += value_Click;
            }
        }
    }

    private global::System.Windows.Forms.Label _LabelDummy;

    /// <summary>
    /// used for calculation of column width
    /// </summary>
    internal virtual global::System.Windows.Forms.Label LabelDummy
    {
        get
        {
            return _LabelDummy;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized
        )]
        set
        {
            _LabelDummy = value;
        }
    }

    private global::System.Windows.Forms.ComboBox _ListFormat;

    internal virtual global::System.Windows.Forms.ComboBox ListFormat
    {
        get
        {
            return _ListFormat;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized
        )]
        set
        {
            _ListFormat = value;
        }
    }

    private global::System.Windows.Forms.Button _btnHelp;

    internal virtual global::System.Windows.Forms.Button btnHelp
    {
        get
        {
            return _btnHelp;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized
        )]
        set
        {
            global::System.EventHandler value_Click = btnHelp_Click;
            if (_btnHelp is not null)
            {
                _btnHelp.Click -= value_Click;
            }

            _btnHelp = value;
            if (_btnHelp is not null)
            {
                _btnHelp.Click += value_Click;
            }
        }
    }

    private global::System.Windows.Forms.ComboBox _ListFormatStyle;

    internal virtual global::System.Windows.Forms.ComboBox ListFormatStyle
    {
        get
        {
            return _ListFormatStyle;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized
        )]
        set
        {
            _ListFormatStyle = value;
        }
    }

    private global::System.Windows.Forms.Label _LabelPFormat;

    internal virtual global::System.Windows.Forms.Label LabelPFormat
    {
        get
        {
            return _LabelPFormat;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(
            global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized
        )]
        set
        {
            _LabelPFormat = value;
        }
    }

    /// <summary>
    /// Die einzige CLASS-Methode, die modifiziert werden kann, ist Dispose().
    /// Der Inhalt der Prozedur kann mit dem Code-Editor modifiziert werden.
    /// Alle anderen Änderungen an der Prozedur können zu einem Fehler beim Code-Editor führen.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
        var resources = new global::System.ComponentModel.ComponentResourceManager(
            typeof(ReportCreateWizzard)
        );
        this.ListTable = new global::System.Windows.Forms.ComboBox();
        this.Label1 = new global::System.Windows.Forms.Label();
        this.ButtonOK = new global::System.Windows.Forms.Button();
        this.TextTitle = new global::System.Windows.Forms.TextBox();
        this.LabelTitle = new global::System.Windows.Forms.Label();
        this.ListColumns = new global::System.Windows.Forms.CheckedListBox();
        this.LabelColumns = new global::System.Windows.Forms.Label();
        this.ListStyle = new global::System.Windows.Forms.ComboBox();
        this.LabelStyle = new global::System.Windows.Forms.Label();
        this.Panel1 = new global::System.Windows.Forms.Panel();
        this.ButtonToBottom = new global::System.Windows.Forms.Button();
        this.ButtonToTop = new global::System.Windows.Forms.Button();
        this.ButtonUp = new global::System.Windows.Forms.Button();
        this.ButtonDown = new global::System.Windows.Forms.Button();
        this.Panel2 = new global::System.Windows.Forms.Panel();
        this.ButtonUnCheckAll = new global::System.Windows.Forms.Button();
        this.ButtonCheckAll = new global::System.Windows.Forms.Button();
        this.LabelDummy = new global::System.Windows.Forms.Label();
        this.ListFormat = new global::System.Windows.Forms.ComboBox();
        this.LabelPFormat = new global::System.Windows.Forms.Label();
        this.btnHelp = new global::System.Windows.Forms.Button();
        this.ListFormatStyle = new global::System.Windows.Forms.ComboBox();
        this.Panel1.SuspendLayout();
        this.Panel2.SuspendLayout();
        this.SuspendLayout();
        //
        //ListTable
        //
        this.ListTable.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
        resources.ApplyResources(this.ListTable, "ListTable");
        this.ListTable.Name = "ListTable";
        //
        //Label1
        //
        resources.ApplyResources(this.Label1, "Label1");
        this.Label1.Name = "Label1";
        //
        //ButtonOK
        //
        resources.ApplyResources(this.ButtonOK, "ButtonOK");
        this.ButtonOK.DialogResult = global::System.Windows.Forms.DialogResult.OK;
        this.ButtonOK.Name = "ButtonOK";
        //
        //TextTitle
        //
        resources.ApplyResources(this.TextTitle, "TextTitle");
        this.TextTitle.Name = "TextTitle";
        //
        //LabelTitle
        //
        resources.ApplyResources(this.LabelTitle, "LabelTitle");
        this.LabelTitle.Name = "LabelTitle";
        //
        //ListColumns
        //
        this.ListColumns.CheckOnClick = true;
        resources.ApplyResources(this.ListColumns, "ListColumns");
        this.ListColumns.Name = "ListColumns";
        //
        //LabelColumns
        //
        resources.ApplyResources(this.LabelColumns, "LabelColumns");
        this.LabelColumns.Name = "LabelColumns";
        //
        //ListStyle
        //
        this.ListStyle.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
        resources.ApplyResources(this.ListStyle, "ListStyle");
        this.ListStyle.Name = "ListStyle";
        //
        //LabelStyle
        //
        resources.ApplyResources(this.LabelStyle, "LabelStyle");
        this.LabelStyle.Name = "LabelStyle";
        //
        //Panel1
        //
        this.Panel1.Controls.Add(this.ButtonToBottom);
        this.Panel1.Controls.Add(this.ButtonToTop);
        this.Panel1.Controls.Add(this.ButtonUp);
        this.Panel1.Controls.Add(this.ButtonDown);
        resources.ApplyResources(this.Panel1, "Panel1");
        this.Panel1.Name = "Panel1";
        //
        //ButtonToBottom
        //
        resources.ApplyResources(this.ButtonToBottom, "ButtonToBottom");
        this.ButtonToBottom.Name = "ButtonToBottom";
        this.ButtonToBottom.Image = (Autodesk.Map.IM.ImageResources.Desktop.Images.GetDPIAwareImage(
            Autodesk.Map.IM.ImageResources.Desktop.ImageNames.WindowGoto_down, true
        ));
        //
        //ButtonToTop
        //
        resources.ApplyResources(this.ButtonToTop, "ButtonToTop");
        this.ButtonToTop.Name = "ButtonToTop";
        this.ButtonToTop.Image = (Autodesk.Map.IM.ImageResources.Desktop.Images.GetDPIAwareImage(
            Autodesk.Map.IM.ImageResources.Desktop.ImageNames.WindowGoto_up, true
        ));
        //
        //ButtonUp
        //
        resources.ApplyResources(this.ButtonUp, "ButtonUp");
        this.ButtonUp.Name = "ButtonUp";
        this.ButtonUp.Image = (Autodesk.Map.IM.ImageResources.Desktop.Images.GetDPIAwareImage(
            Autodesk.Map.IM.ImageResources.Desktop.ImageNames.WindowMove_up, true
        ));
        //
        //ButtonDown
        //
        resources.ApplyResources(this.ButtonDown, "ButtonDown");
        this.ButtonDown.Name = "ButtonDown";
        this.ButtonDown.Image = (Autodesk.Map.IM.ImageResources.Desktop.Images.GetDPIAwareImage(
            Autodesk.Map.IM.ImageResources.Desktop.ImageNames.WindowMove_down, true
        ));
        //
        //Panel2
        //
        this.Panel2.Controls.Add(this.ButtonUnCheckAll);
        this.Panel2.Controls.Add(this.ButtonCheckAll);
        resources.ApplyResources(this.Panel2, "Panel2");
        this.Panel2.Name = "Panel2";
        //
        //ButtonUnCheckAll
        //
        resources.ApplyResources(this.ButtonUnCheckAll, "ButtonUnCheckAll");
        this.ButtonUnCheckAll.Name = "ButtonUnCheckAll";
        this.ButtonUnCheckAll.ImageAlign = global::System.Drawing.ContentAlignment.MiddleCenter;
        this.ButtonUnCheckAll.Image = (Autodesk.Map.IM.ImageResources.Desktop.Images.GetDPIAwareImage(
            Autodesk.Map.IM.ImageResources.Desktop.ImageNames.UnCheckAll, true
        ));
        //
        //ButtonCheckAll
        //
        resources.ApplyResources(this.ButtonCheckAll, "ButtonCheckAll");
        this.ButtonCheckAll.Name = "ButtonCheckAll";
        this.ButtonCheckAll.ImageAlign = global::System.Drawing.ContentAlignment.MiddleCenter;
        this.ButtonCheckAll.Image = (Autodesk.Map.IM.ImageResources.Desktop.Images.GetDPIAwareImage(
            Autodesk.Map.IM.ImageResources.Desktop.ImageNames.CheckAll, true
        ));
        //
        //LabelDummy
        //
        resources.ApplyResources(this.LabelDummy, "LabelDummy");
        this.LabelDummy.Name = "LabelDummy";
        //
        //ListFormat
        //
        this.ListFormat.DisplayMember = "PaperName";
        this.ListFormat.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
        resources.ApplyResources(this.ListFormat, "ListFormat");
        this.ListFormat.Name = "ListFormat";
        this.ListFormat.Sorted = true;
        //
        //LabelPFormat
        //
        resources.ApplyResources(this.LabelPFormat, "LabelPFormat");
        this.LabelPFormat.Name = "LabelPFormat";
        //
        //btnHelp
        //
        resources.ApplyResources(this.btnHelp, "btnHelp");
        this.btnHelp.Name = "btnHelp";
        this.btnHelp.UseVisualStyleBackColor = true;
        //
        //ListFormatStyle
        //
        this.ListFormatStyle.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.ListFormatStyle.FormattingEnabled = true;
        resources.ApplyResources(this.ListFormatStyle, "ListFormatStyle");
        this.ListFormatStyle.Name = "ListFormatStyle";
        //
        //ReportCreateWizzard
        //
        resources.ApplyResources(this, "$this");
        this.AutoScaleDimensions = new global::System.Drawing.SizeF(
            global::System.Convert.ToSingle(Autodesk.Gis.Map.HiPPI.HiDpi.GetMonitorStandardDpiX()),
            global::System.Convert.ToSingle(Autodesk.Gis.Map.HiPPI.HiDpi.GetMonitorStandardDpiY())
        );
        this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Dpi;
        this.Controls.Add(this.ListFormatStyle);
        this.Controls.Add(this.btnHelp);
        this.Controls.Add(this.ListFormat);
        this.Controls.Add(this.LabelDummy);
        this.Controls.Add(this.Panel2);
        this.Controls.Add(this.Panel1);
        this.Controls.Add(this.TextTitle);
        this.Controls.Add(this.ListStyle);
        this.Controls.Add(this.ListColumns);
        this.Controls.Add(this.ButtonOK);
        this.Controls.Add(this.ListTable);
        this.Controls.Add(this.Label1);
        this.Controls.Add(this.LabelTitle);
        this.Controls.Add(this.LabelStyle);
        this.Controls.Add(this.LabelPFormat);
        this.Controls.Add(this.LabelColumns);
        this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "ReportCreateWizzard";
        this.ShowIcon = false;
        this.Panel1.ResumeLayout(false);
        this.Panel2.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
