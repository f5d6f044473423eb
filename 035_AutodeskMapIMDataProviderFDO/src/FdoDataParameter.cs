/*
 * Wraps an FDO ADO wrapper `Parameter` so the common provider layer can use it as a data
 * parameter. The second constructor copies a `ParameterValues` set onto the wrapped parameter.
 * Before storing the value, `ConvertValue` turns booleans into 1 or 0, including inside object
 * arrays. The base class then reaches the wrapped parameter through `IDbDataParameter` and
 * `DbDataType`. Output-value conversion, object type names and cloning throw
 * `NotSupportedException`, and `PrepareValue` does nothing.
 */
using System;
using System.Data.Common;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;
using Parameter = Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Parameter;

namespace Autodesk.Map.IM.Data.Provider.FDO
{
    class FdoDataParameter : CommonDataParameter
    {
        /// <summary>
        /// Created by the first constructor, which the second one chains to, so it is set in every
        /// instance.
        /// </summary>
        [NotNull]
        readonly Parameter fdoAdoParameter;

        internal FdoDataParameter([NotNull] FdoDbFactory dbFactory) : base(dbFactory)
        {
            fdoAdoParameter = new Parameter();
        }

        internal FdoDataParameter(
            [NotNull] FdoDbFactory dbFactory,
            [NotNull] DataParameter.ParameterValues values)
            : this(dbFactory)
        {
            fdoAdoParameter.DbDataType = values.DbDataType;
            // When no `DbType` is given, it is derived from `DbDataType` through `GetDbType`.
            fdoAdoParameter.DbType = values.DbType ?? values.DbDataType.GetDbType();
            fdoAdoParameter.Direction = values.Direction;
            fdoAdoParameter.ParameterName = values.ParameterName;
            // Size, source column and source version are copied only when supplied; otherwise they
            // stay as the new `Parameter` has them.
            if (values.Size.HasValue)
            {
                fdoAdoParameter.Size = values.Size.Value;
            }
            if (!string.IsNullOrEmpty(values.SourceColumn))
            {
                fdoAdoParameter.SourceColumn = values.SourceColumn;
            }
            if (values.SourceVersion.HasValue)
            {
                fdoAdoParameter.SourceVersion = values.SourceVersion.Value;
            }
            fdoAdoParameter.Value = ConvertValue(values.Value);
        }

        [CanBeNull]
        object ConvertValue([CanBeNull] object value)
        {
            // `DatabaseValues` is tested first, so it is returned as is, never converted.
            if(value is DatabaseValues) return value;
            if (value is bool)
            {
                return (bool)value ? 1 : 0;
            }

            if (value is object[])
            {
                var ar = (object[])value;
                // Results go into a new array, so the caller's array is left unchanged.
                var r = new object[ar.Length];
                for (int i = 0; i < ar.Length; ++i)
                {
                    var c = ar[i];
                    r[i] = ConvertValue(c);
                }
                return r;
            }
            return value;
        }

        protected override System.Data.IDbDataParameter IDbDataParameter
        {
            get { return fdoAdoParameter; }
        }

        protected override DbDataType DbDataType
        {
            get { return fdoAdoParameter.DbDataType; }
        }

        protected override void ConvertOutValue(CommonConnection connection)
        {
            throw new NotSupportedException();
        }

        protected override string ObjectTypeName
        {
            get { throw new NotSupportedException();}
            set { throw new NotSupportedException();}
        }

        /// <summary>
        /// No preparation is needed because the value was already converted in the constructor.
        /// </summary>
        protected override void PrepareValue(CommonConnection connection)
        {
            
        }

        public override CommonDataParameter Clone()
        {
            throw new NotSupportedException();
        }
    }
}
