using System;
using System.Globalization;
using Inventor;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Automation;
using Autodesk.iLogic.Core.RuleProcessing;
using Autodesk.iLogic.Core.LogWrapper;
using Autodesk.iLogic.Runtime;

namespace iLogic
{
    /// <summary>
    /// Implementation of low-level support functions for rule manager.
    /// </summary>
    internal class LowLevelInRule : ILowLevelSupport
    {
        #region members

        private readonly Inventor.Application m_app;
        private readonly InventorServerObject m_server;
        private readonly Document m_doc; // the document of currently running  rule
        private readonly iLogicCentral m_iLogicCentral;

        private bool m_updateAfterRun = false;
        private iLogicAutomationNonCOM m_iLogicAutomation;
        private bool m_doNotRunSuppressedRule = false;

        readonly private ILmiRule m_thisRule; // for getting the file name for relative references
        
        #endregion

        internal LowLevelInRule(Document doc, iLogicCentral iLogicCentral,
            ILmiRule rule)
        {
            m_doc = doc;
            m_iLogicCentral = iLogicCentral;
            m_app = iLogicCentral.Application;
            m_server = iLogicCentral.InventorServerObject;
            m_thisRule = rule;
        }

        internal LowLevelInRule(Document doc, iLogicCentral iLogicCentral) : this(doc, iLogicCentral, (ILmiRule)null)
        {
            
        }

        #region ILowLevelSupport Members

        /// <summary>
        /// Returns the Inventor application object.
        /// </summary>
        public Inventor.Application Application
        {
            get { return m_app; }
        }

        /// <summary>
        /// Returns the Inventor Server object.
        /// </summary>
        public InventorServerObject InventorServer
        {
            get { return m_server; }
        }

        public Document RuleDocument
        {
            get { return m_doc; }
        }

        public string RuleName
        {
            get
            {
                if (m_thisRule == null)
                    return string.Empty; // unknown so far
                else
                    return m_thisRule.Name;
            }
        }

        public string RuleFullFileName
        {
            get
            {
                if (m_thisRule is LmiRuleInFile fRule)
                    return fRule.FileName;
                else
                    return string.Empty;
            }
        }

        /// <summary> Update current document. </summary>
        public void DocumentUpdate()
        {
            DocumentUpdate(true);
        }

        /// <summary> Update current document. </summary>
        public void DocumentUpdate(bool updateView)
        {
            if (m_doc != null)
                CadDocUtil.UpdateDoc(m_doc, m_app, updateView);
        }

        public bool UpdateWhenDone
        {
            get { return m_updateAfterRun; }
            set { m_updateAfterRun = value; }
        }

        public void CheckParameters(string docName)
        {
            int docCount = 0;
            foreach (Document doc in m_server.Documents)
            {
                Parameters parms = CadDocUtil.DocGetParams(doc);
                if (parms != null)
                {
                    ++docCount;
                    foreach (Inventor.Parameter value in parms)
                    {
                        // Each parameter value is read only to force its evaluation, and an error
                        // in a parameter surfaces as an exception here. docName and docCount are
                        // not used for anything else.
                        _ = value.Value;
                    }
                }
            }
        }

        public int RunRule(string ruleName)
        {
            return RunRule(ruleName, null);
        }

        public int RunRule(string ruleName, NameValueMap ruleArguments)
        {
            // Every EnterExplicitRun is paired with ExitCurrentContext in the finally block, so
            // the logger context is restored even when the rule throws.
            RuleContextLogger.EnterExplicitRun(m_doc);
            try
            {
                var runManager = new RuleRunManager(m_doc, m_iLogicCentral)
                {
                    DoNotRunSuppressedRule = m_doNotRunSuppressedRule
                }; ;

                // run only a rule in the same document, using the full RunRuleManager interface
                return runManager.RunRule(ruleName, ruleArguments);
            }
            finally
            {
                RuleContextLogger.ExitCurrentContext();
            }
        }

        public int RunRule(Object compoOrDocName, string ruleName)
        {
            return RunRule(compoOrDocName, ruleName, null);
        }

        /// <summary>
        /// Run a rule in different document or a component.
        /// </summary>
        public int RunRule(Object compoOrDocName, string ruleName, NameValueMap ruleArguments)
        {
            RuleContextLogger.EnterExplicitRun(m_doc);
            try
            {
                string calledFunctionName = "RunRule"; // for error messages
                // This decides whether the target component's factory document is resolved instead
                // of the member document.
                bool hasVbFactoryEdit = iLogicCentral.Instance.ModelStatesRulesScope.IsNeededFactoryDocument(ObjectTypeEditScopeEnum.Default);

                // retrieve the two components
                CadCompoOrDoc ruleDoc = new CadCompoOrDoc(m_doc, compoOrDocName, hasVbFactoryEdit);
                string docName = CadCompoOrDoc.DisplayName(compoOrDocName);

                // The component was found but its document is not available. The error explains
                // whether suppression or an unloaded document is the cause.
                if (ruleDoc.Component != null && ruleDoc.Document == null) // no doc, check if the component is suppressed
                {
                    string errorFormat = (ruleDoc.Component.Suppressed) ? ExceptionMsgs.ComponentIsSuppressedSoRuleCannotBeRun :
                        ExceptionMsgs.TheDocumentIsNotLoadedForRunRule;
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                        errorFormat, calledFunctionName, docName, ruleName));
                }

