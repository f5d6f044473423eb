/*
 * Gives rule code access to Inventor parameters by name, either as one "document.parameter" string
 * or as a component or document name plus a parameter name, for single values and for multi-value
 * lists. MultiValueParam and ParamDynamic each own a ParamDynamicFinder bound to the root
 * document. Every public call first runs Clear, then a lookup that leaves the resolved document,
 * component and names in the finder. On a null parameter it calls FlagError and then
 * ThrowException, so the error text always describes the lookup just made. Writes through a
 * component or document name first ask the model-state scope whether a factory document is needed,
 * and writes can optionally update the root document afterwards.
 */
using System;
using System.Collections;
using System.Globalization;
using Inventor;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Runtime;

namespace iLogic
{
    internal class MultiValueParam: IMultiValueParam
    {
        /// <summary>
        /// Builds a NameCompareValue from operatorStr and valA and asks it for a difference and a
        /// match flag for each entry. Among matching entries it keeps the one with the smallest
        /// difference, using strict less-than, so the first of several equal differences wins. An
        /// empty list returns null, and so does a list with no matches. Example: differences 3
        /// (match), 1 (match) and 0.5 (no match) return the entry scored 1. Because 1e30 is the
        /// starting bound, a match whose difference is 1e30 or more is never chosen.
        /// </summary>
        public object FindValue(System.Collections.ICollection valList, string operatorStr, object valA, double allowance)
        {
            if (valList.Count == 0)
                return null;
            var compare = new NameCompareValue();
            compare.m_compare = operatorStr;
            compare.m_value = valA;
            double bestMatch = 1e30;
            double minDifference = 1e30;
            object bestValue = null;
            foreach (var val in valList) {
                bool match = false;
                double difference = compare.Difference(val, allowance, ref match);
                if (match) {
                    if (difference < bestMatch) {
                        bestMatch = difference;
                        bestValue = val;
                    }
                }
                else {
                    if (difference < minDifference)
                        minDifference = difference;
                }
            }

            return (bestValue == null) ? null : bestValue;
        }

        /// <summary>
        /// The root document is both the base for the finder's name lookups and the document
        /// SetListToParam updates after a write.
        /// </summary>
        internal MultiValueParam(Inventor.Document rootDoc)
        {
            m_rootDoc = rootDoc;
            m_finder = new ParamDynamicFinder(rootDoc);
        }

        /// <summary>
        /// Clear drops the document, names and error message of the previous call, so FlagError and
        /// ThrowException report only this lookup.
        /// </summary>
        public IList get_List(string docAndParamName)
        {
            m_finder.Clear();
            Parameter param = m_finder.GetParameter(docAndParamName);
            return ListFromParam(param);
        }

        public void set_List(string docAndParamName, IList value)
        {
            m_finder.Clear();
            Parameter param = m_finder.GetParameter(docAndParamName);
            // A null list is written as an empty ArrayList instead of being passed on as null.
            if (value == null) {
                value = new System.Collections.ArrayList();
            }

            // ParameterDoc is the document the finder resolved for this parameter, so the edit
            // scope is set on that document, which is not necessarily the root.
            SetListToParam(param, value, m_finder.ParameterDoc);
        }

        /// <summary>
        /// The params array is wrapped as a list; for example, SetList("d0", 1, 2, 3) writes a
        /// three-entry list through set_List.
        /// </summary>
        public void SetList(string paramName, params object[] args)
        {
            var listArgs = new System.Collections.ArrayList(args);
            this.set_List( paramName, listArgs);
        }        

        public IList get_List( object compoOrDocName, string paramName)
        {
            m_finder.Clear();
            Parameter param = m_finder.GetParameterInCompoOrDoc(compoOrDocName, paramName);
            return ListFromParam(param);
        }


        public void set_List( object compoOrDocName, string paramName, IList value)
        {
            m_finder.Clear();
            // This is asked before the lookup because the flag changes which document
            // CadCompoOrDoc resolves; the read paths use the default of false.
            bool needFactory = iLogicCentral.Instance.ModelStatesRulesScope.IsNeededFactoryDocument(ObjectTypeEditScopeEnum.kParameterEditScope);
            Parameter param = m_finder.GetParameterInCompoOrDoc(compoOrDocName, paramName, needFactory);
            // Unlike the single-string overload, a null value is passed through unchanged here.
            SetListToParam(param, value, m_finder.ParameterDoc);
        }
       
