using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.ForRuleCode;
using Autodesk.iLogic.Core.LogWrapper;
using Autodesk.iLogic.Core.RuleProcessing;
using Autodesk.iLogic.Interfaces;
using Inventor;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Emit;
using Microsoft.CodeAnalysis.Text;
using Microsoft.CodeAnalysis.VisualBasic;

namespace iLogic
{
    /// <summary>
    /// Prepares a rule's text for compiling and runs it: the rule's parameter names become members
    /// of a generated class that reads their values before the rule runs and writes the changed
    /// ones back after; the objects the rule names (Parameter, MultiValue, Logger, ...) come from
    /// this container as the rule's host. The class is compiled in memory by the VB compiler and
    /// kept in the code table until the rule's text changes.
    /// </summary>
    internal partial class RuleEvalContainer : RuleParamContainer, IRulesHost
    {
        private const string RuleClassName = "ThisRule";
        private const string ParamChangerName = "m_pc39483c";
        private const string AddReferenceKeyword = "AddReference";

        /// <summary>
        /// Names the rules may use without an Imports statement.
        /// </summary>
        private static readonly string[] DefaultImports =
        {
            "System", "System.Math", "System.Collections", "System.Collections.Generic",
            "Microsoft.VisualBasic", "Inventor", "Autodesk.iLogic.Interfaces", "Autodesk.iLogic.Runtime",
        };

        /// <summary>
        /// Values that rules share while the host runs.
        /// </summary>
        private static readonly SharedVariableInRule SharedVariables = new SharedVariableInRule();

        /// <summary>
        /// Raised after a compile, before its errors are shown; a listener may hide them.
        /// </summary>
        internal static event EventHandler<RuleResultVisibilityOverride> RuleCompileResultVisibility;

        private ILmiRule m_rule;
        private readonly RuleEvalErrorList m_errors;
        private readonly List<CodeLineRangeMapping> m_lineMappings = new List<CodeLineRangeMapping>();
        private readonly List<string> m_references = new List<string>();
        private string m_execText;
        private bool m_preprocessed;
        private readonly StylesInEnglishHandler m_stylesInEnglishHandler = new StylesInEnglishHandler();

        internal RuleEvalContainer(ILmiRule rule, Document doc, RuleEvalErrorList errors)
            : base(doc)
        {
            m_rule = rule;
            m_errors = errors ?? new RuleEvalErrorList();
        }

        internal ILmiRule Rule { get { return m_rule; } }

        internal RuleEvalErrorList Errors { get { return m_errors; } }

        /// <summary>
        /// Set by a rule that wants its document updated once it has run.
        /// </summary>
        internal bool UpdateWhenDone { get; set; }

        internal bool SuppressCompileErrorMessages { get; set; }

        /// <summary>
        /// The arguments the caller of RunRule passes to the rule.
        /// </summary>
        internal NameValueMap RuleArguments { get; set; }

        /// <summary>
        /// The code compiled from the rule.
        /// </summary>
        internal string RuleStringForExec { get { return m_execText; } }

        /// <summary>
        /// True when the compiled code differs from the code the rule has stored.
        /// </summary>
        internal bool RuleStringForExecIsNew
        {
            get { return m_execText != null && m_execText != m_rule.RuleExecText; }
        }

        /// <summary>
        /// Room for a rule's text after its parameter names are replaced by the longer unique
        /// names of the parameters.
        /// </summary>
        internal static int OutputRuleMaxLength(int ruleLength)
        {
            return 2 * ruleLength + 256;
        }

        /// <summary>
        /// Builds the code to compile from the rule's text: reads the document's parameters,
        /// replaces their names in the rule, and writes the rule's class around it.
        /// </summary>
        internal RuleEvalStatus PreprocessRule()
        {
            var status = new RuleEvalStatus();
            m_lineMappings.Clear();
            m_references.Clear();
            string ruleText = (m_rule.RuleText ?? string.Empty).Replace("\r\n", "\n").Replace('\r', '\n');
            string[] lines = ruleText.Split('\n');

            int headerLines = CountHeaderLines(lines);
            var header = new StringBuilder();
            for (int i = 0; i < headerLines; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith(AddReferenceKeyword, StringComparison.OrdinalIgnoreCase))
                {
                    m_references.Add(line.Substring(AddReferenceKeyword.Length).Trim().Trim('"'));
                    header.AppendLine("' " + line);
                }
                else
                {
                    header.AppendLine(lines[i]);
                }
            }
            string body = string.Join("\r\n", lines.Skip(headerLines));

