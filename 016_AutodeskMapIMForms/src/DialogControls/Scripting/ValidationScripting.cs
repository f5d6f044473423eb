/*
 * Base class for validation scripts: a script overrides Result to return whether the dialog's
 * input is acceptable. The dialog must be set through the internal Dialog property before any
 * other member is used. The readers then look up a dialog control by name and return its entered
 * Value or ValueNumeric, not the stored database ColumnValue.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Forms.DialogControls.Scripting
{
    public class ValidationScripting
    {
        private Dialog mDialog;

        public ValidationScripting()
        {
        }


        // This method will be overwritten (override)
        public virtual bool Result()
        {
            bool NullRet = default;
            return NullRet;
        }


        public TBConnection Connection
        {
            get
            {
                TBConnection ConnectionRet = mDialog.Connection;
                return ConnectionRet;
            }
        }


        public ConnectionTools ConnectionTools
        {
            get
            {
                ConnectionTools ConnectionToolsRet = mDialog.ConnectionTools;
                return ConnectionToolsRet;
            }
        }


        /// <summary>
        /// Exposed as IsNull. The control's Value is trimmed first, so a value made only of
        /// whitespace also counts as null.
        /// </summary>
        [IndexerName("IsNull")]
        public bool this[string columnName]
        {
            get
            {
                // *** Is the control null?  ***
                bool IsNullRet = (Operators.CompareString(mDialog.Controls.Item(columnName).Value.Trim(), "", false) == 0);
                return IsNullRet;
            }
        }


        /// <summary>
        /// Math.Round rounds half to even, so a ValueNumeric of 2.5 gives 2.
        /// </summary>
        public long get_LngValue(string columnName)
        {
            // *** Return a CLng value of the entered value  ***
            long LngValueRet = (long)System.Math.Round(mDialog.Controls.Item(columnName).ValueNumeric);
            return LngValueRet;
        }


        /// <summary>
        /// Any nonzero ValueNumeric gives true.
        /// </summary>
        public bool get_BoolValue(string columnName)
        {
            // *** Return a CBool value of the entered value  ***
            bool BoolValueRet = !(mDialog.Controls.Item(columnName).ValueNumeric == 0.0);
            return BoolValueRet;
        }


        public double get_DblValue(string columnName)
        {
            // *** Return a CDbl value of the entered value  ***
            double DblValueRet = mDialog.Controls.Item(columnName).ValueNumeric;
            return DblValueRet;
        }


        public string get_StrValue(string columnName)
        {
            // *** Return the value of the control ***
            string StrValueRet = mDialog.Controls.Item(columnName).Value;
            return StrValueRet;
        }


        /// <summary>
        /// Boolean columns return ValueNumeric as a double. Every other column type, including the
        /// ones listed, returns the Value string, as do controls without database support.
        /// </summary>
        public object get_Value(string columnName)
        {
            // *** Return the value of the control ***
            Control myCnt = mDialog.Controls.Item(columnName);
            object ValueRet;
            if (myCnt.SupportsDatabase)
            {
                switch (myCnt.ColumnDefinition.Type)
                {
                    case DataType.Boolean:
                        ValueRet = myCnt.ValueNumeric;
                        break;
                    case DataType.Date:
                    case DataType.DateTime:
                    case DataType.SubType:
                    case DataType.Long:
                    case DataType.Image:
                        ValueRet = myCnt.Value;
                        break;
                    default:
                        ValueRet = myCnt.Value;
                        break;
                }
            }
            else
            {
                // *** Return the value string ***
                ValueRet = myCnt.Value;
            }

            return ValueRet;

        }

        internal Dialog Dialog
        {
            set
            {
                mDialog = value;
            }
        }
    }
}
