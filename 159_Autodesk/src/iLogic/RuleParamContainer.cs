using System;
using System.Collections.Generic;
using System.Text;

using iLogic.RuleStorage;
using Inventor;

namespace iLogic
{
    /// <summary>
    /// Rule Parameter Container is created for: 
    /// 1) Current single Model Rule parameter collection
    /// 2) Current Assembly Document Rule parameter collection 
    ///     and each sub-component's rule parameter collection
    /// </summary>
    internal class RuleParamContainer
    {
        /// <summary> class to map document name to a scanned bool </summary>
        private class DocumentNameWithScanStatus
        {
            /// <summary>
            /// Display name captured once at construction, so it never tracks a later rename of the
            /// document.
            /// </summary>
            private string m_name;
            /// <summary>
            /// False until the document's parameters have been read on demand; set only after a
            /// successful scan.
            /// </summary>
            private bool m_scanStatus;

            public DocumentNameWithScanStatus(Document doc)
            {
                m_name = CadDocUtil.DisplayNameExt(doc);
            }

            public bool Scanned
            {
                get { return m_scanStatus; }
                set { m_scanStatus = value; }
            }
            public string Name { get { return m_name; } }
        }

        protected Document m_rootDoc;
        /// <summary>
        /// Decides whether component scanning and doc-name prefixes apply at all; a part or null
        /// root never scans components.
        /// </summary>
        public bool m_rootIsAssem;

        protected List<CadParamWithName> m_params;
        protected ParamNamesFirstCharTest  m_paramsFirstChar    = new ParamNamesFirstCharTest(); 
        private   bool m_ruleContainsParameterWithFilename;
        /// <summary>
        /// Keys are every component document met in the assembly tree, scanned or not; a document
        /// reached through several occurrences appears once.
        /// </summary>
        private   readonly Dictionary<Document, DocumentNameWithScanStatus> m_docsScanned = new Dictionary<Document, DocumentNameWithScanStatus>();
        /// <summary>
        /// Holds the first occurrence found for each document, so later occurrences of the same
        /// document are not recorded.
        /// </summary>
        private   readonly Dictionary<Document, ComponentOccurrence> m_componentForDoc    = new Dictionary<Document, ComponentOccurrence>();
        /// <summary>
        /// Lookup by original name for rules without doc-qualified names; a duplicate name keeps
        /// the last parameter loaded.
        /// </summary>
        private   readonly Dictionary<string, CadParamWithName> m_paramDictionary = new Dictionary<string, CadParamWithName>();

        internal RuleParamContainer(Document doc)
        {
            m_rootDoc = doc;
            m_rootIsAssem = ( doc != null &&  doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject );
        }

        public Document Document { get { return m_rootDoc; } }

        private bool   DoneComponentsScan { get; set;}

        /// <summary>
        /// Shared by every DocsScanned enumeration, so two enumerations running at once would see
        /// each other's visited set.
        /// </summary>
        private readonly HashSet<Document> m_yieldIteratorDocs = new HashSet<Document>();

        public IEnumerable<Document> DocsScanned
        {
            get
            {
                // Cleared on each enumeration so every pass yields each document again; unlike the
                // eager scan this neither reads parameters nor fills m_docsScanned.
                this.m_yieldIteratorDocs.Clear();
                foreach (var doc in ScanComponentsIfRequiredYield())
                {
                    yield return doc;
                }
            }
        }

        /// <summary>
        /// Resets all caches, including the component scan flag, so the next lookup walks the
        /// assembly tree again.
        /// </summary>
        public void InitParamLists()
        {
            m_params = new List<CadParamWithName>();
            m_componentForDoc.Clear();
            m_docsScanned.Clear();
            m_paramsFirstChar.Clear();
            m_paramDictionary.Clear();
            DoneComponentsScan = false;
        }

