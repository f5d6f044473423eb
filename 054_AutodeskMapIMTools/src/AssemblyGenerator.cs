/*
 * Turns VB or C# source text into Roslyn compilations, emits them into memory and loads the result
 * into the running process. CompileVB or CompileCSharp builds a compilation against a
 * caller-supplied reference list. That result goes to CreateAssembly, which emits it, gathers
 * errors and warnings, and loads the bytes. GetPortableRef supplies references from a shared
 * static cache that starts with eight framework assemblies and grows with each new path. ExistsRef
 * lets callers avoid adding one file twice. Each method returns null on bad input or on a caught
 * exception rather than throwing.
 */
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.VisualBasic;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Autodesk.Map.IM.Tools
{
    /// <summary>
    /// Assembly Generator
    /// </summary>
    public class AssemblyGenerator
    {
        #region Fields
        /// <summary>
        /// VB defaults build a Release class library with Option Strict off, Option Infer and
        /// Option Explicit on, binary string comparison and overflow checking. The
        /// embedVbCoreRuntime flag is false here, but CompileVB always switches it to true.
        /// </summary>
        private static readonly VisualBasicCompilationOptions defaultVBCompilationOptions = new VisualBasicCompilationOptions(
                OutputKind.DynamicallyLinkedLibrary,
                null, null, scriptClassName: "Script", globalImports: null, rootNamespace: null,
                optionStrict: OptionStrict.Off, optionInfer: true, optionExplicit: true, optionCompareText: false,
                parseOptions: null, embedVbCoreRuntime: false, optimizationLevel: OptimizationLevel.Release, checkOverflow: true
                );

        /// <summary>
        /// C# defaults build a Release AnyCpu class library with default diagnostic reporting; the
        /// positional false and null arguments leave overflow checking and unsafe code off.
        /// </summary>
        private static readonly CSharpCompilationOptions defaultCSharpCompilationOptions = new CSharpCompilationOptions(
            OutputKind.DynamicallyLinkedLibrary,
            false, null, null, null, null, Microsoft.CodeAnalysis.OptimizationLevel.Release, false, false, null, null, default, null,
            Microsoft.CodeAnalysis.Platform.AnyCpu, ReportDiagnostic.Default);
        #endregion

        #region Public 公有成员

        #region #CompileVB 指定 VB代码 和 PortableExecutableReference 编译成 VisualBasicCompilation
        /// <summary>
        /// 指定 VB代码 和 PortableExecutableReference 编译成 VisualBasicCompilation
        /// </summary>
        /// <param name="sourceCode"></param>
        /// <param name="refs"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public static VisualBasicCompilation CompileVB(string sourceCode, List<PortableExecutableReference> refs, 
            VisualBasicCompilationOptions? options = null)
        {
            // Null or empty source, or a null reference list, yields null; an empty list is
            // accepted.
            if (string.IsNullOrEmpty(sourceCode) || refs == null) return null;
            // A new GUID name per call keeps each generated assembly's identity distinct when
            // several are loaded into one process.
            string assemblyName = Guid.NewGuid().ToString();
            VisualBasicCompilation compile;
            try
            {
                // Syntax errors do not throw here; they become diagnostics that only appear when
                // CreateAssembly emits the compilation.
                var syntaxTree = VisualBasicSyntaxTree.ParseText(sourceCode);
                // The VB runtime is embedded whatever options the caller passed, so its helpers
                // are compiled into the output.
                compile = VisualBasicCompilation.Create(assemblyName, new[] { syntaxTree }, refs,
                    (options == null ? defaultVBCompilationOptions : options).WithEmbedVbCoreRuntime(true));
            }
            catch { return null; }
            return compile;
        }
        #endregion

        #region #CompileCSharp 指定 C#代码 和 PortableExecutableReference 编译成 CSharpCompilation
        /// <summary>
        /// 指定 C#代码 和 PortableExecutableReference 编译成 CSharpCompilation
        /// </summary>
        /// <param name="sourceCode"></param>
        /// <param name="refs"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public static CSharpCompilation CompileCSharp(string sourceCode, List<PortableExecutableReference> refs, 
            CSharpCompilationOptions? options = null)
        {
            if (string.IsNullOrEmpty(sourceCode) || refs == null) return null;

            string assemblyName = Guid.NewGuid().ToString();
            CSharpCompilation compilation;
            try
            {
                var syntaxTree = CSharpSyntaxTree.ParseText(sourceCode);
                // Caller options replace the defaults entirely; they are not merged.
                compilation = CSharpCompilation.Create(assemblyName,
                    new[] { syntaxTree }, refs, options ?? defaultCSharpCompilationOptions);
            }
            catch { return null; }
            return compilation;
        }
        #endregion

        #region #CreateAssembly 根据 CompileResult 编译选项 得到编译后 Assembly
        /// <summary>
        /// 根据 CompileResult 编译选项 得到编译后 Assembly
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="compileResult"></param>
        /// <param name="diagnostics">all compile errors and warnings; empty if there are none.</param>
        /// <returns></returns>
        public static Assembly CreateAssembly<T>(T compileResult, out List<Diagnostic> diagnostics) where T : Compilation
        {
            // Assigned first so callers always receive a list, even for null input or a caught
            // exception, when it may already hold some entries.
            diagnostics = new List<Diagnostic>();
            if (compileResult == null) return null;
            Assembly assembly;
            try
            {
                using MemoryStream ms = new();
                var result = compileResult.Emit(ms);
                foreach (Diagnostic diagnostic in result.Diagnostics)
                {
                    // Only errors and warnings are returned; info and hidden diagnostics are
                    // dropped.
                    if (diagnostic.Severity == DiagnosticSeverity.Error || diagnostic.Severity == DiagnosticSeverity.Warning)
                    {
                        diagnostics.Add(diagnostic);
                    }
                }
                // A failed emit returns null while the list keeps the errors, so callers read it
                // to learn why.
                if (!result.Success) return null;
                ms.Seek(0, SeekOrigin.Begin);
                // Each successful call loads another assembly into the process from the emitted
                // bytes.
                assembly = Assembly.Load(ms.ToArray());
            }
            catch { return null; }
            return assembly;
        }
        #endregion

        #region #ExistsRef 判断 PortableExecutableReference 是否包含指定的 PortableExecutableReference
        /// <summary>
        /// 判断 PortableExecutableReference 是否包含指定的 PortableExecutableReference
        /// </summary>
        /// <param name="mdRefs"></param>
        /// <param name="mdRef"></param>
        /// <returns></returns>
        public static bool? ExistsRef(List<PortableExecutableReference> mdRefs, PortableExecutableReference mdRef)
        {
            // Returns null rather than false when either argument is null, so callers handle three
            // outcomes.
            if (mdRefs == null || mdRef == null) return null;
            // Matches FilePath ignoring case under the current culture, so C:\Lib\A.dll and
            // c:\lib\a.dll count as the same reference.
            return mdRefs.Exists(item => item.FilePath.Equals(mdRef.FilePath, StringComparison.CurrentCultureIgnoreCase));
        }
        #endregion

        #region #GetPortableRef 将指定类全名的元数据 转换为 PortableExecutableReference
        public static readonly string SysAssembly = "System";
        public static readonly string SysDataAssembly = "System.Data";
        public static readonly string SysDrawingAssembly = "System.Drawing";
        public static readonly string SysPriCoreAssembly = "System.Private.CoreLib";
        public static readonly string SysRuntimeAssembly = "System.Runtime";
        public static readonly string SysWinFormAssembly = "System.Windows.Forms";
        public static readonly string MSVBAssembly = "Microsoft.VisualBasic";
        public static readonly string MSVBCoreAssembly = "Microsoft.VisualBasic.Core";
        /// <summary>
        /// Keys are the exact strings passed in. The eight names map to references built from the
        /// location of each assembly loaded by name. As a static initializer it loads all eight on
        /// first use of the class, and any failed load makes the type initializer throw.
        /// </summary>
        private static readonly Dictionary<string, PortableExecutableReference> pairs = new()
        {
            {SysAssembly,MetadataReference.CreateFromFile(Assembly.Load(SysAssembly).Location) },
            {SysDataAssembly,MetadataReference.CreateFromFile(Assembly.Load(SysDataAssembly).Location) },
            {SysDrawingAssembly,MetadataReference.CreateFromFile(Assembly.Load(SysDrawingAssembly).Location) },
            {SysPriCoreAssembly,MetadataReference.CreateFromFile(Assembly.Load(SysPriCoreAssembly).Location) },
            {SysRuntimeAssembly,MetadataReference.CreateFromFile(Assembly.Load(SysRuntimeAssembly).Location) },
            {SysWinFormAssembly,MetadataReference.CreateFromFile(Assembly.Load(SysWinFormAssembly).Location) },
            {MSVBAssembly,MetadataReference.CreateFromFile(Assembly.Load(MSVBAssembly).Location) },
            {MSVBCoreAssembly,MetadataReference.CreateFromFile(Assembly.Load(MSVBCoreAssembly).Location) },
        };
        /// <summary>
        /// 将指定类全名的元数据 转换为  PortableExecutableReference
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static PortableExecutableReference GetPortableRef(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            // The lookup is case-sensitive, so "system.data" misses the preloaded entry and is
            // tried as a file path.
            if (pairs.TryGetValue(path, out var value)) return value;
            try
            {
                // Unreadable metadata throws, which returns null and caches nothing, so a later
                // call tries the file again.
                var reference = MetadataReference.CreateFromFile(path);
                // Cached under the path as given; the same file written differently gets a second
                // entry.
                pairs.Add(path, reference);
                return reference;
            }
            catch { return null; }
        }
        #endregion

        #endregion
    }
}
