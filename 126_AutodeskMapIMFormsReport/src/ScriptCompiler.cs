/*
 * Turns user-defined report functions into a VB assembly compiled in memory with Roslyn, then
 * creates an instance of the generated class. Compile builds the source from the host's imports, a
 * class FunClass that inherits the host's scripting class, and one parameterless String function
 * per FunctionCode. References come from a fixed system set, from '#Reference markers in the
 * source and from the host's referenced assemblies. Set Functions and TestMode before calling
 * Compile. Afterwards ScriptClass holds the instance, or null on failure, and Errors holds the
 * messages of that run.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Forms.Report.Definition;
using Autodesk.Map.IM.Forms.Report.Scripting;
using Autodesk.Map.IM.Tools;
using System.Text;
using Microsoft.CodeAnalysis;
using System.Collections.Immutable;
using Microsoft.CodeAnalysis.VisualBasic;

namespace Autodesk.Map.IM.Forms.Report
{


    public class ScriptCompiler
    {
        ScriptingBase mScriptClass;
        readonly Host mHost;
        List<FunctionCode> mFunctions = new List<FunctionCode>();
        List<string> mErrors = new List<string>();

        public ScriptCompiler(Host host)
        {
            mHost = host;
        }

        Host Host => mHost;

        public ScriptingBase ScriptClass => mScriptClass;

        public List<string> Errors => mErrors;

        private bool mTestMode = false;

        public bool TestMode
        {
            get => mTestMode;
            set => mTestMode = value;
        }

        public List<FunctionCode> Functions
        {
            get => mFunctions;
            set => mFunctions = value;
        }

        public void Compile()
        {
            // Both outputs are reset first, so a failed run never leaves the previous run's class
            // or messages behind.
            mScriptClass = null;
            Errors.Clear();
            var script = new StringBuilder();
            foreach (var importsStatement1 in Host.ImportsStatements)
            {
                var importsStatement = Conversions.ToString(importsStatement1);
                script.Append(importsStatement + "\r\n");
            }

            script.Append("\r\n");
            script.Append("Public Class FunClass\r\n");
            var cName = Host.ScriptingClass.FullName;
            script.Append("inherits " + cName + "\r\n");

            foreach (var func in Functions)
            {
                // Bodies are inserted verbatim: a function Total with code Return "1" becomes
                // Public Function Total() As String, Return "1", End Function, each on its own
                // line.
                script.Append("Public Function " + func.Name + "() As String\r\n");
                script.Append(func.Code + "\r\n");
                script.Append("End Function\r\n");
            }

            script.Append("End Class\r\n");
            var binDirectory = Host.BinDirectory();

            var references = new List<PortableExecutableReference>();
            var plist = references;
            plist.Add(AssemblyGenerator.GetPortableRef(AssemblyGenerator.SysAssembly));
            plist.Add(AssemblyGenerator.GetPortableRef(AssemblyGenerator.SysDataAssembly));
            plist.Add(AssemblyGenerator.GetPortableRef(AssemblyGenerator.SysPriCoreAssembly));
            plist.Add(AssemblyGenerator.GetPortableRef(AssemblyGenerator.SysRuntimeAssembly));
            plist.Add(AssemblyGenerator.GetPortableRef(AssemblyGenerator.SysWinFormAssembly));
            plist.Add(AssemblyGenerator.GetPortableRef(AssemblyGenerator.MSVBAssembly));
            plist.Add(AssemblyGenerator.GetPortableRef(AssemblyGenerator.MSVBCoreAssembly));

            // The whole generated source is scanned, so '#Reference markers inside any function
            // body add references.
            AddCodeReferences(script.ToString(), references);                        
            foreach (var s in Host.ReferencedAssemblies)
            {
                try
                {
                    PortableExecutableReference r = AssemblyGenerator.GetPortableRef(Conversions.ToString(s));
                    // A reference is added only when ExistsRef returns false. A null result counts
                    // as already present, since isMissing stays null and shouldAdd becomes false.
                    bool? existsRef = AssemblyGenerator.ExistsRef(references, r);
                    bool? isMissing =existsRef.HasValue ? new bool?(!existsRef.GetValueOrDefault())
                        : existsRef;
                    bool? shouldAdd =isMissing.HasValue ? isMissing : (bool?)false;
                    if (shouldAdd.GetValueOrDefault())
                    {plist.Add(r); }
                }
                catch (System.Exception exception2)
                {
                    // A host reference that fails to resolve is skipped without a message, and the
                    // loop goes on with the next one.
                    ProjectData.SetProjectError(exception2);
                    ProjectData.ClearProjectError();
                }
            }
            Microsoft.CodeAnalysis.VisualBasic.VisualBasicCompilation assemblyStream;
            VisualBasicCompilationOptions opt;
            var l = new List<Diagnostic>();
            Assembly ret;
            try
            {
                if (TestMode)
                {
                    // Test mode sets the options explicitly: Option Strict off, Infer and Explicit
                    // on, overflow checks, and every diagnostic raised to an error, so warnings
                    // also stop the compile.
                    opt = new VisualBasicCompilationOptions(OutputKind.DynamicallyLinkedLibrary,
                        scriptClassName: "Script",
                        optionStrict: OptionStrict.Off,
                        optionInfer: true,
                        optionExplicit: true,
                        optionCompareText: false,
                        embedVbCoreRuntime: false,
                        optimizationLevel: OptimizationLevel.Release,
                        checkOverflow: true,
                        cryptoPublicKey: default(ImmutableArray<byte>),
                        platform: Platform.AnyCpu,
                        generalDiagnosticOption: ReportDiagnostic.Error,
                        concurrentBuild: true,
                        deterministic: false);
                    assemblyStream = AssemblyGenerator.CompileVB(script.ToString(), plist, opt);
                }
                else
                {
                    assemblyStream = AssemblyGenerator.CompileVB(script.ToString(), plist);
                }

                // CreateAssembly returns the assembly and hands back the compiler diagnostics in
                // l.
                ret = AssemblyGenerator.CreateAssembly(assemblyStream, out l);
            }
            catch (System.Exception exception4)
            {
                // An exception from compiling or loading is recorded as one message, and
                // ScriptClass stays null.
                ProjectData.SetProjectError(exception4);
                var e = exception4;
                Errors.Add(My.Resources.Resources.ErrorCompilingUserdefinedFunctions + "\r\n" + e.Message);
                mScriptClass = null;
                ProjectData.ClearProjectError();
                return;
            }

            if (l.Count > 0)
            {
                // collect compilation errors and put them into the output
                var sb=new StringBuilder();
                // Warnings and errors are both written to Errors. Only an error-severity
                // diagnostic stops the run, so warnings alone still produce an instance.
                bool onlyWarnings=true;
                foreach (var d in l)
                {
                    if (d.Severity == DiagnosticSeverity.Error)
                    {
                        onlyWarnings = false;
                    }

                    sb.AppendLine(My.Resources.Resources.ErrorText + " " + d.ToString());
                    sb.AppendLine("");
                }

                if (sb.ToString().Length > 0)
                {
                    Errors.Add(sb.ToString());
                    if (!onlyWarnings)
                    {
                        mScriptClass = null; 
                        return;
                    }
                }
            }

            try
            {
                // FunClass is looked up ignoring case and throwing if absent, then built with its
                // parameterless constructor. The cast needs the host's scripting class to derive
                // from ScriptingBase.
                var t = ret.GetType("FunClass", true, true);
                mScriptClass = (ScriptingBase)Activator.CreateInstance(t);
            }
            catch (System.Exception exception5)
            {
                ProjectData.SetProjectError(exception5);
                var e = exception5;
                Errors.Add(My.Resources.Resources.ErrorCompilingUserdefinedFunctions + "\r\n" + e.Message);
                mScriptClass = null;
                ProjectData.ClearProjectError();
            }
        }

        private void AddCodeReferences(string code, List<Microsoft.CodeAnalysis.PortableExecutableReference> compilerParams)
        {
            var part2 = "";
            // Each pass splits off the text after the next '#Reference marker and reads up to the
            // following #. For x '#Reference Foo.dll# y, the first split leaves Foo.dll# y; the
            // second gives path Foo.dll and continues with y. Without a closing #, the whole rest
            // is taken as the path and the loop ends on the next pass.
            while (true)
            {
                ToolsEx.StrSplit(ref code, ref part2, "'#Reference ");
                if (Operators.CompareString(part2, "", false) == 0)
                {
                    break;
                }

                code = part2;
                ToolsEx.StrSplit(ref code, ref part2, "#");
                // A positive comparison with the empty string means the path text is not empty.
                if (Operators.CompareString(code, "", false) > 0)
                {
                    var path = code.Trim();
                    // A path found under the bin directory is prefixed with it; otherwise it is
                    // passed on as written.
                    if (System.IO.File.Exists(Host.BinDirectory() + path))
                    {
                        path = Host.BinDirectory() + path;
                    }

                    var rN = AssemblyGenerator.GetPortableRef(path);
                    bool? existsRef = AssemblyGenerator.ExistsRef(compilerParams, rN);
                    bool? isMissing = existsRef.HasValue ? new bool?(!existsRef.GetValueOrDefault()) : existsRef;
                    bool? shouldAdd = isMissing.HasValue ? isMissing : (bool?)false;
                    if (shouldAdd.GetValueOrDefault())
                    {
                        compilerParams.Add(rN);
                    }
                }

                code = part2;
            }
        }
    }
}
