/*
 * Shows one workflow control at a time inside a bordered panel under a title label, acting as the
 * desktop fly-in that workflows drive through IWorkflowExplorerFlyIn. Showing a control with
 * restore set saves the current one on a stack, so a later HideUserControls(false) brings it back.
 * A full hide empties that stack, notifies each IWorkflowContainer being removed and resets the
 * title. Features registered during a workflow are grouped by feature class and opened in the
 * document's dialogs when the panel hides. The show and hide methods re-enter themselves on the UI
 * thread through Invoke when called from another thread.
 */
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Workflows.Properties;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Control = System.Windows.Forms.Control;
using UserControl = System.Windows.Forms.UserControl;
using Label = System.Windows.Forms.Label;
using Panel = System.Windows.Forms.Panel;

using Autodesk.Map.IM.Collections.Generic.ContainerManipulators;

namespace Autodesk.Map.IM.Workflows;

public class WorkflowUserPanelDesktop : UserControl, IWorkflowExplorerFlyIn
{
  /// <summary>
  /// Collects registered FIDs per feature class; the values for one class are kept in a
  /// List&lt;long&gt;.
  /// </summary>
  private readonly MultiHashMap<FeatureClass, long, List<long>> mFeatureRegister = new MultiHashMap<FeatureClass,
    long, List<long>>(ListManipulator<long>.Instance);

  private Document document;

  private System.ComponentModel.IContainer components;

  private Label lblTitle;

  private Panel UserPanel;

  /// <summary>
  /// Holds controls saved by ShowControl with restore set; HideUserControls(false) restores the
  /// most recently saved one first.
  /// </summary>
  private readonly Stack<Control> controlsToBeRestored = new Stack<Control>();

  public WorkflowUserPanelDesktop() => this.InitializeComponent();

  public Document Document
  {
    get => this.document;
    internal set
    {
      this.document = value != null ? value : throw new ArgumentNullException(nameof (value));
    }
  }

  public void ShowWorkflowContainer(IWorkflowContainer container)
  {
    this.ShowWorkflowContainer(container, false);
  }

  public void ShowWorkflowContainer(IWorkflowContainer container, bool restoreOldContainerAfterClose)
  {
    if (container == null)
      throw new ArgumentNullException(nameof (container));
    // A Forms.Control container is shown through its Desktop control; any other type throws
    // ArgumentException.
    if (container is Control control)
      this.ShowControl(control, restoreOldContainerAfterClose);
    else if (container is Autodesk.Map.IM.Forms.Control control1)
      this.ShowControl(control1.Desktop, restoreOldContainerAfterClose);
    else
      throw new ArgumentException(string.Format((IFormatProvider) System.Globalization.CultureInfo.CurrentCulture, Resources.InvalidControlTypeExceptionMessage, (object) (typeof (Control).FullName + " or " + typeof (Autodesk.Map.IM.Forms.UserControl).FullName)), nameof (container));
  }

  public void ShowControl(Control control) => this.ShowControl(control, false);

  public void ShowControl(Control control, bool restoreOldControlAfterClose)
  {
    if (control == null)
      throw new ArgumentNullException(nameof (control));
    // From a non-UI thread the call is passed through Invoke, which runs this same method on the
    // UI thread and waits for it to finish.
    if (this.InvokeRequired)
    {
      GenericDelegate method = (GenericDelegate) (() => this.ShowControl(control, restoreOldControlAfterClose));
      this.Invoke((Delegate) method);
    }
    else
    {
      // Only a panel holding exactly one control saves it; with zero or several controls nothing
      // is pushed, but the old content is still cleared.
      if (restoreOldControlAfterClose && this.UserPanel.Controls.Count == 1)
        this.controlsToBeRestored.Push(this.UserPanel.Controls[0]);
      // A control saved for restoring is not told it is being removed, because it will be shown
      // again.
      this.ClearUserControls(!restoreOldControlAfterClose);
      control.Dock = System.Windows.Forms.DockStyle.Fill;
      this.UserPanel.Controls.Add(control);
      this.Visible = true;
      // Processes pending window messages so the new control can paint before the caller
      // continues.
      System.Windows.Forms.Application.DoEvents();
    }
  }

  public void ShowControl(Autodesk.Map.IM.Forms.Control control) => this.ShowControl(control, false);

