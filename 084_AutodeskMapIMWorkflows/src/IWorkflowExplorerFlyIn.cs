using System.Windows.Forms;
using JetBrains.Annotations;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Workflows.Forms;
using Control = Autodesk.Map.IM.Forms.Control;

namespace Autodesk.Map.IM.Workflows
{
    /// <summary>
    /// This interface is used by forms that open the WorkflowExplorerFlyIn.
    /// </summary>
    public interface IWorkflowExplorerFlyIn
	{
		/// <summary>
		/// Shows the container in the <see cref="WorkflowExplorerFlyIn"/>
		/// </summary>
		/// <remarks>
		/// <see cref="HideUserControls()"/> or <see cref="HideUserControls(bool)"/> should get called when the container is no longer needed or should be removed
		/// from view.
		/// </remarks>
		/// <param name="container">The container container to be displayed in the <see cref="WorkflowExplorerFlyIn"/>. This container gets removed when <see cref="HideUserControls()"/> is called.</param>
		void ShowWorkflowContainer([NotNull] IWorkflowContainer container);

		/// <summary>
		/// Shows the container in the <see cref="WorkflowExplorerFlyIn"/>
		/// </summary>
		/// <remarks>
		/// <see cref="HideUserControls()"/> or <see cref="HideUserControls(bool)"/> should get called when the container is no longer needed or should be removed
		/// from view.
		/// </remarks>
		/// <param name="container">The container container to be displayed in the <see cref="WorkflowExplorerFlyIn"/>. This container gets removed when <see cref="HideUserControls()"/> is called.</param>
		/// <param name="restoreOldContainerAfterClose">if set to <c>true</c>, the old control gets restored after the new container gets hidden with <see cref="HideUserControls()"/> or <see cref="HideUserControls(bool)"/>.</param>
		void ShowWorkflowContainer([NotNull] IWorkflowContainer container, bool restoreOldContainerAfterClose);

		/// <summary>
		/// Shows the control in the <see cref="WorkflowExplorerFlyIn"/>
		/// </summary>
		/// <remarks>
		/// <see cref="HideUserControls()"/> or <see cref="HideUserControls(bool)"/> should get called when the control is no longer needed or should be removed
		/// from view.
		/// </remarks>
		/// <param name="control">The .net forms control to be displayed in the <see cref="WorkflowExplorerFlyIn"/>. This control gets removed when <see cref="HideUserControls()"/> is called.</param>
		void ShowControl([NotNull] System.Windows.Forms.Control control);

		/// <summary>
		/// Shows the control in the <see cref="WorkflowExplorerFlyIn"/>
		/// </summary>
		/// <remarks>
		/// <see cref="HideUserControls()"/> or <see cref="HideUserControls(bool)"/> should get called when the control is no longer needed or should be removed
		/// from view.
		/// </remarks>
		/// <param name="control">The .net forms control to be displayed in the <see cref="WorkflowExplorerFlyIn"/>. This control gets removed when <see cref="HideUserControls()"/> is called.</param>
		/// <param name="restoreOldControlAfterClose">if set to <c>true</c>, the old control gets restored after the new control gets hidden with <see cref="HideUserControls()"/> or <see cref="HideUserControls(bool)"/>.</param>
		void ShowControl([NotNull] System.Windows.Forms.Control control, bool restoreOldControlAfterClose);

		/// <summary>
		/// Shows the control in the <see cref="WorkflowExplorerFlyIn"/>
		/// </summary>
		/// <remarks>
		/// <see cref="HideUserControls()"/> or <see cref="HideUserControls(bool)"/> should get called when the control is no longer needed or should be removed
		/// from view.
		/// </remarks>
		/// <param name="control">The autodesk forms control to be displayed in the <see cref="WorkflowExplorerFlyIn"/>. This control gets removed when <see cref="HideUserControls()"/> is called.</param>
		void ShowControl([NotNull] Control control);

