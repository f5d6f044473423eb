/*
 * Adds property-change notification to validated objects and ties it to the validation state.
 * NotifyAndValidate validates a property and then raises PropertyChanged for it. Every
 * notification clears layerValidated, even when EnableNotifyPropertyChanged turns raising off.
 * NotifyInvalidProperties re-raises the event for each described property that already has error
 * results, without running validation itself.
 */
using System;
using System.ComponentModel;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;
using Autodesk.Map.IM.Tools.Delegates;

namespace Autodesk.Map.IM.Tools.DataValidation
{
  [Serializable]
  public abstract class ValidationBaseNotify : ValidationBaseProvider, INotifyPropertyChanged
  {
    [field: NonSerialized]
    private event PropertyChangedEventHandler propertyChanged;

    protected ValidationBaseNotify()
    {
    }

    /// <summary>
    /// Invoke the old fashion OnPropertyChanged method only for no longer valid properties 
    /// </summary>
    /// <returns>
    ///   <c>true</c> if any property is invalid, <c>false</c> otherwise.
    /// </returns>
    public virtual bool NotifyInvalidProperties()
    {
      // Starts false and turns true once any property has error results, so a true return means at
      // least one property is invalid.
      bool isValid = false;
      foreach (Reflection.PropertyDescriptor propertyDescriptor in this.PropertyValidationManager.TypeDescriptor.Properties)
      {
        var validationResults = this.PropertyValidationManager.GetResultsInErrorForProperty(propertyDescriptor.Name);
        if (validationResults.Count > 0)
        {
          isValid = true;
          NotifyPropertyChanged(propertyDescriptor.Name);
        }
      }

      return isValid;
    }

    protected internal virtual void NotifyAndValidate(string propertyName)
    {
      // Validating before notifying lets handlers of the event read the property's fresh results.
      ValidateProperty(propertyName);
      NotifyPropertyChanged(propertyName);
    }

    protected virtual void NotifyPropertyChanged(string propertyName)
    {
      layerValidated = false;
      if (EnableNotifyPropertyChanged)
      {
        OnPropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (this.propertyChanged != null)
      {
        this.propertyChanged(sender, e);
      }
    }

    public event PropertyChangedEventHandler PropertyChanged
    {
      add { this.propertyChanged += value; }
      remove { this.propertyChanged -= value; }
    }

    protected virtual bool EnableNotifyPropertyChanged
    {
      get { return true; }
    }
  }
}