        /// <summary>
        /// With doScan false this only empties the lists and returns 0. When parameters are already
        /// loaded, only their per-rule status is reset and nothing is rescanned.
        /// </summary>
        public int InitScanModelIfNeeded(bool doScan)
        {
            if (doScan == false)
            {
                InitParamLists();
                return 0;
            }

            // An empty list, for example a document without parameters, is scanned again each
            // time.
            if (m_params != null && m_params.Count > 0)
            {
                foreach (var pm in m_params) { pm.ClearStatus(); }
                return 0;
            }
            return InitScanModel();
        }

        public int InitScanModel()
        {
            int iret = 0;

            // Root parameters are loaded eagerly; component parameters load later, only for
            // documents whose name appears in the rule.
            InitParamLists();
            if (m_rootDoc == null)
                return 0;

            iret = DocScanParams(m_rootDoc);
            if (iret != 0)
                return iret;

            // Only runs after a successful root scan; on failure the first-char filter and
            // dictionary stay empty, so nothing matches.
            ParamsFirstCharLoad();

            return iret;
        }
        protected void ClearParameterStatus()
        {
            if (m_params != null)
                m_params.ForEach(p => p.ClearStatus());
        }

        private void ScanComponentsIfRequired()
        {
            if (m_rootIsAssem == false || DoneComponentsScan == true)
                return;
            AssemChildrenScanParams();
            DoneComponentsScan = true;
        }

        private IEnumerable<Document> ScanComponentsIfRequiredYield()
        {
            if (this.m_rootIsAssem == false)
                yield break;

            foreach (var doc in AssemChildrenScanParamsYield())
                yield return doc;
        }

        /// <summary>
        /// Components are scanned only when the rule holds a doc-qualified name, because
        /// unqualified names resolve from the root dictionary alone.
        /// </summary>
        protected void ScanComponentsIfRequired(string ruleText)
        {
            m_ruleContainsParameterWithFilename = ParameterNameChecker.ContainsNameWithFileName(ruleText);
            if (m_ruleContainsParameterWithFilename == false)
                return;  // no name with docName in rule, no need to search documents one by one for a match in the rule

            if (!m_rootIsAssem || DoneComponentsScan == true)
                return;

            ScanComponentsIfRequired();
        }
        protected void ParamsFirstCharLoad()
        {
            // Called again after each single added parameter, so the whole list is re-added each
            // time; dictionary entries are overwritten rather than duplicated.
            m_paramsFirstChar.AddParameters(m_params);

            foreach (var pm in m_params) 
                m_paramDictionary[pm.OriginalName] = pm;
        }


        /// <summary>
        /// Get document parameters directly into the parameter list
        /// </summary>
        /// <param name="doc">document to scan</param>
        /// <returns>0 on success, -1 if the parameters could not be read</returns>
        private int DocScanParams(Document doc)
        {
            int iret = 0;
            // Only component parameters get a doc-name prefix; root parameters keep their plain
            // names.
            bool isComponent = m_rootIsAssem && doc != m_rootDoc;

            string docName = string.Empty;
            if (isComponent)
                docName = CadDocUtil.DisplayNameExt(doc);

            Parameters docParams = CadDocUtil.DocGetParams(doc);
            if (docParams == null)
                return -1; // no parameters found

            try
            {
                int iIllCount = 0;
                // A failure while enumerating the collection returns -1, but parameters already
                // added stay in m_params.
                foreach (Parameter inventParam in docParams)
                {
                    try
                    {
                        // parameters that cannot be added are counted and skipped
                        CadParamWithNameFactory.CreateCadParamWithName( inventParam, docName).AddToList( m_params);
                    }
                    catch
                    {
                        iIllCount++;
                    }
                }
            }
            catch (System.Exception)
            {
                return -1;
            }
            return iret;
        }
        /// <summary>
        /// Needs doc to be a key of m_docsScanned already, or the indexer throws. The flag stays
        /// false after a failed scan, so the next match retries it.
        /// </summary>
        private int DocLoadParamsOnDemand(Document doc)
        {
            if (m_docsScanned[doc].Scanned)
                return 0;

            int iret = DocScanParams(doc);
            if (iret == 0)
                m_docsScanned[doc].Scanned = true;
            return iret;
        }

