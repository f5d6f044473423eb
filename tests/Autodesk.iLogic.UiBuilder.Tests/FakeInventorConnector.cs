/*
 * Stands in for the host connection a form talks to. Parameter values are plain strings in
 * Parameters, and every write goes through SetParameterValue, so it is both stored and appended to
 * ValuesSet. Each rule run, internal or external, is appended to RulesRun and returns 0. Questions
 * about rules, expressions and whether the document is open are answered yes, while lists,
 * properties and iProperties come back empty, false or null. So the parameter dictionary and the
 * two logs are where a test sees what a form did.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.iLogic.UiBuilder;

/// <summary>
/// A document's parameters and rules as the host hands them to a form: values live in a
/// dictionary, and what the form writes or runs is recorded.
/// </summary>
internal sealed class FakeInventorConnector : InventorConnector
{
    /// <summary>
    /// Keyed by parameter name, holding the text that the form reads and that the tests compare,
    /// such as "True" or "False" for a boolean.
    /// </summary>
    public readonly Dictionary<string, string> Parameters = new Dictionary<string, string>();
    public readonly List<string> RulesRun = new List<string>();
    /// <summary>
    /// Gets one entry per SetParameterValue call, in call order, with duplicates kept, so a test
    /// can see each write as well as the final value.
    /// </summary>
    public readonly List<KeyValuePair<string, string>> ValuesSet = new List<KeyValuePair<string, string>>();

    public bool UpdateAfterChange { get; set; }
    public void Update() { }
    public bool DocumentIsClosing { get; set; }
    public bool DocumentIsOpen => true;
    public bool EnablePositionAndSizeSaving { get; set; }
    public UiStorage EnsureStorageConnection(UiStorage storage) => storage;
    /// <summary>
    /// A null name is looked up as the empty string. A parameter that is missing, or that holds
    /// anything other than exactly "False", counts as enabled, so "false" or "0" still enable.
    /// </summary>
    public bool GetEnablingParameterValue(string paramName) => !Parameters.TryGetValue(paramName ?? "", out var v) || v != "False";
    public ICollection<string> GetMultiValueList(string paramName) => new List<string>();
    public object FindValueInList(string paramName, ICollection list, bool isOverridden) => null;
    public bool ParameterExists(string paramName) => Parameters.ContainsKey(paramName);
    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for an unknown name, so a test must seed
    /// every parameter the form reads.
    /// </summary>
    public ValueWithOverride<string> GetParameterValue(string paramName) => new ValueWithOverride<string>(Parameters[paramName]);
    /// <summary>
    /// Parses the stored text with double.Parse, so a value that is not a number throws
    /// FormatException.
    /// </summary>
    public ValueWithOverride<double> GetParameterDoubleValue(string paramName) => new ValueWithOverride<double>(double.Parse(Parameters[paramName]));
    public void SetParameterValue(string paramName, string paramValue) { Parameters[paramName] = paramValue; ValuesSet.Add(new KeyValuePair<string, string>(paramName, paramValue)); }
    /// <summary>
    /// Routes each parameter pair through SetParameterValue, so bulk applies show up in ValuesSet
    /// too. The iProperties argument is not read.
    /// </summary>
    public void SetValues(IEnumerable<KeyValuePair<string, string>> parameters, IEnumerable<KeyValuePair<iPropertyIdentifier, object>> iProperties)
    {
        foreach (var pair in parameters) SetParameterValue(pair.Key, pair.Value);
    }
    public string ObserverOverrideValue => "*";
    public List<string> GetEnablingParameterNames(string excludeName) => new List<string>();
    public List<string> TextParameterNames => new List<string>();
    public bool ParameterExpressionIsValid(string paramName, string paramValue) => true;
    /// <summary>
    /// Only the exact text "*" counts as an override.
    /// </summary>
    public bool IsOverrideValue(string value) => value == ObserverOverrideValue;
    public bool RuleExists(string ruleName) => true;
    /// <summary>
    /// Internal and external runs share RulesRun, so a test sees every run in one ordered list.
    /// </summary>
    public int RunRule(string ruleName) { RulesRun.Add(ruleName); return 0; }
    public bool ExternalRuleExists(string relativePath) => true;
    public int RunExternalRule(string relativePath) { RulesRun.Add(relativePath); return 0; }
    public void ShowForm(string formName, bool isGlobal) { }
    public void CloseForm(FormSpecification formSpec) { }
    public void CloseAllForms() { }
    /// <summary>
    /// These members build a new empty list on every call, so anything added to a returned list is
    /// lost.
    /// </summary>
    public IList<Parameter> GetParameters(ParameterGroupEnum group) => new List<Parameter>();
    public IList<iLogicRule> Rules => new List<iLogicRule>();
    public IList<iLogicExternalRule> ExternalRules => new List<iLogicExternalRule>();
    public bool RuleIsCodeblocks(string ruleName) => false;
    public IList<iProperty> GetProperties(iPropertySetEnum set) => new List<iProperty>();
    public iPropertyIdentifier GetInternalPropertyName(string setName, string propertyName) => null;
    public bool PropertyExists(string setName, string propertyName) => false;
    public ValueWithOverride<object> GetPropertyValue(string setName, string propertyName) => new ValueWithOverride<object>(null);
    public void SetPropertyValue(iPropertyIdentifier id, object value) { }
    public DateTime UndefinedDateValue => DateTime.MinValue;
    public bool EnterDelayedRuleRunningMode() => false;
    public void ExitDelayedRuleRunningMode(bool runRules) { }
    public bool IsActiveDarkTheme() => false;
}
