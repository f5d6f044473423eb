/*
 * Compiles user-supplied Visual Basic script text at runtime into a ScriptClass instance. The
 * engine keeps the WorkflowSupport it was given and uses its application's bin directory to build
 * a reference list. It wraps the script in a generated class that derives from ScriptClass and
 * compiles it through AssemblyGenerator. It then finds the generated class by name and constructs
 * it with the same WorkflowSupport.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.VisualBasic;
using Autodesk.Map.IM.Tools;

namespace Autodesk.Map.IM.Workflows
{
    internal class ScriptEngine
    {
        private WorkflowSupport mWorkflowSupport;
        /// <summary>
        /// The generated VB class name and the reflection lookup both use this constant, so the two
        /// stay matched.
        /// </summary>
        private const string mCompiledClassString = "WorkflowScriptClass";
        internal ScriptEngine(WorkflowSupport workflowSupport)
        {
            mWorkflowSupport = workflowSupport;
        }
        internal ScriptClass Compile(string scriptCode, out List<Diagnostic> diagnostics)
        {
            // DLL paths below are built by plain concatenation, so BinDirectory must end with a
            // directory separator for them to resolve.
            string IMBinDir = mWorkflowSupport.Application.BinDirectory;

            // References cover the .NET and VB runtime plus the IM assemblies that the generated
            // Imports and base type rely on.
            List<PortableExecutableReference> refAssCol = new List<PortableExecutableReference>();
            refAssCol.Add(AssemblyGenerator.GetPortableRef(AssemblyGenerator.SysAssembly));
            refAssCol.Add(AssemblyGenerator.GetPortableRef(AssemblyGenerator.SysDataAssembly));
            refAssCol.Add(AssemblyGenerator.GetPortableRef(AssemblyGenerator.SysPriCoreAssembly));
            refAssCol.Add(AssemblyGenerator.GetPortableRef(AssemblyGenerator.SysRuntimeAssembly));
            refAssCol.Add(AssemblyGenerator.GetPortableRef(AssemblyGenerator.SysWinFormAssembly));
            refAssCol.Add(AssemblyGenerator.GetPortableRef(AssemblyGenerator.MSVBAssembly));
            refAssCol.Add(AssemblyGenerator.GetPortableRef(AssemblyGenerator.MSVBCoreAssembly));
            refAssCol.Add(AssemblyGenerator.GetPortableRef(IMBinDir + "Autodesk.Map.IM.Forms.dll"));
            refAssCol.Add(AssemblyGenerator.GetPortableRef(IMBinDir + "Autodesk.Map.IM.Forms.Report.dll"));
            refAssCol.Add(AssemblyGenerator.GetPortableRef(IMBinDir + "Autodesk.Map.IM.Workflows.dll"));
            refAssCol.Add(AssemblyGenerator.GetPortableRef(IMBinDir + "Autodesk.Map.IM.Data.dll"));
            refAssCol.Add(AssemblyGenerator.GetPortableRef(IMBinDir + "Autodesk.Map.IM.Data.Tools.dll"));
            refAssCol.Add(AssemblyGenerator.GetPortableRef(IMBinDir + "Autodesk.Map.IM.Map.dll"));
            refAssCol.Add(AssemblyGenerator.GetPortableRef(IMBinDir + "Autodesk.Map.IM.Graphic.dll"));
            refAssCol.Add(AssemblyGenerator.GetPortableRef(IMBinDir + "Autodesk.Map.IM.Settings.dll"));
            refAssCol.Add(AssemblyGenerator.GetPortableRef(IMBinDir + "Autodesk.Map.IM.Util.dll"));
            refAssCol.Add(AssemblyGenerator.GetPortableRef(IMBinDir + "Autodesk.Map.IM.Exception.dll"));

            System.Text.StringBuilder sbCode = new System.Text.StringBuilder();
            // scriptCode is inserted inside the class body, so it must hold member declarations
            // rather than a whole class. RunScript forwards to Run, which must resolve from the
            // script or the base class, or compilation fails. Diagnostic line numbers are offset
            // by the generated header lines.
            sbCode.AppendLine("Imports System.Windows.Forms")
                .AppendLine("Imports Microsoft.VisualBasic")
                .AppendLine("Imports Autodesk.Map.IM.Data")
                .AppendLine("Imports Autodesk.Map.IM.Data.Tools")
                .AppendLine("Imports Autodesk.Map.IM.Forms")
                .AppendLine()
                .AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "Public Class {0}", mCompiledClassString)
                .AppendLine()
                .AppendLine("\tInherits Autodesk.Map.IM.Workflows.ScriptClass")                
                .AppendLine()
                .AppendLine("Public Sub New(ByVal workflowSupport As Autodesk.Map.IM.Workflows.WorkflowSupport)").AppendLine("\tMyBase.New(workflowSupport)").AppendLine("End Sub")
                .AppendLine()
                .AppendLine("Public Overrides Sub RunScript()")
                .AppendLine("\tRun()")
                .AppendLine("End Sub")
                .AppendLine()
                .AppendLine(scriptCode)
                .AppendLine("End Class");
            VisualBasicCompilation compilation = AssemblyGenerator.CompileVB(sbCode.ToString(), refAssCol, null);
            // diagnostics is assigned before the try, so callers still receive it when null is
            // returned.
            Assembly compiledAssembly = AssemblyGenerator.CreateAssembly<VisualBasicCompilation>(compilation, out diagnostics);

            try
            {
                // Passing true for throwOnError makes a missing type throw into the catch below;
                // true for ignoreCase makes the name match case-insensitively.
                Type scriptClass = compiledAssembly.GetType(mCompiledClassString, true, true);
                // The single argument matches the generated constructor's WorkflowSupport
                // parameter.
                return Activator.CreateInstance(scriptClass, new object[] { mWorkflowSupport }) as ScriptClass;
            }
            catch
            {
                // Any exception from lookup or construction yields null, and diagnostics then
                // carries the compiler's messages.
                return null;
            }
        }
    }
}
