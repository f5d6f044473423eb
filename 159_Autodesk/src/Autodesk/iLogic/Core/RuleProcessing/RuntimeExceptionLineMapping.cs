using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.iLogic.Interfaces;
using iLogic;
using Inventor;
using Resources = Autodesk.iLogic.Core.Resources;

namespace Autodesk.iLogic.Core.RuleProcessing
{
    /// <summary>
    /// This adjusts the exception that occurs at runtime while executing code compiled from a rule
    /// so that the line numbers refer to the line in the rule source and not the temporary file name
    /// generated for code verification and assembly caching.
    /// </summary>
    internal class RuntimeExceptionLineMapping
    {
        private IRulesHost HostInterface { get; }

        internal RuntimeExceptionLineMapping(ILmiRule rule, Document doc)
        {
            // The mapping needs source files compiled with debug line info. Without them,
            // FindLineNumbers always returns null.
            if (!BasicDebuggingWithVS.CompileForBasicDebugging)
            {
                _mappingFailed = true;
                return;
            }

            var suppressor = new RuleEvalContainer(rule, doc, null)
            {
                SuppressCompileErrorMessages = true
            };

            HostInterface = suppressor;

            try
            {
                // The rule is preprocessed with compile messages suppressed, only to learn its
                // generated temp file names and line map. A non-zero status disables the mapping.
                if (suppressor.PreprocessRule().status != 0)
                {
                    _mappingFailed = true;
                    return;
                }

                _documentName = RuleExceptionsTitle.GetDocumentName(doc);

                _mainRuleTempSourceFilePath = HostInterface.GetTempSourceFileName(null, null, null);
                _tempSourceFiles = new Dictionary<string, TempSourceFileData>();
                _tempSourceFiles[_mainRuleTempSourceFilePath] = new TempSourceFileData((rule is LmiRuleInFile), rule.Name, _documentName);

                GetAddedTempSourceData();
            }
            catch
            {
                _mappingFailed = true;
            }
        }

        /// <summary>
        /// Returns the topmost user source line number of the exception together with the exception text
        /// whose line numbers and file names refer to the rule source, or null if the lines can't be mapped.
        /// </summary>
        internal RuntimeExceptionLineInfo FindLineNumbers(Exception ex)
        {
            if (_mappingFailed)
            {
                return null;
            }

            // While inspecting the exception, we build a dictionary of original compiled line number to
            // user source line number.
            var lineNumberMap = new Dictionary<int, int>();
            int topmostUserFileLineNumber = -1;

            // Passing true captures file and line info. Frames without a PDB report a null file
            // name and are skipped.
            StackFrame[] stackFrames = new StackTrace(ex, true).GetFrames();
            if (stackFrames != null)
            {
                foreach (StackFrame stackFrame in stackFrames)
                {
                    if (stackFrame.GetFileName() == _mainRuleTempSourceFilePath)
                    {
                        int compiledLineNum = stackFrame.GetFileLineNumber();
                        int userLineNum = HostInterface.GetUserLineNum(compiledLineNum);
                        lineNumberMap[compiledLineNum] = userLineNum;
                        // The frames run innermost first, so the first match is the user line
                        // closest to the throw.
                        if (topmostUserFileLineNumber == -1)
                        {
                            topmostUserFileLineNumber = userLineNum;
                        }
                    }
                }
            }

            // No frame came from the main rule's temp file, so there is nothing to report, even
            // when helper source files appear in the trace.
            if (topmostUserFileLineNumber != -1)
            {
                string adjustedToString = GetToStringWithMappedLineNumbers(ex, lineNumberMap);
                return new RuntimeExceptionLineInfo(topmostUserFileLineNumber, adjustedToString);
            }

            return null;
        }

