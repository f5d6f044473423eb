/*
 * Works out, for a single parameter, the name forms used when a rule is generated: a simple name,
 * a quoted component-and-parameter pair, and the text used to refer to the parameter in
 * assignments. Whether a component-qualified Parameter(...) form is needed depends on the root
 * document's type, the rule type, the incoming flags, and whether the parameter belongs to another
 * document.
 */
using System;
using System.Collections.Generic;
using Autodesk.iLogic.Interfaces;
using iLogic.CaptureCurrentState;
using Inventor;

namespace iLogic
{
    /// <summary>structure holding double param name possibilities for rule</summary>
    internal class ParameterNameForCapture
    {
        /// <summary>CompoAndParamName is just for capturing top document - Parameter object name for model document not used in rule, for assemblies "subasm3:3", "p3"</summary>
        public string CompoAndParamName { get; set; }

        /// <summary>ParameterNameSimple - Parameter name for model document used in rule ("p3")</summary>
        public string ParameterNameSimple { get; set; }

        /// <summary>ParameterNameForAssignment - Parameter['p3']['subasm3:3']["Plate_011"]</summary>
        public string ParameterNameForAssignment { get; set; }

        internal ParameterNameForCapture(Inventor.Parameter param,
                                        bool needsParameterObjectWithText,
                                        bool doDynaForCompo,
                                        RuleEvalContainer paramCont,
                                        Inventor.Document rootDoc,
                                        bool rootIsAssem,
                                        IList<ComponentOccurrence> occurrencePath)
        {
            string paramName = param.Name;
            bool rootIsLmiRuleInFile = paramCont.Rule is LmiRuleInFile;
            CompoAndParamName = String.Empty;
            string referencedNameWithObjectIfNeeded = String.Empty;
            Document paramDoc = CadDocUtil.ParamGetDoc(param);
            DocumentTypeEnum rootDocType = rootDoc.DocumentType;
            // Dynamic component naming only applies to an assembly root, so the flag is cleared
            // for other root types.
            if (rootDocType != DocumentTypeEnum.kAssemblyDocumentObject)
                doDynaForCompo = false; // top document might be something not an assembly
            // With a part root, any occurrence path is dropped, so a component is looked up
            // through paramCont instead.
            if (rootDocType == DocumentTypeEnum.kPartDocumentObject)
                occurrencePath = null;
            // A parameter that lives outside a part root is forced into the Parameter(...) text
            // form.
            if (!needsParameterObjectWithText && rootDocType == DocumentTypeEnum.kPartDocumentObject
                && !ReferenceEquals(paramDoc, rootDoc))
                needsParameterObjectWithText = true;
            // Any parameter from another document is named as in the assembly case by
            // AddDocNameIfReq.
            if (!rootIsAssem && !ReferenceEquals(paramDoc, rootDoc))
                rootIsAssem = true;
            string simple = paramName;
            // With dynamic component naming the simple name stays bare, because the component is
            // carried in CompoAndParamName.
            if (!doDynaForCompo)
                ParamUtil.AddDocNameIfReq(param, ref simple, rootIsAssem, rootDoc);
            ParameterNameSimple = simple;
            // work out from rootDoc
            if ((doDynaForCompo || rootIsLmiRuleInFile || needsParameterObjectWithText)
                     && !ReferenceEquals(paramDoc, rootDoc))
            {
                // With no occurrence path, the component comes from paramCont; if none is found,
                // CompoAndParamName stays empty and the fallback below builds the name.
                if (occurrencePath == null)
                {
                    ComponentOccurrence compo = paramCont.GetComponentForDoc(paramDoc);
                    if (compo != null)
                    {
                        // For example, component "Plate:1" and parameter "d0" give "Plate:1", "d0"
                        // (each quoted) and Parameter("Plate:1", "d0"); any quotes in the
                        // component name are escaped first.
                        CompoAndParamName = "\"" + StringUtil.EscapeQuotes(compo.Name) + "\", \"" + paramName + "\"";
                        referencedNameWithObjectIfNeeded = "Parameter(" + CompoAndParamName + ")";
                    }
                }
                else
                {
                    CompoAndParamName = CaptureCurrentStateBase.FormatComponentOccurrencePath(occurrencePath)
                                                                                  + ", \"" + paramName + "\"";
                    referencedNameWithObjectIfNeeded = "Parameter(" + CompoAndParamName + ")";
                }
            }
            // Fallback when no component-qualified form was built, including when the parameter
            // belongs to the root document.
            if (String.IsNullOrEmpty(referencedNameWithObjectIfNeeded))
            {
                referencedNameWithObjectIfNeeded = paramName;
                ParamUtil.AddDocNameIfReq(param, ref referencedNameWithObjectIfNeeded, rootIsAssem, rootDoc);
                // Even an unqualified name is wrapped as Parameter("name") for LmiRuleInFile rules
                // or when the text form is required.
                if (rootIsLmiRuleInFile || needsParameterObjectWithText)
                    referencedNameWithObjectIfNeeded = "Parameter(\"" + referencedNameWithObjectIfNeeded + "\")";
            }
            ParameterNameForAssignment = referencedNameWithObjectIfNeeded;
        }
    }
}