        /// <summary>
        /// This and the following Component/Compo members are aliases that forward to the
        /// two-argument get_List and set_List, so they share the same lookup and error path.
        /// </summary>
        public IList get_ListInComponent( object compoName, string paramName)
        {
            return get_List(compoName, paramName);
        }

        public void set_ListInComponent( object compoName, string paramName, IList value)
        {
            set_List(compoName, paramName, value);
        }

        public IList get_ListInCompo( object compoName, string paramName)
        {
            return get_List(compoName, paramName);
        }

        public void set_ListInCompo( object compoName, string paramName, IList value)
        {
            set_List(compoName, paramName, value);
        }

        public void SetListInComponent( object compoName, string paramName, params object[] args)
        {
            var listArgs = new System.Collections.ArrayList(args);
            this.set_ListInCompo( compoName, paramName, listArgs);
        }  

        public void SetListInCompo( object compoName, string paramName, params object[] args)
        {
            var listArgs = new System.Collections.ArrayList(args);
            this.set_ListInCompo( compoName, paramName, listArgs);
        }  

        /// <summary>
        /// Converts the parameter's expression list into an ArrayList of strings. A null parameter
        /// goes through FlagError and ThrowException, and null comes back only when ThrowException
        /// returns without throwing, that is, in Quiet mode or when no message was recorded.
        /// </summary>
        private ArrayList ListFromParam(Parameter param)
        {
            if (param != null)
                return StringArrayUtil.StringArray_ToArrayList(CadExpressionList.GetExpressionList(param));
            else {
                m_finder.FlagError();
                m_finder.ThrowException(CallingObjectName);	
            }
            return null;
        }

        /// <summary>
        /// A missing parameter goes through the error path and returns without writing. Otherwise
        /// the edit scope is ensured on the parameter's document before the list and expression are
        /// set. The root document is updated only when the setter reports true and
        /// UpdateAfterChange is on.
        /// </summary>
        public void SetListToParam(Parameter param, IList vList, Document document)
        {
            if (param == null) {
                m_finder.FlagError();
                m_finder.ThrowException(CallingObjectName);
                return;
            }

            iLogicCentral.Instance.ModelStatesRulesScope.EnsureEditScope(document, ObjectTypeEditScopeEnum.kParameterEditScope);

            if (m_setValueFromList.SetExpressionListAndExpression(param, vList) && m_updateAfterChange)
                CadDocUtil.UpdateDoc(m_rootDoc, iLogicCentral.Instance.Application);		
        }

        /// <summary>
        /// Quiet lives in the finder, so the same flag silences every exception the finder would
        /// raise for this object.
        /// </summary>
        public bool Quiet
        {
            get
            {
                return m_finder.Quiet;
            }
            set
            {
                m_finder.Quiet = value;
            }
        }

        public bool UpdateAfterChange
        {
            get
            {
                return m_updateAfterChange;
            }
            set
            {
                m_updateAfterChange = value;
            }
        }

        /// <summary>
        /// Writes into the current ParamSetValueFromList, which may be the object most recently
        /// supplied through ValueOptionsSettings.
        /// </summary>
        public void SetValueOptions(bool doSetValue, int defaultIndex, string numericCompare)
        {
            m_setValueFromList.DoSetValue = doSetValue;
            m_setValueFromList.DefaultIndex = defaultIndex;
        }

        /// <summary>
        /// Replaces the options object as a whole, and later SetValueOptions calls modify the
        /// replacement.
        /// </summary>
        public ParamSetValueFromList ValueOptionsSettings
        {
            set
            {
                m_setValueFromList = value;
            }
        }

        private Document m_rootDoc;
        private ParamSetValueFromList m_setValueFromList = new ParamSetValueFromList();
        private ParamDynamicFinder m_finder;
        /// <summary>
        /// Defaults to false, so a list write triggers no document update until UpdateAfterChange
        /// is set.
        /// </summary>
        private bool m_updateAfterChange;
        /// <summary>
        /// Used as the caller name prefix in every exception this class raises.
        /// </summary>
        private const string CallingObjectName = "MultiValue";
    }