		/// <summary>
		/// Shows the control in the <see cref="WorkflowExplorerFlyIn"/>
		/// </summary>
		/// <remarks>
		/// <see cref="HideUserControls()"/> or <see cref="HideUserControls(bool)"/> should get called when the control is no longer needed or should be removed
		/// from view.
		/// </remarks>
		/// <param name="control">The autodesk forms control to be displayed in the <see cref="WorkflowExplorerFlyIn"/>. This control gets removed when <see cref="HideUserControls()"/> is called.</param>
		/// <param name="restoreOldControlAfterClose">if set to <c>true</c>, the old control gets restored after the new control gets hidden with <see cref="HideUserControls()"/> or <see cref="HideUserControls(bool)"/>.</param>
		void ShowControl([NotNull] Control control, bool restoreOldControlAfterClose);

		/// <summary>
		/// Shows a message over the contorls in the <see cref="WorkflowExplorerFlyIn"/>
		/// </summary>
		/// <remarks>
		/// <see cref="HideUserControls()"/> or <see cref="HideUserControls(bool)"/> should get called when the message is no longer needed or should be removed
		/// from view.
		/// </remarks>
		/// <param name="message">The message to show.</param>
		void ShowMessage([CanBeNull] string message);

		/// <summary>
		/// Shows a message over the contorls in the <see cref="WorkflowExplorerFlyIn"/>
		/// </summary>
		/// <remarks>
		/// <see cref="HideUserControls()"/> or <see cref="HideUserControls(bool)"/> should get called when the message is no longer needed or should be removed
		/// from view.
		/// </remarks>
		/// <param name="message">The message to show.</param>
		/// <param name="restoreOldControlAfterClose">if set to <c>true</c>, the old control gets restored after the new container gets hidden with <see cref="HideUserControls()"/> or <see cref="HideUserControls(bool)"/>.</param>
		void ShowMessage([CanBeNull] string message, bool restoreOldControlAfterClose);
		
		/// <summary>
		/// Removes all controls from the <see cref="WorkflowExplorerFlyIn"/> that were registered with one of the show methods.
		/// </summary>
		/// <remarks>
		/// Any other control will not get removed by this method. The last controls that were displayed before the
		/// <c>show</c>-methods with <c>restoreOldControlAfterClose</c> set to <c>true</c> get restored. If there weren't old controls
		/// this method just removes all registered controls and messages.
		/// </remarks>
		void HideUserControls();

		/// <summary>
		/// Removes all controls from the <see cref="WorkflowExplorerFlyIn"/> that were registered with one of the show methods.
		/// </summary>
		/// <remarks>
		/// Any other control will not get removed by this method. The last controls that were displayed before the
		/// <c>show</c>-methods with <c>restoreOldControlAfterClose</c> set to <c>true</c> get restored or
		/// <code>hideAlsoOldContainers</code> is set to <c>false</c>.
		/// </remarks>
		/// <param name="hideAlsoOldContainers">if set to <c>true</c> hide all containers, also old ones, otherwise restore old.</param>
		void HideUserControls(bool hideAlsoOldContainers);

		/// <summary>
		/// Registers a feature for later registration.
		/// </summary>
		/// <remarks>
		/// Registration of the feature means placing it into a list registered features.
		/// This list can then be displayed in the flyIn using <see cref="ShowRegisteredFeature"/>.
		/// Optionally, the list can also be cleared (partially) or completly to use it again.
		/// </remarks>
		/// <param name="feature">The feature to register.</param>
		void RegisterFeatureForLaterDisplay([NotNull] Feature feature);

		/// <summary>
		/// Shows all the registered feature in the flyIn.
		/// </summary>
		/// <param name="clearRegisteredFeature">If <c>true</c>, the registered feature are cleared,
		/// so that non of the registered feature is registered in the fyiIn. If <c>false</c>, they remain registered
		/// in the flyIn.</param>
		void ShowRegisteredFeature(bool clearRegisteredFeature);

		/// <summary>
		/// Clears the feature register.
		/// </summary>
		void ClearFeatureRegister();

		/// <summary>
		/// Refreshes the workflow-explorer.
		/// </summary>
		/// <remarks>
		/// If you need to refresh the mentioned UI element from outside this class,
		/// call this method and the InternalRefresh method of the desktop or web explorer implementation
		/// will be called.
		/// </remarks>
		void Refresh();

		/// <summary>
		/// Sets the workflow title which is shown at the top of the workflow flyin.
		/// </summary>
		/// <param name="title">The title to set or <c>null</c> to clear the current workflow title.</param>
		void SetWorkflowTitle([CanBeNull] string title);
	}

}
