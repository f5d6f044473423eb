/*
 * Base Windows Forms user control for desktop workflows. It holds the WorkflowData given at
 * construction and reaches WorkflowSupport, Application and Document through it. The container and
 * application name are assigned later through validating setters. Register and Unregister add and
 * remove the control as a subscriber of the shared theme reactor, and the OnThemeChanged callback
 * reruns RefreshForTheme.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using AcMapThemeUtilMgd;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Workflows.Forms;

public class WorkflowUserControlDesktop : System.Windows.Forms.UserControl, IWorkflowUserControl, IThemeChange
{
    private readonly WorkflowData workflowData;
    private IWorkflowContainer workflowContainer;
    private string applicationName;
    private IContainer components;

    /// <summary>
    /// Marked obsolete with the error flag, so any code calling this constructor fails to compile;
    /// of the two constructors, only this one runs InitializeComponent.
    /// </summary>
    [Obsolete("This constructor is only for the designer.", true)]
    protected WorkflowUserControlDesktop()
    {
        InitializeComponent();
    }

    protected WorkflowUserControlDesktop(WorkflowData workflowData)
    {
        if (workflowData == null)
        {
            throw new ArgumentNullException("workflowData");
        }

        this.workflowData = workflowData;
    }

    /// <summary>
    /// Virtual, so derived controls can override it to change what a theme change refreshes.
    /// </summary>
    protected virtual void RefreshForTheme()
    {
        AcMapThemeHelper.RefreshForTheme(this);
    }

    public WorkflowSupport WorkflowSupport => workflowData.WorkflowSupport;

    public Autodesk.Map.IM.Forms.Application Application => WorkflowSupport.Application;

    public Autodesk.Map.IM.Forms.Document Document => WorkflowSupport.Document;

    public WorkflowData Data => workflowData;

    public IWorkflowContainer WorkflowContainer
    {
        get => workflowContainer;
        set
        {
            // Null is rejected, but the getter still returns null until a container is first
            // assigned.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            workflowContainer = value;
        }
    }

    public string ApplicationName
    {
        get => applicationName;
        set
        {
            // Empty strings are rejected too, and both cases raise ArgumentNullException.
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException("value");
            }

            applicationName = value;
        }
    }

    public void Register() => AcMapThemeSingleton<AcMapThemeReactor>.Instance.AddSubscriber(this);

    public void Unregister() => AcMapThemeSingleton<AcMapThemeReactor>.Instance.RemoveSubscriber(this);

    public void OnThemeChanged() => RefreshForTheme();

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        ComponentResourceManager componentResourceManager =
                new ComponentResourceManager(typeof(WorkflowUserControlDesktop));
        SuspendLayout();
        componentResourceManager.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Inherit;
        Name = nameof(WorkflowUserControlDesktop);
        ResumeLayout(performLayout: false);
    }

    object IWorkflowUserControl.Tag { get => Tag;
        set => Tag = value; }
}