    internal class ParamDynamic : IParamDynamic
    {
        /// <summary>
        /// When doubleForEqualsDisabled is true, double parameters are read as plain double instead
        /// of DoubleForEquals; the flag is fixed for the object's lifetime.
        /// </summary>
        internal ParamDynamic(Inventor.Document rootDoc, bool doubleForEqualsDisabled = false)
        {
            m_doubleForEqualsDisabled = doubleForEqualsDisabled;
            m_finder = new ParamDynamicFinder(rootDoc);
        }


        /// <summary>
        /// Non-double parameters return the raw param.Value. Double parameters are converted by the
        /// finder through CadParamWithUnits relative to the root document.
        /// </summary>
        public object this[string docAndParamName] {
            get {
                m_finder.Clear();
                Parameter param = m_finder.GetParameter(docAndParamName);
                if (param != null)
                {
                    if (ParamUtil.GetDataType(param) != ParameterDataType.DoubleParameter)
                    {
                        return param.Value;
                    }
                    else if (m_doubleForEqualsDisabled) {
                        return (object)(m_finder.GetParamValueAsDouble(param));
                    }
                    else
                        return m_finder.GetParamValue(param);
                }
                else
                {
                    m_finder.FlagError();
                    m_finder.ThrowException(CallingObjectName);
                    return null;
                }
            }

            set {
                m_finder.Clear();
                Parameter param = m_finder.GetParameter(docAndParamName);
                if (param != null) {
                    // SetParamValue rethrows a read-only failure with a message naming the
                    // parameter; the update flag is passed along.
                    m_finder.SetParamValue(param, value, m_updateAfterChange);
                }
                else {
                    m_finder.FlagError();
                    m_finder.ThrowException(CallingObjectName);
                }
            }
        }

        /// <summary>
        /// The explicit interface members route through the indexers, so both paths share the
        /// lookup and error handling.
        /// </summary>
        object Autodesk.iLogic.Interfaces.IParamDynamic.get_Value(string docAndParamName)
        {
            return this[docAndParamName];
        }

        void Autodesk.iLogic.Interfaces.IParamDynamic.set_Value(string docAndParamName, object Value)
        {
            this[docAndParamName] = Value;
        }

        public object this[ object compoOrDocName, string paramName] {
            get {
                m_finder.Clear();

                Parameter param = m_finder.GetParameterInCompoOrDoc(compoOrDocName, paramName);
                if (param != null) {
                    if (ParamUtil.GetDataType(param) != ParameterDataType.DoubleParameter)
                    {
                        return param.Value;
                    }
                    if (m_doubleForEqualsDisabled)
                        return m_finder.GetParamValueAsDouble(param);
                    else
                        return m_finder.GetParamValue(param);
                }
                else {
                    m_finder.FlagError();
                    m_finder.ThrowException(CallingObjectName);
                    return null;
                }
            }

            set {
                m_finder.Clear();
                // The factory decision is made before the lookup because it selects which document
                // is resolved; the getter above does not pass it.
                bool needFactory = iLogicCentral.Instance.ModelStatesRulesScope.IsNeededFactoryDocument(ObjectTypeEditScopeEnum.kParameterEditScope);
                Parameter param = m_finder.GetParameterInCompoOrDoc(compoOrDocName, paramName, needFactory);
                if (param != null) {
                    m_finder.SetParamValue(param, value, m_updateAfterChange);
                }
                else {
                    m_finder.FlagError();
                    m_finder.ThrowException(CallingObjectName);
                }
            }
        }


        object Autodesk.iLogic.Interfaces.IParamDynamic.get_Value(object componentOrDocName, string paramName)
        {
            return this[componentOrDocName, paramName];
        }

        void Autodesk.iLogic.Interfaces.IParamDynamic.set_Value(object componentOrDocName, string paramName, object Value)
        {
            this[componentOrDocName, paramName] = Value;
        }

