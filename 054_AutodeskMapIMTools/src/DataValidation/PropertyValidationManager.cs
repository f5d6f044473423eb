using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// Class that manages the property validation. 
	/// Used to check wether an property of an class is valid or not. 
	/// It knows all validation rules of an class or its properties.  
	/// </summary>
	[Serializable]
	public class PropertyValidationManager
	{
		#region private fields

		private readonly Object target;
		private readonly RuntimeTypeHandle targetHandle;
		private bool validated;

		/// <summary>
		/// Only properties with at least one failing rule get an entry, so an absent key means the
		/// property passed.
		/// </summary>
		private Dictionary<String, IList<ValidationResultInfo>> errorDictionary = new Dictionary<String, IList<ValidationResultInfo>>();
		/// <summary>
		/// Results of class rules, which check the whole target rather than one property value.
		/// </summary>
		private List<ValidationResultInfo> errorsLayer = new List<ValidationResultInfo>();

		#endregion

		#region Constructor
    
		/// <summary>
		/// Constructs a PropertyValidationManager instance that validates the param target.
		/// </summary>
		/// <param name="target">The object that will be validated.</param>
		/// <exception cref="ArgumentNullException"></exception>
		public PropertyValidationManager(Object target)
		{
			if (target == null) throw new ArgumentNullException("target");

			this.target = target;
			// The handle is the key for looking up this target's descriptor in TypeCache.
			targetHandle = target.GetType().TypeHandle;
		}
		#endregion

		#region validation functions

		/// <summary>
		/// Returns if all properties and the class are valid.
		/// </summary>
		public bool IsValid
		{
			get
			{
				if (validated == false) Validate();
				// Valid only when no property entry and no class error remain.
				return errorDictionary.Count == 0 && errorsLayer.Count == 0;
			}
		}

		/// <summary>
		/// Returns the TypeDescriptor of the target object.
		/// </summary>
		public TypeDescriptor TypeDescriptor
		{
			get { return TypeCache.GetType(targetHandle, Target); }
		}

		/// <summary>
		/// Gets the target object.
		/// </summary>
		public Object Target
		{
			get { return target; }
		}

		/// <summary>
		/// Gets the type handle of the target object.
		/// </summary>
		public RuntimeTypeHandle TargetHandle
		{
			get { return targetHandle; }
		}

		/// <summary>
		/// Return all validation results that are in error.
		/// </summary>
		public IList<ValidationResultInfo> ValidatorResultsInError
		{
			get
			{
				if (validated == false) Validate();
				// Both getters build new lists, so appending class results to ret leaves
				// errorDictionary and errorsLayer unchanged. Property errors come first, then
				// class errors.
				IList<ValidationResultInfo> ret = ValidatorResultsPropertyInError;
				IList<ValidationResultInfo> validatorResultsLayerInError = ValidatorResultsLayerInError;

				if (validatorResultsLayerInError.Count > 0)
				{
					if (ret.Count > 0)
					{
						foreach (ValidationResultInfo res in validatorResultsLayerInError)
						{
							ret.Add(res);
						}
					}
					else
					{
						return validatorResultsLayerInError;
					}
				}

				return ret;
			}
		}

		public IList<ValidationResultInfo> ValidatorResultsPropertyInError
		{
			get
			{
				var results = new List<ValidationResultInfo>();
				foreach (IList<ValidationResultInfo> propResults in errorDictionary.Values)
				{
					foreach (ValidationResultInfo result in propResults) results.Add(result);
				}

				return results;
			}
		}

		public IList<ValidationResultInfo> ValidatorResultsLayerInError
		{
			get
			{
				var results = new List<ValidationResultInfo>();
				foreach (var result in errorsLayer) results.Add(result);

				return results;
			}
		}

		/// <summary>
		/// Validates all property and class validation rules.
		/// </summary>
		public void Validate()
		{
			TypeDescriptor td = TypeDescriptor;

			// Cleared before the full pass. CheckValidProperty also drops the single entry it
			// rechecks, so Validate(string) refreshes one property and leaves the others alone.
			errorDictionary.Clear();
			foreach (PropertyDescriptor prop in td.Properties)
			{
				CheckValidProperty(prop);
			}
			// Do the class validation
			CheckValidClassLayer(td);

		}

		/// <summary>
		/// Validates property validation rules for the property <param name="propertyName" />.
		/// </summary>
		/// <param name="propertyName">The property name that will be validated.</param>
		/// <exception cref="ArgumentNullException"><param name="propertyName" /> is <see langword="null" />.</exception>
		public void Validate(string propertyName)
		{
			// Empty names are rejected as well. Both cases throw ArgumentNullException.
			if (String.IsNullOrEmpty(propertyName)) throw new ArgumentNullException("propertyName");

			// Check if it is a property

			PropertyDescriptor pd;
			// A name that is not a known property is ignored and leaves all results unchanged.
			if (TypeDescriptor.Properties.TryGetValue(propertyName, out pd))
			{
				CheckValidProperty(pd);
				return;
			}

		}

		/// <summary>
		/// Validates class layer validation rules.
		/// </summary>
		[DelegationMethod]
		[Obsolete("Use ValidateLayerDependencies instead", true)]
		public void ValidateLayerDependances()
		{
			ValidateLayerDependencies();
		}

		/// <summary>
		/// Validates class layer validation rules.
		/// </summary>
		public void ValidateLayerDependencies()
		{
			// Clears and refills only the class results. Property results are kept.
			CheckValidClassLayer(TypeDescriptor);
		}

		/// <summary>
		/// Indicates if the propertyName passed is valid or invalid.
		/// </summary>
		/// <exception cref="ArgumentNullException"></exception>
		public bool IsValidProperty(string propertyName)
		{
			if (String.IsNullOrEmpty(propertyName)) throw new ArgumentNullException("propertyName");
			if (!validated) Validate();
			return !errorDictionary.ContainsKey(propertyName);
		}

		/// <summary>
		/// Returns a IList with all validation results that contains an error.
		/// </summary>
		public IList<ValidationResultInfo> GetResultsInErrorForProperty(string propertyName)
		{
			if (String.IsNullOrEmpty(propertyName)) throw new ArgumentNullException("propertyName");
			// Returns the stored list itself, so changes made by a caller change the manager's
			// state. Unlike IsValidProperty, this never triggers validation.
			if (errorDictionary.ContainsKey(propertyName)) return errorDictionary[propertyName];
			else return new List<ValidationResultInfo>(0);
		}

		/// <summary>
		/// Gets all ValidationRules for the property.
		/// </summary>
		/// <param name="propertyName">The name of the property</param>
		/// <exception cref="ArgumentNullException"></exception>
		public ICollection<ValidationRule> GetValidationRuleForProperty(string propertyName)
		{
			if (String.IsNullOrEmpty(propertyName)) throw new ArgumentNullException("propertyName");

			// Check if it is a property

			PropertyDescriptor pd;
			if (TypeDescriptor.Properties.TryGetValue(propertyName, out pd))
			{
				List<ValidationRule> valRuleList = new List<ValidationRule>();
				// Static rules are listed before dynamic ones, the same order in which
				// CheckValidProperty runs them.
				if (pd.HasRules)
				{
					foreach (var rule in pd.Rules)
						valRuleList.Add(rule);
				}
				if (pd.HasDynamicRules)
				{
					// Dynamic rules are requested for this target on each call instead of being
					// taken from a stored list.
					foreach (var rule in pd.GetDynamicRules(this.Target))
						valRuleList.Add(rule);
				}

				return valRuleList;
			}
			return new List<ValidationRule>(0);
		}

		/// <summary>
		/// returns a IList with all validation results that contains an error
		/// </summary>
		public IList<ValidationResultInfo> GetResultsInErrorForLayer()
		{
			// Returns the live list, which the next class validation clears and refills.
			return errorsLayer;
		}

		/// <summary>
		/// Get all ValidationRules for the class.
		/// </summary>
		[DelegationMethod]
		[Obsolete("Use GetValidationRuleForLayer instead", true)]
		public ICollection<ValidationRule> GetValidationRuleForProperty()
		{
			return GetValidationRuleForLayer();
		}

		/// <summary>
		/// Get all ValidationRules for the class.
		/// </summary>
		public ICollection<ValidationRule> GetValidationRuleForLayer()
		{
			List<ValidationRule> valRuleList = new List<ValidationRule>(); 
			if (TypeDescriptor.HasClassRules)
			{
				foreach (var rule in TypeDescriptor.ClassRules)
					valRuleList.Add(rule);
			}
			if (TypeDescriptor.HasDynamicClassRules)
			{
				foreach (var rule in TypeDescriptor.GetDynamicClassRules(this.Target))
					valRuleList.Add(rule);
			}
			return valRuleList;
		}

		#endregion


		#region private methods

		/// <summary>
		/// Checks if a property is valid. This is done for all properties of this class.
		/// </summary>
		private bool CheckValidProperty(PropertyDescriptor propertyDescriptor)
		{
			bool valChecked = false;
			// Stale results are removed first, so a property that now passes leaves no entry
			// behind.
			if (errorDictionary.ContainsKey(propertyDescriptor.Name))
			{
				errorDictionary.Remove(propertyDescriptor.Name);
			}

			List<ValidationResultInfo> validationErrorList = new List<ValidationResultInfo>();

			if (propertyDescriptor.HasRules || propertyDescriptor.HasDynamicRules)
			{
				// Retrieve the property value
				object value = propertyDescriptor.GetValue(target);

				if (propertyDescriptor.HasRules)
				{
					foreach (ValidationRule rule in propertyDescriptor.Rules)
					{
						valChecked = true;
						ValidationResult valRes = rule.Validate(value, CultureInfo.CurrentCulture);
						if (valRes.IsValid == false)
						{
							// ErrorContent is cast to string, so a rule that returns non-string
							// content throws InvalidCastException. A null message is stored as
							// empty.
							validationErrorList.Add(new ValidationResultInfo(rule, (string)valRes.ErrorContent));
						}
					}
				}
				if (propertyDescriptor.HasDynamicRules)
				{
					foreach (ValidationRule dynamicRule in propertyDescriptor.GetDynamicRules(Target))
					{
						valChecked = true;
						ValidationResult valRes = dynamicRule.Validate(value, CultureInfo.CurrentCulture);
						if (valRes.IsValid == false)
						{
							validationErrorList.Add(new ValidationResultInfo(dynamicRule, (string)valRes.ErrorContent));
						}
					}
				}
			}

			if (validationErrorList.Count > 0)
				errorDictionary.Add(propertyDescriptor.Name, validationErrorList);

			// True when at least one rule ran, whatever its outcome.
			return valChecked;
		}

		/// <summary>
		/// Checks if the class layer is valid.
		/// </summary>
		private bool CheckValidClassLayer(TypeDescriptor typeDescriptor)
		{
			bool classValidated = false;
			// Cleared on every run so class results never pile up across calls.
			errorsLayer.Clear();
			if (typeDescriptor.HasClassRules)
			{
				foreach (ValidationRule rule in typeDescriptor.ClassRules)
				{
					classValidated = true;
					// Class rules receive the whole target object, not a property value.
					ValidationResult valRes = rule.Validate(target, CultureInfo.CurrentCulture);
					if (valRes.IsValid == false)
					{
						errorsLayer.Add(new ValidationResultInfo(rule, (string)valRes.ErrorContent));
					}
				}
			}
			if (typeDescriptor.HasDynamicClassRules)
			{
				foreach (ValidationRule rule in typeDescriptor.GetDynamicClassRules(this.Target))
				{
					classValidated = true;
					ValidationResult valRes = rule.Validate(target, CultureInfo.CurrentCulture);
					if (valRes.IsValid == false)
					{
						errorsLayer.Add(new ValidationResultInfo(rule, (string)valRes.ErrorContent));
					}
				}
			}
			return classValidated;
		}

		#endregion

	}
}
