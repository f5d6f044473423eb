/*
 * Builds a per-instance check that rejects feature class names whose table already exists or that
 * the database refuses. The validator comes from TargetInstance, which must point to a live
 * FeatureClassValidator before CreateValidationDelegate runs. Caching is off because each delegate
 * captures its own validator. The database is asked only when the validator's switch is on and the
 * name passes the FeatureClass naming rules; in every other case this rule reports the name as
 * valid.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;
using Autodesk.Map.IM.Exception.DbException;

using Autodesk.Map.IM.Tools.Validation;

namespace Autodesk.Map.IM.Administrator
{
    class TableExistenceValidationAttribute : Tools.DataValidation.DelegateCreatorValidationRuleAttribute, Tools.DataValidation.IPropertyValidationRuleWithTargetAttribute
    {
        public WeakReference TargetInstance { get; set; }
        public TableExistenceValidationAttribute()
        {
            CanValidationRulesBeCached = false;
        }

        protected override Action<object, Tools.DataValidation.CustomValidationEventArgs> CreateValidationDelegate(
            PropertyDescriptor propertyDescriptor, System.Resources.ResourceManager resourceManager)
        {
            // The validator is resolved once, when the delegate is built, and captured by the
            // closure.
            var validator = (FeatureClassValidator)TargetInstance.Target;
            return (sender, e) =>
                       {
                           // The connection is read again on every validation run.
                           var connection = validator.Connection;
                           try
                           {
                               ValidationExceptions errors;
                               // The errors collection is ignored. A name that breaks the naming
                               // rules counts as valid here, so only syntactically acceptable
                               // names reach the database queries.
                               if (validator.TableExistenceValidationEnabled &&
                                   ValidationFactory.Instance.Validate((string) e.TargetValue, ValidationTarget.FeatureClass, out errors))
                               {
                                   if (connection.ExistsTable((string) e.TargetValue))
                                   {
                                       e.IsValid = false;
                                       e.ErrorMessage = Properties.Resources.TableAlreadyExist;
                                   }
                                   else
                                   {
                                       // Marked valid first, then overturned if the database
                                       // refuses the name.
                                       e.IsValid = true;

                                       if (!connection.IsTableNameValidOnDb((string)e.TargetValue))
                                       {
                                           e.IsValid = false;
                                           e.ErrorMessage = Properties.Resources.TableNameNotAllowed;    
                                       }
                                   }
                                   
                               }
                               else
                               {
                                   e.IsValid = true;
                               }
                           }
                           catch (InvalidTableNameException)
                           {
                               // A refusal raised as an exception gives the same message as a
                               // false result from IsTableNameValidOnDb.
                               e.IsValid = false;
                               e.ErrorMessage = Properties.Resources.TableNameNotAllowed;
                           }
                           catch (DatabaseException err)
                           {
                               e.IsValid = false;
                               // Other database failures become validation errors that carry the
                               // database's own message, rather than propagating out of the check.
                               e.ErrorMessage = err.Message;
                           }
                       };
        }
    }
}
