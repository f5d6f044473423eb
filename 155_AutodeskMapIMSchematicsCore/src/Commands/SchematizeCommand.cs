using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;

namespace Autodesk.Map.IM.Schematics.Core.Commands
{
    /// <summary>
    /// Associates an InitializeWorkflowStep, ConditionWorkflowStep, LayoutWorkflowStep and 
    /// SaveWorkflowSteps with a SchemaPlan so that the SchemaPlan is initialized, conditioned, 
    /// laid out and saved after the user calls Execute().
    /// </summary>
    public class SchematizeCommand : SchematicCommand
    {
        private readonly InitializeCommand initialize;
        private readonly ConditionCommand condition;
        private readonly LayoutCommand layout;
        private readonly SaveCommand save;

        internal SchematizeCommand(SchemaPlan plan, FeatureList features)
            : base(plan)
        {
            // The three steps share this command's NotTreatedFeatures list, so features that fail
            // in any step collect in one place.
            this.initialize = new InitializeCommand(plan, features, this.NotTreatedFeatures);
            this.condition = new ConditionCommand(plan, features, this.NotTreatedFeatures);
            this.layout = new LayoutCommand(plan, features, this.NotTreatedFeatures);
            this.save = new SaveCommand(plan);
        }

        public override void Execute()
        {
            // Weights 1, 2, 5 and 5 split the single bar between initialize, condition, layout and
            // save, in the order of the NextTask calls.
            StatusDisplaySequence stask = new StatusDisplaySequence(this.StatusDisplay, 1.0, 2.0,
                5.0, 5.0);

            // Create topology
            {
                stask.NextTask();
                ExecuteCommand(this.initialize, stask);

                // stop executing the tasks if the user cancelled the current one
                if (stask.CancelRequested)
                {
                    return;
                }
            }

            // Perform schema conditioning
            {
                stask.NextTask();
                // Each step takes the graph the previous one left behind, so the steps must run in
                // this order.
                this.condition.Graph = this.initialize.Graph;
                ExecuteCommand(this.condition, stask);

                // stop executing the tasks if the user cancelled the current one
                if (stask.CancelRequested)
                {
                    return;
                }
            }

            // Perform schema layouting
            {
                stask.NextTask();
                this.layout.Graph = this.condition.Graph;
                ExecuteCommand(this.layout, stask);

                // stop executing the tasks if the user cancelled the current one
                if (stask.CancelRequested)
                {
                    return;
                }
            }

            //Save Schemas
            {
                stask.NextTask();
                this.save.Graph = this.layout.Graph;
                ExecuteCommand(this.save, stask);
            }
        }

        [DelegationMethod]
        private static void ExecuteCommand(SchematicCommand command, IStatusDisplay statusDisplay)
        {
            command.StatusDisplay = statusDisplay;

            // The command runs on a separate thread, and Join blocks the caller until it ends.
            // Exceptions the command does not handle are shown in a dialog on that thread and are
            // stored so that they are passed back to the caller.
            System.Threading.Thread t = new System.Threading.Thread(
                delegate()
                {
                      try
                      {
                          command.Execute();
                      }
                      catch (System.Threading.ThreadAbortException)
                      {
                          throw;
                      }
                      catch (System.Exception ex)
                      {
                          Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
                          command.BackgroundThreadException = ex;
                      }
                });

            t.Start();
            t.Join();

            // Done fills the bar only on success. A stored background exception is rethrown here
            // on the calling thread, which stops the remaining steps.
            if (command.BackgroundThreadException == null)
            {
                command.Done();
            }
            else
            {
                throw command.BackgroundThreadException;
            }
        }
    }
}
