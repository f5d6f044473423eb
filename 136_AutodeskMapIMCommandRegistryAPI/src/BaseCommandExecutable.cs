using JetBrains.Annotations;
using log4net;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Map.IM.Logging;

namespace Autodesk.Map.IM.CommandRegistry.API
{
    /// <summary>
    /// Collects ordered parameters for one command and hands them to the registry when executed,
    /// logging start and end for performance tracing.
    /// </summary>
    public class BaseCommandExecutable : ICommandExecutable
    {
        [NotNull]
        public ICommandRegistry Registry { get; private set; }

        [NotNull]
        public string GlobalName { get; private set; }

        [CanBeNull]
        public string DocumentName { get; private set; }

        [NotNull]
        public CommandExecute Target { get; private set; }

        /// <summary>
        /// DocumentName may be null; the registry, command name and target must not be, or
        /// ArgumentNullException is thrown.
        /// </summary>
        protected internal BaseCommandExecutable([NotNull] ICommandRegistry commandRegistry, [NotNull] string globalCommandName, [CanBeNull] string documentName, [NotNull] CommandExecute target )
        {
            if (commandRegistry == null) throw new ArgumentNullException("commandRegistry");
            if (globalCommandName == null) throw new ArgumentNullException("globalCommandName");
            if (target == null ) throw new ArgumentNullException("target");
                         
            Registry = commandRegistry;
            GlobalName = globalCommandName;
            DocumentName = documentName;
            Target = target;
        }

        private readonly List<Object> parameters = new List<Object>();

        /// <summary>
        /// Adds a parameter to this command instance. Note that parameter properties MUST be specified in
        /// the same order as the executable command for this to work.
        /// </summary>
        /// <param name="parameter"></param>
        public void AddParameter([CanBeNull] Object parameter)
        {
            parameters.Add(parameter);
        }

        /// <summary>
        /// Clears all parameters of this command instance.
        /// </summary>
        public void ClearParameters()
        {
            parameters.Clear();
        }

        /// <summary>
        /// Gets an array of the parameters.
        /// </summary>
        [NotNull]
        public Object[] Params
        {
            // Returns a new array on each read, so later calls to AddParameter or ClearParameters
            // do not change an array already handed out.
            get { return parameters.ToArray(); }
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        /// <exception cref="Exception">Thrown when command fails to execute.</exception>
        /// <param name="asynch">Specifies if run as a background thread or if UI need to wait until completed</param>
        public virtual void Execute(bool asynch)
        {
            // Empty unless debug logging is on; the id pairs the begin and end entries of one run.
            Guid guid = Guid.Empty;
            var log = LogManager.GetLogger(PerformanceStrings.PerformanceLoggerName);
            try
            {
                if (log.IsDebugEnabled)
                {
                    guid = Guid.NewGuid();
                    log.DebugFormat(PerformanceStrings.BeginOperation, guid, GlobalName);
                    if (PerformanceStrings.LogStackTrace)
                    {
                        log.DebugFormat(PerformanceStrings.StackTraceOutput, new System.Diagnostics.StackTrace());
                    }
                }

                // Parameters are passed in the order they were added, and the registry matches
                // them to the command's parameters by position.
                Registry.Execute(GlobalName, asynch, Params);
            }
            finally
            {
                // Runs even when the registry call throws, so every begin entry gets an end entry.
                // When debug logging was off at the start, the id stays Guid.Empty; log4net still
                // drops the message unless debug was enabled in between.
                log.DebugFormat(PerformanceStrings.EndOperation, guid);
            }
        }
    }
}