        /// <summary>
        /// Replaces the line numbers in the exception description string with the user source line numbers
        /// to make it appear understandable to the user.
        /// </summary>
        private string GetToStringWithMappedLineNumbers(Exception ex, Dictionary<int, int> lineNumberMap)
        {
            // Exception.ToString returns a string where some lines refer to source file lines, like this:
            //
            //   at Ink.CmpJA2sRefWFTTNJ4pVcLEJQQ.dynMethod_0() in C:\Temp\simpleRule_GENVBCODE_6Zj2m-M9gSwbjd7fxaast39DKXjKmWIP4Jmgg52rMx0.vb:line 9
            //
            // This method maps those line numbers from the temp source file line number to the user source line number,
            // replaces the temp source file names with the rule names, and reformats the stack frame lines.

            bool atStartOfStackTraceEntry = true;
            bool atLeastOneReplacement = false;
            var result = new List<string>();
            // Splitting on '\n' keeps the trailing '\r' on each line. A replaced line therefore
            // has "\r" appended again because the line number token was rebuilt.
            string[] lines = ex.ToString().Split(new char[] { '\n' });
            foreach (string line in lines)
            {
                string lineToAdd = line;

                // Look specifically in the parts where rule and external rule file names show up
                int i = line.IndexOf(_mainRuleTempSourceFilePath);
                if (i >= 0)
                {
                    lineToAdd = ReplaceFileName(lineToAdd, _mainRuleTempSourceFilePath, i);
                    atLeastOneReplacement = true;

                    string[] splitParts = lineToAdd.Split(new char[] { ' ' });
                    int originalLineNum;
                    int desiredLineNum;
                    // The last space-separated token of "...vb:line 9" is "9". Lines whose number
                    // is not in the map keep their compiled number.
                    if (splitParts.Length > 1 && int.TryParse(splitParts[splitParts.Length - 1], out originalLineNum) &&
                        lineNumberMap.TryGetValue(originalLineNum, out desiredLineNum))
                    {
                        splitParts[splitParts.Length - 1] = String.Format("{0}", desiredLineNum);
                        lineToAdd = String.Join(" ", splitParts) + "\r";
                    }
                }
                else
                {
                    // Helper sources only get their file names replaced. Their line numbers are
                    // not mapped.
                    foreach (string tempSource in _tempSourceFiles.Keys)
                    {
                        if (tempSource != _mainRuleTempSourceFilePath)
                        {
                            i = lineToAdd.IndexOf(tempSource);
                            if (i >= 0)
                            {
                                lineToAdd = ReplaceFileName(lineToAdd, tempSource, i);
                                atLeastOneReplacement = true;
                            }
                        }
                    }
                }

                // atStartOfStackTraceEntry is never cleared, so every "   at " line is
                // reformatted.
                if (atStartOfStackTraceEntry)
                {
                    const string StartOfStackLine = "   at ";
                    if (lineToAdd.StartsWith(StartOfStackLine))
                    {
                        // A reformatted frame counts as a replacement, so the result is non-null
                        // whenever the trace has any frames.
                        atLeastOneReplacement = true;
                        const string locationMarker = ") in ";
                        int locationMarkerStartIndex = lineToAdd.IndexOf(locationMarker);
                        if (locationMarkerStartIndex < 0)
                        {
                            // there's no "in <file>:line #", so just add it
                            lineToAdd = "   " + String.Format(
                                Resources.ExceptionMsgs.StackFrameWithoutFileInfo,
                                lineToAdd.Substring(StartOfStackLine.Length));
                        }
                        else
                        {
                            const string lineMarker = ":line ";
                            int lineNumStartIndex = lineToAdd.IndexOf(lineMarker, locationMarkerStartIndex + 1);
                            if (lineNumStartIndex > 0)
                            {
                                lineToAdd = "   " + String.Format(
                                    Resources.ExceptionMsgs.StackFrameWithFileInfo,
                                    lineToAdd.Substring(StartOfStackLine.Length, (locationMarkerStartIndex + 1) - StartOfStackLine.Length),
                                    lineToAdd.Substring(locationMarkerStartIndex + locationMarker.Length, lineNumStartIndex - (locationMarkerStartIndex + locationMarker.Length)),
                                    lineToAdd.Substring(lineNumStartIndex + lineMarker.Length));
                            }
                        }
                    }
                }

                result.Add(lineToAdd);
            }

            // If nothing was replaced, then mapping doesn't work, and we can't tell what the file name is that was used for any given rule in runtime exceptions.
            if (!atLeastOneReplacement)
            {
                return null;
            }

            return String.Join("\n", result);
        }


        /// <summary>
        /// Given the line text, a filename in the line text to add information next to, and an index of the string match,
        /// return the line with the filename updated to have rule information added.
        /// </summary>
        private string ReplaceFileName(string line, string filename, int startIndex)
        {
            TempSourceFileData tempSourceData = _tempSourceFiles[filename];

            string begin = line.Substring(0, startIndex);
            string end = line.Substring(startIndex + filename.Length);

            string selectRuleIdentifier = tempSourceData.IsExternalRule ?
                String.Format(Resources.ExceptionMsgs.ExternalRuleNameWithinList, tempSourceData.RuleName) :
                String.Format(Resources.ExceptionMsgs.RuleNameWithinList, tempSourceData.RuleName, tempSourceData.DocumentName);

            return begin + selectRuleIdentifier + end;
        }

        private void GetAddedTempSourceData()
        {
            List<string> dllsToLoad = HostInterface.get_DllsToLoad(true);

            if (dllsToLoad != null)
            {
                foreach (string dllToLoad in dllsToLoad)
                {
                    string name = string.Empty;
                    if (Exec.ExternalSources.ExtractName(dllToLoad, "sourceFile://", ref name))
                    {
                        string absFilename = HostInterface.ResolveRuleFilename(name);
                        string tempFile = HostInterface.GetTempSourceFileName(null, null, absFilename);
                        _tempSourceFiles[tempFile] = new TempSourceFileData(true, name, string.Empty);
                    }
                    else if (Exec.ExternalSources.ExtractName(dllToLoad, "rule://", ref name))
                    {
                        string tempFile = HostInterface.GetTempSourceFileName(null, name, null);
                        _tempSourceFiles[tempFile] = new TempSourceFileData(false, name, _documentName);
                    }
                }
            }
        }

        private readonly bool _mappingFailed;
        private readonly string _documentName;

        /// <summary>
        /// The path of the temp source file generated for the main Rule.
        /// </summary>
        private readonly string _mainRuleTempSourceFilePath;

        /// <summary>
        /// Keys are temp source file paths that were passed to the VB compiler.
        /// Values identify the rule to show in place of the file name.
        /// </summary>
        private readonly Dictionary<string, TempSourceFileData> _tempSourceFiles;

        private class TempSourceFileData
        {
            internal bool IsExternalRule { get; }
            internal string RuleName { get; }
            internal string DocumentName { get; }

            internal TempSourceFileData(bool isExternalRule, string ruleName, string documentName)
            {
                IsExternalRule = isExternalRule;
                RuleName = ruleName;
                DocumentName = documentName;
            }
        }
    }

    public class RuntimeExceptionLineInfo
    {
        public int TopUserLineNumber { get; }

        public string AdjustedExceptionToString { get; }

        internal RuntimeExceptionLineInfo(int topUserLineNumber, string adjustedExceptionToString)
        {
            TopUserLineNumber = topUserLineNumber;
            AdjustedExceptionToString = adjustedExceptionToString;
        }
    }
}