        /// <summary>
        /// A parameter that exists but is not a double yields 0.0 rather than an error. A missing
        /// one also yields 0.0 when ThrowException returns without throwing.
        /// </summary>
        public DoubleForEquals get_ValueForEquals(string docAndParamName)
        {
            m_finder.Clear();
            Parameter param = m_finder.GetParameter(docAndParamName);
            if (param != null)
            {
                if (ParamUtil.GetDataType(param) != ParameterDataType.DoubleParameter)
                    return 0.0;

                return m_finder.GetParamValue(param);
            }
            else {
                m_finder.FlagError();
                m_finder.ThrowException(CallingObjectName);
                return 0.0;
            }
        }

        public DoubleForEquals get_ValueForEquals(object compoOrDocName, string paramname)
        {
            m_finder.Clear();
            Parameter param = m_finder.GetParameterInCompoOrDoc(compoOrDocName, paramname);
            if (param != null)
            {
                if (ParamUtil.GetDataType(param) != ParameterDataType.DoubleParameter)
                    return 0.0;

                return m_finder.GetParamValue(param);
            }
            else {
                m_finder.FlagError();
                m_finder.ThrowException(CallingObjectName);
                return 0.0;
            }
        }

        /// <summary>
        /// Returns null for a missing parameter only when Quiet is set or no message was recorded;
        /// otherwise ThrowException has already thrown.
        /// </summary>
        public Parameter get_Param(string docAndParamName)
        {
            m_finder.Clear();
            Parameter param = m_finder.GetParameter(docAndParamName);
            if (param == null) 
            {
                m_finder.FlagError();
                m_finder.ThrowException(CallingObjectName);
            }

            return param;
        }

        public Parameter get_Param( object compoOrDocName, string paramname)
        {
            m_finder.Clear();
            Parameter param = m_finder.GetParameterInCompoOrDoc(compoOrDocName, paramname);
            if (param == null) 
            {
                m_finder.FlagError();
                m_finder.ThrowException(CallingObjectName);
            }

            return param;
        }


        public IParameterData get_Data(string docAndParamName)
        {
            m_finder.Clear();
            Parameter param = m_finder.GetParameter(docAndParamName);
            if (param == null) 
            {
                m_finder.FlagError();
                m_finder.ThrowException(CallingObjectName);
            }

            return new ParameterData(param);
        }

        public IParameterData get_Data( object compoOrDocName, string paramName)
        {
            m_finder.Clear();
            Parameter param = m_finder.GetParameterInCompoOrDoc(compoOrDocName, paramName);
            if (param == null) 
            {
                m_finder.FlagError();
                m_finder.ThrowException(CallingObjectName);
            }

            return new ParameterData(param);
        }

        /// <summary>
        /// Resolves the parameter without the factory flag and wraps it through GetiLogicParam.
        /// </summary>
        public iLogicParameter get_iLogicParam( object compoOrDocName, string paramname)
        {
            m_finder.Clear();
            Parameter param = m_finder.GetParameterInCompoOrDoc(compoOrDocName, paramname);
            return GetiLogicParam(param);
        }

        public iLogicParameter get_iLogicParam(string docAndParamName)
        {
            m_finder.Clear();
            Parameter param = m_finder.GetParameter(docAndParamName);
            return GetiLogicParam(param);
        }


        public bool Quiet
        {
            get
            {
                return m_finder.Quiet;
            }
            set
            {
                m_finder.Quiet = value;
            }
        }

        public bool UpdateAfterChange
        {
            get
            {
                return m_updateAfterChange;
            }
            set
            {
                m_updateAfterChange = value;
            }
        }

        /// <summary>
        /// This setter writes shared state on iLogicCentral.Instance, not a field of this object,
        /// so the scope applies to later writes from anything that reads it.
        /// </summary>
        public MemberEditScopeEnum MemberEditScope
        {
            set
            {
                iLogicCentral.Instance.ModelStatesRulesScope.ParameterMemberEditScope = value;
            }
        }

