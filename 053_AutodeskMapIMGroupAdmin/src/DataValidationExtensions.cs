using System;
using System.Linq.Expressions;

namespace Autodesk.Map.IM.Tools.DataValidation
{
    /// <summary>
    /// The data validation helpers the user pages import statically: the name of the property that a
    /// validator's binding and its NotifyAndValidate call name, and the column behind a property of a
    /// data class.
    /// </summary>
    internal static class DataValidationExtensions
    {
        public static string GetPropertyName<T, TReturn>(Expression<Func<T, TReturn>> expression)
        {
            return ReflectionUtilities.GetPropertyName(expression);
        }

        public static Autodesk.Map.IM.Data.Attribute GetAttribute(Autodesk.Map.IM.Data.Provider.Connection connection, Type type, string propertyName)
        {
            return Autodesk.Map.IM.Data.DataValidation.AttributeCache.GetAttribute(connection, type, propertyName);
        }
    }
}
