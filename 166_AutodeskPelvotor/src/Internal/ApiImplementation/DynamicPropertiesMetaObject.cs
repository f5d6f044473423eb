/*
 * Lets the dynamic runtime resolve member reads and writes on an object by name. A read becomes a
 * call to GetProperty with the member name. A write becomes a call to SetProperty with the name
 * and the value as object.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Linq.Expressions;
using Autodesk.Pelvotor.Internal.ApiImplementation.Schema;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    /// <summary>
    /// Binds dynamic member reads and writes on a schema record to its GetProperty and SetProperty,
    /// by the member's name.
    /// </summary>
    internal sealed class DynamicPropertiesMetaObject : DynamicMetaObject
    {
        private readonly IHasDynamicProperties m_value;

        public DynamicPropertiesMetaObject(Expression parameter, IHasDynamicProperties value)
            : base(parameter, BindingRestrictions.Empty, value)
        {
            m_value = value;
        }

        private Expression Self
        {
            // The bound expression has the call site's static type, so it is converted to the
            // interface before the interface's methods are called on it.
            get { return Expression.Convert(Expression, typeof(IHasDynamicProperties)); }
        }

        private BindingRestrictions Restrictions
        {
            // The binding is reused only for objects of the same runtime type, so another type at
            // the same call site is bound again.
            get { return BindingRestrictions.GetTypeRestriction(Expression, LimitType); }
        }

        public override DynamicMetaObject BindGetMember(GetMemberBinder binder)
        {
            Expression call = Expression.Call(Self, typeof(IHasDynamicProperties).GetMethod("GetProperty"),
                Expression.Constant(binder.Name));
            return new DynamicMetaObject(call, Restrictions);
        }

        public override DynamicMetaObject BindSetMember(SetMemberBinder binder, DynamicMetaObject value)
        {
            // Converting to object boxes value types so the value matches SetProperty's object
            // parameter.
            Expression call = Expression.Call(Self, typeof(IHasDynamicProperties).GetMethod("SetProperty"),
                Expression.Constant(binder.Name), Expression.Convert(value.Expression, typeof(object)));
            return new DynamicMetaObject(call, Restrictions);
        }

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return m_value.DynamicMemberNames;
        }
    }
}
