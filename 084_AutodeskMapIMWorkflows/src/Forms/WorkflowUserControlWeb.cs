/*
 * Base user control for workflows in the web product, mirroring the desktop control without theme
 * handling. It keeps the WorkflowData from construction and derives WorkflowSupport and Document
 * from it. The container and application name are set later through setters that reject null, and
 * for the name, empty values too.
 */
using System;
using System.ComponentModel;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Workflows.Forms;

using Application = Autodesk.Map.IM.Forms.Application;
using UserControl = Autodesk.Map.IM.Forms.UserControl;

public class WorkflowUserControlWeb : UserControl, IWorkflowUserControl
{
    private readonly WorkflowData workflowData;
    private IWorkflowContainer workflowContainer;
    private string applicationName;

    /// <summary>
    /// Calling this from code is a compile error; only this constructor runs InitializeComponent,
    /// which sets the container name before applying resources.
    /// </summary>
    [Obsolete("This constructor is only for the designer.", true)]
    protected WorkflowUserControlWeb()
    {
        InitializeComponent();
    }

    protected WorkflowUserControlWeb(WorkflowData workflowData)
    {
        if (workflowData == null)
        {
            throw new ArgumentNullException("workflowData");
        }

        this.workflowData = workflowData;

    }

    public WorkflowSupport WorkflowSupport => workflowData.WorkflowSupport;

    public Autodesk.Map.IM.Forms.Document Document => WorkflowSupport.Document;

    public WorkflowData Data => workflowData;

    public IWorkflowContainer WorkflowContainer
    {
        get => workflowContainer;
        set
        {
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
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException("value");
            }

            applicationName = value;
        }
    }

    private void InitializeComponent()
    {
        ComponentResourceManager componentResourceManager =
                new ComponentResourceManager(typeof(WorkflowUserControlWeb));
        ContainerName = nameof(WorkflowUserControlWeb);
        componentResourceManager.ApplyResources(this, "$this");
    }

    /// <summary>
    /// This explicit implementation returns the Application member visible here, rather than
    /// reading it from WorkflowSupport as the desktop control does.
    /// </summary>
    Application IWorkflowUserControl.Application => Application;

    object IWorkflowUserControl.Tag { get => Tag;
        set => Tag = value; }
}
