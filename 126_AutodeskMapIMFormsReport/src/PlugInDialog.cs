/*
 * Lets the user maintain a report's plug-in function list. Init loads the report's functions into
 * ListPlugIns and the candidate DLL file names into ListAssemblyName, then shows the form modally.
 * Selecting a function copies its four settings into the combo boxes, and their TextChanged
 * handlers write edits straight back onto the selected PlugInFunction, so changes reach the report
 * with no separate save step. The namespace, class and function drop-downs each load the chosen
 * DLL by reflection through a path from GetDllFullPath, and each one narrows its list by the
 * selections above it. New names pass through PlugInNameValidator, whose attribute rejects names
 * the report already holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.Desktop;
using Microsoft.VisualBasic;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;
using Autodesk.Map.IM.Util.Help;
using Microsoft.VisualBasic.CompilerServices;


namespace Autodesk.Map.IM.Forms.Report
{
    /// <summary>
    /// Dialog for Edit of PlugIns
    /// </summary>
    internal partial class PlugInDialog : Form
    {

        /// <summary>
        /// Report with Capability of PlugIns
        /// </summary>
        private Definition.Report mReport;

        /// <summary>
        /// Init must follow construction to bind a report; until then mReport is null, and every
        /// handler that reads it depends on it being set.
        /// </summary>
        public PlugInDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initialized Form with single Report
        /// </summary>
        public void Init(Definition.Report report)
        {
            // Kept for the event handlers and GetDllFullPath, which read the bin directory,
            // connection and function collection from it.
            mReport = report;
            ListPlugIns.Items.Clear();

            foreach (Definition.PlugInFunction function in mReport.PlugInFunctions)
            {
                ListPlugIns.Items.Add(function);
            }

            // Selecting index 0 raises ListPlugins_SelectedIndexChanged, which fills the four
            // combo boxes with the first function's settings; with no functions the property panel
            // stays hidden.
            if (ListPlugIns.Items.Count > 0)
            {
                PanelProperty.Visible = true;
                ListPlugIns.SelectedIndex = 0;
            }
            else
            {
                PanelProperty.Visible = false;
            }

            string[] directoryDllFiles;

            // Only file names are listed, not paths; GetDllFullPath later resolves a chosen name
            // by searching this same directory first.
            directoryDllFiles = Directory.GetFiles(mReport.BinDirectory(), "*.dll");
            foreach (string dll in directoryDllFiles)
            {
                FileInfo file = new FileInfo(dll);
                ListAssemblyName.Items.Add(file.Name);
            }

            // The appended separator makes this string comparable to BinDirectory(), and the
            // case-insensitive compare skips a second scan when both name the same folder.
            string binHorizontalPath = InstallationInfo.VerticalBinDirectory.FullName + Conversions.ToString(Path.DirectorySeparatorChar);
            // if the report is from UDN_CUSTOM, mReport.BinDirectory() will be the coresponding path in UDN_CUSTOM
            if (string.Compare(mReport.BinDirectory(), binHorizontalPath, true) != 0)
            {
                directoryDllFiles = Directory.GetFiles(InstallationInfo.VerticalBinDirectory.FullName, "*.dll");
                foreach (string dll in directoryDllFiles)
                {
                    FileInfo file = new FileInfo(dll);
                    ListAssemblyName.Items.Add(file.Name);
                }
            }

            // Modal, so Init returns only after the dialog closes, by which time edits have
            // already been written into the report's PlugInFunctions.
            this.ShowDialog();
        }

        private void ButtonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ButtonAdd_Click(object sender, EventArgs e)
        {
            var plugInName = string.Empty;
            var plugInNameVal = new PlugInNameValidator(mReport);
            int? maxLengthOfPlugInName;
            // The limit comes from the NAME attribute of TB_RPT_PLUGIN; when no length is known,
            // GetValueOrDefault passes 0.
            maxLengthOfPlugInName = Data.Extensions.GetMaxLength(AttributeCache.GetAttribute(mReport.Connection, "TB_RPT_PLUGIN", "NAME"));

            // The input box is bound to the validator's Name property by the name taken from the
            // lambda, so on OK the value is read back from the validator rather than from
            // plugInName.
            if (Desktop.Interaction.InputBox(My.Resources.Resources.PlugInFunctionName,
                                    My.Resources.Resources.NewPluginFunction, plugInName,
                                    maxLengthOfPlugInName.GetValueOrDefault(),
                                    plugInNameVal, ReflectionUtilities.GetPropertyName((PlugInNameValidator validator) => validator.Name), false) == DialogResult.OK)
            {
                // The name is trimmed, wrapped in a PlugInFunction built on the report's
                // collection, added to both report and list, and selected so the combos show it
                // and further edits go to it.
                plugInName = plugInNameVal.Name.Trim();
                var plugInFunction = new Definition.PlugInFunction(mReport.PlugInFunctions);
                plugInFunction.Name = plugInName;
                mReport.PlugInFunctions.Add(plugInFunction);
                ListPlugIns.Items.Add(plugInFunction);
                ListPlugIns.SelectedItem = plugInFunction;
                PanelProperty.Visible = true;
            }
        }

        private void ButtonRemove_Click(object sender, EventArgs e)
        {
            if (ListPlugIns.Items.Count == 0)
            {
                return;
            }

            // Removal happens in both the list box and the report collection so the two stay in
            // step; afterwards the first remaining entry is selected, or the panel is hidden when
            // none remain.
            var removeItem = (Definition.PlugInFunction)ListPlugIns.SelectedItem;
            if (removeItem != null)
            {
                ListPlugIns.Items.Remove(removeItem);
                mReport.PlugInFunctions.Remove(removeItem);
                if (ListPlugIns.Items.Count == 0)
                {
                    PanelProperty.Visible = false;
                }
                else
                {
                    ListPlugIns.SelectedIndex = 0;
                }
            }
        }

        private void ListPlugins_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ListPlugIns.Items.Count == 0)
            {
                return;
            }

            // Setting each Text raises that combo's TextChanged, which writes the same value back
            // onto this function, so the round trip leaves it unchanged.
            var selectedPlugInFunction = (Definition.PlugInFunction)ListPlugIns.SelectedItem;

            if (selectedPlugInFunction != null)
            {
                ListAssemblyName.Text = selectedPlugInFunction.AssemblyName;
                ListNameSpace.Text = selectedPlugInFunction.ClassNamespace;
                ListClassname.Text = selectedPlugInFunction.ClassName;
                ListFunctionName.Text = selectedPlugInFunction.FunctionName;
            }
        }

        /// <summary>
        /// Null when nothing is selected; the TextChanged handlers check this so typing with no
        /// selection changes no function.
        /// </summary>
        private Definition.PlugInFunction SelectedItem 
        {
            get
            {
                return (Definition.PlugInFunction)ListPlugIns.SelectedItem;
            }
        }

        /// <summary>
        /// Each of these four handlers copies its combo's text into the matching field of the
        /// selected function on every change, so there is no undo once the text is altered.
        /// </summary>
        private void ListAssemblyName_TextChanged(object sender, EventArgs e)
        {
            if (SelectedItem is object)
            {
                SelectedItem.AssemblyName = ListAssemblyName.Text;
            }
        }

        private void ListNameSpace_TextChanged(object sender, EventArgs e)
        {
            if (SelectedItem is object)
            {
                SelectedItem.ClassNamespace = ListNameSpace.Text;
            }
        }

        private void ListClassname_TextChanged(object sender, EventArgs e)
        {
            if (SelectedItem is object)
            {
                SelectedItem.ClassName = ListClassname.Text;
            }
        }

        private void listFunctionName_TextChanged(object sender, EventArgs e)
        {
            if (SelectedItem is object)
            {
                SelectedItem.FunctionName = ListFunctionName.Text;
            }
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowDesktopHelp(this, My.Resources.Resources.help_PlugInDialog);
        }

        private void ListNameSpace_DropDown(object sender, EventArgs e)
        {
            // The list is cleared before loading, so a missing or unloadable DLL leaves it empty
            // instead of showing names from an earlier assembly.
            string DllName = ListAssemblyName.Text;
            string DllFullPath = null;
            ListNameSpace.Items.Clear();
            // An empty name or a file found in neither directory leaves DllFullPath null, and the
            // drop-down then stays empty.
            GetDllFullPath(ref DllName, ref DllFullPath);
            if (!string.IsNullOrEmpty(DllFullPath))
            {
                Assembly assembly;
                try
                {
                    // On a load failure the invalid-DLL message is shown and the handler returns;
                    // the project-error calls set and reset the Visual Basic error state around
                    // it.
                    assembly = Assembly.LoadFrom(DllFullPath);
                }
                catch (System.Exception exception1)
                {
                    ProjectData.SetProjectError(exception1);
                    Microsoft.VisualBasic.Interaction.MsgBox(My.Resources.Resources.InValidDLL, MsgBoxStyle.ApplicationModal);
                    ProjectData.ClearProjectError();
                    return;
                }

                foreach (Type type in assembly.GetTypes())
                {
                    // CompareString treats a null namespace like an empty string, so only types
                    // with a non-empty namespace pass; IsPublic is false for nested types, so
                    // those are skipped, and Contains keeps each namespace once.
                    if (Operators.CompareString(type.Namespace, "", false) > 0 && type.IsPublic && !ListNameSpace.Items.Contains(type.Namespace))
                    {
                        ListNameSpace.Items.Add(type.Namespace);
                    }
                }
            }
        }

        private void ListClassname_DropDown(object sender, EventArgs e)
        {
            string DllName = ListAssemblyName.Text;
            string DllFullPath = null;
            ListClassname.Items.Clear();
            GetDllFullPath(ref DllName, ref DllFullPath);
            if (!string.IsNullOrEmpty(DllFullPath))
            {
                Assembly assembly;
                try
                {
                    assembly = Assembly.LoadFrom(DllFullPath);
                }
                catch (System.Exception exception1)
                {
                    ProjectData.SetProjectError(exception1);
                    Microsoft.VisualBasic.Interaction.MsgBox(My.Resources.Resources.InValidDLL, MsgBoxStyle.ApplicationModal);
                    ProjectData.ClearProjectError();
                    return;
                }

                foreach (Type type in assembly.GetTypes())
                {
                    // Only public top-level types whose namespace exactly equals the text above
                    // are listed; the comparison is binary, so case must match.
                    if ((Operators.CompareString(type.Namespace, ListNameSpace.Text, false) == 0) && type.IsPublic && !ListClassname.Items.Contains(type.Name))
                    {
                        ListClassname.Items.Add(type.Name);
                    }
                }
            }
        }

        private void listFunctionName_DropDown(object sender, EventArgs e)
        {
            string DllName = ListAssemblyName.Text;
            string DllFullPath = null;
            ListFunctionName.Items.Clear();
            GetDllFullPath(ref DllName, ref DllFullPath);
            if (!string.IsNullOrEmpty(DllFullPath))
            {
                Assembly assembly;
                try
                {
                    assembly = Assembly.LoadFrom(DllFullPath);
                }
                catch (System.Exception exception1)
                {
                    ProjectData.SetProjectError(exception1);
                    Microsoft.VisualBasic.Interaction.MsgBox(My.Resources.Resources.InValidDLL, MsgBoxStyle.ApplicationModal);
                    ProjectData.ClearProjectError();
                    return;
                }

                foreach (Type type in assembly.GetTypes())
                {
                    if ((Operators.CompareString(type.Namespace, ListNameSpace.Text, false) == 0) && type.IsPublic && Operators.CompareString(type.Name, ListClassname.Text, false) == 0)
                    {
                        // DeclaredOnly drops inherited members such as those from Object, but
                        // property accessor methods are still returned, and overloads collapse to
                        // one entry through the Contains check.
                        foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                        {
                            if (!ListFunctionName.Items.Contains(method.Name))
                            {
                                ListFunctionName.Items.Add(method.Name);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The name is never changed despite being passed by ref. Example: report bin folder
        /// Rpt\Bin\ and name A.dll give Rpt\Bin\A.dll if that file exists; otherwise the vertical
        /// bin folder is tried, but only when it differs from the report's.
        /// </summary>
        private void GetDllFullPath(ref string dllName, ref string dllFullPath)
        {
            // Reset first so the caller sees null whenever neither candidate file exists.
            dllFullPath = null;
            // Plain concatenation, so this relies on BinDirectory() ending with a separator; an
            // empty name yields the folder itself, which File.Exists rejects.
            string path = mReport.BinDirectory() + dllName;
            if (File.Exists(path))
            {
                dllFullPath = path;
                return;
            }
            string binHorizontalPath = InstallationInfo.VerticalBinDirectory.FullName + Conversions.ToString(Path.DirectorySeparatorChar);
            // if the report is from UDN_CUSTOM, mReport.BinDirectory() will be the coresponding path in UDN_CUSTOM
            if (string.Compare(mReport.BinDirectory(), binHorizontalPath, true) != 0)
            {
                path = binHorizontalPath + dllName;
                if (File.Exists(path))
                {
                    dllFullPath = path;
                }
            }
        }
        
        
        /// <summary>
        /// Holds the name typed into the add input box and raises validation on each change; Report
        /// and Connection let its rules reach the report's existing functions and connection.
        /// </summary>
        internal class PlugInNameValidator : ValidationBaseNotify, IExposeConnection
        {
            private Definition.Report mReport;
            private string mName;

            /// <summary>
            /// Initialized a new instance of the <see cref="PlugInNameValidator"/> class based on the report.
            /// </summary>
            /// <param name="report">The report.</param>
            public PlugInNameValidator(Definition.Report report)
            {
                // Failing here matters because the validation delegate later reads
                // Report.PlugInFunctions without a null check.
                if (report is null)
                {
                    throw new ArgumentNullException("report");
                }

                mReport = report;
            }

            [UnderlyingLayerValidationRuleAttribute(typeof(Definition.PlugInFunction), "Name")]
            [PlugInNameContainsValidation()]
            public string Name
            {
                get
                {
                    return mName;
                }
                set
                {
                    mName = value;
                    // Notifies with the property name so the attribute rules on Name, including
                    // the duplicate check, run against the new value.
                    NotifyAndValidate(ReflectionUtilities.GetPropertyName((PlugInNameValidator plugInNameVal) => plugInNameVal.Name));
                }
            }

            public Definition.Report Report
            {
                get
                {
                    return mReport;
                }
            }

            public Data.Provider.Connection Connection
            {
                get
                {
                    return Report.Connection;
                }
            }
        }

        /// <summary>
        /// Property validation to verify if plug-in name already exists in report or file.
        /// Please note that associated file could be changed to another report file.
        /// </summary>
        internal class PlugInNameContainsValidationAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
        {
            /// <summary>
            /// Weak so the attribute does not keep a validator alive; it is read once when the
            /// delegate is created.
            /// </summary>
            private WeakReference _TargetInstance;

            public WeakReference TargetInstance
            {
                get
                {
                    return _TargetInstance;
                }
                set
                {
                    _TargetInstance = value;
                }
            }

            public PlugInNameContainsValidationAttribute()
            {
                // Caching is turned off because each delegate built below is bound to the one
                // validator instance read from TargetInstance.
                CanValidationRulesBeCached = false;
            }

            protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(PropertyDescriptor propertyDescriptor, System.Resources.ResourceManager resourceManager)
            {
                // The validator is captured once, but the delegate reads Name when it runs, so
                // each validation checks the current text.
                var plugInNameValidator = TargetInstance.Target as PlugInNameValidator;

                return delegate (object sender, CustomValidationEventArgs e)
                {
                    string plugInName = plugInNameValidator.Name;
                    // Empty input counts as valid here; this rule reports only duplicates.
                    if (string.IsNullOrEmpty(plugInName))
                    {
                        e.IsValid = true;
                        return;
                    }

                    // Example: if the report already has a function named Totals, entering Totals
                    // sets the NameAlreadyExists message and marks the input invalid.
                    if (plugInNameValidator.Report.PlugInFunctions.Contains(plugInName))
                    {
                        e.ErrorMessage = My.Resources.Resources.NameAlreadyExists;
                        e.IsValid = false;
                    }
                    else
                    {
                        e.IsValid = true;
                    }
                };
            }
        }
    }
}