                if (ruleDoc.Document == null)
                {
                    // The message depends on whether the caller named a document or a component.
                    string errorFormat = (CadCompoOrDoc.IsDocumentName(compoOrDocName)) ? ExceptionMsgs.DocumentNotFoundForFunction :
                        ExceptionMsgs.ComponentNotFoundForFunction;
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                        errorFormat, calledFunctionName, docName, ruleName));
                }

                // look for the rule in this doc
                RuleStorage.DocumentRuleList rules = new RuleStorage.DocumentRuleList(ruleDoc.Document);
                RuleStorage.RuleInDocument ruleToRun = rules.GetRuleByName(ruleName);

                if (ruleToRun == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                        ExceptionMsgs.RunRuleCannotFindTheRuleWithArgument, calledFunctionName, docName, ruleName));
                }

                if (m_doNotRunSuppressedRule && ruleToRun.Suppressed)
                {
                    // A skipped suppressed rule returns 0, the same value a rule run may return,
                    // so callers cannot tell the two apart.
                    return 0;
                }

                RuleVisitorRunner runner = new RuleVisitorRunner(m_iLogicCentral, null, ruleDoc.Document, false, false);

                // An immediate run executes the rule now rather than queueing it behind the
                // caller.
                runner.RunImmediately = true;
                runner.RuleArguments = ruleArguments;

                return runner.VisitRule(ruleToRun, ruleDoc.Document);
            }
            finally
            {
                RuleContextLogger.ExitCurrentContext();
            }
        }

        /// <summary>
        /// Run a component rule to be hold in the current EXE file (not used). This entire API call is outdated and a candidate of removal.
        /// </summary>
        public int RunExternalRule(string ruleName)
        {
            return RunExternalRule(ruleName, null);
        }

        /// <summary>
        /// Run a component rule to be hold in the current EXE file (not used). This entire API call is outdated and a candidate of removal.
        /// </summary>
        public int RunExternalRule(string ruleName, NameValueMap ruleArguments)
        {
            RuleContextLogger.EnterExplicitRun(m_doc);
            try
            {
                var runManager = new RuleRunManager(m_doc, m_iLogicCentral)
                {
                    DoNotRunSuppressedRule = m_doNotRunSuppressedRule
                };

                // first opens doc of the path prefix, empty string until slash is prefix of the rule
                return runManager.RunExternalRule(ruleName, ruleArguments);
            }
            finally
            {
                RuleContextLogger.ExitCurrentContext();
            }
        }

        /// <summary>
        /// Returns the assembly name of the compiled rule of the current document.
        /// If the rule has no assembly yet, the rule is run first.
        /// </summary>
        public string GetRuleDllAssemblyName(string ruleName)
        {
            string calledFunctionName = "GetRuleDllAssemblyName"; // for error messages
            if (m_doc == null)
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                    ExceptionMsgs.RunRuleCannotFindTheRule, calledFunctionName, ruleName));

            RuleStorage.DocumentRuleList rules = new RuleStorage.DocumentRuleList(m_doc);
            RuleStorage.RuleInDocument rule = rules.GetRuleByName(ruleName);
            if (rule == null)
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                    ExceptionMsgs.RunRuleCannotFindTheRule, calledFunctionName, ruleName));

            string assemName = m_iLogicCentral.CodeTable.AssemNameForNode(rule);
            // A rule that has already been compiled is not run again just to get its name.
            if (!string.IsNullOrEmpty(assemName))
                return assemName;

            RuleVisitorRunner runner = new RuleVisitorRunner(m_iLogicCentral, null, m_doc, false);
            runner.RunImmediately = true;
            // Running the rule compiles it as a side effect, and the name is then read again. It
            // may still be empty if the run did not produce an assembly.
            runner.VisitRule(rule, m_doc);

            return m_iLogicCentral.CodeTable.AssemNameForNode(rule);
        }

        /// <summary>
        /// Runs a CAD VBA macro in the Visual Basic editor (AddIn content).
        /// </summary>
        public object RunMacro(string projectName, string componentName, string macroName, params Object[] args)
        {
            string calledFunctionName = "RunMacro"; // for error messages
            // seek for a correct vb project
            foreach (InventorVBAProject proj in m_server.VBAProjects)
            {
                // Project, component and macro names are all matched without regard to case.
                if (string.Equals(proj.Name, projectName, StringComparison.OrdinalIgnoreCase))
                {
                    // seek for a correct vb component (a module object)
                    foreach (InventorVBAComponent comp in proj.InventorVBAComponents)
                    {
                        if (string.Equals(comp.Name, componentName, StringComparison.OrdinalIgnoreCase))
                        {
                            // seek for a member of the module
                            foreach (InventorVBAMember mem in comp.InventorVBAMembers)
                            {
                                if (string.Equals(mem.Name, macroName, StringComparison.OrdinalIgnoreCase))
                                {
                                    // set member arguments
                                    if (args.Length != 0 && args.Length <= mem.Arguments.Count)
                                    {
                                        for (int i = 0; i <= args.Length - 1; i++)
                                        {
                                            // VBA argument collections are 1-based, so C# argument
                                            // 0 goes to slot 1.
                                            mem.Arguments[i + 1].Value = args[i]; // arg indexing starts with 1
                                        }
                                    }

                                    object retObj = null;
                                    mem.Execute(ref retObj);
                                    return retObj;
                                }
                            }

                            // This is reached only when the component matched but no member did.
                            // An unmatched component falls through to the component error below.
                            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                                ExceptionMsgs.RunMacroVBAMacroNotFound, new object[]
                                { calledFunctionName, macroName, componentName, projectName
                            }));
                        }
                    }

                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.RunMacroVBAComponentOrModuleNotFound,
                            calledFunctionName, componentName, projectName));
                }
            }

            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                ExceptionMsgs.RunMacroVBAProjectNotFound, calledFunctionName, projectName));
        }

        /// <summary>
        /// Get the API object iLogicAutomation.
        /// </summary>
        public IiLogicAutomation Automation
        {
            get
            {
                // The automation object is created lazily once and cleared by Detach.
                return m_iLogicAutomation ?? (m_iLogicAutomation = new iLogicAutomationNonCOM(m_iLogicCentral.ExternalApi));
            }
        }

        /// <summary>
        /// Gets the handle of the active Inventor window. 
        /// </summary>
        public object InventorWindow
        {
            get
            {
                // MainFrameHWND is an integer handle, and it is wrapped so callers can use it as a
                // window owner.
                return (m_app == null) ? (object)null : new HwndWrapper(new IntPtr(m_app.MainFrameHWND));
            }
        }

        /// <summary>
        /// Set view camera to the setting of extents, eyePoint, targetPoint and upVector.
        /// </summary>
        /// <param name="extentsOption">Determine the extents option.</param>
        /// <param name="eyePoint">Camera eye point</param>
        /// <param name="targetPoint">Camera target point</param>
        /// <param name="upVector">Camera up vector</param>
        /// <param name="extents">Camera extents</param>
        public void SetViewCamera(ViewCameraOption extentsOption, double[] eyePoint, double[] targetPoint, 
            double[] upVector, double[] extents)
        {
            if (m_app == null)
                return;

            Camera cam = m_app.ActiveView.Camera;
            TransientGeometry geo = m_app.TransientGeometry;
            // The camera points must have at least three elements, and extents needs two when
            // ExtentsWithArguments is given.
            cam.Eye = geo.CreatePoint(eyePoint[0], eyePoint[1], eyePoint[2]);
            cam.Target = geo.CreatePoint(targetPoint[0], targetPoint[1], targetPoint[2]);
            cam.UpVector = geo.CreateUnitVector(upVector[0], upVector[1], upVector[2]);
            if (extentsOption == ViewCameraOption.ExtentsWithArguments)
                cam.SetExtents(extents[0], extents[1]);
            else if (extentsOption == ViewCameraOption.ExtentsAutoFit)
                cam.Fit();
            // Camera changes take effect in the view only after Apply.
            cam.Apply();
        }

        public IStandardObjectProvider CreateObjectProvider(Document document)
        {
            // The result is null-cast when the server object is not an InventorServer.
            return new Autodesk.iLogic.Core.ForRuleCode.StandardObjectProvider(document, m_server as InventorServer);
        }
        #endregion

        public bool DoNotRunSuppressedRule
        {
            set
            {
                m_doNotRunSuppressedRule = value;
            }
        }
        /// <summary>
        /// This sets a global scope shared by all rules, not just this instance.
        /// </summary>
        public MemberEditScopeEnum MemberEditScope { set { iLogicCentral.Instance.ModelStatesRulesScope.ILogicVBMemberEditScope = value; } }

        public void Detach()
        {
            m_iLogicAutomation = null;
        }
    }
}
