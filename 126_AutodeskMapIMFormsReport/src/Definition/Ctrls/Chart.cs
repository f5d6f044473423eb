/*
 * Defines a report chart control that keeps an SQL statement, an XML chart template and VB script
 * code the user writes. The template and the script are stored in TB_RPT_CHART and
 * TB_RPT_CHART_CODE as ordered chunks of up to 1000 characters. PropertyDataLoad reads them back
 * and PropertyDataSave rewrites them. At design time a grey label fills the designer control, and
 * ShowWizzard and ShowScriptEditor let the user edit the template and the script. At run time
 * RunScript compiles the script into a generated VB class that inherits ChartScripting, fills in
 * the report, section, chart and SQL, and calls its DrawChart method.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Drawing.Design;
using Autodesk.Map.IM.Data.Tools;
using System.Reflection;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;


namespace Autodesk.Map.IM.Forms.Report.Definition.Ctrls
{
    [System.Reflection.Obfuscation(Exclude = true)]
	public class Chart : Control, ISqlEditor
	{
		/// <summary>
		/// Designer host for the control, created only when IsDesignTime() is true, so it stays
		/// null at run time.
		/// </summary>
		private Autodesk.Map.IM.Forms.Report.Control mDesignControl;
		private string mContent;
		/// <summary>
		/// Label shown on the designer surface in place of a real chart; it is disabled and never
		/// takes focus.
		/// </summary>
		private System.Windows.Forms.Label mLabel;
		/// <summary>
		/// XML chart template, rebuilt by PropertyDataLoad from its stored chunks and replaced when
		/// the chart wizard is confirmed.
		/// </summary>
		private string mTemplateDataValue;
		/// <summary>
		/// User script text that Compile places inside the body of the generated DrawChart method.
		/// </summary>
		private string mScriptCode;
        /// <summary>
        /// Instance created by the last Compile call; it is null before any compile and after any
        /// failed one.
        /// </summary>
        private Forms.Report.Scripting.ChartScripting mScriptClass;

		internal Chart(Controls controls) : base(controls)
		{
			// The default query counts TB_DICTIONARY rows per F_CLASS_TYPE, giving two columns:
			// the category and its count.
			mContent = "select F_CLASS_TYPE, count(F_CLASS_TYPE)  from TB_DICTIONARY group by F_CLASS_TYPE";
			mTemplateDataValue = "";
			mScriptCode = "";
			if (IsDesignTime()) {
				mDesignControl = new Autodesk.Map.IM.Forms.Report.Control();
				InitDesignControl(mDesignControl);
				mLabel = new System.Windows.Forms.Label();
				mDesignControl.Controls.Add(mLabel);
				mLabel.Text = Autodesk.Map.IM.Forms.Report.My.Resources.Resources.Chart;
				mLabel.BackColor = System.Drawing.Color.Gainsboro;
				mLabel.AutoSize = false;
				mLabel.Dock = System.Windows.Forms.DockStyle.Fill;
				mLabel.TabStop = false;
				mLabel.Enabled = false;
			}
		}

		public string Sql {
			get { return mContent; }
			set { mContent = value; }
		}

		[DbSerializable("Font_Name")]
		[Editor("Autodesk.Map.IM.Forms.Report.Editors.ChartEditor", typeof(UITypeEditor))]
		[Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_RPT_CONTROL", "FONT_NAME")]
		public string Config{
			get { return ""; }
			set { }
		}

		[DbSerializable("Font_Name")]
		[Editor("Autodesk.Map.IM.Forms.Report.Editors.ChartScriptEditor", typeof(UITypeEditor))]
		public string Script {
			get { return ""; }
			set { }
		}

		internal string TemplateDataValue {
			get { return mTemplateDataValue; }
			set { mTemplateDataValue = value; }
		}

		internal string ScriptCode {
			get { return mScriptCode; }
			set { mScriptCode = value; }
		}

		/// <summary>
		/// Both texts are reset to empty before reading, so a reload does not append to earlier
		/// values. Chunks are joined in ORDER_INDEX order, which rebuilds the text exactly as
		/// PropertyDataSave cut it. The same reader is reused for the second query after Close.
		/// </summary>
		internal override void PropertyDataLoad()
		{
			base.PropertyDataLoad();
			mTemplateDataValue = "";

            RecordReader Rec = new RecordReader(Zone.Report.Connection);
			Rec.Open("select TEMPLATE_DATA from TB_RPT_CHART where CONTROL_ID=:p1 order by ORDER_INDEX", new object[] { Id});
			while (Rec.Read()) {
				mTemplateDataValue += Rec.StrValue("TEMPLATE_DATA");
			}
			Rec.Close();

			mScriptCode = "";
			Rec.Open("select code from TB_RPT_CHART_CODE where CONTROL_ID=:p1 order by ORDER_INDEX", new object[] { Id});
			while (Rec.Read()) {
				mScriptCode += Rec.StrValue("code");
			}
			Rec.Close();
		}

		/// <summary>
		/// Old rows are deleted first, so a shorter text leaves no old trailing chunks. For
		/// example, a 2500-character template is written as three rows with ORDER_INDEX 1, 2 and 3,
		/// holding 1000, 1000 and 500 characters. An empty text writes no rows.
		/// </summary>
		internal override void PropertyDataSave()
		{
			base.PropertyDataSave();
			Zone.Report.ConnectionTools.ExecuteNonQuery("delete from TB_RPT_CHART where CONTROL_ID=:p1", new object[] { Id});
			Zone.Report.ConnectionTools.ExecuteNonQuery("delete from TB_RPT_CHART_CODE where CONTROL_ID=:p1", new object[] { Id});

            RecordWriter RecWriter = new RecordWriter(Zone.Report.Connection, "TB_RPT_CHART");
			int Index = 0;

			for (string txt = mTemplateDataValue; !string.IsNullOrEmpty(txt);) {
				Index += 1;
				RecWriter.Clear();
				RecWriter.WriteNext("ID");
				RecWriter.Write("CONTROL_ID", Id);
				RecWriter.Write("TEMPLATE_DATA", Strings.Left(txt, 1000));
				RecWriter.Write("ORDER_INDEX", Index);
				RecWriter.Insert();

				// Strings.Mid is 1-based, so position 1001 starts right after the chunk just
				// written. When 1000 or fewer characters remain, it returns an empty string and
				// the loop ends.
				txt = Strings.Mid(txt, 1001);
			}

            RecordWriter RecWriter1 = new RecordWriter(Zone.Report.Connection, "TB_RPT_CHART_CODE");
			Index = 0;

			for (string txt = mScriptCode; !string.IsNullOrEmpty(txt);) {
				Index += 1;
				RecWriter1.Clear();
				RecWriter1.WriteNext("ID");
				RecWriter1.Write("CONTROL_ID", Id);
				RecWriter1.Write("CODE", Strings.Left(txt, 1000));
				RecWriter1.Write("ORDER_INDEX", Index);
				RecWriter1.Insert();

				txt = Strings.Mid(txt, 1001);
			}
		}

		/// <summary>
		/// Removes the chunk rows in both tables for this control Id, after the base removal.
		/// </summary>
		internal override void PropertyDataRemove()
		{
			base.PropertyDataRemove();
			Zone.Report.ConnectionTools.ExecuteNonQuery("delete from TB_RPT_CHART where CONTROL_ID=:p1", new object[] { Id});
			Zone.Report.ConnectionTools.ExecuteNonQuery("delete from TB_RPT_CHART_CODE where CONTROL_ID=:p1", new object[] { Id});
		}

        /// <summary>
        /// Returns the report's DataConnection, which is not the Zone.Report.Connection used above
        /// to read and write the stored definition.
        /// </summary>
        internal Autodesk.Map.IM.Data.Provider.Connection Connection {
			get { return Zone.Report.DataConnection; }
		}

		/// <summary>
		/// The chart is set to default settings before the stored template is loaded. Only an OK
		/// result writes the edited template back, so Cancel leaves TemplateDataValue unchanged.
		/// </summary>
		internal void ShowWizzard()
		{
			Autodesk.Map.IM.Chart.Chart Chart = new Autodesk.Map.IM.Chart.Chart();

			Chart.InitializeWithDefaultSettings();
			Chart.LoadTemplateXML(TemplateDataValue);

			if (Chart.ShowWizzard() == System.Windows.Forms.DialogResult.OK) {
				TemplateDataValue = Chart.GetTemplateXML();
			}
			Chart.Dispose();
		}

		/// <summary>
		/// The ChartScripting instance is created only to supply its full type name as MeType. Only
		/// an OK result replaces mScriptCode.
		/// </summary>
		internal void ShowScriptEditor()
		{
            Autodesk.Map.IM.Forms.Report.Scripting.ChartScripting Chart = new Autodesk.Map.IM.Forms.Report.Scripting.ChartScripting();
			Forms.Report.ChartScriptEditorForm f = new Forms.Report.ChartScriptEditorForm();

			f.ChartCtrl = this;
			f.ScriptCodeControl.Text = mScriptCode;
			f.ScriptCodeControl.MeType = Chart.GetType().FullName;
			foreach (string s in this.Zone.Report.Host.ReferencedAssemblies) {
				f.ScriptCodeControl.AddReference(s);
			}
			if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
				mScriptCode = f.ScriptCodeControl.Text;
			}
		}

		internal bool IsValidationEnabled {
			get { return true; }
		}

		internal ReportEngineBase ReportEngine {
			get { return Zone.Report.ReportEngine; }
		}

		internal Report Report {
			get { return Zone.Report; }
		}

		/// <summary>
		/// Explicit ISqlEditor members that pass through to the internal properties above.
		/// </summary>
		ReportEngineBase ISqlEditor.ReportEngine => ReportEngine;
		Report ISqlEditor.Report => Report;
		bool ISqlEditor.IsValidationEnabled => IsValidationEnabled;

		internal Forms.Report.Scripting.ChartScripting ScriptClass {
			get { return mScriptClass; }
		}


        /// <summary>
        /// Script text that is only whitespace is skipped. Any other script is compiled again on
        /// every call. If compiling fails, mScriptClass is null, so DrawChart is not called, and
        /// Compile has already reported the errors.
        /// </summary>
        internal void RunScript(Autodesk.Map.IM.Chart.Chart chartCtrl, string sql, Forms.Report.Content.Section section)
		{
			if (mScriptCode.Trim().Length > 0) {
				Compile(false, mScriptCode);
				if (mScriptCode != null && mScriptClass != null) {
					// The context must be set before DrawChart runs so the script can reach the
					// report, the current section, the target chart and its SQL.
					mScriptClass.SetReport = section.Definition.Report;
					mScriptClass.SetSection = section;
					mScriptClass.SetChart = chartCtrl;
					mScriptClass.SetChartSql = sql;

					try {
						// DrawChart is called late-bound with no arguments. An exception thrown by
						// the script is added to the report's errors and is not passed on to the
						// caller.
						Microsoft.VisualBasic.CompilerServices.Versioned.CallByName(mScriptClass, "DrawChart", CallType.Method, new object[]{
				  });
					} catch (System.Exception ex) {
						Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
						Report.AddError(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ErrorExecutingChartScripting + "\r\n" + ex.Message);
						Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
					}
				}
			}
		}

        /// <summary>
        /// Builds the VB source as: the host's Imports lines, a blank line, "Public Class
        /// FunChartClass", "inherits" followed by ChartScripting's full name, then "Public Sub
        /// DrawChart()" wrapping codeText, "End Sub" and "End Class". In test mode, problems are
        /// shown in message boxes; otherwise they go to Report.AddError. mScriptClass is cleared
        /// first, so it is non-null only after a full success.
        /// </summary>
        internal void Compile(bool testMode, string codeText)
        {
            mScriptClass = null;
            StringBuilder scriptCode = new StringBuilder();
            //Create Script Code
            foreach (string s in this.Report.Host.ImportsStatements) {
                scriptCode.Append(s + "\r\n");
            }
            scriptCode.Append("\r\n");
            scriptCode.Append("Public Class FunChartClass\r\n");
            Forms.Report.Scripting.ChartScripting scriptClass = new Forms.Report.Scripting.ChartScripting();
            string baseClass = scriptClass.GetType().FullName;
            scriptCode.Append("inherits " + baseClass + "\r\n");
            if (testMode) {
                scriptCode.Append("Public Sub DrawChart()\r\n");
                scriptCode.Append(codeText + "\r\n");
                scriptCode.Append("End Sub\r\n");
            } else {
                scriptCode.Append("Public Sub DrawChart()\r\n");
                scriptCode.Append(codeText + "\r\n");
                scriptCode.Append("End Sub\r\n");
            }
            scriptCode.Append("End Class\r\n");
            
            List<Microsoft.CodeAnalysis.Diagnostic> compileErrors = new List<Microsoft.CodeAnalysis.Diagnostic>();
            //Create Script assembly
            List<Microsoft.CodeAnalysis.PortableExecutableReference> compilerParams = new List<Microsoft.CodeAnalysis.PortableExecutableReference>
                            {
                                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(Autodesk.Map.IM.Tools.AssemblyGenerator.SysAssembly),
                                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(Autodesk.Map.IM.Tools.AssemblyGenerator.SysDataAssembly),
                                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(Autodesk.Map.IM.Tools.AssemblyGenerator.SysDrawingAssembly),
                                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(Autodesk.Map.IM.Tools.AssemblyGenerator.SysPriCoreAssembly),
                                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(Autodesk.Map.IM.Tools.AssemblyGenerator.SysRuntimeAssembly),
                                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(Autodesk.Map.IM.Tools.AssemblyGenerator.SysWinFormAssembly),
                                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(Autodesk.Map.IM.Tools.AssemblyGenerator.MSVBAssembly),
                                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(Autodesk.Map.IM.Tools.AssemblyGenerator.MSVBCoreAssembly)
                            };
            // Adds any assemblies named by '#Reference markers inside the generated source, after
            // the fixed base set of references.
            AddCodeReferences(scriptCode.ToString(), compilerParams);
            // Host assemblies are added unless they are already in the list. A path that cannot be
            // loaded as metadata is skipped without any error.
            foreach (var referencedAssembly in this.Report.Host.ReferencedAssemblies) {
                try {
                    var eRef = Microsoft.CodeAnalysis.MetadataReference.CreateFromFile(referencedAssembly.ToString());
                    var exist = Autodesk.Map.IM.Tools.AssemblyGenerator.ExistsRef(compilerParams, eRef);
                    // ExistsRef returns a nullable bool. The reference is added only when it
                    // reports false, not when it returns null.
                    if (exist == false && exist.HasValue == true) {
                        compilerParams.Add(eRef);
                    }
                }
                catch (System.Exception) {

                }
            }
            Assembly scriptAssembly;
            try {
                scriptAssembly = Autodesk.Map.IM.Tools.AssemblyGenerator.CreateAssembly(Autodesk.Map.IM.Tools.AssemblyGenerator.CompileVB(scriptCode.ToString(), compilerParams), out compileErrors);
            }
            catch (System.Exception ex) {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                if (testMode) {
                    Microsoft.VisualBasic.Interaction.MsgBox(ex.Message, Microsoft.VisualBasic.MsgBoxStyle.Information, Autodesk.Map.IM.Forms.Report.My.Resources.Resources.Information);
                } else {
                    Report.AddError(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ErrorCompilingUserdefinedFunctions + "\r\n" + ex.Message);
                }
                mScriptClass = null;
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                return;
            }

            //Check for compile errors from scriptCode
            if (compileErrors.Count > 0) {
                foreach (Microsoft.CodeAnalysis.Diagnostic compErr in compileErrors) {
                    if (testMode) {
                        Microsoft.VisualBasic.Interaction.MsgBox(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ErrorText + compErr.ToString(), Microsoft.VisualBasic.MsgBoxStyle.Exclamation, Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ErrorInUserdefinedFunction);
                    } else {
                        Report.AddError(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ErrorInUserdefinedFunction + compErr.ToString());
                    }
                }
                mScriptClass = null;
            } else {
                try {
                    // The type lookup ignores case and throws if the type is missing; that
                    // exception is handled by the catch below.
                    Type scriptType = scriptAssembly.GetType("FunChartClass", true, true);
                    mScriptClass = (Forms.Report.Scripting.ChartScripting)Activator.CreateInstance(scriptType);
                    // Gives the instance a report right away; RunScript sets it again from the
                    // section's definition before drawing.
                    mScriptClass.SetReport = this.Report;
                } catch (System.Exception ex) {
                    Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                    if (testMode) {
                        Microsoft.VisualBasic.Interaction.MsgBox(ex.Message, Microsoft.VisualBasic.MsgBoxStyle.Information, Autodesk.Map.IM.Forms.Report.My.Resources.Resources.Information);
                    } else {
                        Report.AddError(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ErrorCompilingUserdefinedFunctions + "\r\n" + ex.Message);
                    }
                    mScriptClass = null;
                    Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                    return;
                }

                // A success message is shown only in test mode; a normal compile stays silent.
                if (testMode) {
                    Microsoft.VisualBasic.Interaction.MsgBox(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.CodeIsOk, Microsoft.VisualBasic.MsgBoxStyle.Information, Autodesk.Map.IM.Forms.Report.My.Resources.Resources.Information);
                }
            }
        }

        /// <summary>
        /// Each pass cuts the code at the next '#Reference marker. The text after it, up to the
        /// next '#', is taken as an assembly name, and the loop continues from the text after that.
        /// For example, "'#Reference Extra.dll#" gives "Extra.dll". The loop ends when no marker is
        /// left.
        /// </summary>
        private void AddCodeReferences(string code, List<Microsoft.CodeAnalysis.PortableExecutableReference> compilerParams)
        {
            string trimCode = "";
            while (true) {
                ToolsEx.StrSplit(ref code, ref trimCode, "'#Reference ");
                if (Operators.CompareString(trimCode, "", false) == 0)
                    break;
                code = trimCode;
                ToolsEx.StrSplit(ref code, ref trimCode, "#");
                // A comparison result above zero means the name is not empty, so an empty
                // "'#Reference #" is ignored.
                if (Operators.CompareString(code, "", false) > 0) {
                    string asm = code.Trim();
                    // A name that exists in the report's bin directory is resolved there;
                    // otherwise it is passed on exactly as written.
                    if (System.IO.File.Exists(Report.BinDirectory() + asm)) {
                        asm = Report.BinDirectory() + asm;
                    }
                    var aref = Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(asm);
                    var exist = Autodesk.Map.IM.Tools.AssemblyGenerator.ExistsRef(compilerParams, aref);
                    if (exist == false && exist.HasValue == true) {
                        compilerParams.Add(aref);
                    }
                }
                code = trimCode;
            }
        }
	}
}
