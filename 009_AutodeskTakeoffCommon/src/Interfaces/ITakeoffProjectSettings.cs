using System.Collections.Generic;
using System.Drawing;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// Interface defines the settings of a takeoff project
    /// </summary>
    public interface ITakeoffProjectSettings
    {
        /// <summary>
        /// List of all the custom filters.
        /// </summary>
        List<CustomFilter> CustomFilterList { get; set; }

        /// <summary>
        /// Dictionary of workbook tabs order.
        /// key: database id of sheet.
        /// value: order of the sheet.
        /// </summary>
        IDictionary<int, int> WbTabOrderDictionary { set; }

        /// <summary>
        /// List of column info for Workbook's summary view.
        /// </summary>
        IList<ColumnInfo> WbSummaryColumnList { get; set; }

        /// <summary>
        /// List of column info for Workbook's detail view. 
        /// </summary>
        IList<ColumnInfo> WbDetailColumnList { get; set; }

        /// <summary>
        /// List of all the column info of the Tool Layout Property.
        /// </summary>
        List<ColumnInfo> TLPColumnInfoList { get; set; }

        /// <summary>
        /// List of all the reports templates.
        /// </summary>
        List<TakeoffCrystalReportTemplate> TakeoffCrystalReportTemplate { get; set; }

        /// <summary>
        /// Whether the line weight of the takeoff object always use the default value.
        /// </summary>
        bool AlwaysUseDefaultLineWeight { get; set; }

        /// <summary>
        /// Default line weight.
        /// </summary>
        double DefaultLineWeight { get; set; }

        /// <summary>
        /// The default units of the drawing units.
        /// value: UOM value.
        /// </summary>
        UnitOfMeasurement DefaultUnitOfDrawingUnit { get; set; }

        /// <summary>
        /// Whether the "use default units for drawing units" check box is checked in project setup dialog.
        /// </summary>
        bool DrawingUnitsDefaultCheckBoxChecked { get; set; }

        /// <summary>
        /// Whether the "use default units for drawing units" check box is available to binding in project setup dialog.
        /// </summary>
        bool DrawingUnitCheckBoxBinding { get; set; }

        /// <summary>
        /// The default label size.
        /// </summary>
        int DefaultLabelSize { get; set; }

        /// <summary>
        /// The default label color.
        /// </summary>
        Color DefaultLabelColor { get; set; }

        /// <summary>
        /// The default label style.
        /// </summary>
        LabelStyle DefaultLabelStyle { get; set; }

        /// <summary>
        /// Exposes no return value or parameter, so any drawing unit setting it reads is seen only
        /// through the DefaultUnitOfDrawingUnit and DrawingUnitsDefaultCheckBoxChecked properties.
        /// </summary>
        void GetDrawUnitSetting();

        /// <summary>
        /// Returns the dictionary of Tab Order of sheets.
        /// </summary>
        /// <param name="mDatabaseIDs">Sheets database id list.</param>
        /// <returns>Dictionary of Tab Order of sheets.
        /// key: database id of sheet.
        /// value: order of the sheet.</returns>
        IDictionary<int, int> GetWbTabOrderDictionary(IList<int> mDatabaseIDs);

        /// <summary>
        /// Clear all the project settings.
        /// </summary>
        void ClearProjectSettings();

        /// <summary>
        /// Save the project settings.
        /// </summary>
        /// <returns></returns>
        bool SaveProjectSettings();

        /// <summary>
        /// Add key and value pair to Project Settings.
        /// </summary>
        /// <param name="key">string, key.</param>
        /// <param name="value">string, value</param>
        /// <param name="overwrite">boolean, whether to overwrite the existing value if the value is already exist.</param>
        /// <returns>True if add or replace the value successfully. </returns>
        bool AddProjectSetting(string key, string value, bool overwrite);

        /// <summary>
        /// Add key and value pair to Project Settings.
        /// </summary>
        /// <param name="key">string, key.</param>
        /// <param name="value">double, value</param>
        /// <param name="overwrite">boolean, whether to overwrite the existing value if the value is already exist.</param>
        /// <returns>True if add or replace the value successfully. </returns>
        bool AddProjectSetting(string key, double value, bool overwrite);

        /// <summary>
        /// Add key and value pair to Project Settings.
        /// </summary>
        /// <param name="key">string, key.</param>
        /// <param name="value">integer, value</param>
        /// <param name="overwrite">boolean, whether to overwrite the existing value if the value is already exist.</param>
        /// <returns>True if add or replace the value successfully. </returns>
        bool AddProjectSetting(string key, int value, bool overwrite);
        
        /// <summary>
        /// Add key and value pair to Project Settings.
        /// </summary>
        /// <param name="key">string, key.</param>
        /// <param name="value">bool, value</param>
        /// <param name="overwrite">boolean, whether to overwrite the existing value if the value is already exist.</param>
        /// <returns>True if add or replace the value successfully.</returns> If passed in parameters are not valid.
        bool AddProjectSetting(string key, bool value, bool overwrite); 

        /// <summary>
        /// Retrieve value for a given key from Project Settings.
        /// </summary>
        /// <param name="key">string, key.</param>
        /// <param name="value">reference of string, value</param>
        /// <returns>True if retrieve the value successfully. </returns> If passed in parameters are not valid.
        bool GetProjectSetting(string key, ref string value);

        /// <summary>
        /// Retrieve value for a given key from Project Settings.
        /// </summary>
        /// <param name="key">string, key.</param>
        /// <param name="value">reference of double, value</param>
        /// <returns>True if retrieve the value successfully. </returns> If passed in parameters are not valid.
        bool GetProjectSetting(string key, ref double value);

        /// <summary>
        /// Retrieve value for a given key from Project Settings.
        /// </summary>
        /// <param name="key">string, key.</param>
        /// <param name="value">reference of integer, value</param>
        /// <returns>True if retrieve the value successfully. </returns> If passed in parameters are not valid.
        bool GetProjectSetting(string key, ref int value);

        /// <summary>
        /// Retrieve value for a given key from Project Settings.
        /// </summary>
        /// <param name="key">string, key.</param>
        /// <param name="value">reference of boolean, value</param>
        /// <returns>True if retrieve the value successfully. </returns> If passed in parameters are not valid.
        bool GetProjectSetting(string key, ref bool value); 
    }


}
