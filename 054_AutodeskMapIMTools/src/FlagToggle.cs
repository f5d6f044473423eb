/*
 * Temporarily sets a property of an object through reflection and restores it on Dispose. The
 * constructor resolves the property from a lambda such as o => o.IsBusy, reads and stores its
 * current value, and then writes the interim value. Dispose writes the stored value back. Each
 * read and write resolves the PropertyInfo from the stored expression again.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools
{
    public class FlagToggle<T, TValueType> : IDisposable
        where T : class
    {
        private T TargetObject { get; set; }

        private Expression<Func<T, TValueType>> TargetProperty { get; set; }

        private TValueType OriginalValue { get; set; }

        public FlagToggle([NotNull]T targetObject, [NotNull]Expression<Func<T, TValueType>> targetProperty, [CanBeNull]TValueType interimFlagValue)
        {
            if (targetProperty == null)
                throw new ArgumentNullException("targetProperty");
            if (targetObject == null)
                throw new ArgumentNullException("targetObject");
            TargetObject = targetObject;
            TargetProperty = targetProperty;
            // The current value is read before SetPropertyValue runs; otherwise the interim value
            // would be saved and later restored.
            OriginalValue = ReadValue();
            SetPropertyValue(interimFlagValue);
        }

        public void Dispose()
        {
            SetPropertyValue(OriginalValue);
            GC.SuppressFinalize(this);
        }

        ~FlagToggle()
        {
        }

        [NotNull]
        private PropertyInfo GetPropertyInfo()
        {
            Expression body = TargetProperty;
            var lambda = body as LambdaExpression;
            if (lambda != null)
                body = lambda.Body;

            ExpressionType nodeType = body.NodeType;
            // Only a direct member access body is accepted. A body such as o => !o.IsBusy has a
            // different node type and reaches the exception below.
            if (nodeType == ExpressionType.MemberAccess)
            {
                return (PropertyInfo)((MemberExpression) body).Member;
            }
            throw new InvalidOperationException("The expression this object has been initialized with does not denote a property access function");
        }

        [CanBeNull]
        private TValueType ReadValue()
        {
            PropertyInfo propertyInfo = GetPropertyInfo();
            return (TValueType) propertyInfo.GetValue(TargetObject, null);
        }

        private void SetPropertyValue([CanBeNull]TValueType newValue)
        {
            PropertyInfo propertyInfo = GetPropertyInfo();
            propertyInfo.SetValue(TargetObject, newValue, null);
        }
    }
}
