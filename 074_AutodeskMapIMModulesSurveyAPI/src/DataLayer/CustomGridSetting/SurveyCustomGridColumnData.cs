/*
 * Defines the event data for a custom grid cell, which carries the cell's column index, row index
 * and value, and defines an exception type for custom grid settings.
 */
namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer.CustomGridSetting
{
    using System;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.UnitSupport;
    using Autodesk.Map.IM.Exception;
    using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
    using Autodesk.Map.IM.Modules.Survey.API.Properties;
    using Autodesk.Map.IM.Modules.Survey.API.Util;


    public class DataGridCustomUnitTypeEventArgs : System.EventArgs
    {
        public DataGridCustomUnitTypeEventArgs(int columnIndex, int rowIndex, object value)
        {
            // The indices are fixed at construction, while the value can be replaced later through
            // the internal setter.
            this.value = value;
            this.rowIndex = rowIndex;
            this.columnIndex = columnIndex;
        }

        public object Value
        {
            get
            {
                return this.value;
            }

            // Only code inside this assembly can replace the value; code outside it can only read
            // the value.
            internal set
            {
                this.value = value;
            }
        }

        public int RowIndex 
        {
            get
            {
                return this.rowIndex;
            }
        }

        public int ColumnIndex
        {
            get
            {
                return this.columnIndex;
            }
        }

        private object value;
        private int rowIndex;
        private int columnIndex;
    }


    /// <summary>
    /// The exception for custom grid settings.
    /// </summary>
    public class CustomGridSettingException : SurveyException
    {
        public       CustomGridSettingException(string message) 
        {
            return;
        }

    }

}
