using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.ToolStripWeb;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.Workflows;
using Autodesk.Map.IM.Workflows;
using log4net;
using JetBrains.Annotations;
using Autodesk.Map.IM.Config;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
	/// Represents the class for handling relevant operation regarding Electric Explorer
	/// and host the business logic behind it.
	/// </summary>
	public abstract partial class ElectricExplorerFunctions : IElectricExplorerFunctions
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(ElectricExplorerFunctions));

		/// <summary>
		/// Repairs every flagged circuit one at a time. A count below zero means the first call.
		/// Each later call gets the number of items left, and the next item is always read from
		/// index 0 of the list.
		/// </summary>
		private void ReconfigureAllCircuit( ToolStripButton button, int count )
		{
			if( ProductInfo.CurrentlyRunning == Product.Web ) // Original implementation for InfrastructureManager
			{
				//get first
#if WEB_CONTROLS // the web explorer and workflow fly-ins stay out (084 keeps WorkflowExplorerWebFlyIn out)
				if( electricHelper.ElectricExplorer is WebElectricExplorerDocumentFlyIn electricExplorer )
				{
					var currentDashboardItems = electricExplorer.GetDashboardItemsFromToolStrip( button );
					if( count < 0 ) // only call the update explorer and initialize electric at the first time
					{
						// The total is fixed here only once. Later rounds count down from it
						// instead of re-reading the list, so an item that stays flagged after a
						// failed workflow still uses up one round. For example, 3 items with one
						// failure give exactly 3 rounds and then EndWorkflowCall.
						count = currentDashboardItems.Count;
						electricExplorer.PrepareForExternalWorkflowCall();
					}
					if( count > 0 ) // if no items have been found, nothing is done
					{
						// Index 0 is taken each round because a successful item is removed from
						// the dashboard list. If a failed item stays at the head, it is picked
						// again in the next round, and the count still ends the loop.
						var item = ( FeatureDashboardItem<ICircuit> ) currentDashboardItems[ 0 ];
						var tempWorkflow = new MaintenanceWorkflows();

						// The handler moves on to the next item only after the asynchronous
						// workflow finishes. This keeps at most one repair workflow running at a
						// time.
						tempWorkflow.Finished += ( innerSender, innerE ) =>
							{
								if( innerE.Result == WorkflowResult.Succeeded )
									electricDashboard.RemoveItemFromInvalidCircuits( item.FeatureItem );
								// The counter must go down before the recursive call. If it did
								// not, a call that returns with count unchanged would loop
								// forever.
								count--; // decrease the counter before initialize to prevent possible infinity loops
								if( count == 0 ) // all dashboard items reconfigured
									electricExplorer.EndWorkflowCall();
								else
									ReconfigureAllCircuit( button, count ); // start the next reconfig with function call for infinity loop prevention
							};
						// The last argument is false, so CallWorkflow does not prepare or end the
						// explorer itself. That is done once for the whole batch, when it starts
						// and when the count reaches zero.
						CallWorkflow( tempWorkflow.ReconfigureCircuitAndFlow_ExternalCall, item.FeatureItem, out bool doNextBecauseNoWorkflow, false );		// this operation will work asynchron
						// When the pre-check finds no workflow is needed, Finished never fires.
						// The item is removed and the loop moves on here in the same call stack.
						if( doNextBecauseNoWorkflow )
						{
							// In legacy and vision no workflow will be started, so this event will be never fired and the entire update has to be started here directly
							electricDashboard.RemoveItemFromInvalidCircuits( item.FeatureItem );
							count--; // decrease the counter before initialize to prevent possible infinity loops
							if( count == 0 ) // all dashboard items reconfigured
								electricExplorer.EndWorkflowCall();
							else
								ReconfigureAllCircuit( button, count ); // start the next reconfig with function call for infinity loop prevention
						}
					}
				}
#endif
			}
			else
			{
				throw new NotImplementedException( "Reconfig All Circuit" );
			}
		}

		/// <summary>
		/// Run reconfigure all operation, only Phases Dashboard Items are reconfigured
		/// </summary>
		/// <param name="button">The button that has been clicked</param>		
		public void ReconfigureAllPhase( ToolStripButton button )
		{
			ReconfigureAllPhase( button, -1 );
		}

		/// <summary>
		/// Run reconfigure all operation, only Phases Dashboard Items are reconfigured
		/// </summary>
		/// <param name="button">The button that has been clicked</param>		
		/// <param name="count">Number of dashboard items already gone through</param>		
		private void ReconfigureAllPhase( ToolStripButton button, int count )
		{
			if( ProductInfo.CurrentlyRunning == Product.Web ) // Original implementation for InfrastructureManager
			{
				//get first
#if WEB_CONTROLS // the web explorer and workflow fly-ins stay out (084 keeps WorkflowExplorerWebFlyIn out)
				if( electricHelper.ElectricExplorer is WebElectricExplorerDocumentFlyIn electricExplorer )
				{
					var currentDashboardItems = electricExplorer.GetDashboardItemsFromToolStrip( button );
					if( count < 0 ) // only call the update explorer and initialize electric at the first time
					{
						count = currentDashboardItems.Count;
						electricExplorer.PrepareForExternalWorkflowCall();
					}
					if( count > 0 ) // if no items have been found, nothing is done
					{
						// Phase items are also cast to FeatureDashboardItem<ICircuit>. Any other
						// item type in this list throws InvalidCastException.
						var item = ( FeatureDashboardItem<ICircuit> ) currentDashboardItems[ 0 ];
						var tempWorkflow = new MaintenanceWorkflows();

						tempWorkflow.Finished += ( innerSender, innerE ) =>
							{
								if( innerE.Result == WorkflowResult.Succeeded )
									electricDashboard.RemoveItemFromInvalidPhases( item );
								count--; // decrease the counter before initialize to prevent possible infinity loops
								if( count == 0 ) // all dashboard items reconfigured
									electricExplorer.EndWorkflowCall();
								else
									ReconfigureAllPhase( button, count ); // start the next reconfig with function call for infinity loop prevention
							};
						CallWorkflow( tempWorkflow.ReconfigurePhase_ExternalCall, item.FeatureItem, out bool doNextBecauseNoWorkflow, false );		// this operation will work asynchron
						if( doNextBecauseNoWorkflow )
						{
							// In legacy and vision no workflow will be started, so this event will be never fired and the entire update has to be started here directly
							electricDashboard.RemoveItemFromInvalidPhases( item );
							count--; // decrease the counter before initialize to prevent possible infinity loops
							if( count == 0 ) // all dashboard items reconfigured
								electricExplorer.EndWorkflowCall();
							else
								ReconfigureAllPhase( button, count ); // start the next reconfig with function call for infinity loop prevention
						}
					}
				}
#endif
			}
			else
			{
				throw new NotImplementedException( "Reconfig All Phase" );
			}
		}

		/// <summary>
		/// A delegate for calling the maintenance workflows
		/// </summary>
		/// <param name="circuit">The circuit for the maintenance</param>
		public delegate void MaintenanceWorkflowDelegate( ICircuit circuit );

		/// <summary>
		/// A delegate for calling the analysis workflows
		/// </summary>
		protected delegate void AnalysisWorkflowDelegate();

        /// <summary>
        /// Call the given workflows for the given circuit.
        /// </summary>
        /// <param name="callee">The workflow to call</param>
        /// <param name="circuit">The circuit which must be reconfigured</param>
        /// <param name="removeDashboardItemImmediate">Indicates if the current dashboard item can be directly removed due to no needed workflow for this dashboard item will be started</param>
        /// <param name="autoTransferExplorer">Indicates if the transfer will be done in this function or must be done outside</param>
		protected void CallWorkflow( MaintenanceWorkflowDelegate callee, ICircuit circuit, out bool removeDashboardItemImmediate, bool autoTransferExplorer)
		{
			if( callee == null) throw new ArgumentNullException("callee");
			if( circuit == null) throw new ArgumentNullException("circuit");

			if( workflowSupport == null )
				workflowSupport = new WorkflowSupport(document, Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.ModuleName );
			// The feature register is cleared before every call, so features from a previous item
			// do not carry over into this workflow.
			workflowSupport.WorkflowExplorerFlyIn.ClearFeatureRegister();
			
			// The delegate must be bound to a MaintenanceWorkflows instance. A static method or
			// another target type fails this cast.
			var workflows = (MaintenanceWorkflows) callee.Target;
			workflows.WorkflowSupport = workflowSupport;

			// When the pre-check returns false, no workflow runs and the method returns. The out
			// flag then tells the caller whether the item can be removed right away.
			if (!workflows.PreCheckCircuitForWorkflow( circuit, workflowSupport, out removeDashboardItemImmediate )) // This function check e.g. If the selected structure must be update or if it is maybe valid and no workflow have to be started
			{
				return;
			}

			try
			{
				// The explorer is prepared and ended here only for standalone calls. Batch callers
				// pass false and manage this around the whole sequence.
				if( ProductInfo.CurrentlyRunning == Product.Web && autoTransferExplorer ) // only InfrastructureManager can use the WorkflowExplorerFlyIn, but this can also cause problems in legacy mode with a second workflow window
				{
#if WEB_CONTROLS // the web explorer and workflow fly-ins stay out (084 keeps WorkflowExplorerWebFlyIn out)
					WebElectricExplorerDocumentFlyIn.GetInstance( document ).PrepareForExternalWorkflowCall();
					// The explorer is ended on Finished and not on return, because the workflow
					// runs asynchronously.
					workflows.Finished += ( a, b ) => WebElectricExplorerDocumentFlyIn.GetInstance( document ).EndWorkflowCall();
#endif
				}
				callee( circuit );
			}
			catch // do not catch all, because we do not want details. So catch all and dispose is better instead of finally
			{
				// On failure the explorer state is undone before rethrowing, so a workflow that
				// never started does not leave the explorer stuck in workflow mode.
				if( ProductInfo.CurrentlyRunning == Product.Web )
#if WEB_CONTROLS // the web explorer and workflow fly-ins stay out (084 keeps WorkflowExplorerWebFlyIn out)
                    WebElectricExplorerDocumentFlyIn.GetInstance( document ).EndWorkflowCall();
#else
                    { }
#endif
                else if( workflowSupport.WorkflowExplorerFlyIn != null )
                    workflowSupport.WorkflowExplorerFlyIn.HideUserControls();
                throw;
			}
		}

		/// <summary>
		/// Call the given workflows for the given circuit.
		/// </summary>
		/// <param name="callee">The analysis workflow to call </param>
		protected void CallWorkflow( AnalysisWorkflowDelegate callee )
		{
			if( callee == null )
				throw new ArgumentNullException( nameof( callee ) );

			if( workflowSupport == null )
				workflowSupport = new WorkflowSupport( document, Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.ModuleName );

			// The delegate target must be an ElectricWorkflowPlugIn, or the cast throws.
			var workflows = ( ElectricWorkflowPlugIn ) callee.Target;
			workflows.WorkflowSupport = workflowSupport;

			try
			{
				if( ProductInfo.CurrentlyRunning == Product.Web )
				{
					// only InfrastructureManager can use the WorkflowExplorerFlyIn, but this can also cause problems in legacy mode with a second workflow window
					PrepareForExternalWorkflowCall( workflowSupport.WorkflowExplorerFlyIn );
					// A new Finished handler is added on each call to the same plug-in instance,
					// so repeated calls add more handlers.
					workflows.Finished += ( a, b ) => EndExternalWorklfowCall( workflowSupport.WorkflowExplorerFlyIn );
				}

				callee();
			}
			catch // do not catch all, because we do not want details. So catch all and dispose is better instead of finally
			{
				EndExternalWorklfowCall( workflowSupport.WorkflowExplorerFlyIn );
				throw;
			}
		}

		/// <summary>
		/// This key is built from the interface type, so every instance of this class shares one
		/// key.
		/// </summary>
		private static readonly UserTagKey singletonKey = new UserTagKey(typeof(IElectricExplorerFunctions));

		/// <summary>
		/// Represents the structure of an item in Electric Explorer Dashboard
		/// </summary>
		/// <typeparam name="T">The type of the item</typeparam>
		public class FeatureDashboardItem<T> : IDashboardItem, IFormattable, IEquatable<IDashboardItem> where T : class, IFeatureItem
		{
			internal readonly T FeatureItem;

			/// <summary>
			/// Initializes a new instance of the FeatureDashboardItem class
			/// </summary>
			/// <param name="featureItem">The feature item to show in the dashboard</param>
			public FeatureDashboardItem([JetBrains.Annotations.NotNull]T featureItem)
			{
                // The null check guards every later FeatureItem access, which is never
                // null-checked again.
                if (featureItem == null) throw new ArgumentNullException("featureItem");
				FeatureItem = featureItem;
			}

			/// <summary>
			/// Occurs when the item is executed 
			/// </summary>
			public event EventHandler<EventArgs> Execute;

			/// <summary>
			/// Executes the item and raises the <see cref="Execute"/> event 
			/// </summary>
			public void OnExecute()
			{
				if (Execute != null)
					Execute(this, EventArgs.Empty);
			}

			/// <summary>
			/// Returns a string representation of the item
			/// </summary>
			/// <param name="formatProvider">The format provider to use</param>
			/// <returns>A string representation of the item</returns>
			public string ToString(IFormatProvider formatProvider)
			{
				return ToString(null, formatProvider);
			}

			/// <summary>
			/// Returns a string representation of the item
			/// </summary>
			/// <param name="format">The format to use</param>
			/// <returns>A string representation of the item</returns>
			public string ToString(string format)
			{
				return ToString(format, null);
			}

			/// <summary>
			/// Returns a string representation of the item
			/// </summary>
			/// <param name="format">The format to use</param>
			/// <param name="formatProvider">The format provider to use</param>
			/// <returns>A string representation of the item</returns>
			public string ToString(string format, IFormatProvider formatProvider)
			{
				return FeatureItem.FID.ToString(format, formatProvider);
			}

			/// <summary>
			/// Checks if the given object is equal to this instance
			/// </summary>
			/// <param name="other">The object to compare to</param>
			/// <returns>True when the both objects are equal; otherwise, false</returns>
			public bool Equals(IDashboardItem other)
			{
				var item = other as FeatureDashboardItem<T>;
				if (item == null) return false;
				// Equals returns false for an item with a different T, even if its FID matches.
				// GetHashCode is not overridden, so hash-based collections do not use this
				// equality.
				return FeatureItem.FID == item.FeatureItem.FID;
			}
		}
	}
}
