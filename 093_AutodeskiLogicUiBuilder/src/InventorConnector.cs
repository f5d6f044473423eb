/*
 * Declares the public contract through which the UI builder reads and writes document parameters
 * and iProperties, runs document and external rules, and shows or closes forms. It has no
 * implementation, so all behaviour comes from the implementing class. Several lookups return
 * ValueWithOverride results. GetInternalPropertyName turns set and property names into the
 * identifier that SetPropertyValue and SetValues take.
 */
using Autodesk.iLogic.UiBuilderCore.Data;
using Autodesk.iLogic.UiBuilderCore.Storage;
using System;
using System.Collections;
using System.Collections.Generic;
using Inv = Autodesk.iLogic.Common;

namespace Autodesk.iLogic.UiBuilder
{
   /// <summary>
   /// This enum is internal while the interface below is public, so C# does not let it appear in
   /// any of the interface's member signatures.
   /// </summary>
   internal enum InventorSourceEnum { Parameters, Rules, iProperties }
   public interface InventorConnector
   {
      public bool UpdateAfterChange { get; set; }
      public void Update();
      public bool DocumentIsClosing { get; set; }
      public bool DocumentIsOpen { get; }
      public bool EnablePositionAndSizeSaving { get; set; }
      public UiStorage EnsureStorageConnection(UiStorage storage);
      public bool GetEnablingParameterValue(string paramName);
      public ICollection<string> GetMultiValueList(string paramName);
      /// <summary>
      /// The list is untyped and the result is object, so callers must cast the result back to the
      /// element type the list holds.
      /// </summary>
      public object FindValueInList(string paramName, ICollection list, bool isOverridden);
      public bool ParameterExists(string paramName);
      /// <summary>
      /// Each of the three Get...Value lookups returns its value wrapped with override information
      /// rather than a bare value.
      /// </summary>
      public ValueWithOverride<string> GetParameterValue(string paramName);
      public ValueWithOverride<double> GetParameterDoubleValue(string paramName);
      public void SetParameterValue(string paramName, string paramValue);
      /// <summary>
      /// Parameters arrive as name and string pairs, while iProperties arrive as identifier and
      /// object pairs built with GetInternalPropertyName.
      /// </summary>
      public void SetValues(IEnumerable<KeyValuePair<string, string>> parameters, IEnumerable<KeyValuePair<iPropertyIdentifier, object>> iProperties);
      public string ObserverOverrideValue { get; }
      public List<string> GetEnablingParameterNames(string excludeName);
      public List<string> TextParameterNames { get; }
      public bool ParameterExpressionIsValid(string paramName, string paramValue);
      public bool IsOverrideValue(string value);
      public bool RuleExists(string ruleName);
      public int RunRule(string ruleName);
      public bool ExternalRuleExists(string relativePath);
      public int RunExternalRule(string relativePath);
      public void ShowForm(String formName, bool isGlobal);
      public void CloseForm(FormSpecification formSpec);
      public void CloseAllForms();
      public IList<Parameter> GetParameters(ParameterGroupEnum group);
      public IList<iLogicRule> Rules { get; }
      public IList<iLogicExternalRule> ExternalRules { get; }
      public bool RuleIsCodeblocks(string ruleName);
      public IList<iProperty> GetProperties(iPropertySetEnum set);
      /// <summary>
      /// Converts the same set and property name strings that PropertyExists and GetPropertyValue
      /// take into the identifier that the setters need.
      /// </summary>
      public iPropertyIdentifier GetInternalPropertyName(string setName, string propertyName);
      public bool PropertyExists(string setName, string propertyName);
      public ValueWithOverride<object> GetPropertyValue(string setName, string propertyName);
      /// <summary>
      /// The value is declared nullable, so callers may pass null.
      /// </summary>
      public void SetPropertyValue(iPropertyIdentifier id, object? value);
      public DateTime UndefinedDateValue { get;}
      /// <summary>
      /// Enter returns a bool, and the matching Exit takes a runRules flag that controls rule
      /// running on leaving the mode.
      /// </summary>
      public bool EnterDelayedRuleRunningMode();
      public void ExitDelayedRuleRunningMode(bool runRules);
      public bool IsActiveDarkTheme();
   }
}