        /// <summary>
        /// Found parameters are wrapped as iLogicAutoParameter; a missing one follows the usual
        /// flag-then-throw path and returns null only if no exception was raised.
        /// </summary>
        private iLogicParameter GetiLogicParam(Parameter param)
        {
            if (param == null) 
            {
                m_finder.FlagError();
                m_finder.ThrowException(CallingObjectName);
                return null;
            }

            return new iLogicAutoParameter(param);
        }

        private readonly bool m_doubleForEqualsDisabled;
        private bool m_updateAfterChange;
        private ParamDynamicFinder m_finder;
        private const string CallingObjectName = "Parameter";
    }

    internal partial class ParamDynamicFinder
    {
        /// <summary>
        /// Every lookup starts from this root document, and the per-call state is filled in by the
        /// Get methods.
        /// </summary>
        internal ParamDynamicFinder(Document rootDoc)
        {
            m_rootDoc = rootDoc;
        }

        /// <summary>
        /// This is the document found by the last lookup. It is null after Clear or when the
        /// document could not be found.
        /// </summary>
        public Document ParameterDoc
        {
            get
            {
                return m_curDoc;
            }
        }

        /// <summary>
        /// Resets all per-lookup state, including the error message. Quiet is kept, so it persists
        /// across calls.
        /// </summary>
        public void Clear()
        {
            m_curDoc = null;
            m_curCompo = null;
            m_curDocName = string.Empty;
            m_curParamName = string.Empty;
            m_curCompoOrDocName = null;
            m_errorMessage = string.Empty;
        }

        /// <summary>
        /// Resets the document and names but not m_curCompoOrDocName or the error message, which is
        /// why callers run Clear first.
        /// </summary>
        public Parameter GetParameter(string docAndParamName)
        {
            m_curDocName = string.Empty;
            m_curParamName = string.Empty;
            m_curDoc = null;
            SplitName(docAndParamName);
            return GetDocAndParameter();
        }

        private Parameter GetDocAndParameter()
        {
			var oDoc = CadDocUtil.FindDocByNameOrBlank(m_rootDoc, m_curDocName);
			// A null result for a non-empty name means the named document is missing. The message
			// is stored, and the component-or-document name is cleared so ThrowException reports
			// this message instead of a parameter-not-found text.
			if (oDoc == null && !string.IsNullOrEmpty(m_curDocName))
			{
				m_errorMessage = string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.DocumentNotFound, string.Empty, m_curDocName);
				RemoveLeadingColonFromErrorMessage();
				m_curCompoOrDocName = null;
				return null;
			}

            // m_curDoc is set only once a document is found, which is the condition FlagError
            // checks before adding its parameter-not-found message.
            m_curDoc = oDoc;

            return CadDocUtil.DocGetParam(oDoc, m_curParamName);
        }

        /// <summary>
        /// CadCompoOrDoc turns the name into a document and possibly a component, honouring
        /// needFactory.
        /// </summary>
        public Parameter GetParameterInCompoOrDoc(object compoOrDocName, string paramName, bool needFactory = false )
        {
            CadCompoOrDoc compoOrDoc = new CadCompoOrDoc(m_rootDoc, compoOrDocName, needFactory);

            m_curDoc = compoOrDoc.Document;
            m_curCompo = compoOrDoc.Component;
            m_curParamName = paramName;
            
            if (m_curDoc == null)
            {
				// A suppressed component returns null with no message recorded. Because m_curDoc
				// is null, FlagError adds none either, so ThrowException returns quietly and
				// callers get null or 0.0.
				if (m_curCompo?.Suppressed == true)
				{
					return null;
				}

				m_errorMessage = compoOrDoc.DocumentNotFoundMessage(string.Empty, compoOrDocName);
                RemoveLeadingColonFromErrorMessage();
                return null;
            }

            // The name is recorded only after the document resolves, so ThrowException uses its
            // document or component wording only for a parameter missing from an existing
            // document.
            m_curCompoOrDocName = compoOrDocName;

            return CadDocUtil.DocGetParam(m_curDoc, paramName);
        }

