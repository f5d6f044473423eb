/*
 * Contract for a container that holds workflow user controls and their data. It raises Closed with
 * DialogResult readable, which NetworkTraceContainerBuilder checks for OK in its handler.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Workflows.Forms
{
	/// <summary>
	/// Interface for workflow containers
	/// </summary>
	public interface IWorkflowContainer
	{
		WorkflowSupport WorkflowSupport { get; }
		WorkflowContainerData Data { get; }
		WorkflowDataList DataList { get; }
		DialogResult DialogResult { get; }

		void AddUserControl(IWorkflowUserControl aWorkflowControl);
		void AddWorkflowData(WorkflowData aWorkflowData);
		void OnRemovingFromContainer();

		event EventHandler Closed;
		object Tag { get; set; }
		bool Enabled { get; set; }
		void Refresh();

		bool TryContinue();
	}
}
