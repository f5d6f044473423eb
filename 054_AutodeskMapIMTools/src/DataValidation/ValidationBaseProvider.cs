using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using Autodesk.Map.IM.Tools.DataValidation.BusinessClassBase;
using Autodesk.Map.IM.Tools.DataValidation.Util;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// A BroisinessBaseProvider provides <seealso cref="ValidationError">ValidationErrors</seealso>, 
	/// <seealso cref="PropertyValidationManager"/>and <seealso cref="IDataErrorInfo"/> for classes inherinting 
	/// from this class.
	/// </summary>
	[Serializable]
	public abstract class ValidationBaseProvider : ValidationBase, IDataErrorInfo, IValidationRuleProvider
	{
		/// <summary>
		/// Indicates if layer rules are already validated.
		/// </summary>
		[NonSerialized]
		protected bool layerValidated;

		protected ValidationBaseProvider()
		{
		}

		#region IDataError Members

		/// <summary>
		/// Joins the messages of every property and class result in error; the manager runs a full
		/// validation first when its flag is unset.
		/// </summary>
		public virtual string Error => ResultFormatter.GetConcatenatedErrorMessages(ValidatorResultsInError);

		/// <inheritdoc />
		public override bool IsValid
		{
			get
			{
				// Class rules run once and are not rerun until ValidateProperty clears the flag,
				// so repeated reads only query the stored results.
				if (layerValidated != false)
				{
					return PropertyValidationManager.IsValid;
				}
				PropertyValidationManager.ValidateLayerDependencies();
				layerValidated = true;
				return PropertyValidationManager.IsValid;
			}
		}

		#endregion

		#region IWPFValidable Members

		public virtual ICollection<ValidationError> ValidationErrors
		{
			get
			{
				// In changed-values mode, class rules are brought up to date here. The full list
				// comes from ValidatorResultsInError, which validates on its own when needed.
				if (AllValidationErrors == false && layerValidated == false)
				{
					PropertyValidationManager.ValidateLayerDependencies();
					layerValidated = true;
				}
				// Get all ValidationResults
				ICollection<ValidationResultInfo> tempResults;
				if (AllValidationErrors)
				{
					tempResults = PropertyValidationManager.ValidatorResultsInError;
				}
				else
				{
					tempResults = PropertyValidationManager.ValidatorResultsLayerInError;
				}
				List<ValidationError> valErrList = new List<ValidationError>(tempResults.Count);
				if (tempResults.Count > 0)
				{
					foreach (ValidationResultInfo valRulInfo in tempResults)
					{
						ValidationError valErr = new ValidationError(valRulInfo.ValidationRule, String.Empty);
						valErr.ErrorContent = valRulInfo.ErrorMessage;
						valErrList.Add(valErr);
					}
				}
				return valErrList;
			}
		}

		/// <summary>
		/// Indicates if <seealso cref="ValidationErrors"/> returns really all errors or just for changed values.
		/// </summary>
		public bool AllValidationErrors { get; set; }
		#endregion

		protected void ValidateProperty(string propertyName)
		{
			// Clearing the flag makes the next IsValid or ValidationErrors read rerun the class
			// rules, which may depend on the changed property.
			layerValidated = false;
			PropertyValidationManager.Validate(propertyName);
		}

		#region ValidationHelper

		/// <summary>
		/// Returns the concatenated validation error messages for columnName if any.
		/// </summary>
		public virtual string this[string columnName]
		{
			get
			{
				// Reads property results only, so class rule errors never show under a column
				// name. This does not trigger validation.
				var valResults = PropertyValidationManager.GetResultsInErrorForProperty(columnName);
				return ResultFormatter.GetConcatenatedErrorMessages(valResults);
			}
		}

		/// <summary>
		/// Returns all validation rules for a property.
		/// </summary>
		public ICollection<System.Windows.Controls.ValidationRule> GetValidationRules(string methodName)
		{
			// An unknown name gives an empty list. A null or empty name throws
			// ArgumentNullException.
			var valRules = PropertyValidationManager.GetValidationRuleForProperty(methodName);
			List<System.Windows.Controls.ValidationRule> valRuleList = new List<System.Windows.Controls.ValidationRule>( valRules.Count );
			foreach (var rule in valRules)
			{
				valRuleList.Add((ValidationRule)rule);
			}
			return valRuleList;
		}

		#endregion
	}
}
