using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Desktop;

namespace Autodesk.Map.IM.Forms.Designer;

public partial class DocPageForms : DocumentAdminPage
{
	private global::System.ComponentModel.IContainer components;

	[global::System.Runtime.CompilerServices.AccessedThroughProperty("SqlTree")]
	private global::Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView _SqlTree;

	[global::System.Runtime.CompilerServices.AccessedThroughProperty("ButtonHelp")]
	private global::System.Windows.Forms.Button _ButtonHelp;

	[global::System.Runtime.CompilerServices.AccessedThroughProperty("PanelRight")]
	private global::System.Windows.Forms.Panel _PanelRight;

	[global::System.Runtime.CompilerServices.AccessedThroughProperty("ButtonDelete")]
	private global::System.Windows.Forms.Button _ButtonDelete;

	[global::System.Runtime.CompilerServices.AccessedThroughProperty("ButtonPreView")]
	private global::System.Windows.Forms.Button _ButtonPreView;

	[global::System.Runtime.CompilerServices.AccessedThroughProperty("ButtonDuplicate")]
	private global::System.Windows.Forms.Button _ButtonDuplicate;

	[global::System.Runtime.CompilerServices.AccessedThroughProperty("ButtonEdit")]
	private global::System.Windows.Forms.Button _ButtonEdit;

	[global::System.Runtime.CompilerServices.AccessedThroughProperty("ButtonAdd")]
	private global::System.Windows.Forms.Button _ButtonAdd;

	[global::System.Runtime.CompilerServices.AccessedThroughProperty("ListBoxLayouts")]
	private global::System.Windows.Forms.ListBox _ListBoxLayouts;

	[global::System.Runtime.CompilerServices.AccessedThroughProperty("PanelUserGroups")]
	private global::System.Windows.Forms.Panel _PanelUserGroups;

	[global::System.Runtime.CompilerServices.AccessedThroughProperty("ListBoxHost")]
	private global::System.Windows.Forms.ListBox _ListBoxHost;

	internal virtual global::System.Windows.Forms.Panel PanelInner { get; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set; }