  public void ShowControl(Autodesk.Map.IM.Forms.Control control, bool restoreOldControlAfterClose)
  {
    if (control == null)
      throw new ArgumentNullException(nameof (control));
    this.ShowControl(control.Desktop, restoreOldControlAfterClose);
  }

  public void ShowMessage(string message) => this.ShowMessage(message, false);

  public void ShowMessage(string message, bool restoreOldControlAfterClose)
  {
    if (this.InvokeRequired)
    {
      GenericDelegate method = (GenericDelegate) (() => this.ShowMessage(message, restoreOldControlAfterClose));
      this.Invoke((Delegate) method);
    }
    else
    {
      Label control = new Label();
      control.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      control.Dock = System.Windows.Forms.DockStyle.Fill;
      control.Text = message;
      this.ShowControl((Control) control, restoreOldControlAfterClose);
    }
  }

  public void HideUserControls() => this.HideUserControls(true);

  public void HideUserControls(bool hideAlsoOldContainers)
  {
    if (this.InvokeRequired)
    {
      GenericDelegate method = (GenericDelegate) (() => this.HideUserControls(hideAlsoOldContainers));
      this.Invoke((Delegate) method);
    }
    else
    {
      // A partial hide with a saved control swaps that control back in and returns early, so the
      // panel stays visible and the feature register is untouched.
      if (!hideAlsoOldContainers && this.controlsToBeRestored.Count > 0)
      {
        this.ShowControl(this.controlsToBeRestored.Pop(), false);
        return;
      }
      else
      {
        // Saved controls that will not return are notified here, because ClearUserControls only
        // reaches the panel's current contents.
        while (this.controlsToBeRestored.Count > 0)
        {
          if (this.controlsToBeRestored.Pop() is IWorkflowContainer workflowContainer)
            workflowContainer.OnRemovingFromContainer();
        }
      }
      this.Visible = false;
      this.ClearUserControls(true);
      // Hiding also opens dialogs for the registered features and clears the register.
      this.ShowRegisteredFeature(true);
      this.lblTitle.Text = Resources.WorkflowUserPanelTitleDefault;
    }
  }

  private void ClearUserControls(bool notifyContainerAboutRemove)
  {
    if (notifyContainerAboutRemove)
    {
      foreach (Control control in this.UserPanel.Controls)
      {
        if (control is IWorkflowContainer workflowContainer)
          workflowContainer.OnRemovingFromContainer();
      }
    }
    this.UserPanel.Controls.Clear();
  }

  public void RegisterFeatureForLaterDisplay(Feature feature)
  {
    if (feature == null)
      throw new ArgumentNullException(nameof (feature));
    this.mFeatureRegister.PutValue(feature.FeatureClass, feature.FID);
  }

  public void ShowRegisteredFeature(bool clearRegisteredFeature)
  {
    foreach (FeatureClass key in this.mFeatureRegister.Keys)
    {
      Dialog dialog = this.Document.Dialogs.Item(key);
      // Each feature class gets one dialog showing all of its FIDs at once. Example: FIDs 7 and 9
      // registered on the same class open a single dialog listing both.
      List<long> longList = new List<long>((IEnumerable<long>) this.mFeatureRegister[key]);
      dialog.Show(longList.ToArray());
    }
    // Passing false keeps the register, so a later call shows the same features again.
    if (!clearRegisteredFeature)
      return;
    this.ClearFeatureRegister();
  }

  public void ClearFeatureRegister() => this.mFeatureRegister.Clear();

  public override void Refresh() => base.Refresh();

  public void SetWorkflowTitle(string title) => this.lblTitle.Text = title;

  protected override void Dispose(bool disposing)
  {
    if (disposing && this.components != null)
      this.components.Dispose();
    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (WorkflowUserPanelDesktop));
    this.lblTitle = new Label();
    this.UserPanel = new Panel();
    this.SuspendLayout();
    resources.ApplyResources((object) this.lblTitle, "lblTitle");
    this.lblTitle.Name = "lblTitle";
    this.UserPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    resources.ApplyResources((object) this.UserPanel, "UserPanel");
    this.UserPanel.Name = "UserPanel";
    resources.ApplyResources((object) this, "$this");
    this.AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
    this.Controls.Add((Control) this.UserPanel);
    this.Controls.Add((Control) this.lblTitle);
    this.Name = "WorkflowUserPanelDesktopFlyIn";
    this.ResumeLayout(false);
  }
}
