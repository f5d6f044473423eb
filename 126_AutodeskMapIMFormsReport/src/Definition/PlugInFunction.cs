using System.Data;
using System.Reflection;

using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Report.Content;
using Autodesk.Map.IM.Tools.DataValidation;

namespace Autodesk.Map.IM.Forms.Report.Definition
{
    /// <summary>
    /// Represents a plugin function in a report.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class PlugInFunction
    {
        /// <summary>
        /// Table constant: Table name for report plugin table.
        /// </summary>
        internal const string TB_RPT_PLUGIN = "TB_RPT_PLUGIN";

        /// <summary>
        /// Table constant: NAME - type STRING(50).
        /// </summary>
        internal const string TB_RPT_PLUGIN_NAME = "NAME";

        /// <summary>
        /// Table constant: ASSEMBLYNAME - type STRING(250).
        /// </summary>
        internal const string TB_RPT_PLUGIN_ASSEMBLYNAME = "ASSEMBLYNAME";

        /// <summary>
        /// Table constant: CLASSNAME - type STRING(50).
        /// </summary>
        internal const string TB_RPT_PLUGIN_CLASSNAME = "CLASSNAME";

        /// <summary>
        /// Table constant: FUNCTIONNAME - type STRING(50).
        /// </summary>
        internal const string TB_RPT_PLUGIN_FUNCTIONNAME = "FUNCTIONNAME";

        /// <summary>
        /// Table constant: NAMESPACE - type STRING(50).
        /// </summary>
        internal const string TB_RPT_PLUGIN_NAMESPACE = "NAMESPACE";

        /// <summary>
        /// Field: plugin name.
        /// </summary>
        private string mName;

        /// <summary>
        /// Field: plugin assembly name.
        /// </summary>
        private string mAssemblyName;

        /// <summary>
        /// Field: plugin class namespace.
        /// </summary>
        private string mClassNamespace;

        /// <summary>
        /// Field: plugin class name.
        /// </summary>
        private string mClassName;

        /// <summary>
        /// Field: plugin function name.
        /// </summary>
        private string mFunctionName;

        /// <summary>
        /// Field: parent collection.
        /// </summary>
        private PlugInFunctions mParent;

        /// <summary>
        /// Initializes a new PlugInFunction instance.
        /// </summary>
        /// <param name="parent">Parent collection.</param>
        internal PlugInFunction(PlugInFunctions parent) : base()
        {
            mName = "";
            mAssemblyName = "";
            mClassNamespace = "";
            mClassName = "";
            mFunctionName = "";
            mParent = parent;
        }

        /// <summary>
        /// Name.
        /// </summary>
        [DbSerializable("NAME"), AttributeValidationRule(TB_RPT_PLUGIN, TB_RPT_PLUGIN_NAME), 
            RequiredStringValidationRule(ErrorMessageKey = "ValidationMsgPlugInFunctionNameIsRequired")]
        public string Name
        {
            get
            {
                return mName;
            }
            set
            {
                // The name is trimmed and upper-cased, the same as parameter names, so " sum " is
                // stored as "SUM".
                mName = value.Trim().ToUpper();
            }
        }

        /// <summary>
        /// Assembly name.
        /// </summary>
        [DbSerializable("ASSEMBLYNAME"), AttributeValidationRule(TB_RPT_PLUGIN, TB_RPT_PLUGIN_ASSEMBLYNAME)]
        public string AssemblyName
        {
            get
            {
                return mAssemblyName;
            }
            set
            {
                mAssemblyName = value;
            }
        }

        /// <summary>
        /// Class namespace.
        /// </summary>
        [DbSerializable("NAMESPACE"), AttributeValidationRule(TB_RPT_PLUGIN, TB_RPT_PLUGIN_NAMESPACE)]
        public string ClassNamespace
        {
            get
            {
                return mClassNamespace;
            }
            set
            {
                mClassNamespace = value;
            }
        }

        /// <summary>
        /// Class name.
        /// </summary>
        [DbSerializable("CLASSNAME"), AttributeValidationRule(TB_RPT_PLUGIN, TB_RPT_PLUGIN_CLASSNAME)]
        public string ClassName
        {
            get
            {
                return mClassName;
            }
            set
            {
                mClassName = value;
            }
        }

        /// <summary>
        /// Function name.
        /// </summary>
        [DbSerializable("FUNCTIONNAME"), AttributeValidationRule(TB_RPT_PLUGIN, TB_RPT_PLUGIN_FUNCTIONNAME)]
        public string FunctionName
        {
            get
            {
                return mFunctionName;
            }
            set
            {
                mFunctionName = value;
            }
        }

        /// <summary>
        /// Returns a string representation of a PlugInFunction instance (property Name).
        /// </summary>
        /// <returns>Value of the property.</returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Retrieves a specific item in a specific section. Used to be called by a plugin function accessor.
        /// </summary>
        /// <param name="section">Connected section (not nothing).</param>
        /// <param name="functionName">Function name (not null/not empty).</param>
        /// <param name="itemName">Item name (not null/not empty).</param>
        /// <returns>Value within the functionDataTable.</returns>
        internal string GetValue(Content.Section section, string functionName, string itemName)
        {
            // The lookup is handed to the parent collection together with this function and the
            // section.
            return mParent.GetValue(this, functionName, itemName, section);
        }
        /// <summary>
        /// Retrieves the complete result of a plugin query function. Used to be called by a plugin function accessor.
        /// </summary>
        /// <param name="section">Connected section (not nothing).</param>
        /// <param name="functionName">Function name (not null/not empty).</param>
        /// <returns>The query result.</returns>
        internal DataTable GetDataTable(Content.Section section, string functionName)
        {
            // The parent collection produces the table for this function and section.
            return mParent.GetDataTable(this, functionName, section);
        }
    }
}