	internal virtual global::Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView SqlTree
	{
		get
		{
			return _SqlTree;
		}
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			TreeViewEventHandler value2 = SqlTree_AfterSelect;
			MouseEventHandler value3 = SqlTree_MouseDown;
			global::Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView sqlTree = _SqlTree;
			if (sqlTree != null)
			{
				((global::System.Windows.Forms.TreeView)sqlTree).AfterSelect -= value2;
				((global::System.Windows.Forms.Control)sqlTree).MouseDown -= value3;
			}
			_SqlTree = value;
			sqlTree = _SqlTree;
			if (sqlTree != null)
			{
				((global::System.Windows.Forms.TreeView)sqlTree).AfterSelect += value2;
				((global::System.Windows.Forms.Control)sqlTree).MouseDown += value3;
			}
		}
	}

	internal virtual global::System.Windows.Forms.Panel PanelButtons { get; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set; }

	internal virtual global::System.Windows.Forms.Button ButtonHelp
	{
		get
		{
			return _ButtonHelp;
		}
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			EventHandler value2 = ButtonHelp_Click;
			global::System.Windows.Forms.Button buttonHelp = _ButtonHelp;
			if (buttonHelp != null)
			{
				((global::System.Windows.Forms.Control)buttonHelp).Click -= value2;
			}
			_ButtonHelp = value;
			buttonHelp = _ButtonHelp;
			if (buttonHelp != null)
			{
				((global::System.Windows.Forms.Control)buttonHelp).Click += value2;
			}
		}
	}

	internal virtual global::System.Windows.Forms.Panel PanelRight
	{
		get
		{
			return _PanelRight;
		}
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			PaintEventHandler value2 = PanelRight_Paint;
			global::System.Windows.Forms.Panel panelRight = _PanelRight;
			if (panelRight != null)
			{
				((global::System.Windows.Forms.Control)panelRight).Paint -= value2;
			}
			_PanelRight = value;
			panelRight = _PanelRight;
			if (panelRight != null)
			{
				((global::System.Windows.Forms.Control)panelRight).Paint += value2;
			}
		}
	}

	internal virtual global::System.Windows.Forms.Panel PanelLayoutSelection { get; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set; }

	internal virtual global::System.Windows.Forms.Splitter Splitter1 { get; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set; }

	internal virtual global::System.Windows.Forms.Button ButtonDelete
	{
		get
		{
			return _ButtonDelete;
		}
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			EventHandler value2 = ButtonDelete_Click;
			global::System.Windows.Forms.Button buttonDelete = _ButtonDelete;
			if (buttonDelete != null)
			{
				((global::System.Windows.Forms.Control)buttonDelete).Click -= value2;
			}
			_ButtonDelete = value;
			buttonDelete = _ButtonDelete;
			if (buttonDelete != null)
			{
				((global::System.Windows.Forms.Control)buttonDelete).Click += value2;
			}
		}
	}

	internal virtual global::System.Windows.Forms.Button ButtonPreView
	{
		get
		{
			return _ButtonPreView;
		}
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			EventHandler value2 = ButtonPreView_Click;
			global::System.Windows.Forms.Button buttonPreView = _ButtonPreView;
			if (buttonPreView != null)
			{
				((global::System.Windows.Forms.Control)buttonPreView).Click -= value2;
			}
			_ButtonPreView = value;
			buttonPreView = _ButtonPreView;
			if (buttonPreView != null)
			{
				((global::System.Windows.Forms.Control)buttonPreView).Click += value2;
			}
		}
	}

	internal virtual global::System.Windows.Forms.Button ButtonDuplicate
	{
		get
		{
			return _ButtonDuplicate;
		}
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			EventHandler value2 = ButtonDuplicate_Click;
			global::System.Windows.Forms.Button buttonDuplicate = _ButtonDuplicate;
			if (buttonDuplicate != null)
			{
				((global::System.Windows.Forms.Control)buttonDuplicate).Click -= value2;
			}
			_ButtonDuplicate = value;
			buttonDuplicate = _ButtonDuplicate;
			if (buttonDuplicate != null)
			{
				((global::System.Windows.Forms.Control)buttonDuplicate).Click += value2;
			}
		}
	}

	internal virtual global::System.Windows.Forms.Button ButtonEdit
	{
		get
		{
			return _ButtonEdit;
		}
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			EventHandler value2 = ButtonEdit_Click;
			global::System.Windows.Forms.Button buttonEdit = _ButtonEdit;
			if (buttonEdit != null)
			{
				((global::System.Windows.Forms.Control)buttonEdit).Click -= value2;
			}
			_ButtonEdit = value;
			buttonEdit = _ButtonEdit;
			if (buttonEdit != null)
			{
				((global::System.Windows.Forms.Control)buttonEdit).Click += value2;
			}
		}
	}

	internal virtual global::System.Windows.Forms.Button ButtonAdd
	{
		get
		{
			return _ButtonAdd;
		}
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			EventHandler value2 = ButtonAdd_Click;
			global::System.Windows.Forms.Button buttonAdd = _ButtonAdd;
			if (buttonAdd != null)
			{
				((global::System.Windows.Forms.Control)buttonAdd).Click -= value2;
			}
			_ButtonAdd = value;
			buttonAdd = _ButtonAdd;
			if (buttonAdd != null)
			{
				((global::System.Windows.Forms.Control)buttonAdd).Click += value2;
			}
		}
	}

	internal virtual global::System.Windows.Forms.Label Label1 { get; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set; }

	internal virtual global::System.Windows.Forms.Label LabelFormName { get; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set; }

	internal virtual global::System.Windows.Forms.ListBox ListBoxLayouts
	{
		get
		{
			return _ListBoxLayouts;
		}
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			EventHandler value2 = ListBoxLayouts_SelectedIndexChanged;
			global::System.Windows.Forms.ListBox listBoxLayouts = _ListBoxLayouts;
			if (listBoxLayouts != null)
			{
				listBoxLayouts.SelectedIndexChanged -= value2;
			}
			_ListBoxLayouts = value;
			listBoxLayouts = _ListBoxLayouts;
			if (listBoxLayouts != null)
			{
				listBoxLayouts.SelectedIndexChanged += value2;
			}
		}
	}

	internal virtual global::System.Windows.Forms.Label Label2 { get; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set; }

	internal virtual global::System.Windows.Forms.Label Label3 { get; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set; }

	internal virtual global::System.Windows.Forms.Panel PanelUserGroups
	{
		get
		{
			return _PanelUserGroups;
		}
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			PaintEventHandler value2 = PanelUserGroups_Paint;
			global::System.Windows.Forms.Panel panelUserGroups = _PanelUserGroups;
			if (panelUserGroups != null)
			{
				((global::System.Windows.Forms.Control)panelUserGroups).Paint -= value2;
			}
			_PanelUserGroups = value;
			panelUserGroups = _PanelUserGroups;
			if (panelUserGroups != null)
			{
				((global::System.Windows.Forms.Control)panelUserGroups).Paint += value2;
			}
		}
	}

	internal virtual global::System.Windows.Forms.Label Label4 { get; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set; }

	internal virtual global::System.Windows.Forms.Label Label6 { get; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set; }

	internal virtual global::System.Windows.Forms.Label Label5 { get; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set; }

	internal virtual global::System.Windows.Forms.Label LabelSign { get; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set; }

	internal virtual global::System.Windows.Forms.Panel PanelFrameBottom { get; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set; }

	internal virtual global::System.Windows.Forms.Panel PanelFrameRight { get; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set; }

	internal virtual global::System.Windows.Forms.Panel PanelFrameLeft { get; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set; }

	internal virtual global::System.Windows.Forms.ListBox ListBoxHost
	{
		get
		{
			return _ListBoxHost;
		}
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set
		{
			_ListBoxHost = value;
		}
	}

	internal virtual global::System.Windows.Forms.GroupBox GroupBox1 { get; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		set; }

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	[global::System.Diagnostics.DebuggerStepThrough]
	private void InitializeComponent()
	{
		global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::Autodesk.Map.IM.Forms.Designer.DocPageForms));
		PanelInner = new global::System.Windows.Forms.Panel();
		GroupBox1 = new global::System.Windows.Forms.GroupBox();
		PanelRight = new global::System.Windows.Forms.Panel();
		PanelLayoutSelection = new global::System.Windows.Forms.Panel();
		ListBoxHost = new global::System.Windows.Forms.ListBox();
		LabelSign = new global::System.Windows.Forms.Label();
		PanelUserGroups = new global::System.Windows.Forms.Panel();
		Label2 = new global::System.Windows.Forms.Label();
		ButtonHelp = new global::System.Windows.Forms.Button();
		ButtonDelete = new global::System.Windows.Forms.Button();
		ButtonPreView = new global::System.Windows.Forms.Button();
		ButtonDuplicate = new global::System.Windows.Forms.Button();
		ButtonEdit = new global::System.Windows.Forms.Button();
		ButtonAdd = new global::System.Windows.Forms.Button();
		LabelFormName = new global::System.Windows.Forms.Label();
		ListBoxLayouts = new global::System.Windows.Forms.ListBox();
		Label4 = new global::System.Windows.Forms.Label();
		Label3 = new global::System.Windows.Forms.Label();
		Label1 = new global::System.Windows.Forms.Label();
		Label6 = new global::System.Windows.Forms.Label();
		Label5 = new global::System.Windows.Forms.Label();
		Splitter1 = new global::System.Windows.Forms.Splitter();
		SqlTree = new global::Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView();
		PanelFrameBottom = new global::System.Windows.Forms.Panel();
		PanelFrameRight = new global::System.Windows.Forms.Panel();
		PanelButtons = new global::System.Windows.Forms.Panel();
		PanelFrameLeft = new global::System.Windows.Forms.Panel();
		((global::System.Windows.Forms.Control)PanelInner).SuspendLayout();
		((global::System.Windows.Forms.Control)GroupBox1).SuspendLayout();
		((global::System.Windows.Forms.Control)PanelRight).SuspendLayout();
		((global::System.Windows.Forms.Control)PanelLayoutSelection).SuspendLayout();
		((global::System.Windows.Forms.Control)this).SuspendLayout();
		((global::System.Windows.Forms.Control)PanelInner).Controls.Add((global::System.Windows.Forms.Control)(object)GroupBox1);
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(PanelInner, "PanelInner");
		((global::System.Windows.Forms.Control)PanelInner).Name = "PanelInner";
		((global::System.Windows.Forms.Control)GroupBox1).Controls.Add((global::System.Windows.Forms.Control)(object)PanelRight);
		((global::System.Windows.Forms.Control)GroupBox1).Controls.Add((global::System.Windows.Forms.Control)(object)Splitter1);
		((global::System.Windows.Forms.Control)GroupBox1).Controls.Add((global::System.Windows.Forms.Control)(object)SqlTree);
		((global::System.Windows.Forms.Control)GroupBox1).Controls.Add((global::System.Windows.Forms.Control)(object)PanelFrameBottom);
		((global::System.Windows.Forms.Control)GroupBox1).Controls.Add((global::System.Windows.Forms.Control)(object)PanelFrameRight);
		((global::System.Windows.Forms.Control)GroupBox1).Controls.Add((global::System.Windows.Forms.Control)(object)PanelButtons);
		((global::System.Windows.Forms.Control)GroupBox1).Controls.Add((global::System.Windows.Forms.Control)(object)PanelFrameLeft);
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(GroupBox1, "GroupBox1");
		((global::System.Windows.Forms.Control)GroupBox1).Name = "GroupBox1";
		((global::System.Windows.Forms.GroupBox)GroupBox1).TabStop = false;
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(PanelRight, "PanelRight");
		((global::System.Windows.Forms.Control)PanelRight).BackColor = global::System.Drawing.Color.White;
		((global::System.Windows.Forms.Panel)PanelRight).BorderStyle = global::System.Windows.Forms.BorderStyle.Fixed3D;
		((global::System.Windows.Forms.Control)PanelRight).Controls.Add((global::System.Windows.Forms.Control)(object)PanelLayoutSelection);
		((global::System.Windows.Forms.Control)PanelRight).Controls.Add((global::System.Windows.Forms.Control)(object)Label6);
		((global::System.Windows.Forms.Control)PanelRight).Controls.Add((global::System.Windows.Forms.Control)(object)Label5);
		((global::System.Windows.Forms.Control)PanelRight).Name = "PanelRight";
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(PanelLayoutSelection, "PanelLayoutSelection");
		((global::System.Windows.Forms.Control)PanelLayoutSelection).BackColor = global::System.Drawing.Color.White;
		((global::System.Windows.Forms.Control)PanelLayoutSelection).Controls.Add((global::System.Windows.Forms.Control)(object)ListBoxHost);
		((global::System.Windows.Forms.Control)PanelLayoutSelection).Controls.Add((global::System.Windows.Forms.Control)(object)LabelSign);
		((global::System.Windows.Forms.Control)PanelLayoutSelection).Controls.Add((global::System.Windows.Forms.Control)(object)PanelUserGroups);
		((global::System.Windows.Forms.Control)PanelLayoutSelection).Controls.Add((global::System.Windows.Forms.Control)(object)Label2);
		((global::System.Windows.Forms.Control)PanelLayoutSelection).Controls.Add((global::System.Windows.Forms.Control)(object)ButtonHelp);
		((global::System.Windows.Forms.Control)PanelLayoutSelection).Controls.Add((global::System.Windows.Forms.Control)(object)ButtonDelete);
		((global::System.Windows.Forms.Control)PanelLayoutSelection).Controls.Add((global::System.Windows.Forms.Control)(object)ButtonPreView);
		((global::System.Windows.Forms.Control)PanelLayoutSelection).Controls.Add((global::System.Windows.Forms.Control)(object)ButtonDuplicate);
		((global::System.Windows.Forms.Control)PanelLayoutSelection).Controls.Add((global::System.Windows.Forms.Control)(object)ButtonEdit);
		((global::System.Windows.Forms.Control)PanelLayoutSelection).Controls.Add((global::System.Windows.Forms.Control)(object)ButtonAdd);
		((global::System.Windows.Forms.Control)PanelLayoutSelection).Controls.Add((global::System.Windows.Forms.Control)(object)LabelFormName);
		((global::System.Windows.Forms.Control)PanelLayoutSelection).Controls.Add((global::System.Windows.Forms.Control)(object)ListBoxLayouts);
		((global::System.Windows.Forms.Control)PanelLayoutSelection).Controls.Add((global::System.Windows.Forms.Control)(object)Label4);
		((global::System.Windows.Forms.Control)PanelLayoutSelection).Controls.Add((global::System.Windows.Forms.Control)(object)Label3);
		((global::System.Windows.Forms.Control)PanelLayoutSelection).Controls.Add((global::System.Windows.Forms.Control)(object)Label1);
		((global::System.Windows.Forms.Control)PanelLayoutSelection).Name = "PanelLayoutSelection";
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(ListBoxHost, "ListBoxHost");
		((global::System.Windows.Forms.ListControl)ListBoxHost).FormattingEnabled = true;
		((global::System.Windows.Forms.Control)ListBoxHost).Name = "ListBoxHost";
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(LabelSign, "LabelSign");
		((global::System.Windows.Forms.Control)LabelSign).Name = "LabelSign";
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(PanelUserGroups, "PanelUserGroups");
		((global::System.Windows.Forms.Control)PanelUserGroups).Name = "PanelUserGroups";
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(Label2, "Label2");
		((global::System.Windows.Forms.Control)Label2).Name = "Label2";
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(ButtonHelp, "ButtonHelp");
		((global::System.Windows.Forms.ButtonBase)ButtonHelp).BackColor = global::System.Drawing.SystemColors.Control;
		((global::System.Windows.Forms.Control)ButtonHelp).Name = "ButtonHelp";
		((global::System.Windows.Forms.ButtonBase)ButtonHelp).UseVisualStyleBackColor = true;
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(ButtonDelete, "ButtonDelete");
		((global::System.Windows.Forms.ButtonBase)ButtonDelete).BackColor = global::System.Drawing.SystemColors.Control;
		((global::System.Windows.Forms.Control)ButtonDelete).Name = "ButtonDelete";
		((global::System.Windows.Forms.ButtonBase)ButtonDelete).UseVisualStyleBackColor = true;
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(ButtonPreView, "ButtonPreView");
		((global::System.Windows.Forms.ButtonBase)ButtonPreView).BackColor = global::System.Drawing.SystemColors.Control;
		((global::System.Windows.Forms.Control)ButtonPreView).Name = "ButtonPreView";
		((global::System.Windows.Forms.ButtonBase)ButtonPreView).UseVisualStyleBackColor = true;
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(ButtonDuplicate, "ButtonDuplicate");
		((global::System.Windows.Forms.ButtonBase)ButtonDuplicate).BackColor = global::System.Drawing.SystemColors.Control;
		((global::System.Windows.Forms.Control)ButtonDuplicate).Name = "ButtonDuplicate";
		((global::System.Windows.Forms.ButtonBase)ButtonDuplicate).UseVisualStyleBackColor = true;
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(ButtonEdit, "ButtonEdit");
		((global::System.Windows.Forms.ButtonBase)ButtonEdit).BackColor = global::System.Drawing.SystemColors.Control;
		((global::System.Windows.Forms.Control)ButtonEdit).Name = "ButtonEdit";
		((global::System.Windows.Forms.ButtonBase)ButtonEdit).UseVisualStyleBackColor = true;
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(ButtonAdd, "ButtonAdd");
		((global::System.Windows.Forms.ButtonBase)ButtonAdd).BackColor = global::System.Drawing.SystemColors.Control;
		((global::System.Windows.Forms.Control)ButtonAdd).Name = "ButtonAdd";
		((global::System.Windows.Forms.ButtonBase)ButtonAdd).UseVisualStyleBackColor = true;
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(LabelFormName, "LabelFormName");
		((global::System.Windows.Forms.Control)LabelFormName).Name = "LabelFormName";
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(ListBoxLayouts, "ListBoxLayouts");
		((global::System.Windows.Forms.ListControl)ListBoxLayouts).FormattingEnabled = true;
		((global::System.Windows.Forms.Control)ListBoxLayouts).Name = "ListBoxLayouts";
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(Label4, "Label4");
		((global::System.Windows.Forms.Control)Label4).Name = "Label4";
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(Label3, "Label3");
		((global::System.Windows.Forms.Control)Label3).Name = "Label3";
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(Label1, "Label1");
		((global::System.Windows.Forms.Control)Label1).Name = "Label1";
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(Label6, "Label6");
		((global::System.Windows.Forms.Control)Label6).Name = "Label6";
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(Label5, "Label5");
		((global::System.Windows.Forms.Control)Label5).Name = "Label5";
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(Splitter1, "Splitter1");
		((global::System.Windows.Forms.Control)Splitter1).Name = "Splitter1";
		((global::System.Windows.Forms.Splitter)Splitter1).TabStop = false;
		SqlTree.Application = null;
		((global::Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView)SqlTree).CheckParentsChildren = true;
		SqlTree.Connection = null;
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(SqlTree, "SqlTree");
		SqlTree.Document = null;
		((global::System.Windows.Forms.TreeView)SqlTree).ItemHeight = ControlHiPPIHelper.ReCalcValueUnderHiPPI(16);
		((global::System.Windows.Forms.Control)SqlTree).Name = "SqlTree";
		((global::Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView)SqlTree).ReloadMetaTablesBeforeRefresh = false;
		((global::Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView)SqlTree).SelectedGroup = null;
		((global::Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView)SqlTree).SelectedTreeItem = null;
		((global::Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView)SqlTree).ShowDefaultContextMenu = true;
		((global::Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView)SqlTree).ShowDefaultSearchMenu = true;
		((global::Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView)SqlTree).ShowWhereClauses = false;
		((global::Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView)SqlTree).UserRelevant = false;
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(PanelFrameBottom, "PanelFrameBottom");
		((global::System.Windows.Forms.Control)PanelFrameBottom).Name = "PanelFrameBottom";
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(PanelFrameRight, "PanelFrameRight");
		((global::System.Windows.Forms.Control)PanelFrameRight).Name = "PanelFrameRight";
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(PanelButtons, "PanelButtons");
		((global::System.Windows.Forms.Control)PanelButtons).Name = "PanelButtons";
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(PanelFrameLeft, "PanelFrameLeft");
		((global::System.Windows.Forms.Control)PanelFrameLeft).Name = "PanelFrameLeft";
		((global::System.ComponentModel.ComponentResourceManager)(object)resources).ApplyResources(this, "$this");
		base.AutoScaleDimensions = new global::System.Drawing.SizeF(96f, 96f);
		base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Dpi;
		((global::System.Windows.Forms.Control)(object)this).Controls.Add((global::System.Windows.Forms.Control)(object)PanelInner);
		((global::System.Windows.Forms.Control)(object)this).Name = "DocPageForms";
		((global::System.Windows.Forms.Control)PanelInner).ResumeLayout(false);
		((global::System.Windows.Forms.Control)GroupBox1).ResumeLayout(false);
		((global::System.Windows.Forms.Control)PanelRight).ResumeLayout(false);
		((global::System.Windows.Forms.Control)PanelRight).PerformLayout();
		((global::System.Windows.Forms.Control)PanelLayoutSelection).ResumeLayout(false);
		((global::System.Windows.Forms.Control)PanelLayoutSelection).PerformLayout();
		((global::System.Windows.Forms.Control)this).ResumeLayout(false);
	}
}
