using System;
using Autodesk.Map.IM.Events;

namespace Autodesk.Map.IM.FeatureRules
{
    public interface IRuleEntity
    {
        //
        // Summary:
        //     Indicates rule is enabled or not
        bool Active { get; }
        //
        // Summary:
        //     The FeatureClassId to which this rule applies
        long FeatureClassId { get; }
        //
        // Summary:
        //     The rule priority. The priority determines the order in which rule invocation
        //     methods are called. Lower values are called first.
        int Priority { get; }
        //
        // Summary:
        //     The column on which the rule applies. If null, this value is ignored
        string ExecuteColumn { get; }
        //
        // Summary:
        //     Indicates whether or not the rule implementation will handle Undo functionality.
        bool HandlesUndo { get; }

        /// <summary>
        /// These flags say which of the invoke methods below apply to this rule.
        /// </summary>
        bool BeforeInsert { get; }
        bool BeforeUpdate { get; }
        bool BeforeDelete { get; }
        bool AfterInsert { get; }
        bool AfterUpdate { get; }
        bool AfterDelete { get; }
        string RuleName { get; }
        /// <summary>
        /// AssemblyName and ClassName name the plugin implementation, and PluginLoaded reports
        /// whether it was loaded.
        /// </summary>
        string AssemblyName { get; }
        string ClassName { get; }
        bool PluginLoaded { get; }

        /// <summary>
        /// Insert and update share one before-hook and one after-hook, so the rule reads
        /// BeforeInsert or BeforeUpdate to tell which events it should act on. Each call passes an
        /// array, so a batch of records arrives at once.
        /// </summary>
        void InvokeBeforeInsertUpdate(FeatureCancelEventArgs[] eventArgs);
        void InvokeAfterInsertUpdate(FeatureEventArgs[] eventArgs);
        void InvokeBeforeDelete(FidCancelEventArgs[] eventArgs);
        void InvokeAfterDelete(FidEventArgs[] eventArgs);

        //
        // Summary:
        //     Tries to handle the given exception. Returns true if it was handled.
        bool TryHandleException(System.Exception ex);
    }
}
