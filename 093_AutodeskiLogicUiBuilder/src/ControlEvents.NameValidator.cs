/*
 * Checks names typed for UI elements and returns an error message, or an empty string when the
 * name is accepted. Every name first passes a blank check. Forms and form buttons then get
 * stricter checks: no invalid file-name characters, no clash with used names or with the button
 * names in the tree, not the launcher name, and no reserved suffix. A validator built with a
 * TreeList also gathers button names from that tree; the parameterless one skips that source.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Autodesk.iLogic.UiBuilder.Resources;
using DevExpress.XtraTreeList;
using Autodesk.iLogic.UiBuilderCore.Data;

namespace Autodesk.iLogic.UiBuilder
{
	public class NameValidator
	{
		private readonly TreeList treeList;

		// Used internally to get a validator that has TreeList info about the other forms
		internal NameValidator(TreeList treeList)
		{
			this.treeList = treeList;
		}
		public NameValidator() { }

		/// <summary>
		/// Elements other than forms and form buttons only get the blank check.
		/// </summary>
		internal string ValidateName(UiElement uiSpec, string name, ICollection<string> usedNames)
		{
			string errorMessage = ValidateName(name);
			if (String.IsNullOrEmpty(errorMessage)) {
				var form = uiSpec as FormImplementation;
				var button = uiSpec as FormButtonControl;
				if (form != null || button != null) {
					errorMessage = ValidateFormName(name, button, usedNames);
				}
			}
			return errorMessage;
		}

		/// <summary>
		/// Public entry for plain form names: no button is passed, so none is left out when the
		/// tree's button names are gathered.
		/// </summary>
		public string ValidateFormName(string name, ICollection<string> usedNames)
		{
			string errorMessage = ValidateName(name);
			if (String.IsNullOrEmpty(errorMessage)) {
				errorMessage = ValidateFormName(name, null, usedNames);
			}
			return errorMessage;
		}

		private static string ValidateName(string name)
		{
			// The Trim check also rejects names made only of whitespace, such as "   ".
			if (String.IsNullOrEmpty(name) || String.IsNullOrEmpty(name.Trim())) {
				var errorMessage = UiStrings.ErrorBlankLabel;
				return errorMessage;
			}
			return string.Empty;
		}

		/// <summary>
		/// Checks run in order and the first failure wins. Callers reach this only after the blank
		/// check, so name is never null here.
		/// </summary>
		private string ValidateFormName(string name, FormButtonControl formButtonSpec, ICollection<string> usedNames)
		{
			if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) {
				return UiStrings.ErrorInvalidCharactersInFormName;
			}

			// Button names are compared ignoring case, so "OK" clashes with "ok". usedNames keeps
			// whatever comparer its own collection has.
			var buttonNames = new HashSet<string>(StringComparer.Create(CultureInfo.InvariantCulture, true));
			if (treeList != null) {
				var formSpec = new FormSpecificationFromTree(treeList);
				formSpec.FormImplementation.GetFormButtonNames(formButtonSpec, buttonNames);
			}
			if (usedNames.Contains(name) || buttonNames.Contains(name)) {
				return string.Format(CultureInfo.CurrentCulture, UiStrings.ErrorFormNameAlreadyUsed, name);
			}
			
			if(String.Equals(name, FormSpecification.LauncherUiName, StringComparison.OrdinalIgnoreCase)) {
				return string.Format(CultureInfo.CurrentCulture, UiStrings.ErrorFormNameIsReserved, name);
			}
			// Suffixes are matched ignoring case, so "Main.STATE" is rejected just like
			// "Main.state".
			const string reservedStateExt = ".state";
			if (name.EndsWith(reservedStateExt, StringComparison.OrdinalIgnoreCase)) {
				return string.Format(CultureInfo.CurrentCulture, UiStrings.ErrorFormNameCannotEndWith, reservedStateExt);
			}
			const string reservedCustomizeExt = ".customize";
			if (name.EndsWith(reservedCustomizeExt, StringComparison.OrdinalIgnoreCase)) {
				return string.Format(CultureInfo.CurrentCulture, UiStrings.ErrorFormNameCannotEndWith, reservedCustomizeExt);
			}
			return string.Empty;
		}
	}
}