        /// <summary>
        /// Return codes from each occurrence are ignored; suppressed, imported or unresolved
        /// occurrences are skipped without stopping the walk.
        /// </summary>
        private int AssemChildrenScanParams()
        {
            int iret = 0;
            AssemblyComponentDefinition compDef = ((AssemblyDocument)m_rootDoc).ComponentDefinition;
            if (compDef == null) 
                return -1;

            foreach (ComponentOccurrence comp in compDef.Occurrences) 
            {
                ComponentOccurrenceScanParams(comp);
            }
            return iret;
        }

        private IEnumerable<Document> AssemChildrenScanParamsYield()
        {
            var compDef = ((AssemblyDocument)m_rootDoc).ComponentDefinition;
            if (compDef == null) 
                yield break;

            foreach (ComponentOccurrence comp in compDef.Occurrences)
            {
                foreach (var doc in ComponentOccurrenceScanParamsYield(comp))
                {
                    yield return doc;
                }
            }
        }

        private int ComponentOccurrenceScanParams(ComponentOccurrence compOcc)
        {
            int iret = 0;

            // Return codes: -2 suppressed, -4 associatively imported, -3 no document; the children
            // of such occurrences are not visited.
            if (compOcc.Suppressed)
                return -2;
            if (compOcc.IsAssociativelyImported) // not opened by inventor
                return -4;

            Document doc = CadAssemblyUtil.DocFromComponentOccurrence(compOcc, false);
            if (doc == null)
                return -3;

            // Children are descended only the first time a document is seen, which keeps repeated
            // subassemblies from being walked twice.
            if (!AddToDocsScanned(doc, compOcc))
            {
                // now include children
                foreach (ComponentOccurrence childComp in compOcc.SubOccurrences)
                    iret = ComponentOccurrenceScanParams(childComp);
            }
            return iret;
        }

        /// <summary>
        /// item added on first call, else the subsequent times return true to skip sub-item scan
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="compOcc"></param>
        /// <returns></returns>
        private bool AddToDocsScanned(Document doc, ComponentOccurrence compOcc)
        {
            bool itWasAlreadyDone = m_docsScanned.ContainsKey(doc);
            if (!itWasAlreadyDone)
            {
                m_componentForDoc[doc] = compOcc;
                DocumentNameWithScanStatus docScanned = new DocumentNameWithScanStatus(doc);
                m_docsScanned.Add(doc, docScanned);

                // Registers the first char of the doc name so the rule scanner stops at qualified
                // names like doc.ipt.param; assumes a non-empty display name.
                m_paramsFirstChar.AddChar(docScanned.Name[0]);
            }
            return itWasAlreadyDone;
        }

        /// <summary>
        /// Lazy counterpart of the eager walk, with the same skips and the same first-visit rule,
        /// tracked in m_yieldIteratorDocs.
        /// </summary>
        private IEnumerable<Document> ComponentOccurrenceScanParamsYield(ComponentOccurrence compOcc)
        {
            if (!compOcc.Suppressed && !compOcc.IsAssociativelyImported)
            {
                var doc = CadAssemblyUtil.DocFromComponentOccurrence(compOcc, false);
                if (doc != null && !m_yieldIteratorDocs.Contains(doc))
                {
                    m_yieldIteratorDocs.Add(doc);
                    yield return doc;

                    // now include children
                    foreach (ComponentOccurrence childComp in compOcc.SubOccurrences)
                    {
                        foreach (var childDoc in ComponentOccurrenceScanParamsYield(childComp))
                        {
                            yield return childDoc;
                        }
                    }
                }
            }
        }