            if (InitScanModel() != 0)
                InitParamLists();
            ParameterWithName.FindUniqueReplacementNamePrefix(body);
            var ruleObjects = new RuleObjectsParseList();
            string execBody = SubstituteNamesAndFindObjects(body, ruleObjects);
            new ObjectDuplicationAvoider(body).FilterObjects(ruleObjects);

            List<CadParamWithName> used = m_params.Where(p => p.IsUsed).ToList();
            bool hasSubMain = HasSubMain(body);

            var exec = new StringBuilder();
            exec.Append(header);
            AddMapping(CodeLineRange.CodePurpose.Header, 1, 1, headerLines);
            exec.AppendLine("Public Class " + RuleClassName);
            exec.AppendLine("  Private " + ParamChangerName + " As IParamChanger");
            foreach (CadParamWithName param in used)
                param.AddDeclaration(exec, "DoubleForEquals", false);
            ruleObjects.AddDeclarations(exec);
            exec.AppendLine("  Public Sub InitRule(ByVal host As IRulesHost, ByVal pc As IParamChanger)");
            exec.AppendLine("    " + ParamChangerName + " = pc");
            ruleObjects.AddAssignments(exec);
            for (int i = 0; i < used.Count; i++)
                used[i].AddRuleAssignment(exec, i);
            exec.AppendLine("  End Sub");
            exec.AppendLine("  Public Sub OutputParams()");
            for (int i = 0; i < used.Count; i++)
            {
                if (used[i].IsOutput)
                    exec.AppendLine("    " + ParamChangerName + ".SetVal(" + i + ", " + ValueConversion(used[i]) + "(" + used[i].Name + "))");
            }
            exec.AppendLine("  End Sub");
            if (!hasSubMain)
                exec.AppendLine("  Public Sub Main()");
            int bodyStart = LineCount(exec) + 1;
            exec.AppendLine(execBody);
            AddMapping(hasSubMain ? CodeLineRange.CodePurpose.AfterSubMain : CodeLineRange.CodePurpose.SubMain,
                bodyStart, headerLines + 1, lines.Length);
            if (!hasSubMain)
                exec.AppendLine("  End Sub");
            exec.AppendLine("End Class");

            m_execText = exec.ToString();
            m_preprocessed = true;
            return status;
        }

