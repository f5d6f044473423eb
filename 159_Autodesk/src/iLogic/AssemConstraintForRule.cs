/*
 * Exposes rule-callable getters and setters that switch assembly constraints, iMate results and
 * iMate definitions between active and suppressed, addressed by name in the root document, in a
 * component occurrence, in a named document or in a subassembly. Each public entry point first
 * records its rule-facing name in CurrentFunctionName, then resolves the target through the Find
 * helpers, then reads or writes the object's Suppressed property. Active is always the inverse of
 * Suppressed, so the Suppressed variants simply negate the IsActive logic. Constraint setters
 * widen the edit scope through ModelStatesRulesScope before writing, and lookup failures surface
 * as ArgumentException messages built from VisibleCallerName.
 */
using System;
using System.Collections;
using System.Data;

using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Core.Utility;
using System.Globalization;

using Inventor;
using Autodesk.iLogic.Core;

namespace iLogic
{
    public class AssemConstraintForRule : Autodesk.iLogic.Interfaces.IAssemConstraint
    {
        /// <summary>
        /// Root document from which every name lookup starts, and the default target of edit-scope
        /// changes when no other document is resolved.
        /// </summary>
        Inventor.Document m_rootDoc;
        public AssemConstraintForRule(Inventor.Document rootDoc)
        {
            m_rootDoc = rootDoc;
        }

        #region properties
        /// <summary>
        /// Set by each public entry point before any lookup, so that error messages built later
        /// through VisibleCallerName name the function the rule called.
        /// </summary>
        private string m_currentFunctionName;
        #endregion

        #region behavior
        /// <summary>
        /// Shared by IsActive and Suppressed. A constraint counts as active only when it is found
        /// and its Suppressed property is false.
        /// </summary>
        private bool get_IsActive_inner(string constraintName)
        {
            object cst = FindConstraint(m_rootDoc, constraintName, false);
            return cst != null && !(bool)CadObjectUtil.GetPropertyValue(cst, "Suppressed");
        }

        public bool get_IsActive(string constraintName)
        {
            CurrentFunctionName = "IsActive";
            return this.get_IsActive_inner(constraintName);
        }