        internal void AddParamNameSubstitution(Parameter cadParam, 
                                               string oldName, string newName,
                                               bool useUnderscore,
                                               Document ruleDoc )
        {
            string dotDocName = string.Empty;

            if (cadParam != null)
            {
                Document doc = CadDocUtil.ParamGetDoc(cadParam);

                // Parameters from the rule's own document stay unqualified; only a parameter from
                // another document gets its name prefix.
                if ( (doc != ruleDoc) & (doc != null))
                    dotDocName = CadDocUtil.DisplayNameExt(doc);


                CadParamWithName paramName = CadParamWithNameFactory.CreateCadParamWithName(cadParam, dotDocName);

                if ( string.IsNullOrEmpty(newName) )
                        newName = cadParam.Name;
                // An empty newName falls back to the CAD parameter's current name before the
                // prefix is added.
                paramName.Name = ParamNameAddDocName( newName, dotDocName, useUnderscore);

                AddCadParam(paramName);
            }
           
        }

        /// <summary>
        /// With the prefix "Part1.ipt", "Length" and useUnderscore, this gives "Part1.ipt_Length",
        /// then "Part1_ipt_Length" once dots are replaced.
        /// </summary>
        public string ParamNameAddDocName(string paramName, string docName, bool useUnderscore)
        {
            if (!string.IsNullOrEmpty(docName))
            {
                paramName = docName + (useUnderscore? "_" : ".") + paramName;
                if (useUnderscore)
                    paramName = paramName.Replace('.', '_');
            }
            return paramName;
        }

        private void AddCadParam(CadParamWithName paramN)
        {
            if (m_params == null)
                m_params = new List<CadParamWithName>();
            m_params.Add(paramN);
            ParamsFirstCharLoad();
        }

        /// <summary>
        /// Does a param name in our rule match any of the cad param names in our document collection
        /// </summary>
        /// <param name="rule"></param>
        /// <param name="kc"></param>
        /// <param name="beingAssignedTo"></param>
        /// <param name="substituteParamNames"> name substitutions from rule options</param>
        /// <param name="outRule"></param>
        /// <returns></returns>
        internal ParameterWithName.ParamType CompareParamNamesInRule(string rule, ref int kc, bool beingAssignedTo, bool declareAsProperty, Dictionary<string, string> substituteParamNames,  StringBuilder outRule, out ParameterWithName paramFound )
        {
            paramFound = null;
            // Cheap first-char filter so that most characters skip both the dictionary lookup and
            // the full list scan.
            if (m_paramsFirstChar.HasFirstChar(rule[kc]))
            {
                // is there any name in rule with a '.' ?
                // i.e. name with something before the '.' eg doc.iam, mySketch1.skSketch1  
                //      rules with names in this form will always require document loading and names containing '.' as part of the name check
                if (m_ruleContainsParameterWithFilename==false)
                {
                    // all names have no '.', so a scan for all cad parameters is not required to match a name
                    //  just parse a possible name and look it up in the hashtable
                    int endNameIndex = kc;
                    // Works on a copy of the index so kc moves only when the parsed name is a
                    // known parameter.
                    string possibleParam = ParsePossibleParameterName(rule, ref endNameIndex);
                    CadParamWithName paramN = null;
                    if (!string.IsNullOrEmpty(possibleParam) && m_paramDictionary.TryGetValue(possibleParam, out paramN))
                    {
                        paramN.AddNameToOutputRule(beingAssignedTo, declareAsProperty, substituteParamNames, outRule);
                        kc = endNameIndex;
                        paramFound = paramN as ParameterWithName;
                        return ParameterWithName.ParamType.ParTypeCad;
                    }
                }
                else
                {
                    // Loads a component's parameters only when its display name starts at this
                    // position in the rule, so unreferenced documents are never read.
                    foreach (var docScanned in m_docsScanned)
                    {
                        if (docScanned.Value.Scanned == false)
                        {
                            int iSub = kc;
                            if (StringUtil.SubStringIsEqual(rule, ref iSub, docScanned.Value.Name, false))
                            {
                                DocLoadParamsOnDemand(docScanned.Key);
                            }
                        }
                    }

                    // first compare all suitable starting params in the rule to all parameters
                    if (m_params != null)
                    {
                        foreach (var paramN in m_params)
                        {
                            // First match in list order wins; CompareOrigNameInRule is expected to
                            // advance kc and write output only on a match.
                            if (paramN.CompareOrigNameInRule(rule, ref kc, 
                                                             beingAssignedTo,
                                                             declareAsProperty,
                                                             substituteParamNames, outRule))
                            {
                                paramFound = paramN as ParameterWithName;
                                return ParameterWithName.ParamType.ParTypeCad;
                            }
                        }
                    }
                }
            }

            // No match leaves kc and outRule untouched, so the caller copies the char itself.
            return ParameterWithName.ParamType.ParTypeNone;
        }

