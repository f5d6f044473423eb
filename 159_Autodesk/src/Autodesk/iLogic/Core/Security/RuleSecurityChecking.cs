/*
 * Implements the rule security checker for a document rule or an external rule file. It finds the
 * rule's compiled assembly and scans it for potentially unsafe items. The result says either that
 * a compile is needed first, or which items were found. Both entry points pass the rule text
 * through RuleSourceSafety.FindUnsafeType and hand that value to CheckAssembly together with the
 * assembly name. RuleWithUnsafeItems is a separate data holder that describes a rule, its
 * document, its source code ids and its flagged items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.Exec;
using Autodesk.iLogic.Exec.Security;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Types;
using Inventor;
using iLogic;

namespace Autodesk.iLogic.Core.Security
{
	internal class RuleSecurityCheckerImpl : RuleSecurityChecker
	{
		public RuleSecurityCheckerResult CheckRule(iLogicRule rule)
		{
			iLogicAutoRule iLogicAutoRule = rule as iLogicAutoRule;
			// Only iLogicAutoRule is handled; any other implementation throws
			// NotImplementedException.
			if (!(rule is iLogicAutoRule))
			{
				throw new NotImplementedException();
			}
			global::iLogic.RuleStorage.RuleInDocument ruleInDocument = iLogicAutoRule.RuleInDocument;
			// An empty name makes CheckAssembly report that a compile is required.
			string name = iLogicCentral.Instance.CodeTable.AssemNameForNode(ruleInDocument);
			string unsafeType = FindUnsafeType(ruleInDocument.RuleText);
			return CheckAssembly(name, unsafeType);
		}

		public RuleSecurityCheckerResult CheckExternalRule(string ruleName)
		{
			if (string.IsNullOrEmpty(ruleName))
			{
				throw new ArgumentException(ExceptionMsgs.ExternalRuleNameCannotBeEmpty, "ruleName");
			}
			LmiRuleInFile lmiRuleInFile = iLogicCentral.Instance.ExternalRules.FindOrAddRuleByPartialPath(ruleName, null, iLogicCentral.Instance.InventorServerObject);
			// A rule that cannot be found by its partial path throws, instead of returning a
			// result.
			if (lmiRuleInFile == null)
			{
				throw new InvalidOperationException(ExternalRuleManager.CannotFindRuleFileMessage("CheckExternalRule", ruleName));
			}
			string assemblyName = lmiRuleInFile.AssemblyName;
			string unsafeType = FindUnsafeType(lmiRuleInFile.RuleText);
			return CheckAssembly(assemblyName, unsafeType);
		}

		private string FindUnsafeType(string ruleText)
		{
			return RuleSourceSafety.FindUnsafeType(new string[]
			{
				ruleText
			});
		}

		private RuleSecurityCheckerResult CheckAssembly(string assemblyName, string unsafeType)
		{
			// The checks run in this order: no name means compile required; a name without a table
			// entry throws; an entry whose file is missing means compile required; security mode
			// Off means no issues; otherwise the assembly is scanned.
			if (string.IsNullOrEmpty(assemblyName))
			{
				return RuleSecurityCheckerResultImpl.CreateWithCompileRequired();
			}
			string path;
			if (!AssemblyLocationTable.TryGetEntry(assemblyName, out path) || string.IsNullOrEmpty(path))
			{
				throw new InvalidOperationException("Cannot find assembly in location table");
			}
			if (!File.Exists(path))
			{
				return RuleSecurityCheckerResultImpl.CreateWithCompileRequired();
			}
			// Turning security off skips only the scan, and only after a compiled assembly has
			// been confirmed on disk.
			if (Autodesk.iLogic.Common.Configuration.SecurityModeSite.Mode == Autodesk.iLogic.Common.Configuration.ResolvedSecurityMode.Off)
			{
				return RuleSecurityCheckerResultImpl.CreateWithNoIssues();
			}
			HashSet<string> hashSet = RuleCodeChecker.Check(path, unsafeType, null);
			// Reaching this point means an assembly exists, so CompileRequired is false and the
			// scan's items are copied into a list.
			return new RuleSecurityCheckerResultImpl(false, hashSet.ToList<string>());
		}
	}

	internal class RuleSecurityCheckerResultImpl : RuleSecurityCheckerResult
	{
		public bool CompileRequired { get; }

		public IList<string> SecurityIssues { get; }

		internal RuleSecurityCheckerResultImpl(bool compileRequired, IList<string> items)
		{
			this.CompileRequired = compileRequired;
			this.SecurityIssues = items;
		}

		/// <summary>
		/// The issue list is empty rather than null, so callers can enumerate it without a check.
		/// </summary>
		internal static RuleSecurityCheckerResultImpl CreateWithCompileRequired()
		{
			return new RuleSecurityCheckerResultImpl(true, new List<string>());
		}

		internal static RuleSecurityCheckerResultImpl CreateWithNoIssues()
		{
			return new RuleSecurityCheckerResultImpl(false, new List<string>());
		}
	}

	public class RuleWithUnsafeItems
	{
		public RuleReference Rule { get; private set; }

		public string SourceCodeId { get; private set; }

		public string ContentBoundSourceCodeId { get; private set; }

		public Document Document { get; private set; }

		public HashSet<string> UnsafeItems { get; private set; }

		public bool PreliminaryOnly { get; private set; }

		public bool IsFromUntrustedSource { get; private set; }

		public bool RefusalOnly { get; private set; }

		public IList<string> RemoteAssemblyOriginDetails { get; private set; }

		public bool RuleIsExternal
		{
			// Whether the rule is external comes from the type of its reference alone.
			get { return this.Rule is ExternalRuleReference; }
		}

		public RuleWithUnsafeItems(RuleReference rule, Document document, string sourceCodeId, string contentBoundSourceCodeId,
			HashSet<string> unsafeItems, bool preliminaryOnly, bool isFromUntrustedSource, bool refusalOnly = false,
			IList<string> remoteAssemblyOriginDetails = null)
		{
			this.Rule = rule;
			this.Document = document;
			this.SourceCodeId = sourceCodeId;
			// When no content-bound id is given, it falls back to the source code id.
			this.ContentBoundSourceCodeId = contentBoundSourceCodeId ?? sourceCodeId;
			this.UnsafeItems = unsafeItems;
			this.PreliminaryOnly = preliminaryOnly;
			this.IsFromUntrustedSource = isFromUntrustedSource;
			this.RefusalOnly = refusalOnly;
			this.RemoteAssemblyOriginDetails = remoteAssemblyOriginDetails;
		}
	}
}