        /// <summary>
        /// Messages formatted with an empty caller name may begin with ':'. For example, ":Part1
        /// not found" becomes "Part1 not found", and ThrowException later prefixes "callerName: ".
        /// </summary>
        private void RemoveLeadingColonFromErrorMessage() // for interior use only
        {
            if (m_errorMessage != null)
            {
                if (m_errorMessage.Length > 0)
                {
                    if (m_errorMessage[0] == ':')
                    {
                        m_errorMessage = m_errorMessage.Substring(1);
                    }
                }
            }
        }

        /// <summary>
        /// Splits at the last period. "Part1.ipt.d0" gives document "Part1.ipt" and parameter "d0".
        /// If the period is missing or at index 0 or 1, as in "d0", ".x" or "a.x", the whole string
        /// becomes the parameter name and no document is named. The method always returns 0.
        /// </summary>
        public int SplitName(string docAndParamName)
        {
            int period = docAndParamName.LastIndexOf('.');
            if (period < 2)
            {
                m_curDocName = string.Empty;
                m_curParamName = docAndParamName;
                return 0;
            }

            m_curDocName = docAndParamName.Substring(0, period);
            m_curParamName = docAndParamName.Substring(period + 1);
            // Only a string with a document part records a compo-or-doc name, which later selects
            // the document-specific error text.
            m_curCompoOrDocName = m_curDocName;
            return 0;
        }

        /// <summary>
        /// Values are expressed in script units relative to the root document, not the parameter's
        /// own document.
        /// </summary>
        public DoubleForEquals GetParamValue(Parameter param)
        {
            CadParamWithUnits wu = new CadParamWithUnits(param);
            return wu.ValueInScript(m_rootDoc);
        }

        public double GetParamValueAsDouble(Parameter param)
        {
            CadParamWithUnits wu = new CadParamWithUnits(param);
            return wu.ValueInScript(m_rootDoc);
        }

        /// <summary>
        /// An UnauthorizedAccessException from the write is replaced by one whose message names the
        /// parameter, with the original kept as the inner exception.
        /// </summary>
        public void SetParamValue(Parameter param, object value, bool doUpdate)
        {
            try {
                SetParamValueInner(param, value, doUpdate);
            }
            catch (System.UnauthorizedAccessException e) {
                throw new System.UnauthorizedAccessException(string.Format(ExceptionMsgs.CannotChangeReadonlyParameter, param.Name), e);
            }

        }

        /// <summary>
        /// Adds the parameter-not-found message only when a document was resolved and no earlier
        /// message exists, so a document-not-found message is never overwritten.
        /// </summary>
        public void FlagError()
        {
            if ((m_curDoc != null) && string.IsNullOrEmpty(m_errorMessage))
            {
                m_errorMessage = string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.CouldNotFindParameter, m_curParamName);
            }
        }

        /// <summary>
        /// Returns without throwing when there is no message or Quiet is set. When a compo-or-doc
        /// name was recorded, the message comes from the document or component format that
        /// IsDocumentName selects, and m_errorMessage is ignored. Otherwise it throws "callerName:
        /// message".
        /// </summary>
        public void ThrowException(string callerName)
        {

            if (string.IsNullOrEmpty(m_errorMessage))
                return;
            if (m_quiet)
                return;

            if (m_curCompoOrDocName != null) {
                var displayName = CadCompoOrDoc.DisplayName(m_curCompoOrDocName);
                if (CadCompoOrDoc.IsDocumentName(m_curCompoOrDocName))
                {
                    throw new ArgumentException(
                         string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.CouldNotFindParameterInDocument, callerName, m_curParamName, displayName));
                } 
                else
                {
                    throw new ArgumentException(
                         string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.CouldNotFindParameterInComponent, callerName, m_curParamName, displayName));
                }
            }

            throw new ArgumentException(callerName + ": " + m_errorMessage);
        }

        public bool Quiet
        {
            get
            {
                return m_quiet;
            }
            set
            {
                m_quiet = value;
            }
        }


        private readonly Document m_rootDoc;
        private Document m_curDoc;
        private ComponentOccurrence m_curCompo;
        private string m_curDocName;
        private string m_curParamName;
        private object m_curCompoOrDocName;
        private string m_errorMessage;
        /// <summary>
        /// Not reset by Clear, so once set it stays in force for every later lookup.
        /// </summary>
        private bool m_quiet;
    }
}