        /// <summary>
        /// Reads the longest run of name chars starting at kc; with kc at the end of rule the index
        /// would be out of range, so the caller must keep kc in range.
        /// </summary>
        private string ParsePossibleParameterName(string rule, 
                                                  ref int kc)
        {
            StringBuilder name = new StringBuilder();  
            do 
            {
                char c = rule[kc];
                if (StringUtil.IsCharOfCadParam(c, true))
                {
                    name.Append(c);
                    kc++;
                }
                else
                {
                    break;
                }
            } while (kc < rule.Length);
            return name.ToString();
        }

        /// <summary>
        /// assignment statement for a unique vba parameter name
        ///  user.iProperty22_____Cost = 66 // optional comment string
        /// </summary>
        /// <param name="commentString">usually ' for vba</param>
        /// <returns>vba string "user.iProperty22_____Cost = 66" </returns>
        public string GetParamAssignmentStatements(string commentString)
        {
            string outString = string.Empty;
            if (m_params != null)
            {
                foreach (var pm in m_params)
                {
                    outString += pm.VbAssignmentStatement(m_rootDoc, commentString);
                }
            }
            return outString;
        }

        /// <summary>
        /// Replace parameter names in a string with unique LMI parameter names
        /// Any document name with period . must be loaded to be replaced 
        /// so for rules with compound names like mydoc.ipt:1 
        /// rootdoc must have an assembly component occurrence with docname = mydoc.ipt in order to load
        /// </summary>
        /// <param name="rule"></param>
        /// <returns></returns>
        public string SubstituteParamNames(string rule)
        {
            int count = rule.Length;

            StringBuilder outRule = new StringBuilder(RuleEvalContainer.OutputRuleMaxLength(count));
            VbCommentState commentState = new VbCommentState(false, false);

            char c, lookBack = ' ';
            int kc = 0;

            // Must run before the loop so the qualified-name flag and component documents are
            // ready for CompareParamNamesInRule.
            ScanComponentsIfRequired(rule);

            while (kc < count)
            {
                c = rule[kc];
                commentState.AddNextChar(ref c, kc);

                ParameterWithName.ParamType foundType = ParameterWithName.ParamType.ParTypeNone;
                // replace parameter names with library unique parameter names.
                if (commentState.InCode())
                {
                    // Only tests for a name at a word start, so a parameter name inside a longer
                    // identifier is not replaced.
                    if (lookBack == ':' || StringUtil.IsCharOfCadParam(lookBack, true) == false) // a name can only start after ':' or a non-name char
                    {
                        ParameterWithName paramFound;
                        foundType = CompareParamNamesInRule(rule, ref kc, false, false, null, outRule, out paramFound);
                    }
                }
                if (foundType == ParameterWithName.ParamType.ParTypeNone)
                {
                    // Only unmatched chars advance by one here; on a match CompareParamNamesInRule
                    // has already moved kc and written the name.
                    outRule.Append(c);  // add char to output rule
                    kc++;
                }
                // Set to the char at the start of the step even when a whole name was consumed;
                // after a name this is its first char, which blocks a match right after it.
                lookBack = c;
            }

            return outRule.ToString();
        }

        public ComponentOccurrence GetComponentForDoc(Document doc)
        {
            ScanComponentsIfRequired();
            ComponentOccurrence comp = null;
            m_componentForDoc.TryGetValue(doc, out comp);
            return comp;
        }