        /// <summary>
        /// The lookup sits outside the try, so a name that is not found propagates its own
        /// ArgumentException. Only failures while widening the edit scope or writing the property
        /// are wrapped into the assignment-error message.
        /// </summary>
        private void set_IsActive_inner(string constraintName, bool value)
        {
            object cst = FindConstraint(m_rootDoc, constraintName, false);
            try
            {
                if (cst != null)
                {
                    iLogicCentral.Instance.ModelStatesRulesScope.EnsureEditScope(m_rootDoc, Autodesk.iLogic.Runtime.ObjectTypeEditScopeEnum.kAnyEditScope);
                    CadObjectUtil.SetPropertyValue(cst, "Suppressed", !value);
                }
            }
            catch (Exception ex)
            {
                // For example, caller "Constraint.IsActive", name "Mate:1" and value false give
                // Constraint.IsActive("Mate:1") = False followed by a newline.
                string valueStrig = string.Format(CultureInfo.CurrentCulture, "{0}(\"{1}\") = {2}\n", VisibleCallerName, constraintName, value);
                throw new System.ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.PropertyAssignmentError, valueStrig), ex);
            }
        }

        public void set_IsActive(string constraintName, bool value)
        {
            CurrentFunctionName = "IsActive";
            this.set_IsActive_inner(constraintName, value);
        }

        public bool get_Suppressed(string constraintName)
        {
            CurrentFunctionName = "Suppressed";
            return !this.get_IsActive_inner(constraintName);
        }
 
        public void set_Suppressed(string constraintName, bool value)
        {
            CurrentFunctionName = "Suppressed";
            // Suppressed = true maps to IsActive = false, which writes Suppressed = true on the
            // constraint.
            this.set_IsActive_inner(constraintName, !value);
        }

        public bool get_IsActive(object compoOrDocName, string constraintName)
        {
            CurrentFunctionName = "IsActive";
            Document parentDoc;
            // The resolved parent document is only needed by the setter. The getter ignores it.
            object cst = FindConstraintInCompoOrDoc(compoOrDocName, constraintName, out parentDoc);
            return cst != null && !(bool)CadObjectUtil.GetPropertyValue(cst, "Suppressed");
        }

        public void set_IsActive(object compoOrDocName, string constraintName, bool value)
        {
            CurrentFunctionName = "IsActive";
            // Asked before the lookup so that component or document resolution can target the
            // document the edit scope requires.
            bool needFactory = iLogicCentral.Instance.ModelStatesRulesScope.IsNeededFactoryDocument(Autodesk.iLogic.Runtime.ObjectTypeEditScopeEnum.kAnyEditScope);
            Document parentDoc;
            object cst = FindConstraintInCompoOrDoc(compoOrDocName, constraintName, out parentDoc, needFactory);
            try
            {
                if (cst != null)
                {
                    // Falls back to the root document when the lookup set no parent document.
                    iLogicCentral.Instance.ModelStatesRulesScope.EnsureEditScope(parentDoc == null ? m_rootDoc : parentDoc, Autodesk.iLogic.Runtime.ObjectTypeEditScopeEnum.kAnyEditScope);
                    CadObjectUtil.SetPropertyValue(cst, "Suppressed", !value);
                }
            }
            catch (Exception ex)
            {
                string valueStrig = string.Format(CultureInfo.CurrentCulture, "{0}(\"{1}\", \"{2}\") = {3}\n", VisibleCallerName, compoOrDocName, constraintName, value);
                throw new System.ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.PropertyAssignmentError, valueStrig), ex);
            }
        }

        public bool get_IsActiveInComponent(object compoName, string constraintName)
        {
            CurrentFunctionName = "IsActiveInComponent";
            // FindComponent throws when the occurrence is not found, so the null branch below only
            // guards against a null it might otherwise return.
            ComponentOccurrence component = FindComponent(compoName, constraintName);
            if (component == null)
            {
                return false;
            }
            // A null parent document makes FindConstraintInCompo query the occurrence's own
            // Constraints collection.
            object cst = FindConstraintInCompo(component, null, constraintName, false);
            return cst != null && !(bool)CadObjectUtil.GetPropertyValue(cst, "Suppressed");
        }

        public void set_IsActiveInComponent(object compoName, string constraintName, bool value)
        {
            CurrentFunctionName = "IsActiveInComponent";
            ComponentOccurrence component = FindComponent(compoName, constraintName);
            if (component == null)
            {
                return;
            }
            object cst = FindConstraintInCompo(component, null, constraintName, false);
            if (cst != null)
            {
                // The edit scope is widened on the root document, not on the occurrence's
                // document.
                iLogicCentral.Instance.ModelStatesRulesScope.EnsureEditScope(m_rootDoc, Autodesk.iLogic.Runtime.ObjectTypeEditScopeEnum.kAnyEditScope);
                CadObjectUtil.SetPropertyValue(cst, "Suppressed", !value);
            }
        }

        /// <summary>
        /// Alias that delegates without setting its own name, so error messages report
        /// IsActiveInComponent.
        /// </summary>
        public bool get_IsActiveInCompo(object compoName, string constraintName)
        {
            return this.get_IsActiveInComponent(compoName, constraintName);
        }

        public void set_IsActiveInCompo(object compoName, string constraintName, bool value)
        {
            this.set_IsActiveInComponent(compoName, constraintName, value);
        }

        public bool get_IsActiveInDoc(string docName, string constraintName)
        {
            CurrentFunctionName = "IsActiveInDoc";
            // FindDoc throws rather than returning null when the document cannot be resolved.
            Document doc = FindDoc(docName, constraintName);
            if (doc == null)
            {
                return false;
            }
            object cst = FindConstraint(doc, constraintName, false);
            return cst != null && !(bool)CadObjectUtil.GetPropertyValue(cst, "Suppressed");
        }

        public void set_IsActiveInDoc(string docName, string constraintName, bool value)
        {
            CurrentFunctionName = "IsActiveInDoc";
            Document doc = FindDoc(docName, constraintName);
            if (doc == null)
            {
                return;
            }
            object cst = FindConstraint(doc, constraintName, false);
            if (cst != null)
            {
                // Edit scope is widened on the document that owns the constraint, not on the root.
                iLogicCentral.Instance.ModelStatesRulesScope.EnsureEditScope(doc, Autodesk.iLogic.Runtime.ObjectTypeEditScopeEnum.kAnyEditScope);
                CadObjectUtil.SetPropertyValue(cst, "Suppressed", !value);
            }
        }

        public bool get_IsActiveInSubassembly_inner(object componentName, string constraintName)
        {
            CadCompoOrDoc cord;
            // Always searches the resolved document (cord.Document), never the occurrence itself,
            // and throws when no document resolves. Suppressed is read through dynamic dispatch,
            // so constraints and iMate results are handled alike.
            dynamic cst = FindConstraintInComponentOrDoc2(componentName, constraintName, out cord);
            return !cst?.Suppressed;
        }

        public bool get_IsActiveInSubassembly(object componentName, string constraintName)
        {
            CurrentFunctionName = "IsActiveInSubassembly";
            return this.get_IsActiveInSubassembly_inner(componentName, constraintName);
        }

        private void set_IsActiveInSubassembly_inner(object componentName, string constraintName, bool value)
        {
            bool needFactory = iLogicCentral.Instance.ModelStatesRulesScope.IsNeededFactoryDocument(Autodesk.iLogic.Runtime.ObjectTypeEditScopeEnum.kAnyEditScope);
            CadCompoOrDoc cord;
            dynamic cst = FindConstraintInComponentOrDoc2(componentName, constraintName, out cord, needFactory);
            try
            {
                // Runs before the write even though the object was found earlier, so the change
                // lands in the scope chosen for the resolved document.
                iLogicCentral.Instance.ModelStatesRulesScope.EnsureEditScope(cord.Document, Autodesk.iLogic.Runtime.ObjectTypeEditScopeEnum.kAnyEditScope);
                cst.Suppressed = !value;
            }
            catch (Exception ex)
            {
                string valueStrig = string.Format(CultureInfo.CurrentCulture, "{0}(\"{1}\", \"{2}\") = {3}\n", VisibleCallerName, componentName, constraintName, value);
                throw new System.ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.PropertyAssignmentError, valueStrig), ex);
            }
        }

        public void set_IsActiveInSubassembly(object componentName, string constraintName, bool value)
        {
            CurrentFunctionName = "IsActiveInSubassembly";
            this.set_IsActiveInSubassembly_inner(componentName, constraintName, value);
        }

        public bool get_SuppressedInSubassembly(object componentName, string constraintName)
        {
            CurrentFunctionName = "SuppressedInSubassembly";
            return !this.get_IsActiveInSubassembly_inner(componentName, constraintName);
        }

        public void set_SuppressedInSubassembly(object componentName, string constraintName, bool value)
        {
            CurrentFunctionName = "SuppressedInSubassembly";
            this.set_IsActiveInSubassembly_inner(componentName, constraintName, !value);
        }

        public bool get_iMateDefIsActive(string constraintName)
        {
            CurrentFunctionName = "iMateDefIsActive";
            // Unlike constraints, iMate definitions are matched without regard to case, and a
            // missing name throws from FindiMateDef.
            iMateDefinition cst = FindiMateDef(m_rootDoc, constraintName, false);
            return cst != null && !cst.Suppressed;
        }

        public void set_iMateDefIsActive(string constraintName, bool value)
        {
            CurrentFunctionName = "iMateDefIsActive";
            iMateDefinition cst = FindiMateDef(m_rootDoc, constraintName, false);
            if (cst != null)
            {
                cst.Suppressed = !value;
            }
        }

        public bool get_iMateDefIsActive(object compoOrDocName, string constraintName)
        {
            CurrentFunctionName = "iMateDefIsActive";
            iMateDefinition cst = FindiMateDefInCompoOrDoc(compoOrDocName, constraintName, false);
            return cst != null && !cst.Suppressed;
        }

        public void set_iMateDefIsActive(object compoOrDocName, string constraintName, bool value)
        {
            CurrentFunctionName = "iMateDefIsActive";
            iMateDefinition cst = FindiMateDefInCompoOrDoc(compoOrDocName, constraintName, false);
            if (cst != null)
            {
                cst.Suppressed = !value;
            }
        }

        public bool get_iMateDefIsActiveInComponent(object compoName, string constraintName)
        {
            CurrentFunctionName = "iMateDefIsActiveInComponent";
            ComponentOccurrence component = FindComponent(compoName, constraintName);
            // A suppressed occurrence reports every iMate definition as inactive without looking
            // it up.
            if (component == null || component.Suppressed)
            {
                return false;
            }
            iMateDefinition cst = FindiMateDef(component, constraintName, false);
            return cst != null && !cst.Suppressed;
        }

        public void set_iMateDefIsActiveInComponent(object compoName, string constraintName, bool value)
        {
            CurrentFunctionName = "iMateDefIsActiveInComponent";
            ComponentOccurrence component = FindComponent(compoName, constraintName);
            // Writes are skipped entirely for a suppressed occurrence, with no error raised.
            if (component == null || component.Suppressed)
            {
                return;
            }
            iMateDefinition cst = FindiMateDef(component, constraintName, false);
            if (cst != null)
            {
                cst.Suppressed = !value;
            }
        }

        /// <summary>
        /// Alias that delegates without setting its own name, so errors report
        /// iMateDefIsActiveInComponent.
        /// </summary>
        public bool get_iMateDefIsActiveInCompo(object compoName, string constraintName)
        {
            return this.get_iMateDefIsActiveInComponent(compoName, constraintName);
        }

        public void set_iMateDefIsActiveInCompo(object compoName, string constraintName, bool value)
        {
            this.set_iMateDefIsActiveInComponent(compoName, constraintName, value);
        }

        public bool get_iMateDefIsActiveInDoc(string docName, string constraintName)
        {
            CurrentFunctionName = "iMateDefIsActiveInDoc";
            Document doc = FindDoc(docName, constraintName);
            if (doc == null)
            {
                return false;
            }
            iMateDefinition cst = FindiMateDef(doc, constraintName, false);
            return cst != null && !cst.Suppressed;
        }

        public void set_iMateDefIsActiveInDoc(string docName, string constraintName, bool value)
        {
            CurrentFunctionName = "iMateDefIsActiveInDoc";
            Document doc = FindDoc(docName, constraintName);
            if (doc == null)
            {
                return;
            }
            iMateDefinition cst = FindiMateDef(doc, constraintName, false);
            if (cst != null)
            {
                cst.Suppressed = !value;
            }
        }
        #endregion

        #region utilities
        /// <summary>
        /// Prefix for caller names, giving texts such as "Constraint.IsActive".
        /// </summary>
        private static string ThisObjectName
        {
            get
            {
                return "Constraint";
            }
        }

        public string CurrentFunctionName
        {
            get
            {
                return m_currentFunctionName;
            }
            set
            {
                m_currentFunctionName = value;
            }
        }

        /// <summary>
        /// Combines the fixed prefix with whatever the last entry point stored, so it is accurate
        /// only after a public method has set CurrentFunctionName.
        /// </summary>
        public string VisibleCallerName
        {
            get
            {
                return ThisObjectName + "." + CurrentFunctionName;
            }
        }

        /// <summary>
        /// Resolves a name to an iMate result or assembly constraint. The quiet flag only softens
        /// the non-assembly case into a null return; a name that is not found always throws.
        /// </summary>
        public object FindConstraint(Document doc, string constraintName, bool quiet)
        {
            // only assembly documents can have constraints
            AssemblyDocument assemDoc = doc as AssemblyDocument;
            if (assemDoc == null)
            {
                if (!quiet)
                {
                    throw new System.ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.ConstraintDocumentIsNotAssembly, VisibleCallerName, constraintName, doc.DisplayName));
                }
                return null;
            }

            AssemblyComponentDefinition asmCompDef = assemDoc.ComponentDefinition;
            // iMate results are checked first, so an iMate result wins over an assembly constraint
            // of the same name.
            Inventor.iMateResult iMateRes = FindiMateResult(asmCompDef, constraintName);
            if (iMateRes != null)
            {
                // this constraint is member of a iMate definition.
                return iMateRes;
            }

            // reults are assembly constrait and iMate result constraint.
            AssemblyConstraint assemConstraint = Autodesk.iLogic.Core.Utility.ConstraintDefaultNameUtil.FindConstraint(asmCompDef, constraintName);
            if (assemConstraint != null)
            {
                return assemConstraint;
            }
            else
            {
                throw new System.ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.NamedObjectNotFoundInTheDocument, VisibleCallerName, constraintName, doc.DisplayName));
            }
        }

        /// <summary>
        /// Tries the exact name first, either in the occurrence's Constraints collection or in
        /// parentDoc when one is given. Any exception falls through to a retry with the local
        /// default name. If that is null or also fails, the occurrence's assembly definition is
        /// searched for an iMate result before the final not-found exception.
        /// </summary>
        public object FindConstraintInCompo(ComponentOccurrence compo, Inventor.Document parentDoc, string constraintName, bool quiet)
        {
            try
            {
                if (parentDoc == null)
                {
                    return compo.Constraints[constraintName];
                }
                else
                {
                    return this.FindConstraint(parentDoc, constraintName, quiet);
                }
            }
            catch
            {
                // If the shortest name (w/o suffix) didn't work, find the default name either with or without a suffix appended
                try
                {
                    // The inner catch swallows failures of this retry so that control still
                    // reaches the iMate result search below.
                    string local = Autodesk.iLogic.Core.Utility.ConstraintDefaultNameUtil.GetLocalDefaultName(constraintName);
                    if (local != null)
                    {
                        if (parentDoc == null)
                        {
                            return compo.Constraints[local];
                        }
                        else
                        {
                            return this.FindConstraint(parentDoc, local, quiet);
                        }
                    }
                }
                catch
                {
                }
            }
            // Yields null for occurrences whose definition is not an assembly, such as parts, and
            // those skip straight to the throw.
            AssemblyComponentDefinition compDef = CadAssemblyUtil.DefinitionFromComponentOccurrence(compo) as AssemblyComponentDefinition;
            if (compDef != null)
            {
                iMateResult iMateRes = FindiMateResult(compDef, constraintName);
                if (iMateRes != null)
                {
                    return iMateRes;
                }
            }
            throw new System.ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.NamedObjectNotFoundInTheComponent, VisibleCallerName, constraintName, compo.Name));
        }

        /// <summary>
        /// Returns the first iMate result whose name matches exactly and case-sensitively, or null
        /// when none does.
        /// </summary>
        private static iMateResult FindiMateResult(AssemblyComponentDefinition compDef, string constraintName)
        {
            foreach (iMateResult iMateRes in compDef.iMateResults)
            {
                if (iMateRes.Name == constraintName)
                {
                    return iMateRes;
                }
            }
            return null;
        }

        /// <summary>
        /// parentDoc is assigned null first because an out parameter must be set on every path. It
        /// stays null only if neither a component nor a document was resolved.
        /// </summary>
        private object FindConstraintInCompoOrDoc(object compoOrDocName, string constraintName, out Inventor.Document parentDoc, bool needFactory = false)
        {
            CadCompoOrDoc cord = FindCompoOrDoc(compoOrDocName, constraintName, needFactory);
            parentDoc = null;
            object cst = null;
            if (cord.Component != null)
            {
                cst = FindConstraintInCompo(cord.Component, cord.ParentDoc, constraintName, false);
                // An assembly constraint found through a given parent document belongs to that
                // document. Anything else, such as an iMate result or a constraint from the
                // occurrence's collection, is attributed to the component's own document.
                if (cord.ParentDoc != null && cst is AssemblyConstraint)
                {
                    parentDoc = cord.ParentDoc;
                }
                else
                {
                    // For derived assembly, the component document is the parent, not the cord.ParentDoc
                    parentDoc = cord.Document;
                }
            }
            else if (cord.Document != null)
            {
                // A bare document name is searched directly and that document becomes the
                // edit-scope target.
                cst = FindConstraint(cord.Document, constraintName, false);
                parentDoc = cord.Document;
            }
            return cst;
        }

        /// <summary>
        /// Unlike FindConstraintInCompoOrDoc, this variant hands back the whole CadCompoOrDoc so
        /// callers can widen the edit scope on its Document.
        /// </summary>
        private object FindConstraintInComponentOrDoc2(object compoOrDocName, string constraintName, out CadCompoOrDoc cord, bool needFactory = false)
        {
            cord = this.FindCompoOrDoc(compoOrDocName, constraintName, needFactory);
            if (cord.Document != null)
            {
                return this.FindConstraint(cord.Document, constraintName, false);
            }
            throw new System.ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.DocumentNotFoundForFunction, VisibleCallerName, compoOrDocName, constraintName));
        }

        private Document FindDoc(string docName, string constraintName)
        {
            // Failure is turned into an ArgumentException naming the function, the document and
            // the constraint, so callers never receive null from here.
            Document doc = CadDocUtil.FindDocByNameOrBlank(m_rootDoc, docName);
            if (doc == null)
            {
                throw new System.ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.DocumentNotFoundForFunction, VisibleCallerName, docName, constraintName));
            }
            return doc;
        }

        private ComponentOccurrence FindComponent(object compoName, string constraintName)
        {
            // compoName may be a single name or an ArrayList, and the error text reflects which
            // one was passed.
            ComponentOccurrence compo = CadAssemblyUtil.FindComponentOccurrence(m_rootDoc, compoName);
            if (compo == null)
            {
                string strCompoName = string.Empty;
                string compoNameText = compoName as string;
                if (compoNameText != null)
                {
                    strCompoName = compoNameText;
                }
                else
                {
                    // For a list the first entry stands for the whole path in the message. For
                    // example, a list holding "SubAsm:1" and "Part:1" is reported as "SubAsm:1".
                    // Any other argument type is reported as an empty string.
                    ArrayList compo_list = compoName as ArrayList;
                    if (compo_list != null && compo_list.Count > 0)
                    {
                        strCompoName = compo_list[0].ToString();
                    }
                }
                throw new System.ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.ComponentNotFoundForFunction, VisibleCallerName, strCompoName, constraintName));
            }
            return compo;
        }

        private CadCompoOrDoc FindCompoOrDoc(object compoOrDocName, string constraintName, bool needFactory = false)
        {
            // needFactory is passed through so that resolution can pick the document the current
            // edit scope requires.
            CadCompoOrDoc cord = new CadCompoOrDoc(m_rootDoc, compoOrDocName, needFactory);
            if (cord.Component == null && cord.Document == null)
            {
                // Picks the document-not-found or component-not-found message according to how the
                // argument is shaped, since neither kind resolved.
                if (CadCompoOrDoc.IsDocumentName(compoOrDocName))
                {
                    throw new System.ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.DocumentNotFoundForFunction, VisibleCallerName, CadCompoOrDoc.DisplayName(compoOrDocName), constraintName));
                }
                else
                {
                    throw new System.ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.ComponentNotFoundForFunction, VisibleCallerName, CadCompoOrDoc.DisplayName(compoOrDocName), constraintName));
                }
            }
            return cord;
        }

        private iMateDefinition FindiMateDef(Document doc, string iMateName, bool quiet)
        {
            iMateDefinitions iMateDefs = null;
            // Only assembly and part documents carry iMate definitions. Any other document type
            // leaves iMateDefs null and ends in the not-found exception.
            if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
            {
                iMateDefs = ((AssemblyDocument)doc).ComponentDefinition.iMateDefinitions;
            }
            else if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
            {
                iMateDefs = ((PartDocument)doc).ComponentDefinition.iMateDefinitions;
            }

            if (iMateDefs != null)
            {
                foreach (iMateDefinition iMate in iMateDefs)
                {
                    // Matching is ordinal and ignores case, so "imate:1" finds "iMate:1". The
                    // first match in collection order wins.
                    if (string.Equals(iMate.Name, iMateName, StringComparison.OrdinalIgnoreCase))
                    {
                        return iMate;
                    }
                }
            }
            throw new System.ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.iMateDefinitionNotFoundInDocument, VisibleCallerName, iMateName, doc.DisplayName));
        }

        private iMateDefinition FindiMateDef(ComponentOccurrence compo, string iMateName, bool quiet)
        {
            // Searches the definitions exposed on the occurrence itself rather than on its
            // referenced document, with the same case-insensitive first-match rule.
            foreach (iMateDefinition iMate in compo.iMateDefinitions)
            {
                if (string.Equals(iMate.Name, iMateName, StringComparison.OrdinalIgnoreCase))
                {
                    return iMate;
                }
            }
            throw new System.ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.iMateDefinitionNotFoundInComponent, VisibleCallerName, iMateName, compo.Name));
        }

        private iMateDefinition FindiMateDefInCompoOrDoc(object compoOrDocName, string iMateName, bool quiet)
        {
            // No needFactory is passed here, so iMate lookups always resolve with the default
            // false.
            CadCompoOrDoc cord = this.FindCompoOrDoc(compoOrDocName, iMateName);
            iMateDefinition cst = null;
            // An occurrence takes precedence over a document when both are resolved.
            if (cord.Component != null)
            {
                cst = FindiMateDef(cord.Component, iMateName, false);
            }
            else if (cord.Document != null)
            {
                cst = FindiMateDef(cord.Document, iMateName, false);
            }
            return cst;
        }
        #endregion

        #region Inventor behavior for backward compatibility
        /// <summary>
        /// \iLogic_snippet_users_map{Constraint.MemberEditScope}
        /// </summary>
        public MemberEditScopeEnum MemberEditScope
        {
            // Setter only. The value is stored on the shared ModelStatesRulesScope instance, so it
            // affects that shared scope object rather than this wrapper, and it cannot be read
            // back through this property.
            set
            {
                iLogicCentral.Instance.ModelStatesRulesScope.ConstraintMemberEditScope = value;
            }
        }
        #endregion
    }
}
