/*
 * Exposes iLogic to outside callers by wrapping the iLogicCentral object captured in the
 * constructor and forwarding rule, parameter, option and naming requests to storage, runner,
 * compiler and utility helpers. Adding a rule goes through one shared routine that makes the name
 * unique, calls an adder delegate and then refreshes the rules browser. Running a rule builds an
 * InProcessRuleRunner for each call. The parameter and rule enumerables create fresh enumerators
 * that walk the document's parameter collection or rule list. NamedEntitiesImplementation answers
 * entity-name queries from stored name attributes first and falls back to work features.
 */
using System;
using System.Reflection;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace iLogic
{
	/// <summary>
	/// The central object to interact with iLogic.
	/// </summary>
	public class iLogicExternalApi : Autodesk.iLogic.Interfaces.IiLogicAutomation
	{
		// The very first implmentation of iLogicExternalApi does not include events. It would call iLogicCentral.Instance to get the iLogicCentral object.
		// Inventor may run multiple instances. Between two instances the DllMain is not called, and iLogicCentral.Instance would return the iLogicCentral in the first instance.
		// That leads to the problem that the iLogic API would return set-value or get-value from the first instance of Inventor.
		// It is a hard problem to tackle.
		// For now we address this issue by assigning the iLogicCentral object to this m_iLogicCentral in the constructor.
		readonly Autodesk.iLogic.Core.iLogicCentral m_iLogicCentral;

		/// <summary>
		/// Read from the central object once at construction and handed to rule wrappers, rule
		/// enumerables and external rule lookup.
		/// </summary>
		readonly Inventor.InventorServerObject m_server;

		/// <summary>
		/// Shared by every multi-value set call on this instance: MultiValueSetValueOptions changes
		/// it, and both multi-value setters attach it to their MultiValueParam, so settings persist
		/// between calls.
		/// </summary>
		readonly ParamSetValueFromList m_multivalueOptions;
		readonly Autodesk.iLogic.Interfaces.iLogicFileOptions m_FileOptions;
		readonly Autodesk.iLogic.Interfaces.iLogicSecurityOptions m_SecurityOptions;
		readonly ExceptionsLogImplementation m_exceptionsLog;
		readonly Autodesk.iLogic.Core.LogWrapper.LogControlImplementation m_logControl;

		/// <summary>
		/// Not readonly because the EventTriggers getter creates it on first use.
		/// </summary>
		Autodesk.iLogic.Core.Automation.EventTriggersImplementation m_eventTriggers;

		/// <summary>
		/// m_iLogicCentral must be assigned first because every later field is built from it.
		/// m_logControl comes from the static LoggerFactory rather than from the central object.
		/// </summary>
		internal iLogicExternalApi(Autodesk.iLogic.Core.iLogicCentral iLogicCentral)
		{
			m_iLogicCentral = iLogicCentral;
			m_server = m_iLogicCentral.InventorServerObject;

			m_multivalueOptions = new ParamSetValueFromList();
			m_FileOptions = new iLogicFileOptionsImplementation(m_iLogicCentral);
			m_SecurityOptions = new Autodesk.iLogic.Core.Automation.iLogicSecurityOptionsImplementation(m_iLogicCentral);

            m_exceptionsLog = new ExceptionsLogImplementation(m_iLogicCentral.RuleExceptionsLog);
            m_logControl = Autodesk.iLogic.Core.LogWrapper.LoggerFactory.LogControl;
		}

		/// <summary>
		/// Both version properties read the assembly that contains this class, not the host
		/// application.
		/// </summary>
		public int InternalVersionMajor
		{
			get
			{
				return Assembly.GetExecutingAssembly().GetName().Version.Major;
			}
		}

		public int InternalVersionMinor
		{
			get
			{
				return Assembly.GetExecutingAssembly().GetName().Version.Minor;
			}
		}

		/// <summary>
		/// Uses AddRuleAndRun as the adder and keeps the default throwOnFailure of false, so a
		/// failed add returns null instead of throwing.
		/// </summary>
		public Autodesk.iLogic.Interfaces.iLogicRule AddRule(Inventor.Document doc, string ruleName, string ruleText)
		{
			return AddRuleImplementation(doc, ruleName, ruleText, AddRuleAndRun);
		}

		/// <summary>
		/// Unlike AddRule, this method does not run the rule, and it throws an exception if the rule could not be added.
		/// </summary>
		public Autodesk.iLogic.Interfaces.iLogicRule AddRuleWithoutRunning(Inventor.Document doc, string ruleName, string ruleText)
		{
			return AddRuleImplementation(doc, ruleName, ruleText, AddRuleOnly, true);
		}

		/// <summary>
		/// EnsureUniqueName may change the requested name, so the returned rule can carry a
		/// different name from ruleName. A null result from the adder means failure: it throws when
		/// throwOnFailure is set and returns null otherwise. The rules browser is refreshed only
		/// after a successful add.
		/// </summary>
		private Autodesk.iLogic.Interfaces.iLogicRule AddRuleImplementation(
			Inventor.Document doc, 
			string ruleName, string ruleText, 
			Func<Inventor.Document, string, string, iLogic.RuleStorage.RuleInDocument> adder,
			bool throwOnFailure = false)
		{
			iLogic.RuleStorage.DocumentRuleList ruleList = new iLogic.RuleStorage.DocumentRuleList(doc);
			ruleName = ruleList.EnsureUniqueName(ruleName);

			iLogic.RuleStorage.RuleInDocument addedRule = adder(doc, ruleName, ruleText);
			if (addedRule == null)
			{
				if (throwOnFailure)
				{
					throw new InvalidOperationException(string.Format(Autodesk.iLogic.Core.Resources.ExceptionMsgs.FailedToAddRule, ruleName));
				}
				return null;
			}
			// Refreshes the rules browser for this document so the new rule shows in the UI.
			m_iLogicCentral.Addin.RulesBrowserUpdate(doc, true);

			return new iLogicAutoRule(addedRule, doc, m_server);
		}

		/// <summary>
		/// Builds default RuleOptions and delegates to DocumentRuleListUtil.AddRule. Its return
		/// value is checked for null by AddRuleImplementation.
		/// </summary>
		private iLogic.RuleStorage.RuleInDocument AddRuleAndRun(Inventor.Document doc, string ruleName, string ruleText)
		{
			RuleOptions ruleOptions = new RuleOptions();

			return iLogic.RuleStorage.DocumentRuleListUtil.AddRule(doc, ruleName, false, ruleText, ruleOptions, true, null);
		}

		/// <summary>
		/// Same shape as AddRuleAndRun, but calls AddRuleWithoutRunning.
		/// </summary>
		private iLogic.RuleStorage.RuleInDocument AddRuleOnly(Inventor.Document doc, string ruleName, string ruleText)
		{
			RuleOptions ruleOptions = new RuleOptions();

			return iLogic.RuleStorage.DocumentRuleListUtil.AddRuleWithoutRunning(doc, ruleName, ruleText, string.Empty, ruleOptions, true);
		}


		/// <summary>
		/// Delete a rule from a document. It returns 0 if rule is found and deleted, -1 otherwise.
		/// </summary>
		/// <param name="doc">Inventor document containining the rule.</param>
		/// <param name="ruleName">Name of the rule to be deleted.</param>
		public int DeleteRule(Inventor.Document doc, string ruleName)
		{
			// A fresh rule list is read from the document on each call. A missing name returns -1
			// before anything is deleted or refreshed.
			iLogic.RuleStorage.DocumentRuleList ruleList = new iLogic.RuleStorage.DocumentRuleList(doc);
			iLogic.RuleStorage.RuleInDocument rule = ruleList.GetRuleByName(ruleName);
			if (rule == null)
			{
				return -1;
			}
			iLogic.RuleStorage.DocumentRuleListUtil.DeleteRule(rule, ruleList, doc, false);

			m_iLogicCentral.Addin.RulesBrowserUpdate(doc, true);
			return 0;
		}

		/// <summary>
		/// Forwards with null arguments. The integer result comes unchanged from the runner.
		/// </summary>
		public int RunRule(Inventor.Document doc, string ruleName)
		{
			return RunRuleWithArguments(doc, ruleName, null);
		}

		public int RunRuleWithArguments(Inventor.Document doc, string ruleName, Inventor.NameValueMap ruleArguments)
		{
			// A new runner is created per call. Its constructor caches the client-operation events
			// of the central's server object.
			InProcessRuleRunner runner = new InProcessRuleRunner(m_iLogicCentral);
			return runner.RunRule(doc, ruleName, false, ruleArguments);
		}

		/// <summary>
		/// Same path as RunRule, except the runner receives true for the external flag.
		/// </summary>
		public int RunExternalRule(Inventor.Document doc, string ruleName)
		{
			return RunExternalRuleWithArguments(doc, ruleName, null);
		}

		public int RunExternalRuleWithArguments(Inventor.Document doc, string ruleName, Inventor.NameValueMap ruleArguments)
		{
			InProcessRuleRunner runner = new InProcessRuleRunner(m_iLogicCentral);
			return runner.RunRule(doc, ruleName, true, ruleArguments);
		}

		public int RunRuleDirect(Autodesk.iLogic.Interfaces.iLogicRule rule)
		{
			return RunRuleDirectWithArguments(rule, null);
		}

		/// <summary>
		/// The cast requires an iLogicAutoRule, such as the objects returned by AddRule, GetRule or
		/// the rule enumerator. Any other implementation of the interface causes an
		/// InvalidCastException.
		/// </summary>
		public int RunRuleDirectWithArguments(Autodesk.iLogic.Interfaces.iLogicRule rule, Inventor.NameValueMap ruleArguments)
		{
			return ((iLogicAutoRule)rule).RunFromAuto(m_iLogicCentral, ruleArguments);
		}

		public object get_ParamValue(Inventor.Document doc, string paramName)
		{
			// DoubleForEquals values are unwrapped to their Value, so callers receive a plain
			// number rather than the wrapper.
			ParamDynamic paramDynamic = new ParamDynamic(doc, true);
			object value = paramDynamic[paramName];
			if (value is Autodesk.iLogic.Interfaces.DoubleForEquals) value = ((Autodesk.iLogic.Interfaces.DoubleForEquals)value).Value;
			return value;
		}

		public void set_ParamValue(Inventor.Document doc, string paramName, object value)
		{
			// Assigning through the ParamDynamic indexer performs the set.
			ParamDynamic paramDynamic = new ParamDynamic(doc, true);
			paramDynamic[paramName] = value;
		}

		public object get_ParamValueInComponent(Inventor.Document doc, string componentOrDocName, string paramName)
		{
			ParamDynamic paramDynamic = new ParamDynamic(doc, true);
			// Uses the two-key indexer so the parameter is looked up in the named component or
			// document. The result is unwrapped the same way as in get_ParamValue.
			object value = paramDynamic[componentOrDocName, paramName];
			if (value is Autodesk.iLogic.Interfaces.DoubleForEquals) value = ((Autodesk.iLogic.Interfaces.DoubleForEquals)value).Value;
			return value;
		}

		public void set_ParamValueInComponent(Inventor.Document doc, string componentOrDocName, string paramName, object value)
		{
			ParamDynamic paramDynamic = new ParamDynamic(doc, true);
			paramDynamic[componentOrDocName, paramName] = value;
		}

		public System.Collections.IEnumerable get_Rules(Inventor.Document doc)
		{
			iLogic.RuleStorage.DocumentRuleList ruleList = new iLogic.RuleStorage.DocumentRuleList(doc);
			// A document without rules yields null rather than an empty enumerable, so callers
			// must check for null before iterating.
			if (!ruleList.HasRules)
			{
				return null;
			}
			else
			{
				return new RuleEnumerable(ruleList, m_server);
			}
		}

		/// <summary>
		/// The getter works with any iLogicParameter. The setter casts to iLogicAutoParameter and
		/// so only accepts that concrete type.
		/// </summary>
		public object get_ParamValueDirect(Autodesk.iLogic.Interfaces.iLogicParameter param)
		{
			return param.Value;
		}

		public void set_ParamValueDirect(Autodesk.iLogic.Interfaces.iLogicParameter param, object value)
		{
			((iLogicAutoParameter)param).SetValue(value);
		}

		public Autodesk.iLogic.Interfaces.iLogicRule GetRule(Inventor.Document doc, string ruleName)
		{
			// Returns null when no rule has that name, and otherwise a new wrapper around the
			// stored rule.
			iLogic.RuleStorage.DocumentRuleList ruleList = new iLogic.RuleStorage.DocumentRuleList(doc);
			iLogic.RuleStorage.RuleInDocument rule = ruleList.GetRuleByName(ruleName);
			if (rule == null)
			{
				return null;
			}
			else
			{
				return new iLogicAutoRule(rule, doc, m_server);
			}
		}

		public System.Collections.IEnumerable get_Params(Inventor.Document doc)
		{
			// Parameters are not read here. Each enumerator fetches them from the document when it
			// is created.
			return new iLogicParamEnumerable(doc);
		}

		public Autodesk.iLogic.Interfaces.iLogicParameter GetParam(Inventor.Document doc, string paramName)
		{
			// Returns null when the document has no parameter of that name.
			Inventor.Parameter param = CadDocUtil.DocGetParam(doc, paramName);
			//Note: iLogicParameter allows null. It makes programmers easier in the case param is not found (because there is no need to check null).
			if (param == null)
			{
				return null;
			}
			else
			{
				return new iLogicAutoParameter(param);
			}
		}

		public void MultiValueSetValueOptions(bool doSetValue, int DefaultIndex, string numericCompare)
		{
			// Only these two values go into the shared options object. They affect later calls to
			// set_ParamMultiValues and set_InventorParamMultiValues.
			m_multivalueOptions.DoSetValue = doSetValue;
			m_multivalueOptions.DefaultIndex = DefaultIndex;
		}

		public string [] get_ParamMultiValues(Inventor.Document doc, string paramName)
		{
			MultiValueParam multiVal = new MultiValueParam(doc);
			// Converts the ArrayList from MultiValueParam into a string array.
			return StringArrayUtil.ArrayList_ToStringArray(multiVal.get_List(paramName));
		}

		public void set_ParamMultiValues(Inventor.Document doc, string paramName, string [] value)
		{
			MultiValueParam multiVal = new MultiValueParam(doc);
			multiVal.ValueOptionsSettings = m_multivalueOptions;
			// The string array is converted to an ArrayList before being handed to MultiValueParam
			// along with the shared options.
			ArrayList converted = StringArrayUtil.StringArray_ToArrayList(value);
			multiVal.set_List(paramName, converted);
		}

		public string [] get_InventorParamMultiValues(Inventor.Parameter param)
		{
			return CadExpressionList.GetExpressionList(param);
		}

		public void set_InventorParamMultiValues(Inventor.Parameter param, string [] value)
		{
			// An empty array clears an existing expression list and returns without touching the
			// options or the document.
			if (value.Length == 0)
			{
				if (param.ExpressionList != null)
				{
					param.ExpressionList.ClearAll();
				}
				return;
			}

			// A parameter in error health is left unchanged, and no exception is raised.
			if (param.HealthStatus == Inventor.HealthStatusEnum.kInErrorHealth)
			{
				return;
			}
			// The owning document is found from the parameter itself because MultiValueParam is
			// built per document.
			Inventor.Document doc = CadDocUtil.ParamGetDoc(param);
			MultiValueParam multiVal = new MultiValueParam(doc);
			multiVal.ValueOptionsSettings = m_multivalueOptions;
			multiVal.SetListToParam(param, value, doc);
		}

		/// <summary>
		/// Pass-through to the central object's flag, so it is shared with everything else that
		/// uses that object.
		/// </summary>
		public bool CallingFromOutside
		{
			get
			{
				return m_iLogicCentral.CallingFromOutside;
			}
			set
			{
				m_iLogicCentral.CallingFromOutside = value;
			}
		}

		/// <summary>
		/// Differs from DeleteAllRulesInDocument only in the boolean passed to RuleDeleter. Both
		/// refresh the rules browser afterwards.
		/// </summary>
		public void DeleteAllRules(Inventor.Document doc)
		{
			iLogic.RuleStorage.RuleDeleter.DeleteAllRules(doc, m_iLogicCentral, true);
			m_iLogicCentral.Addin.RulesBrowserUpdate(doc, true);
		}

		public void DeleteAllRulesInDocument(Inventor.Document doc)
		{
			iLogic.RuleStorage.RuleDeleter.DeleteAllRules(doc, m_iLogicCentral, false);
			m_iLogicCentral.Addin.RulesBrowserUpdate(doc, true);
		}

		public void DeleteAlliLogicObjects(Inventor.Document doc)
		{
			// Runs exactly the same deletion as DeleteAllRules.
			DeleteAllRules(doc);
		}

		/// <summary>
		///  Returns 0 if the parameters are successfully updated, -1 if xmlFileName does not exist, and -2 if XML schema validation failed.
		/// </summary>
		public int ParametersXmlLoad(Inventor.Document doc, string xmlFileName)
		{
			return XmlParametersAuto.XmlLoad(doc, xmlFileName);
		}

		/// <summary>
		/// Returns 0 if the parameters are successfully saved, and -1 if xmlFileName points to a directory, and -2 if the specified directory does not exist.
		/// </summary>
		public int ParametersXmlSave(Inventor.Document doc, string xmlFileName, Autodesk.iLogic.Interfaces.XmlSaveOption saveOption)
		{
			return XmlParametersAuto.XmlSave(doc, xmlFileName, saveOption);
		}

		/// <summary>
		/// The getter reads only RulesDisabled, while the setter writes RulesDisabled and
		/// AutoRuleRunDisabled together. Setting false therefore also turns off automatic rule
		/// runs.
		/// </summary>
		public bool RulesEnabled
		{
			get
			{
				return !m_iLogicCentral.RulesDisabled;
			}
			set
			{
				m_iLogicCentral.RulesDisabled = !value;
				m_iLogicCentral.AutoRuleRunDisabled = !value;
			}
		}

		public bool RulesOnEventsEnabled
		{
			get
			{
				return m_iLogicCentral.CommonSettings.RulesOnEventsEnabled;
			}
			set
			{
				m_iLogicCentral.CommonSettings.RulesOnEventsEnabled = value;
			}
		}

		/// <summary>
		/// Both delayed-mode methods delegate to the central object's DelayedRuleRunner, so the
		/// mode is shared by all users of that object.
		/// </summary>
		public void EnterDelayedRuleRunningMode()
		{
			m_iLogicCentral.DelayedRuleRunner.EnterDelayedRuleRunningMode();
		}

		/// <summary>
		/// Exit delayed rule running mode.
		/// </summary>
		/// <param name="RunRules">If true, run all the rule trigger events. If false, simply exit delayed rule running mode.</param>
		public void ExitDelayedRuleRunningMode(bool RunRules)
		{
			m_iLogicCentral.DelayedRuleRunner.ExitDelayedRuleRunningMode(RunRules);
		}

		public Autodesk.iLogic.Interfaces.NamedEntities GetNamedEntities(Inventor.Document document)
		{
			// Only part, assembly and drawing documents are accepted. Any other document type
			// throws NotImplementedException.
			switch (document.DocumentType)
			{
				case Inventor.DocumentTypeEnum.kPartDocumentObject:
				case Inventor.DocumentTypeEnum.kAssemblyDocumentObject:
				case Inventor.DocumentTypeEnum.kDrawingDocumentObject:
					break;
				default:
					throw new NotImplementedException();
			}

			return new NamedEntitiesImplementation(document);
		}

		public Autodesk.iLogic.Interfaces.RuleRunningOrder GetRuleRunningOrderOption(Inventor.Document document)
		{
			// Maps the stored browser-order preference: true gives Dependent and false gives
			// Sequential.
			if (!new Autodesk.iLogic.Core.RuleStorage.DocumentRuleOptions(document).PreferRunningInBrowserOrder)
			{
				return Autodesk.iLogic.Interfaces.RuleRunningOrder.Sequential;
			}
			else
			{
				return Autodesk.iLogic.Interfaces.RuleRunningOrder.Dependent;
			}
		}

		public void SetRuleRunningOrderOption(Inventor.Document document, Autodesk.iLogic.Interfaces.RuleRunningOrder order)
		{
			// The inverse of the getter: Dependent stores true, and any other order stores false.
			bool preferOrder = order == Autodesk.iLogic.Interfaces.RuleRunningOrder.Dependent;
			Autodesk.iLogic.Core.RuleStorage.BrowserOrderRuleOptionSetter.SetPreferRunningInBrowserOrder(document, preferOrder);
		}

		public Autodesk.iLogic.Interfaces.CompileResult CompileRule(Inventor.Document doc, string ruleName)
		{
			// Throws InvalidOperationException, naming the method, the rule and the document
			// display name, when the rule is not found.
			iLogic.RuleStorage.DocumentRuleList ruleList = new iLogic.RuleStorage.DocumentRuleList(doc);
			iLogic.RuleStorage.RuleInDocument rule = ruleList.GetRuleByName(ruleName);
			if (rule == null)
			{
				throw new InvalidOperationException(
					string.Format(Autodesk.iLogic.Core.Resources.ExceptionMsgs.RunRuleCannotFindTheRuleInDocument,
						"CompileRule", ruleName, CadDocUtil.DisplayNameExt(doc)));
			}

			// The above two lines retrieves a copy of the rule. But its text might be different from the one in the browser. Below fixes the issue.
			Autodesk.iLogic.Core.RuleInBrowserEventArgs browserData = 
				Autodesk.iLogic.Core.IlogicBrowserRuleDataEvents.GetRuleInBrowser(doc, rule);
			// The as-cast yields null when the browser holds no rule of this type, in which case
			// the stored copy is compiled instead.
			iLogic.RuleStorage.RuleInDocument ruleInBrowser = browserData.RuleFromBrowser as iLogic.RuleStorage.RuleInDocument;
			if (ruleInBrowser != null)
			{
				rule = ruleInBrowser;
			}

			// The compiler is bound to this document. CompileExternalRule passes null because
			// external rules belong to no document.
			Autodesk.iLogic.Core.RuleProcessing.ExplicitRuleCompiler compiler = new Autodesk.iLogic.Core.RuleProcessing.ExplicitRuleCompiler(doc);
			return compiler.CompileRule(rule);
		}

		public Autodesk.iLogic.Interfaces.CompileResult CompileExternalRule(string ruleName)
		{
			// Null and empty names are both rejected before any lookup.
			if (string.IsNullOrEmpty(ruleName))
			{
				throw new ArgumentException(Autodesk.iLogic.Core.Resources.ExceptionMsgs.ExternalRuleNameCannotBeEmpty, nameof(ruleName));
			}

			// Looks up the rule by partial path with a null second argument. A null result becomes
			// InvalidOperationException.
			LmiRuleInFile rule = m_iLogicCentral.ExternalRules.FindOrAddRuleByPartialPath(ruleName, null, m_server);
			if (rule == null)
			{
				throw new InvalidOperationException(ExternalRuleManager.CannotFindRuleFileMessage("CompileExternalRule", ruleName));
			}

			Autodesk.iLogic.Core.RuleProcessing.ExplicitRuleCompiler compiler = new Autodesk.iLogic.Core.RuleProcessing.ExplicitRuleCompiler(null);
			return compiler.CompileRule(rule);
		}

		public bool InDelayedRuleRunningMode
		{
			get
			{
				return m_iLogicCentral.DelayedRuleRunner.InDelayedRuleRunningMode;
			}
		}

		/// <summary>
		/// FileOptions, RuleExceptionsLog and LogControl return the objects built in the
		/// constructor, so each call yields the same instance.
		/// </summary>
		public Autodesk.iLogic.Interfaces.iLogicFileOptions FileOptions
		{
			get
			{
				return m_FileOptions;
			}
		}

		public Autodesk.iLogic.Interfaces.ExceptionsLog RuleExceptionsLog
		{
			get
			{
				return m_exceptionsLog;
			}
		}

		public Autodesk.iLogic.Interfaces.LogControl LogControl
		{
			get
			{
				return m_logControl;
			}
		}

		/// <summary>
		/// Pass-through to the central object's silent-operation flag.
		/// </summary>
		public bool SilentOperation
		{
			get
			{
				return m_iLogicCentral.iLogicSilentOperation;
			}
			set
			{
				m_iLogicCentral.iLogicSilentOperation = value;
			}
		}

		public Autodesk.iLogic.Interfaces.ExcelEngine ExcelEngine
		{
			get
			{
				// GetEngineSelection returns a tuple, and only its first item is reported.
				return Autodesk.iLogic.Core.ExcelInterface.EngineChooser.GetEngineSelection().Item1;
			}
			set
			{
				// The integer value is clamped to 1 through 3 before selection, e.g. 0 becomes 1,
				// 5 becomes 3 and 2 stays 2.
				int ivalue = (int)value;
				if (ivalue < 1) ivalue = 1;
				if (ivalue > 3) ivalue = 3;
				Autodesk.iLogic.Core.ExcelInterface.EngineChooser.SelectEngine((Autodesk.iLogic.Interfaces.ExcelEngine)ivalue);
			}
		}

		/// <summary>
		/// Event Triggers
		/// </summary>
		public Autodesk.iLogic.Interfaces.EventTriggers EventTriggers
		{
			get
			{
				// Created on first access and then reused, so every caller shares one
				// EventTriggersImplementation.
				if (m_eventTriggers == null)
				{
					m_eventTriggers = new Autodesk.iLogic.Core.Automation.EventTriggersImplementation(m_iLogicCentral);
				}
				return m_eventTriggers;
			}
		}

		public Autodesk.iLogic.Interfaces.iLogicSecurityOptions SecurityOptions
		{
			get
			{
				return m_SecurityOptions;
			}
		}
	}

	/// <summary>
	/// iLogicParamEnumerable is a COM visible class for implmenting an iLogic param enumerable.
	/// </summary>
	[Serializable, System.Runtime.InteropServices.ComVisible(true)]
	public class iLogicParamEnumerable : IEnumerable
	{
		/// <summary>
		/// Only the document is kept. Each GetEnumerator call starts a new enumerator, so the
		/// enumerable can be iterated more than once.
		/// </summary>
		private Inventor.Document m_doc;

		internal iLogicParamEnumerable(Inventor.Document doc)
		{
			this.m_doc = doc;
		}

		public IEnumerator GetEnumerator()
		{
			return new iLogicParamEnumerator(m_doc);
		}
	}

	/// <summary>
	/// iLogicParamEnumerator is a COM visible class for implmenting an iLogic param enumerator.
	/// </summary>
	[Serializable, System.Runtime.InteropServices.ComVisible(true)]
	public class iLogicParamEnumerator : IEnumerator
	{
		/// <summary>
		/// Zero-based position. Inventor's Parameters collection is indexed from 1, so reads use
		/// m_curIndex + 1.
		/// </summary>
		private int m_curIndex = -1;
		private Inventor.Document m_doc;
		private Inventor.Parameters m_params = null;

		public iLogicParamEnumerator(Inventor.Document doc)
		{
			m_doc = doc;
			// The parameter collection is fetched once here. A null result makes MoveNext return
			// false on the first call.
			m_params = CadDocUtil.DocGetParams(doc);
			m_curIndex = -1;
		}

		public object Current
		{
			get
			{
				// Returns null past the end. Otherwise the zero-based index is shifted to a
				// one-based item, e.g. index 0 reads m_params[1].
				if (m_params == null || m_curIndex >= m_params.Count)
				{
					return null;
				}
				else
				{
					return new iLogicAutoParameter(m_params[m_curIndex + 1]);
				}
			}
		}

		/// <summary>
		/// Advances past parameters whose data type is missing. With three parameters where the
		/// second is missing, successive calls return true at index 0, true at index 2, then false.
		/// </summary>
		public bool MoveNext()
		{
			while (true)
			{
				m_curIndex++;
				if (m_params == null) break;
				if (m_curIndex >= m_params.Count)
				{
					return false; //nothing more to iterate
				}
				var paramType = ParamUtil.GetDataType(m_params[m_curIndex + 1]);
				// The data type and the enum constant are compared through their integer values.
				if ((int)paramType == (int)Inventor.ParameterTypeEnum.kMissingDataType) continue; //skip
				return true;
			}
			return false;
		}

		public void Reset()
		{
			// Returns to the before-first position. The parameter collection is not fetched again.
			m_curIndex = -1;
		}
	}

	internal partial class InProcessRuleRunner
	{
		/// <summary>
		/// Both fields are set once in the constructor. The events object comes from the central's
		/// server object.
		/// </summary>
		private readonly Autodesk.iLogic.Core.iLogicCentral _iLogicCentral;
		private readonly Inventor.ClientOperationEvents _operationEvents;

		/// <summary>
		/// OnClientOperation only acts on operations whose client id and operation name equal these
		/// two values.
		/// </summary>
		private const string ClientId = "iLogic";
		private const string OperationName = "RunRule";

		/// <summary>
		/// Keys into the operation's context map: four inputs are read and ResultKey receives the
		/// rule's return value.
		/// </summary>
		private const string DocumentKey = "Document";
		private const string RuleNameKey = "RuleName";
		private const string IsExternalKey = "IsExternal";
		private const string ResultKey = "Result";
		private const string RuleArgumentsKey = "RuleArguments";

		internal InProcessRuleRunner(Autodesk.iLogic.Core.iLogicCentral iLogicCentral)
		{
			_iLogicCentral = iLogicCentral;

			var app = _iLogicCentral.InventorServerObject;

			_operationEvents = app.ClientOperationEvents;
		}

		private int RunRuleDirectly(Inventor.Document doc, string ruleName, bool isExternal, Inventor.NameValueMap ruleArguments)
		{
			// A new LowLevelInRule is bound to the document for each run. The isExternal flag
			// chooses between its external and document rule calls, and the integer result is
			// returned unchanged.
			var rt = new LowLevelInRule(doc, _iLogicCentral);

			int result = 0;
			if (isExternal)
			{
				result = rt.RunExternalRule(ruleName, ruleArguments);
			}
			else
			{
				result = rt.RunRule(ruleName, ruleArguments);
			}

			return result;
		}

		private void OnClientOperation(string clientId, string operationName, Inventor.EventTimingEnum beforeOrAfter, Inventor.NameValueMap context, out Inventor.HandlingCodeEnum handlingCode)
		{
			// The handling code stays kEventNotHandled even after a rule runs here.
			handlingCode = Inventor.HandlingCodeEnum.kEventNotHandled;

			// Only the after timing of the matching client and operation triggers a run. Every
			// other notification is ignored.
			if (beforeOrAfter == Inventor.EventTimingEnum.kAfter && clientId == ClientId && operationName == OperationName)
			{
				// The as-casts yield null for absent or wrongly typed entries. Convert.ToBoolean
				// turns a missing flag into false, so the rule is treated as a document rule.
				Inventor.Document doc = context.Value[DocumentKey] as Inventor.Document;
				string ruleName = context.Value[RuleNameKey] as string;
				bool isExternal = Convert.ToBoolean(context.Value[IsExternalKey]);
				Inventor.NameValueMap ruleArguments = context.Value[RuleArgumentsKey] as Inventor.NameValueMap;

				var result = RunRuleDirectly(doc, ruleName, isExternal, ruleArguments);

				// The run's result is written back into the same context map under ResultKey.
				context.Value[ResultKey] = result;
			}
		}
	}

	/// <summary>
	/// A class provides explicit control over entity naming/selection. The attributes are stored in the file and would not be lost after document save-load.
	/// </summary>
	[Serializable, System.Runtime.InteropServices.ComVisible(true)]
	public class NamedEntitiesImplementation : Autodesk.iLogic.Interfaces.NamedEntities
	{
		/// <summary>
		/// Created only for part and drawing documents. For assemblies it stays null, and lookups
		/// rely on work features alone.
		/// </summary>
		[NonSerialized()]
		private readonly iLogic.EntityNameStorage.EntityNameListAttributeSet m_entityNameList;
		readonly Inventor.Document m_doc;
		readonly Inventor.DocumentTypeEnum m_docType;

		internal NamedEntitiesImplementation(Inventor.Document doc)
		{
			m_doc = doc;
			m_docType = doc.DocumentType;
			if (m_docType == Inventor.DocumentTypeEnum.kPartDocumentObject || m_docType == Inventor.DocumentTypeEnum.kDrawingDocumentObject)
			{
				// The application is taken from the static iLogicCentral.Instance.
				m_entityNameList = new iLogic.EntityNameStorage.EntityNameListAttributeSet(doc, Autodesk.iLogic.Core.iLogicCentral.Instance.Application, null);
			}
		}

		public Inventor.NameValueMap Entities
		{
			// Parts yield their attribute names followed by work planes, axes and points.
			// Assemblies yield only work features. Drawings yield only attribute names. The list
			// is converted into a NameValueMap keyed by name.
			get
			{
				List<NamedEntity> namedEntities = null;
				if (m_entityNameList != null)
				{
					namedEntities = m_entityNameList.GetNamedEntities();
				}

				if (m_docType == Inventor.DocumentTypeEnum.kAssemblyDocumentObject || m_docType == Inventor.DocumentTypeEnum.kPartDocumentObject)
				{
					Inventor.WorkPlanes wps;
					Inventor.WorkPoints wpts;
					Inventor.WorkAxes wxs;
					if (m_docType == Inventor.DocumentTypeEnum.kPartDocumentObject)
					{
						Inventor.PartComponentDefinition pDef = ((Inventor.PartDocument)m_doc).ComponentDefinition;
						wps = pDef.WorkPlanes;
						wpts = pDef.WorkPoints;
						wxs = pDef.WorkAxes;
					}
					else
					{
						Inventor.AssemblyComponentDefinition aDef = ((Inventor.AssemblyDocument)m_doc).ComponentDefinition;
						wps = aDef.WorkPlanes;
						wpts = aDef.WorkPoints;
						wxs = aDef.WorkAxes;
						// Assemblies have no attribute list, so the list is created here, sized
						// for all three work-feature collections.
						namedEntities = new List<NamedEntity>(wps.Count + wpts.Count + wxs.Count);
					}

					//add all model working features for which there are no entity name attributes
					foreach (Inventor.WorkPlane wxp in wps)
					{
						namedEntities.Add(new NamedEntity(wxp.Name, wxp));
					}
					foreach (Inventor.WorkAxis wax in wxs)
					{
						namedEntities.Add(new NamedEntity(wax.Name, wax));
					}
					foreach (Inventor.WorkPoint wpx in wpts)
					{
						namedEntities.Add(new NamedEntity(wpx.Name, wpx));
					}
				}

				// The map is created from the server object's transient objects and filled in list
				// order.
				Inventor.NameValueMap nvMap = Autodesk.iLogic.Core.iLogicCentral.Instance.InventorServerObject.TransientObjects.CreateNameValueMap();
				namedEntities.ForEach(delegate (NamedEntity ne) { nvMap.Add(ne.Name, ne.Entity); });
				return nvMap;
			}
		}

		public object FindEntity(string name)
		{
			// Throws ArgumentException where TryGetEntity would return null. With no attribute
			// list, as for assemblies, the message speaks of work features.
			object entity = TryGetEntity(name);

			if (entity == null)
			{
				string exceptionMessage = m_entityNameList == null ?
					Autodesk.iLogic.Core.Resources.ExceptionMsgs.WorkFeatureNotFoundInComponent :
					Autodesk.iLogic.Core.Resources.ExceptionMsgs.NamedEntityNotFoundInComponent;
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, exceptionMessage, "FindEntity", name, m_doc.DisplayName));
			}

			return entity;
		}

		public object TryGetEntity(string name)
		{
			// Attribute names are checked first. Only part and assembly documents fall back to a
			// work-feature lookup by name.
			object entity = m_entityNameList == null ? null : m_entityNameList.GetEntity(name);

			if (entity == null)
			{
				if (m_docType != Inventor.DocumentTypeEnum.kDrawingDocumentObject)
				{
					entity = CadWorkFeatureUtil.TryToGetWorkFeature(GetComponentDefinition(), name);
				}
			}

			return entity;
		}

		public string GetName(object entity)
		{
			// A null entity throws ArgumentException before any lookup.
			if (entity == null)
			{
				throw new ArgumentException();
			}

			string name = m_entityNameList == null ? string.Empty : m_entityNameList.GetEntityName(entity);
			
			// A non-empty attribute name takes priority over any work-feature name.
			if (name != string.Empty)
			{
				return name;
			}

            // Drawings have no component definition, so their entities without an attribute name
            // get null.
            if (m_docType == Inventor.DocumentTypeEnum.kDrawingDocumentObject)
            {
                return null;
            }

            switch (CadObjectUtil.GetObjectType(entity))
			{
				case Inventor.ObjectTypeEnum.kWorkPlaneObject:
				case Inventor.ObjectTypeEnum.kWorkAxisObject:
				case Inventor.ObjectTypeEnum.kWorkPointObject:
					// Direct work features need the component definition to build their canonical
					// name, while proxies are resolved from the entity alone. Any other object
					// type returns null.
					return CadWorkFeatureUtil.GetCanonicalName(entity, GetComponentDefinition());

				case Inventor.ObjectTypeEnum.kWorkPlaneProxyObject:
				case Inventor.ObjectTypeEnum.kWorkAxisProxyObject:
				case Inventor.ObjectTypeEnum.kWorkPointProxyObject:
					return CadWorkFeatureUtil.GetCanonicalName(entity);

				default:
					return null;
			}
		}

		public void DeleteName(object entity)
		{
			if (entity == null)
			{
				throw new ArgumentException();
			}

			// Only an entity that already has a non-empty attribute name is changed. Work-feature
			// names are left as they are.
			if (m_entityNameList != null && !string.IsNullOrEmpty(m_entityNameList.GetEntityName(entity)))
			{
				// Clearing is done by updating the entity's name to an empty string. The
				// entity-name browser is refreshed only for parts and only when the update reports
				// Changed.
				if (m_entityNameList.Update(string.Empty, entity) == iLogic.EntityNameStorage.EntityNameListAttributeSet.UpdateStatus.Changed)
				{
					if (m_docType == Inventor.DocumentTypeEnum.kPartDocumentObject)
					{
						Autodesk.iLogic.Core.iLogicCentral.Instance.Addin.EntityNameBrowserUpdate(true, false);
					}
				}
			}
		}

		public bool NameExists(string name)
		{
			// Attribute names are compared ignoring case, e.g. "Hole1" matches "hole1".
			if (m_entityNameList != null && m_entityNameList.GetNames().FindIndex(x => x.Equals(name, StringComparison.OrdinalIgnoreCase)) != -1) {
				return true;
			}

			if (m_docType == Inventor.DocumentTypeEnum.kDrawingDocumentObject)
			{
				return false;
			}

			// The name also counts as taken when a work feature of that name exists in a part or
			// assembly.
			return CadWorkFeatureUtil.TryToGetWorkFeature(GetComponentDefinition(), name) != null;
		}

		public void SetName(object entity, string name)
		{
			// A taken name is accepted only when this entity already has it, compared ignoring
			// case, and then nothing changes. Otherwise ArgumentException is thrown.
			if (NameExists(name))
			{
				if (!string.Equals(GetName(entity), name, StringComparison.OrdinalIgnoreCase))
				{
					throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
						"SetName: \"" + name + "\" - " + Autodesk.iLogic.Core.Resources.ExceptionMsgs.NameIsNotValidOrIsAlreadyUsedInThisDocument));
				}

				return;
			}

			if (m_entityNameList != null)
			{
				// Any update status other than Error counts as done. A part document also
				// refreshes the entity-name browser.
				if (m_entityNameList.Update(name, entity) != iLogic.EntityNameStorage.EntityNameListAttributeSet.UpdateStatus.Error)
				{
					if (m_docType == Inventor.DocumentTypeEnum.kPartDocumentObject)
					{
						Autodesk.iLogic.Core.iLogicCentral.Instance.Addin.EntityNameBrowserUpdate(true, false);
					}
					return;
				}
			}

			// Reached for assemblies, which have no attribute list, or when the attribute update
			// fails. Only work features and their proxies can be renamed here, and other types
			// throw NotImplementedException.
			switch (CadObjectUtil.GetObjectType(entity))
			{
				case Inventor.ObjectTypeEnum.kWorkPlaneObject:
				case Inventor.ObjectTypeEnum.kWorkPlaneProxyObject:
				case Inventor.ObjectTypeEnum.kWorkAxisObject:
				case Inventor.ObjectTypeEnum.kWorkAxisProxyObject:
				case Inventor.ObjectTypeEnum.kWorkPointObject:
				case Inventor.ObjectTypeEnum.kWorkPointProxyObject:
					((dynamic)entity).Name = name;
					break;

				default:
					throw new NotImplementedException();
			}
		}

		private Inventor.ComponentDefinition GetComponentDefinition()
		{
			// Any document that is not a part is cast as an assembly. Callers skip this method for
			// drawings.
			if (m_docType == Inventor.DocumentTypeEnum.kPartDocumentObject)
			{
				return ((Inventor.PartDocument)m_doc).ComponentDefinition;
			}
			return ((Inventor.AssemblyDocument)m_doc).ComponentDefinition;
		}
	}

	internal class NamedEntity
	{
		/// <summary>
		/// Name and entity are set only by the constructor, so each pair is fixed once built.
		/// </summary>
		public string Name { get; private set; }
		public object Entity { get; private set; }

		internal NamedEntity(string name, object entity)
		{
			Name = name;
			Entity = entity;
		}
	}

	/// <summary>
	/// RuleEnumerable is a COM visible class for implmenting an iLogic rule enumerable.
	/// </summary>
	[Serializable, System.Runtime.InteropServices.ComVisible(true)]
	public class RuleEnumerable : IEnumerable
	{
		/// <summary>
		/// Keeps the rule list and server object. Each enumerator gets the same list instance
		/// rather than a copy.
		/// </summary>
		[NonSerialized()]
		iLogic.RuleStorage.DocumentRuleList m_ruleList;
		Inventor.InventorServerObject m_app;

		internal RuleEnumerable(iLogic.RuleStorage.DocumentRuleList ruleList, Inventor.InventorServerObject app)
		{
			m_ruleList = ruleList;
			m_app = app;
		}

		public IEnumerator GetEnumerator()
		{
			return new RuleEnumerator(m_ruleList, m_app);
		}
	}

	/// <summary>
	/// RuleEnumerator is a COM visible class for implmenting an iLogic rule enumerator.
	/// </summary>
	[Serializable, System.Runtime.InteropServices.ComVisible(true)]
	public class RuleEnumerator : IEnumerator
	{
		[NonSerialized()]
		iLogic.RuleStorage.DocumentRuleList m_ruleList;
		Inventor.Document m_doc;
		Inventor.InventorServerObject m_app;
		int m_curIndex = -1;

		internal RuleEnumerator(iLogic.RuleStorage.DocumentRuleList ruleList, Inventor.InventorServerObject app)
		{
			m_ruleList = ruleList;
			// The document is taken from the rule list so each rule wrapper can be built with it.
			m_doc = ruleList.Document;
			m_app = app;
			m_curIndex = -1;
		}

		public object Current
		{
			get
			{
				// Rule list positions are zero-based here, unlike the parameter enumerator.
				// Positions before the first MoveNext or past the end give null.
				if (m_curIndex < 0 || m_curIndex >= m_ruleList.Count)
				{
					return null;
				}

				return new iLogicAutoRule(m_ruleList[m_curIndex], m_doc, m_app);
			}
		}

		public bool MoveNext()
		{
			// With two rules, successive calls return true at index 0, true at index 1, then false
			// at index 2.
			m_curIndex++;
			if (m_curIndex >= m_ruleList.Count)
			{
				return false;
			}
			return true;
		}

		public void Reset()
		{
			// Moves back to before the first rule. The same rule list is walked again.
			m_curIndex = -1;
		}
	}
}
