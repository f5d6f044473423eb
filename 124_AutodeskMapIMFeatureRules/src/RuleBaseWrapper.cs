/*
 * Adapts a RuleBase to the IRuleEntity interface used to order and run feature rules. Each
 * property reads straight through to the rule, its RuleDef or its loaded Def. Each Invoke method
 * forwards the event arguments, together with the rule's Parameters, to the loaded Def.
 */
using System;
using System.Diagnostics;
using Autodesk.Map.IM.Collections.Generic;
using Comparers = Autodesk.Map.IM.Collections.Generic.Comparers;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Events;

namespace Autodesk.Map.IM.FeatureRules
{
	[DebuggerDisplay("Assembly: {AssemblyName}, Priority: {Priority}, FcID: {FeatureClassId}, ExecuteColumn: {ExecuteColumn}, Active: {Active}")]
	internal class RuleBaseWrapper : IRuleEntity
	{
		public RuleBaseWrapper(RuleBase rb)
		{
			ruleBase = rb;
		}

		public bool Active => ruleBase.Active;
		public long FeatureClassId => ruleBase.FeatureClassId;
		public string ExecuteColumn => ruleBase.RuleDef.ExecuteColumn;
		/// <summary>
		/// Def is null while the plugin is not loaded, so HandlesUndo then reports false rather
		/// than throwing.
		/// </summary>
		public bool HandlesUndo => ruleBase.Def?.HandlesUndo == true;
		public int Priority => ruleBase.Priority;
		public bool BeforeInsert => ruleBase.BeforeInsert;
		public bool BeforeUpdate => ruleBase.BeforeUpdate;
		public bool BeforeDelete => ruleBase.BeforeDelete;
		public bool AfterInsert => ruleBase.AfterInsert;
		public bool AfterUpdate => ruleBase.AfterUpdate;
		public bool AfterDelete => ruleBase.AfterDelete;
		public string RuleName => ruleBase.RuleDef.Name;
		public string AssemblyName => ruleBase.RuleDef.Assembly;
		public string ClassName => ruleBase.RuleDef.ClassName;

		public bool PluginLoaded => ruleBase.Def != null;

		/// <summary>
		/// Each Invoke method and TryHandleException throw InvalidOperationException when Def is
		/// null, so PluginLoaded tells callers whether such a call can proceed.
		/// </summary>
		public void InvokeBeforeInsertUpdate(FeatureCancelEventArgs[] eventArgs)
		{
			if (ruleBase.Def == null)
				throw new InvalidOperationException("Plugin is not loaded.");
			ruleBase.Def.InvokeBeforeInsertUpdate(eventArgs, ruleBase.Parameters);
		}

		public void InvokeAfterInsertUpdate(FeatureEventArgs[] eventArgs)
		{
			if (ruleBase.Def == null)
				throw new InvalidOperationException("Plugin is not loaded.");
			ruleBase.Def.InvokeAfterInsertUpdate(eventArgs, ruleBase.Parameters);
		}

		public void InvokeBeforeDelete(FidCancelEventArgs[] eventArgs)
		{
			if (ruleBase.Def == null)
				throw new InvalidOperationException("Plugin is not loaded.");
			ruleBase.Def.InvokeBeforeDelete(eventArgs, ruleBase.Parameters);
		}

		public void InvokeAfterDelete(FidEventArgs[] eventArgs)
		{
			if (ruleBase.Def == null)
				throw new InvalidOperationException("Plugin is not loaded.");
			ruleBase.Def.InvokeAfterDelete(eventArgs, ruleBase.Parameters);
		}

		public bool TryHandleException(System.Exception ex)
		{
			if (ruleBase.Def == null)
				throw new InvalidOperationException("Plugin is not loaded.");
			// Only an invocation target that is a FeatureRulePlugIn gets to handle the exception;
			// any other target yields false, meaning the exception was not handled.
			return (ruleBase.Def.InvocationTarget as FeatureRulePlugIn)?.TryHandleException(this, ex) ?? false;
		}

		/// <summary>
		/// Compares by Priority alone through Int32Comparer. Comparing with any IRuleEntity that is
		/// not a RuleBaseWrapper, null included, throws ArgumentException.
		/// </summary>
		public int CompareTo(IRuleEntity other)
		{
			var rb = other as RuleBaseWrapper;
			if (rb == null) throw new ArgumentException();
			return Comparers.Int32Comparer.Instance.Compare(ruleBase.Priority, rb.ruleBase.Priority);
		}

		/// <summary>
		/// The wrapped rule is never replaced, so every property reflects the rule's current state
		/// at the moment it is read.
		/// </summary>
		private readonly RuleBase ruleBase;
	}
}
