/*
 * Gives each validatable object a lazily created PropertyValidationManager and answers validity
 * and error queries through it. The manager field is excluded from serialization, so a
 * deserialized instance builds a fresh manager the next time it is accessed. IsValid runs a full
 * validation before reading the result, while ValidatorResultsInError and ErrorMessages only read
 * what the last validation left.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;
using Autodesk.Map.IM.Tools.Delegates;

namespace Autodesk.Map.IM.Tools.DataValidation
{
  [Serializable]
  public abstract class ValidationBase : BusinessClassBase.IValidatable
  {
    [NonSerialized]
    private static object validationManagerLock = new object();
    [NonSerialized]
    private PropertyValidationManager propertyValidationManager;

    protected ValidationBase()
    {
    }

    protected PropertyValidationManager PropertyValidationManager
    {
      get
      {
        if (propertyValidationManager == null)
        {
          // The lock object is static, so all instances share it; the second null check stops two
          // threads from each building a manager.
          lock (validationManagerLock)
          {
            if (propertyValidationManager == null)
            {
              propertyValidationManager = new PropertyValidationManager(this);
            }
          }
        }

        return propertyValidationManager;
      }
    }

    public virtual IList<ValidationResultInfo> ValidatorResultsInError
    {
      get { return PropertyValidationManager.ValidatorResultsInError; }
    }

    public virtual bool IsValid
    {
      get
      {
        // Validation runs first so the flag reflects the current property values rather than an
        // earlier run.
        this.PropertyValidationManager.Validate();
        return this.PropertyValidationManager.IsValid;
      }
    }

    public virtual IList<string> ErrorMessages
    {
      get
      {
        List<string> errors = new List<string>();
        foreach (ValidationResultInfo result in this.PropertyValidationManager.ValidatorResultsInError)
        {
          errors.Add(result.ErrorMessage);
        }

        return errors;
      }
    }

    public virtual bool IsValidProperty(string propertyName)
    {
      if (string.IsNullOrEmpty(propertyName))
      {
        throw new ArgumentNullException("propertyName");
      }

      return this.PropertyValidationManager.IsValidProperty(propertyName);
    }
  }
}