        /// <summary>
        /// provide a list of param names for filter1/filter2 eg filter1=Root Assembly filter2=All or ilogic_part filter2 = ithickness
        /// </summary>
        /// <param name="filter1">Root Assembly, All, any docname</param>
        /// <param name="filter2">All, any featurename</param>
        /// <returns></returns>
        public System.Collections.Generic.IEnumerable<string> GetParamNames(string filter1, string filter2)
        {
            PartFeature feat = null;
            // A feature filter applies only for a part-level filter1 or a non-assembly root; in an
            // assembly filter2 is taken as filter1, a separator, then the feature name.
            if (filter1.Contains(".ipt") || !m_rootIsAssem)  // newparam doc checks will be foundt using the docsScanned, doc is either specifed or root doc
            {
                if (filter2 != "All" && !string.IsNullOrEmpty(filter2))  // if "All" then all params will be checked anywah
                {
                    string featureName = null;
                    featureName = filter2; 
                    if (m_rootIsAssem)
                    {
                        // Drops filter1 and one separator char, so filter1 "a.ipt" and filter2
                        // "a.ipt/Extrude1" give "Extrude1".
                        featureName = filter2.Substring(filter1.Length +1);
                    }
                    feat = CadDocUtil.GetFeature( m_rootDoc, (m_rootIsAssem? filter1 : string.Empty), 
                                                  featureName, // cut off ilogic_part and /
                                                  true,
                                                  string.Empty);
                }
            }

            if (m_params == null)
            {
                yield break;
            }
            foreach (var pm in m_params)
            {
                bool addIt = false;
                // "Root Assembly" keeps names with no .ipt or .iam in them, the unprefixed root
                // parameters; any other filter1 matches as a substring of the name.
                if (filter1 == "All" || !m_rootIsAssem || (filter1 == "Root Assembly" && !pm.OriginalName.Contains(".ipt") && !pm.OriginalName.Contains(".iam")) || pm.OriginalName.Contains(filter1))
                {
                    if (filter2 == "All")
                    {
                        addIt = true;
                    }
                    else
                    {
                        addIt = true;
                        // When no feature was found the parameter is kept, so an unknown feature
                        // name filters nothing.
                        if (feat != null)
                        {
                            addIt = CadDocUtil.ParamIsInFeature(pm.CadParam, feat);
                        }
                    }
                }
                if (addIt)
                {
                    yield return pm.OriginalName;
                }
            }
        }

        /// <summary>
        /// pass in a VBStringBuilder, to be filled with iLogic vba parameter declarations, depending on VbDeclareAll=bool
        ///      DoubleForEquals = nostring for double equals, else yes( for string compare to work)
        /// </summary>
        /// <param name="sb"></param>
        internal void AddParameterDeclarations(StringBuilder sb, bool makeItPublic,  Func<string, bool> namePassFilter )
        {
            string doubleForEqualsOption = "DoubleForEquals";

            // Throws when m_params is null, which is its state after DetachParams or before any
            // initialisation.
            foreach (var pm in m_params)
            {
                if ( namePassFilter(pm.OriginalName)==false )  // eg not output params in use, so don't add to code in a function   main(), example2()
                    continue;
                pm.AddOriginalNameDeclaration(sb, doubleForEqualsOption, makeItPublic);
            }
        }

        /// <summary>
        /// GetDocumentNames, only one rule doc for now, could have filter to give multiple docs, with new kind of params coming in
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public IList<string> GetDocumentNames(string filter)
        {
            // Forces the full component scan, so the list holds every reachable component
            // document, scanned for parameters or not.
            ScanComponentsIfRequired();
            List<string> docNames = new List<string>();
            foreach (Document doc in m_docsScanned.Keys)
            {
                docNames.Add(CadDocUtil.DisplayNameExt(doc));
            }
            return docNames;
        }
        /// <summary>
        /// Later calls that read m_params or m_rootDoc without a null check throw after this.
        /// </summary>
        public void DetachParams()
        {
            m_rootDoc = null;
            m_params = null;
        }
    }

}