        /// <summary>
        /// Compiles the rule, or takes its code from the code table, and runs it. A rule that does
        /// not compile returns CompileError with its errors in the error list; an exception thrown
        /// by the rule's code is passed on.
        /// </summary>
        internal RuleEvalStatus EvalRule()
        {
            var status = PreprocessRule();
            if (status.status != 0)
                return status;

            Assembly assembly = Compile(ref status);
            if (assembly == null)
                return status;

            Type ruleType = assembly.GetType(RuleClassName, true);
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            object ruleObject = Activator.CreateInstance(ruleType);
            var changer = new RuleParamChanger(m_rootDoc);
            changer.SetParamLists(m_params);
            changer.RuntimeSetInitialParamValues();
            bool ruleSucceeded = false;
            try
            {
                ruleType.GetMethod("InitRule", flags).Invoke(ruleObject, new object[] { this, changer });
                ruleType.GetMethod("Main", flags, null, Type.EmptyTypes, null).Invoke(ruleObject, null);
                ruleType.GetMethod("OutputParams", flags).Invoke(ruleObject, null);
                ruleSucceeded = true;
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
            finally
            {
                FinishRuleObjects(ruleSucceeded);
            }
            changer.OutputToCadModel();
            changer.Detach();
            return status;
        }

        /// <summary>
        /// The compiled rule; null when it has compile errors, which are then in the error list.
        /// </summary>
        private Assembly Compile(ref RuleEvalStatus status)
        {
            string assemblyName = "iLogicRule_" + SHA1HashFunction.CalculateHash(m_execText);
            CodeAssemTable table = iLogicCentral.Instance?.CodeTable;
            Assembly assembly = table?.FindAssembly(m_rule, assemblyName);
            if (assembly != null)
                return assembly;

            SyntaxTree tree = VisualBasicSyntaxTree.ParseText(m_execText, path: GetTempSourceFileName(null, null, null), encoding: Encoding.UTF8);
            var options = new VisualBasicCompilationOptions(OutputKind.DynamicallyLinkedLibrary,
                globalImports: GlobalImport.Parse(DefaultImports),
                optionStrict: OptionStrict.Off, optionExplicit: false, optionInfer: true);
            VisualBasicCompilation compilation = VisualBasicCompilation.Create(assemblyName, new[] { tree }, GetMetadataReferences(), options);

            bool withPdb = BasicDebuggingWithVS.CompileForBasicDebugging;
            using (var peStream = new MemoryStream())
            using (var pdbStream = new MemoryStream())
            {
                EmitResult result = withPdb
                    ? compilation.Emit(peStream, pdbStream, options: new EmitOptions(debugInformationFormat: DebugInformationFormat.PortablePdb))
                    : compilation.Emit(peStream);
                m_errors.SetSource(RuleSourceType.Self, m_rule.Name);
                foreach (Diagnostic diagnostic in result.Diagnostics.Where(d => d.Severity == DiagnosticSeverity.Error))
                {
                    LinePosition position = diagnostic.Location.GetLineSpan().StartLinePosition;
                    int userLine = GetUserLineNum(position.Line + 1);
                    if (status.errLineNum == 0)
                        status.errLineNum = userLine;
                    m_errors.AddErrorMessage(userLine, position.Character + 1, false, diagnostic.Id, diagnostic.GetMessage());
                }
                if (!result.Success)
                {
                    status.status = RuleEvalStatus.CompileError;
                    ShowCompileResult();
                    return null;
                }
                if (!PassesSecurityCheck(compilation, ref status))
                    return null;
                assembly = withPdb ? LoadWithDebugInfo(assemblyName, peStream, pdbStream) : Assembly.Load(peStream.ToArray());
            }
            table?.AddAssembly(m_rule, assemblyName, assembly);
            return assembly;
        }

        /// <summary>
        /// Writes the code, the compiled rule and its line information to the folder of rule
        /// sources, so that a debugger and the stack traces of the rule's exceptions show the
        /// lines of the code.
        /// </summary>
        private Assembly LoadWithDebugInfo(string assemblyName, MemoryStream peStream, MemoryStream pdbStream)
        {
            string source = GetTempSourceFileName(null, null, null);
            System.IO.File.WriteAllText(source, m_execText, Encoding.UTF8);
            string dll = Path.Combine(Path.GetDirectoryName(source), assemblyName + ".dll");
            if (!System.IO.File.Exists(dll))
            {
                System.IO.File.WriteAllBytes(Path.ChangeExtension(dll, ".pdb"), pdbStream.ToArray());
                System.IO.File.WriteAllBytes(dll, peStream.ToArray());
            }
            return Assembly.LoadFrom(dll);
        }

        private void ShowCompileResult()
        {
            var visibility = new RuleResultVisibilityOverride(m_rootDoc, m_rule);
            RuleCompileResultVisibility?.Invoke(this, visibility);
            if (!visibility.DoShow || SuppressCompileErrorMessages)
                return;
            foreach (RuleCompileError error in m_errors.Errors)
                LoggerFactory.Logger.Error("{0}: line {1}: {2} {3}", m_rule.Name, error.lineNum, error.errorNum, error.message);
        }

        private List<MetadataReference> GetMetadataReferences()
        {
            var paths = new List<string>
            {
                typeof(object).Assembly.Location,
                typeof(Uri).Assembly.Location,
                typeof(Enumerable).Assembly.Location,
                typeof(Microsoft.VisualBasic.Constants).Assembly.Location,
                typeof(IRulesHost).Assembly.Location,
                typeof(Document).Assembly.Location,
            };
            string facade = Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location), "Facades", "netstandard.dll");
            if (System.IO.File.Exists(facade))
                paths.Add(facade);
            paths.AddRange(m_references.Select(ResolveReference).Where(p => p != null));
            return paths.Distinct(StringComparer.OrdinalIgnoreCase).Select(p => (MetadataReference)MetadataReference.CreateFromFile(p)).ToList();
        }

        /// <summary>
        /// A reference of the rule's header: a path, or an assembly beside this one or in the
        /// framework; null when none is found, which the compile then reports.
        /// </summary>
        private static string ResolveReference(string reference)
        {
            string name = reference.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) ? reference : reference + ".dll";
            var candidates = new[]
            {
                name,
                Path.Combine(Path.GetDirectoryName(typeof(IRulesHost).Assembly.Location), name),
                Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location), name),
            };
            return candidates.FirstOrDefault(p => Path.IsPathRooted(p) && System.IO.File.Exists(p));
        }

        /// <summary>
        /// Replaces the parameter names in the rule's code and gathers the standard objects it
        /// names; a parameter at the start of a statement followed by "=" is set by the rule.
        /// </summary>
        private string SubstituteNamesAndFindObjects(string body, RuleObjectsParseList ruleObjects)
        {
            var substituteNames = new Dictionary<string, string>();
            var outRule = new StringBuilder(OutputRuleMaxLength(body.Length));
            var commentState = new VbCommentState(false, false);
            var assignState = new VbAssignState(true);
            ScanComponentsIfRequired(body);
            char lookBack = ' ';
            int kc = 0;
            while (kc < body.Length)
            {
                char c = body[kc];
                commentState.AddNextChar(ref c, kc);
                int start = kc;
                if (commentState.InCode() && (lookBack == ':' || !StringUtil.IsCharOfCadParam(lookBack, true)))
                {
                    bool atStatementStart = assignState.m_atStateStart;
                    if (CompareParamNamesInRule(body, ref kc, false, false, substituteNames, outRule, out ParameterWithName param)
                        != ParameterWithName.ParamType.ParTypeNone)
                    {
                        if (atStatementStart && param != null && NextNonBlank(body, kc) == '=')
                            param.IsOutput = true;
                    }
                    else if (char.IsLetter(c) || c == '_')
                    {
                        while (kc < body.Length && (char.IsLetterOrDigit(body[kc]) || body[kc] == '_'))
                            kc++;
                        string word = body.Substring(start, kc - start);
                        ruleObjects.AddVbIdentifier(word, false, kc < body.Length && body[kc] == '.');
                        outRule.Append(word);
                    }
                }
                if (kc == start)
                {
                    if (commentState.InCode())
                        assignState.AddNextChar(c);
                    outRule.Append(c);
                    kc++;
                    lookBack = c;
                }
                else
                {
                    for (int i = start; i < kc; i++)
                        assignState.AddNextChar(body[i]);
                    lookBack = body[kc - 1];
                }
            }
            return outRule.ToString();
        }

        private static char NextNonBlank(string text, int index)
        {
            while (index < text.Length && (text[index] == ' ' || text[index] == '\t'))
                index++;
            return index < text.Length ? text[index] : '\0';
        }

        /// <summary>
        /// The rule's header: the leading Option, Imports and AddReference lines, with the blank
        /// and comment lines among them.
        /// </summary>
        private static int CountHeaderLines(string[] lines)
        {
            int count = 0;
            int headerEnd = 0;
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                count++;
                if (line.Length == 0 || line.StartsWith("'"))
                    continue;
                if (StartsWithWord(line, "Option") || StartsWithWord(line, "Imports") || StartsWithWord(line, AddReferenceKeyword))
                {
                    headerEnd = count;
                    continue;
                }
                break;
            }
            return headerEnd;
        }

        private static bool StartsWithWord(string line, string word)
        {
            return line.StartsWith(word, StringComparison.OrdinalIgnoreCase)
                && (line.Length == word.Length || char.IsWhiteSpace(line[word.Length]));
        }

        private static bool HasSubMain(string body)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(body,
                @"^\s*((Public|Private|Friend|Protected)\s+)?Sub\s+Main\s*\(",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
        }

        private static string ValueConversion(CadParamWithName param)
        {
            if (param is StringParamWithName)
                return "CStr";
            if (param is BooleanParamWithName)
                return "CBool";
            return "CDbl";
        }

        private static int LineCount(StringBuilder text)
        {
            int count = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\n')
                    count++;
            }
            return count;
        }

        private void AddMapping(CodeLineRange.CodePurpose purpose, int startExecLine, int startLine, int endLine)
        {
            var range = new CodeLineRange();
            range.Init();
            range.purpose = purpose;
            range.startLine = startLine;
            range.endLine = endLine;
            m_lineMappings.Add(new CodeLineRangeMapping { startExecLine = startExecLine, origRange = range });
        }

        /// <summary>
        /// The rule line of a line of the compiled code; 0 for the lines the program wrote.
        /// </summary>
        public int GetUserLineNum(int execLineNum)
        {
            foreach (CodeLineRangeMapping mapping in m_lineMappings)
            {
                int userLine = 0;
                if (mapping.GetUserLineNum(execLineNum, ref userLine) && userLine <= mapping.origRange.endLine)
                    return userLine;
            }
            return 0;
        }

        /// <summary>
        /// Adds the document's parameters that the rule uses; -1 when the rule was not prepared.
        /// </summary>
        internal int GetUsedParams(List<CadParamWithName> paramsToSet)
        {
            if (!m_preprocessed || m_params == null)
                return -1;
            List<CadParamWithName> used = m_params.Where(p => p.IsUsed).ToList();
            paramsToSet.AddRange(used);
            return used.Count;
        }

        public List<string> get_DllsToLoad(bool withSources)
        {
            return new List<string>(m_references);
        }

        public string GetTempSourceFileName(string folder, string ruleName, string externalFileName)
        {
            string name = externalFileName != null ? Path.GetFileNameWithoutExtension(externalFileName) : (ruleName ?? m_rule.Name);
            string safeName = new string(name.Select(ch => char.IsLetterOrDigit(ch) ? ch : '_').ToArray());
            string directory = folder ?? BasicDebuggingWithVS.TempSourceFileFolder;
            if (string.IsNullOrEmpty(directory))
                directory = Path.GetTempPath();
            return Path.Combine(directory, safeName + "_GENVBCODE.vb");
        }

        public string ResolveRuleFilename(string name)
        {
            return ExternalRuleFinder.FindRuleFile(name, m_rootDoc, iLogicCentral.Instance.InventorServerObject);
        }

        public IParamDynamic GetParamDynamic()
        {
            return new ParamDynamic(m_rootDoc, false);
        }

        public IMultiValueParam GetMultiValueParam()
        {
            return new MultiValueParam(m_rootDoc);
        }

        public IRuleLogger GetLogger()
        {
            return new RuleLogger(m_rootDoc);
        }

        public IRuleArguments GetRuleArguments()
        {
            return new RuleArgumentsWrapper(RuleArguments, false);
        }

        public ISharedVariable GetSharedVariable()
        {
            return SharedVariables;
        }

        public ICadWorkPlane GetWorkPlane()
        {
            return new CadWorkPlane(m_rootDoc, iLogicCentral.Instance.InventorServerObject);
        }

        public ICadSketch GetCadSketch()
        {
            return new CadSketch(m_rootDoc);
        }

        /// <summary>
        /// iProperties and Feature of one rule share its styles-language setting: setting
        /// iProperties.StylesInEnglish passes it on to Feature.
        /// </summary>
        public IiProperties GetiProperties()
        {
            return new CadPropertiesInRule(m_rootDoc, m_stylesInEnglishHandler);
        }

        public ICadFeature GetCadFeature()
        {
            var feature = new FeatureInRule(m_rootDoc);
            m_stylesInEnglishHandler.FeatureInRule = feature;
            return feature;
        }

        public ISheetMetal GetSheetMetal()
        {
            return new SheetMetalInRule(m_rootDoc);
        }

        public IiPartRowChanger GetiPartRowChanger()
        {
            return new iPartRowChanger(m_rootDoc, iLogicCentral.Instance.InventorServerObject);
        }

        public IiFeatureRowChanger GetiFeatureRowChanger()
        {
            return new iFeatureRowChanger(m_rootDoc);
        }

        public ICadBom GetCadBom()
        {
            return new CadBom(m_rootDoc);
        }

        public IAssemConstraint GetAssemConstraint()
        {
            return new AssemConstraintForRule(m_rootDoc);
        }

        public IAssemJoint GetAssemJoint()
        {
            return new AssemJointForRule(m_rootDoc);
        }

        /// <summary>
        /// Lets go of the document and its parameters once the rule has run.
        /// </summary>
        internal void Detach()
        {
            DetachParams();
            m_preprocessed = false;
        }
    }
}
