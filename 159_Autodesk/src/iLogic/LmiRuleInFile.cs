using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Inventor;
using File = System.IO.File;

namespace iLogic
{
    /// <summary>
    /// An external rule: a rule text file (.iLogicVb, .vb or .txt). Its options are written as
    /// flag comment lines at the top of the file; the rest is the rule text. The compiled form
    /// and the parameters it uses are kept in memory for the session.
    /// </summary>
    public class LmiRuleInFile : ILmiRule
    {
        /// <summary>
        /// The version of file rules: they have no stored version, so they are always current.
        /// </summary>
        const int FileRuleVersion = 20110426;

        readonly DateTime m_timeStamp;
        string m_ruleText;
        RuleOptions m_ruleOptions;
        List<CadParamWithName> m_params = new List<CadParamWithName>();
        List<string> m_refAssems = new List<string>();

        /// <summary>
        /// Throws FileNotFoundException when the file is not there.
        /// </summary>
        public LmiRuleInFile(string fileName)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException(fileName, fileName);
            FileName = fileName;
            m_timeStamp = GetLastWriteTime(fileName);
        }

        public string FileName { get; }

        /// <summary>
        /// The name of the compiled rule; empty when it must be compiled again.
        /// </summary>
        public string AssemblyName { get; set; } = string.Empty;

        /// <summary>
        /// False once the file was changed or removed after this object read it.
        /// </summary>
        public bool UpToDate
        {
            get { return File.Exists(FileName) && GetLastWriteTime(FileName) == m_timeStamp; }
        }

        public static DateTime GetLastWriteTime(string path)
        {
            return File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
        }

        public string Name
        {
            get { return Path.GetFileNameWithoutExtension(FileName); }
            set { }
        }

        public int CreateRule() { return 0; }

        public bool IsValid() { return File.Exists(FileName); }

        public int MakeValid() { return IsValid() ? 0 : -1; }

        public void Refresh()
        {
            m_ruleText = null;
            m_ruleOptions = null;
        }

        public int SetCurrentVersion() { return 0; }

        public bool IsCodeblocks { get { return false; } }

        public int Version { get { return FileRuleVersion; } }

        public bool VersionIsCurrent { get { return true; } }

        void Read()
        {
            var options = new RuleOptions();
            var text = new StringBuilder();
            bool inFlags = true;
            foreach (string line in File.ReadAllLines(FileName))
            {
                // Flag lines count only before the first other line.
                if (inFlags && LmiRuleInFileFlags.CheckForFlags(line, options))
                    continue;
                inFlags = false;
                text.Append(line).Append("\r\n");
            }
            m_ruleText = text.ToString();
            m_ruleOptions = options;
        }

        void Write(string ruleText, RuleOptions options)
        {
            using (var sw = new StreamWriter(FileName, false, Encoding.UTF8))
            {
                LmiRuleInFileFlags.EncodeFlags(options, sw);
                sw.Write(ruleText);
            }
            m_ruleText = ruleText;
            m_ruleOptions = options;
        }

        public string RuleText
        {
            get
            {
                if (m_ruleText == null)
                    Read();
                return m_ruleText;
            }
            set { Write(value, RuleOptions); }
        }

        public bool HasRuleText() { return RuleText.Length > 0; }

        public string RawRuleText
        {
            get { return RuleText; }
            set { RuleText = value; }
        }

        public string RuleExecText { get; set; } = string.Empty;

        public bool HasRuleExecText() { return !string.IsNullOrEmpty(RuleExecText); }

        public string CodeblocksData { get; set; } = string.Empty;

        public bool HasCompileError
        {
            get { return RuleExecText == RuleConstants.CompileError; }
            set { if (value) RuleExecText = RuleConstants.CompileError; }
        }

        public RuleOptions RuleOptions
        {
            get
            {
                if (m_ruleOptions == null)
                    Read();
                return m_ruleOptions;
            }
            set { Write(RuleText, value); }
        }

        public bool Suppressed
        {
            get { return RuleOptions.IsSuppressed; }
            set { RuleOptions.IsSuppressed = value; }
        }

        public void ClearParamSets()
        {
            m_params.Clear();
            if (!HasCompileError)
                RuleExecText = string.Empty;
        }

        public int SetParamList(List<CadParamWithName> paramsIdent)
        {
            m_params = new List<CadParamWithName>(paramsIdent);
            return 0;
        }

        public int GetParamList(ref List<CadParamWithName> paramsIdent, InventorServerObject app)
        {
            if (!HasRuleExecText() || HasCompileError)
                return -1;
            paramsIdent.AddRange(m_params);
            return 0;
        }

        public bool HasParam(Parameter param, Document doc, InventorServerObject app)
        {
            return m_params.Exists(p => ReferenceEquals(p.CadParam, param));
        }

        public bool DeleteParam(Parameter param, Document doc, InventorServerObject app)
        {
            return m_params.RemoveAll(p => ReferenceEquals(p.CadParam, param)) > 0;
        }

        public int SetRefAssems(List<string> refAssems)
        {
            m_refAssems = new List<string>(refAssems);
            return 0;
        }

        public List<string> GetRefAssems() { return new List<string>(m_refAssems); }

        public string DocDisplayName { get { return string.Empty; } }

        /// <summary>
        /// True for a rule file kept in one of the external rule folders (or below one): only
        /// such rules can be offered as commands, with icons, since only they are found again by
        /// name. A rule opened from another place is not.
        /// </summary>
        public static bool ShouldBeShownAsCommand(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return false;
            string fullName = Path.GetFullPath(fileName);
            foreach (string ruleDir in Autodesk.iLogic.Core.iLogicCentral.Instance.CommonSettings.ExternalRuleDirs)
            {
                if (string.IsNullOrEmpty(ruleDir))
                    continue;
                string dir = Path.GetFullPath(ruleDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                if (fullName.StartsWith(dir, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }
    }
}
