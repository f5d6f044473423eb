using Autodesk.Map.IM.GroupAdmin.My.Resources;

namespace Autodesk.Map.IM.GroupAdmin;

[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
public partial class DocPageUserInterface : global::Autodesk.Map.IM.Forms.Desktop.DocumentAdminPage
{

    // UserControl overrides dispose to clean up the component list.
    [global::System.Diagnostics.DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
        if (disposing && components is not null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    // Required by the Windows Form Designer
    private global::System.ComponentModel.IContainer components;

    // NOTE: The following procedure is required by the Windows Form Designer
    // It can be modified using the Windows Form Designer.  
    // Do not modify it using the code editor.
    [global::System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
        var resources = new global::System.ComponentModel.ComponentResourceManager(typeof(DocPageUserInterface));
        this.GroupBoxUserInterface = new global::System.Windows.Forms.GroupBox();
        this.tabFeatureContainers = new global::System.Windows.Forms.TabControl();
        this.TabPageMenuBasis = new global::System.Windows.Forms.TabPage();
        this.CtrlMenuBasis = new global::Autodesk.Map.IM.GroupAdmin.DocMenuControl();
        this.TabPageMenuSingle = new global::System.Windows.Forms.TabPage();
        this.CtrlMenuSingle = new global::Autodesk.Map.IM.GroupAdmin.DocMenuNodesControl();
        this.TabPageToolbars = new global::System.Windows.Forms.TabPage();
        this.CtrlToolbars = new global::Autodesk.Map.IM.GroupAdmin.DocToolBarControl();
        this.TabPageForms = new global::System.Windows.Forms.TabPage();
        this.CtrlForms = new global::Autodesk.Map.IM.GroupAdmin.DocFormsControl();
        this.TabPageFlyIns = new global::System.Windows.Forms.TabPage();
        this.CtrlFlyIns = new global::Autodesk.Map.IM.GroupAdmin.DocFlyInsControl();
        this.TabFeatureContainerProfiles = new global::System.Windows.Forms.TabPage();
        this.FeatureContainerProfilesAdministrator1 = new Autodesk.Map.IM.Forms.UserControls.FeatureContainer.Administration.FeatureContainersAdministrator();
        this.TabTBCommands = new global::System.Windows.Forms.TabPage();
        this.TbCommandsAdministrator = new Autodesk.Map.IM.Forms.UserControls.TBCommandsContainer.TBCommandsAdministrator();
        this.PanelTop = new global::System.Windows.Forms.Panel();
        this.ButtonHelp = new global::System.Windows.Forms.Button();
        this.LabelUsergroup = new global::System.Windows.Forms.Label();
        this.ListUserGroup = new global::System.Windows.Forms.ComboBox();
        this.GroupBoxUserInterface.SuspendLayout();
        this.tabFeatureContainers.SuspendLayout();
        this.TabPageMenuBasis.SuspendLayout();
        this.TabPageMenuSingle.SuspendLayout();
        this.TabPageToolbars.SuspendLayout();
        this.TabPageForms.SuspendLayout();
        this.TabPageFlyIns.SuspendLayout();
        this.TabFeatureContainerProfiles.SuspendLayout();
        this.TabTBCommands.SuspendLayout();
        this.PanelTop.SuspendLayout();
        this.SuspendLayout();
        // 
        // GroupBoxUserInterface
        // 
        this.GroupBoxUserInterface.Controls.Add(this.tabFeatureContainers);
        this.GroupBoxUserInterface.Controls.Add(this.PanelTop);
        resources.ApplyResources(this.GroupBoxUserInterface, "GroupBoxUserInterface");
        this.GroupBoxUserInterface.Name = "GroupBoxUserInterface";
        this.GroupBoxUserInterface.TabStop = false;
        // 
        // tabFeatureContainers
        // 
        this.tabFeatureContainers.Controls.Add(this.TabPageMenuBasis);
        this.tabFeatureContainers.Controls.Add(this.TabPageMenuSingle);
        this.tabFeatureContainers.Controls.Add(this.TabPageToolbars);
        this.tabFeatureContainers.Controls.Add(this.TabPageForms);
        this.tabFeatureContainers.Controls.Add(this.TabPageFlyIns);
        this.tabFeatureContainers.Controls.Add(this.TabFeatureContainerProfiles);
        this.tabFeatureContainers.Controls.Add(this.TabTBCommands);
        resources.ApplyResources(this.tabFeatureContainers, "tabFeatureContainers");
        this.tabFeatureContainers.Name = "tabFeatureContainers";
        this.tabFeatureContainers.SelectedIndex = 0;
        // 
        // TabPageMenuBasis
        // 
        this.TabPageMenuBasis.Controls.Add(this.CtrlMenuBasis);
        resources.ApplyResources(this.TabPageMenuBasis, "TabPageMenuBasis");
        this.TabPageMenuBasis.Name = "TabPageMenuBasis";
        this.TabPageMenuBasis.UseVisualStyleBackColor = true;
        // 
        // CtrlMenuBasis
        // 
        resources.ApplyResources(this.CtrlMenuBasis, "CtrlMenuBasis");
        this.CtrlMenuBasis.Name = "CtrlMenuBasis";
        // 
        // TabPageMenuSingle
        // 
        this.TabPageMenuSingle.Controls.Add(this.CtrlMenuSingle);
        resources.ApplyResources(this.TabPageMenuSingle, "TabPageMenuSingle");
        this.TabPageMenuSingle.Name = "TabPageMenuSingle";
        this.TabPageMenuSingle.UseVisualStyleBackColor = true;
        // 
        // CtrlMenuSingle
        // 
        resources.ApplyResources(this.CtrlMenuSingle, "CtrlMenuSingle");
        this.CtrlMenuSingle.Name = "CtrlMenuSingle";
        // 
        // TabPageToolbars
        // 
        this.TabPageToolbars.Controls.Add(this.CtrlToolbars);
        resources.ApplyResources(this.TabPageToolbars, "TabPageToolbars");
        this.TabPageToolbars.Name = "TabPageToolbars";
        this.TabPageToolbars.UseVisualStyleBackColor = true;
        // 
        // CtrlToolbars
        // 
        resources.ApplyResources(this.CtrlToolbars, "CtrlToolbars");
        this.CtrlToolbars.Name = "CtrlToolbars";
        // 
        // TabPageForms
        // 
        this.TabPageForms.Controls.Add(this.CtrlForms);
        resources.ApplyResources(this.TabPageForms, "TabPageForms");
        this.TabPageForms.Name = "TabPageForms";
        this.TabPageForms.UseVisualStyleBackColor = true;
        // 
        // CtrlForms
        // 
        resources.ApplyResources(this.CtrlForms, "CtrlForms");
        this.CtrlForms.Name = "CtrlForms";
        // 
        // TabPageFlyIns
        // 
        this.TabPageFlyIns.Controls.Add(this.CtrlFlyIns);
        resources.ApplyResources(this.TabPageFlyIns, "TabPageFlyIns");
        this.TabPageFlyIns.Name = "TabPageFlyIns";
        this.TabPageFlyIns.UseVisualStyleBackColor = true;
        // 
        // CtrlFlyIns
        // 
        resources.ApplyResources(this.CtrlFlyIns, "CtrlFlyIns");
        this.CtrlFlyIns.Name = "CtrlFlyIns";
        // 
        // TabFeatureContainerProfiles
        // 
        this.TabFeatureContainerProfiles.Controls.Add(this.FeatureContainerProfilesAdministrator1);
        resources.ApplyResources(this.TabFeatureContainerProfiles, "TabFeatureContainerProfiles");
        this.TabFeatureContainerProfiles.Name = "TabFeatureContainerProfiles";
        this.TabFeatureContainerProfiles.UseVisualStyleBackColor = true;
        // 
        // FeatureContainerProfilesAdministrator1
        // 
        resources.ApplyResources(this.FeatureContainerProfilesAdministrator1, "FeatureContainerProfilesAdministrator1");
        this.FeatureContainerProfilesAdministrator1.Name = "FeatureContainerProfilesAdministrator1";
        // 
        // TabTBCommands
        // 
        this.TabTBCommands.Controls.Add(this.TbCommandsAdministrator);
        resources.ApplyResources(this.TabTBCommands, "TabTBCommands");
        this.TabTBCommands.Name = "TabTBCommands";
        this.TabTBCommands.UseVisualStyleBackColor = true;
        // 
        // TbCommandsAdministrator
        // 
        resources.ApplyResources(this.TbCommandsAdministrator, "TbCommandsAdministrator");
        this.TbCommandsAdministrator.Name = "TbCommandsAdministrator";
        // 
        // PanelTop
        // 
        this.PanelTop.Controls.Add(this.ButtonHelp);
        this.PanelTop.Controls.Add(this.LabelUsergroup);
        this.PanelTop.Controls.Add(this.ListUserGroup);
        resources.ApplyResources(this.PanelTop, "PanelTop");
        this.PanelTop.Name = "PanelTop";
        // 
        // ButtonHelp
        // 
        resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
        this.ButtonHelp.Name = "ButtonHelp";
        this.ButtonHelp.UseVisualStyleBackColor = true;
        // 
        // LabelUsergroup
        // 
        resources.ApplyResources(this.LabelUsergroup, "LabelUsergroup");
        this.LabelUsergroup.Name = "LabelUsergroup";
        // 
        // ListUserGroup
        // 
        this.ListUserGroup.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.ListUserGroup.FormattingEnabled = true;
        resources.ApplyResources(this.ListUserGroup, "ListUserGroup");
        this.ListUserGroup.Name = "ListUserGroup";
        // 
        // DocPageUserInterface
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleDimensions = new global::System.Drawing.SizeF(96.0f, 96.0f);
        this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Dpi;
        this.Controls.Add(this.GroupBoxUserInterface);
        this.Name = "DocPageUserInterface";
        this.GroupBoxUserInterface.ResumeLayout(false);
        this.tabFeatureContainers.ResumeLayout(false);
        this.TabPageMenuBasis.ResumeLayout(false);
        this.TabPageMenuSingle.ResumeLayout(false);
        this.TabPageToolbars.ResumeLayout(false);
        this.TabPageForms.ResumeLayout(false);
        this.TabPageFlyIns.ResumeLayout(false);
        this.TabFeatureContainerProfiles.ResumeLayout(false);
        this.TabTBCommands.ResumeLayout(false);
        this.PanelTop.ResumeLayout(false);
        this.PanelTop.PerformLayout();
        this.ResumeLayout(false);

    }

    private global::System.Windows.Forms.GroupBox _GroupBoxUserInterface;

    internal virtual global::System.Windows.Forms.GroupBox GroupBoxUserInterface
    {
        get
        {
            return _GroupBoxUserInterface;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _GroupBoxUserInterface = value;
        }
    }

    private global::System.Windows.Forms.Button _ButtonHelp;

    internal virtual global::System.Windows.Forms.Button ButtonHelp
    {
        get
        {
            return _ButtonHelp;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            global::System.EventHandler EventHandler = ButtonHelp_Click;
            if (_ButtonHelp != null)
            {
                _ButtonHelp.Click -= EventHandler;
            }

            _ButtonHelp = value;
            if (_ButtonHelp != null)
            {
                _ButtonHelp.Click += EventHandler;
            }
        }
    }

    private global::System.Windows.Forms.ComboBox _ListUserGroup;

    internal virtual global::System.Windows.Forms.ComboBox ListUserGroup
    {
        get
        {
            return _ListUserGroup;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            global::System.EventHandler EventHandler = ListUserGroup_SelectedIndexChanged;
            if (_ListUserGroup != null)
            {
                _ListUserGroup.SelectedIndexChanged -= EventHandler;
            }

            _ListUserGroup = value;
            if (_ListUserGroup != null)
            {
                _ListUserGroup.SelectedIndexChanged += EventHandler;
            }
        }
    }

    private global::System.Windows.Forms.Label _LabelUsergroup;

    internal virtual global::System.Windows.Forms.Label LabelUsergroup
    {
        get
        {
            return _LabelUsergroup;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _LabelUsergroup = value;
        }
    }

    private global::System.Windows.Forms.Panel _PanelTop;

    internal virtual global::System.Windows.Forms.Panel PanelTop
    {
        get
        {
            return _PanelTop;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _PanelTop = value;
        }
    }

    private global::System.Windows.Forms.TabControl _tabFeatureContainers;

    internal virtual global::System.Windows.Forms.TabControl tabFeatureContainers
    {
        get
        {
            return _tabFeatureContainers;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            global::System.EventHandler EventHandler = TabControl_SelectedIndexChanged;
            if (_tabFeatureContainers != null)
            {
                _tabFeatureContainers.SelectedIndexChanged -= EventHandler;
            }

            _tabFeatureContainers = value;
            if (_tabFeatureContainers != null)
            {
                _tabFeatureContainers.SelectedIndexChanged += EventHandler;
            }
        }
    }

    private global::System.Windows.Forms.TabPage _TabPageMenuBasis;

    internal virtual global::System.Windows.Forms.TabPage TabPageMenuBasis
    {
        get
        {
            return _TabPageMenuBasis;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _TabPageMenuBasis = value;
        }
    }

    private global::System.Windows.Forms.TabPage _TabPageMenuSingle;

    internal virtual global::System.Windows.Forms.TabPage TabPageMenuSingle
    {
        get
        {
            return _TabPageMenuSingle;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _TabPageMenuSingle = value;
        }
    }

    private global::System.Windows.Forms.TabPage _TabPageToolbars;

    internal virtual global::System.Windows.Forms.TabPage TabPageToolbars
    {
        get
        {
            return _TabPageToolbars;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _TabPageToolbars = value;
        }
    }

    private global::System.Windows.Forms.TabPage _TabPageForms;

    internal virtual global::System.Windows.Forms.TabPage TabPageForms
    {
        get
        {
            return _TabPageForms;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _TabPageForms = value;
        }
    }

    private global::System.Windows.Forms.TabPage _TabPageFlyIns;

    internal virtual global::System.Windows.Forms.TabPage TabPageFlyIns
    {
        get
        {
            return _TabPageFlyIns;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _TabPageFlyIns = value;
        }
    }

    private DocMenuControl _CtrlMenuBasis;

    internal virtual DocMenuControl CtrlMenuBasis
    {
        get
        {
            return _CtrlMenuBasis;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _CtrlMenuBasis = value;
        }
    }

    private DocMenuNodesControl _CtrlMenuSingle;

    internal virtual DocMenuNodesControl CtrlMenuSingle
    {
        get
        {
            return _CtrlMenuSingle;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _CtrlMenuSingle = value;
        }
    }

    private DocToolBarControl _CtrlToolbars;

    internal virtual DocToolBarControl CtrlToolbars
    {
        get
        {
            return _CtrlToolbars;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _CtrlToolbars = value;
        }
    }

    private DocFormsControl _CtrlForms;

    internal virtual DocFormsControl CtrlForms
    {
        get
        {
            return _CtrlForms;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _CtrlForms = value;
        }
    }

    private DocFlyInsControl _CtrlFlyIns;

    internal virtual DocFlyInsControl CtrlFlyIns
    {
        get
        {
            return _CtrlFlyIns;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _CtrlFlyIns = value;
        }
    }

    private global::System.Windows.Forms.TabPage _TabFeatureContainerProfiles;

    internal virtual global::System.Windows.Forms.TabPage TabFeatureContainerProfiles
    {
        get
        {
            return _TabFeatureContainerProfiles;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _TabFeatureContainerProfiles = value;
        }
    }

    private global::Autodesk.Map.IM.Forms.UserControls.FeatureContainer.Administration.FeatureContainersAdministrator _FeatureContainerProfilesAdministrator1;

    internal virtual global::Autodesk.Map.IM.Forms.UserControls.FeatureContainer.Administration.FeatureContainersAdministrator FeatureContainerProfilesAdministrator1
    {
        get
        {
            return _FeatureContainerProfilesAdministrator1;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            global::System.EventHandler EventHandler = FeatureContainerProfilesAdministrator1_VisibleChanged;
            if (_FeatureContainerProfilesAdministrator1 != null)
            {
                _FeatureContainerProfilesAdministrator1.VisibleChanged -= EventHandler;
            }

            _FeatureContainerProfilesAdministrator1 = value;
            if (_FeatureContainerProfilesAdministrator1 != null)
            {
                _FeatureContainerProfilesAdministrator1.VisibleChanged += EventHandler;
            }
        }
    }

    private global::System.Windows.Forms.TabPage _TabTBCommands;

    internal virtual global::System.Windows.Forms.TabPage TabTBCommands
    {
        get
        {
            return _TabTBCommands;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _TabTBCommands = value;
        }
    }

    private global::Autodesk.Map.IM.Forms.UserControls.TBCommandsContainer.TBCommandsAdministrator _TbCommandsAdministrator;

    internal virtual global::Autodesk.Map.IM.Forms.UserControls.TBCommandsContainer.TBCommandsAdministrator TbCommandsAdministrator
    {
        get
        {
            return _TbCommandsAdministrator;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _TbCommandsAdministrator = value;
        }
    }
}
