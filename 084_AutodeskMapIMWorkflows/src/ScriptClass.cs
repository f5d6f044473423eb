namespace Autodesk.Map.IM.Workflows
{
    /// <summary>
    /// This is the abstract class that should be derived from when defining a 
    /// script class in C#.
    /// </summary>
    public abstract class ScriptClass
    {
        /// <summary>
        /// Every public member forwards to this object.
        /// </summary>
        private readonly WorkflowSupport mWorkflowSupport;

        /// <summary>
        /// The method placed in the C# script to be run by AMS.
        /// </summary>
        public abstract void RunScript();

        /// <summary>
        /// This will create a ScriptClass that can be used for interacting with 
        /// AMS.
        /// </summary>
        /// <param name="workflowSupport"></param>
        protected ScriptClass(WorkflowSupport workflowSupport)
        {
            // Rejected here so the forwarding members need no null checks.
            if (workflowSupport == null)
            {
                throw new System.ArgumentNullException("workflowSupport");
            }

            mWorkflowSupport = workflowSupport;
        }

        private IWorkflowExplorerFlyIn WorkflowExplorerFlyIn
        {
            get
            {
                return mWorkflowSupport.WorkflowExplorerFlyIn;
            }
        }

        /// <summary>
        /// The Document that is being used by AMS.
        /// </summary>
        public Autodesk.Map.IM.Forms.Document Document
        {
            // Read from WorkflowSupport on each access, not captured at construction.
            get
            {
                return mWorkflowSupport.Document;
            }
        }

        /// <summary>
        /// The AMS application object.
        /// </summary>
        public Autodesk.Map.IM.Forms.Application Application
        {
            // Read from WorkflowSupport on each access, not captured at construction.
            get
            {
                return mWorkflowSupport.Application;
            }
        }

        /// <summary>
        /// This method will cause AMS to run the IRunnable class that is called className
        /// in the .NET assembly with the name assemblyName.
        /// </summary>
        /// <param name="assemblyName"></param>
        /// <param name="className"></param>
        public void ExecuteRunnableClass(string assemblyName, string className)
        {
            mWorkflowSupport.ExecuteRunnableClass(assemblyName, className);
        }

        /// <summary>
        /// This will execute the method in the specified assembly and class using 
        /// reflection.
        /// </summary>
        /// <param name="assemblyName">The name of the .NET assembly to run the method in.</param>
        /// <param name="className">The name of the class that the method is in.</param>
        /// <param name="functionName">The name of the function to be run.</param>
        /// <param name="args">An array of params that should be input to the method.</param>
        public void RunMethod(string assemblyName,
            string className,
            string functionName,
            params object[] args)
        {
            // Called with a single null argument, args is itself null rather than an array holding
            // null.
            mWorkflowSupport.RunMethod(assemblyName, className, functionName, args);
        }
    }
}
