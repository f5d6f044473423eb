/*
 * Reads and writes the suppression state of named assembly joints for rule code, either in the
 * root document given at construction or in a component or document selected by a name object.
 * Each public accessor first records its own name in CurrentFunctionName, which VisibleCallerName
 * turns into a label such as "Joint.IsActive" for error messages, then delegates to an inner
 * helper. IsActive is the negation of the joint's Suppressed property, so IsActive true writes
 * Suppressed false. Every write calls EnsureEditScope with the joint edit scope before the
 * property is set.
 */
#region Using Directives

using System;
using System.Globalization;
using Autodesk.iLogic.Core;
using Resources = Autodesk.iLogic.Core.Resources;

#endregion

namespace iLogic
{
    /// <summary>
    /// One instance holds one root document and one mutable current function name, so all calls on
    /// the same instance share that label.
    /// </summary>
    public class AssemJointForRule : Autodesk.iLogic.Interfaces.IAssemJoint
    {
        // ====================================================================
        #region "constructor"

        //the rootDoc is an assembly document typically.
        public AssemJointForRule(Inventor.Document rootDoc)
        {
            // Used for all later lookups; the single-name overloads search only this document, and
            // the two-argument IsActive setter falls back to it when no parent document was found.
            m_rootDoc = rootDoc;
        }

        #endregion

        // ====================================================================
        #region Private Read Write

        private bool get_Suppressed_inner(string JointName)
        {
            // Because quiet is false, a non-assembly document or an unknown name throws an
            // ArgumentException here instead of returning null.
            object Joint = FindJoint(m_rootDoc, JointName, false);

            // The property is read late-bound through CadObjectUtil and cast to bool; a null joint
            // counts as not suppressed.
            if (Joint != null && (bool)CadObjectUtil.GetPropertyValue(Joint, "Suppressed"))
            {
                return true;
            }
            return false;
        }

        #endregion

        // ====================================================================
        #region Public Interface

        // ---------------------------------------------------------------------
        #region Read Write

        public bool get_IsActive(string JointName)
        {
            // Set before the lookup so that any error raised by FindJoint names "Joint.IsActive".
            CurrentFunctionName = "IsActive";

            // Select an object.
            return !get_Suppressed_inner(JointName);
        }

        /// <summary>
        /// Shared by the single-name Suppressed and IsActive setters; it does not change
        /// CurrentFunctionName, so errors carry whichever public name called in.
        /// </summary>
        public void set_Suppressed_inner(string JointName, bool value)
        {
            // The lookup sits outside the try block, so a missing joint or non-assembly document
            // surfaces with FindJoint's own message rather than the assignment error below.
            object Joint = FindJoint(m_rootDoc, JointName, false);

            try
            {
                if (Joint != null)
                {
                    // EnsureEditScope
                    iLogicCentral.Instance.ModelStatesRulesScope.EnsureEditScope(
                        m_rootDoc, Autodesk.iLogic.Runtime.ObjectTypeEditScopeEnum.kJointEditScope);

                    // The edit scope is ensured on the root document first, so the assignment runs
                    // under the joint edit scope.
                    CadObjectUtil.SetPropertyValue(Joint, "Suppressed", value);
                }
            }
            catch (Exception e)
            {
                // Rebuilds the failing statement as rule text; for example,
                // set_Suppressed("Joint:1", true) gives Joint.Suppressed("Joint:1") = True
                // followed by a newline.
                string assignmentText = String.Format(System.Globalization.CultureInfo.CurrentCulture,
                    "{0}(\"{1}\") = {2}\n", VisibleCallerName, JointName, value);

                // Propagate a new exception containing the original exception as InnerException
                throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture,
                    Resources.ExceptionMsgs.PropertyAssignmentError, assignmentText), e);
            }
        }

        public void set_IsActive(string JointName, bool value)
        {
            CurrentFunctionName = "IsActive";

            // Inverts the value: IsActive true becomes Suppressed false.
            set_Suppressed_inner(JointName, !value);
        }

        public bool get_Suppressed(string JointName)
        {
            CurrentFunctionName = "Suppressed";

            return get_Suppressed_inner(JointName);
        }

        public void set_Suppressed(string JointName, bool value)
        {
            CurrentFunctionName = "Suppressed";

            set_Suppressed_inner(JointName, value);
        }

        /// <summary>
        /// Unlike the single-name getter, this looks up the joint in the component or document
        /// chosen by compoOrDocName; the parent document it returns is not used here.
        /// </summary>
        public bool get_IsActive(object compoOrDocName, string JointName)
        {
            CurrentFunctionName = "IsActive";

            Inventor.Document compoOrDoc;

            // Select an object.
            object joint = FindJointInCompoOrDoc(compoOrDocName, JointName, out compoOrDoc);

            // True only when a joint was found and is not suppressed.
            if (joint != null && !(bool)CadObjectUtil.GetPropertyValue(joint, "Suppressed"))
                return true;

            return false;
        }

        public void set_IsActive(object compoOrDocName, string JointName, bool value)
        {
            CurrentFunctionName = "IsActive";

            // The factory-document flag is computed before the lookup and passed through
            // FindCompoOrDoc into CadCompoOrDoc.
            bool needFactory = iLogicCentral.Instance.ModelStatesRulesScope.IsNeededFactoryDocument(
                Autodesk.iLogic.Runtime.ObjectTypeEditScopeEnum.kJointEditScope);

            // Select an object.
            Inventor.Document parentDoc;
            object Joint = FindJointInCompoOrDoc(compoOrDocName, JointName, out parentDoc, needFactory);

            try
            {
                if (Joint != null)
                {
                    // EnsureEditScope
                    iLogicCentral.Instance.ModelStatesRulesScope.EnsureEditScope((object)parentDoc == null ? m_rootDoc : parentDoc,
                        Autodesk.iLogic.Runtime.ObjectTypeEditScopeEnum.kJointEditScope);

                    // Writes the negation, so IsActive false suppresses the joint; the edit scope
                    // above uses the parent document from the lookup, or the root document when
                    // none was set.
                    CadObjectUtil.SetPropertyValue(Joint, "Suppressed", !value);
                }
            }
            catch (Exception e)
            {
                // Unlike the single-name setter, the text includes both names and the IsActive
                // value, e.g. Joint.IsActive("Sub:1", "Joint:1") = True.
                string assignmentText = String.Format(System.Globalization.CultureInfo.CurrentCulture, 
                    "{0}(\"{1}\", \"{2}\") = {3}\n", VisibleCallerName, compoOrDocName, JointName, value);
                // Propagate a new exception containing the original exception as InnerException
                throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture, 
                    Resources.ExceptionMsgs.PropertyAssignmentError, assignmentText), e);
            }
        }

        #region NeedStandinForState

        /// <summary>
        /// Resolves the joint only through the resolved document, never through a component
        /// occurrence, and reads Suppressed by dynamic binding.
        /// </summary>
        private bool get_SuppressedInSubassembly_inner(object compoOrDocName, string jointName)
        {
            CadCompoOrDoc cord;
            // Select an object.
            dynamic joint = FindJointInComponentOrDoc2(compoOrDocName, jointName, out cord);

            // Return the value of the object.
            return joint.Suppressed;
        }

        public bool get_IsActiveInSubassembly(object compoOrDocName, string jointName)
        {
            CurrentFunctionName = "IsActiveInSubassembly";

            return !get_SuppressedInSubassembly_inner(compoOrDocName, jointName);
        }

        /// <summary>
        /// The lookup happens outside the try, so resolution errors keep their own messages; only
        /// edit-scope and assignment failures are wrapped.
        /// </summary>
        private void set_SuppressedInSubassembly_inner(object compoOrDocName, string jointName, bool value)
        {
            bool needFactory = iLogicCentral.Instance.ModelStatesRulesScope.IsNeededFactoryDocument(
                Autodesk.iLogic.Runtime.ObjectTypeEditScopeEnum.kJointEditScope);

            CadCompoOrDoc cord;
            // Select an object.
            dynamic joint = FindJointInComponentOrDoc2(compoOrDocName, jointName, out cord, needFactory);

            try
            {
                // cord.Document is non-null here, because FindJointInComponentOrDoc2 throws
                // otherwise.
                iLogicCentral.Instance.ModelStatesRulesScope.EnsureEditScope(cord.Document,
                    Autodesk.iLogic.Runtime.ObjectTypeEditScopeEnum.kJointEditScope);

                // This is a late-bound assignment; a failure is rethrown below as a property
                // assignment error, with the original exception as InnerException.
                joint.Suppressed = value;
            }
            catch (Exception e)
            {
                string assignmentText = String.Format(System.Globalization.CultureInfo.CurrentCulture,
                    "{0}(\"{1}\", \"{2}\") = {3}\n", VisibleCallerName, compoOrDocName, jointName, value);
                // Propagate a new exception containing the original exception as InnerException
                throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture,
                    Resources.ExceptionMsgs.PropertyAssignmentError, assignmentText), e);
            }
        }

        public void set_IsActiveInSubassembly(object compoOrDocName, string jointName, bool value)
        {
            CurrentFunctionName = "IsActiveInSubassembly";

            // Inverts the value, as in set_IsActive.
            set_SuppressedInSubassembly_inner(compoOrDocName, jointName, !value);
        }

        public bool get_SuppressedInSubassembly(object compoOrDocName, string jointName)
        {
            CurrentFunctionName = "SuppressedInSubassembly";

            return get_SuppressedInSubassembly_inner(compoOrDocName, jointName);
        }

        public void set_SuppressedInSubassembly(object compoOrDocName, string jointName, bool value)
        {
            CurrentFunctionName = "SuppressedInSubassembly";

            set_SuppressedInSubassembly_inner(compoOrDocName, jointName, value);
        }
        #endregion NeedStandinForState

        #endregion

        // ---------------------------------------------------------------------
        #region Proprety

        static private string ThisObjectName
        {
            // Prefix that VisibleCallerName joins with the current function name.
            get { return "Joint"; }
        }

        /// <summary>
        /// Each public accessor sets this before any work, and VisibleCallerName reads it back when
        /// an error message is built.
        /// </summary>
        public string CurrentFunctionName
        {
            get { return m_currentFunctionName; }
            set { m_currentFunctionName = value; }
        }

        public string VisibleCallerName
        {
            get { return ThisObjectName + "." + CurrentFunctionName; }
        }

        /// <summary>
        /// Returns null only when the document is not an assembly and quiet is true. An unknown
        /// name throws even when quiet is true, because the catch below ignores quiet.
        /// </summary>
        public object FindJoint(Inventor.Document doc, string JointName, bool quiet)
        {
            Inventor.AssemblyDocument assemDoc = doc as Inventor.AssemblyDocument;
            if (assemDoc == null)
            {
                if (!quiet)
                {
                    throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture,
                        Resources.ExceptionMsgs.ConstraintDocumentIsNotAssembly,
                        VisibleCallerName, JointName, doc.DisplayName));
                }
                return null;
            }

            Inventor.AssemblyComponentDefinition compDef = assemDoc.ComponentDefinition;
            try
            {
                // Find the joint by name.
                return compDef.Joints[JointName];
            }
            catch
            {
                // Any exception from the indexer is replaced by a not-found message that carries
                // the caller label, joint name and document display name; the original exception
                // is not attached.
                throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture,
                    Resources.ExceptionMsgs.NamedObjectNotFoundInTheDocument,
                    VisibleCallerName, JointName, doc.DisplayName));
            }
        }

        /// <summary>
        /// With no parent document, the name is resolved on the occurrence's own joints; otherwise
        /// it is resolved in parentDoc through FindJoint.
        /// </summary>
        public object FindJointInCompo(Inventor.ComponentOccurrence compo,
            Inventor.Document parentDoc, string JointName, bool quiet)
        {
            try
            {
                if ((object)parentDoc == null)
                {
                    // other component
                    return compo.Joints[JointName];
                }

                // same component
                return FindJoint(parentDoc, JointName, quiet);
            }
            catch
            {
                // This catch also replaces FindJoint's errors, so a failure in the parent-document
                // path reports compo.Name rather than the document.
                throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture,
                    Resources.ExceptionMsgs.NamedObjectNotFoundInTheComponent,
                    VisibleCallerName, JointName, compo.Name));
            }
        }

        /// <summary>
        /// parentDoc is always assigned: it stays null until a component or document is found, then
        /// becomes the parent document or, if there is none, the resolved document.
        /// </summary>
        private object FindJointInCompoOrDoc(object compoOrDocName, string JointName,
            out Inventor.Document parentDoc, bool needFactory = false)
        {
            CadCompoOrDoc cord = FindCompoOrDoc(compoOrDocName, JointName, needFactory);

            parentDoc = null;
            object joint = null;
            // The component branch takes precedence over the document branch when both are set.
            if ((object)cord.Component != null)
            {
                joint = FindJointInCompo(cord.Component, cord.ParentDoc, JointName, false);

                if ((object)cord.ParentDoc != null)
                {
                    parentDoc = cord.ParentDoc;
                }
                else
                {
                    parentDoc = cord.Document;
                }
            }
            else if ((object)cord.Document != null)
            {
                joint = FindJoint(cord.Document, JointName, false);
                parentDoc = cord.Document;
            }

            return joint;
        }

        /// <summary>
        /// Unlike FindJointInCompoOrDoc, this ignores cord.Component and requires cord.Document;
        /// when that is null it throws DocumentNotFoundForFunction.
        /// </summary>
        private object FindJointInComponentOrDoc2(object compoOrDocName, string jointName,
            out CadCompoOrDoc cord, bool needFactory = false)
        {
            cord = FindCompoOrDoc(compoOrDocName, jointName, needFactory);

            if ((object)cord.Document != null)
            {
                return FindJoint(cord.Document, jointName, false);
            }

            throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture,
                Resources.ExceptionMsgs.DocumentNotFoundForFunction, VisibleCallerName, compoOrDocName, jointName));
        }

        /// <summary>
        /// Never returns a result whose Component and Document are both null; it throws instead.
        /// </summary>
        private CadCompoOrDoc FindCompoOrDoc(object compoOrDocName, string JointName, bool needFactory = false)
        {
            // Select a component occurrence or Document.
            CadCompoOrDoc cord = new CadCompoOrDoc(m_rootDoc, compoOrDocName, needFactory);

            if ((object)cord.Component == null && (object)cord.Document == null)
            {
                // Chooses the message wording: a name recognised as a document name reports a
                // missing document, and anything else reports a missing component, both using
                // DisplayName of the name object.
                if (CadCompoOrDoc.IsDocumentName(compoOrDocName))
                {
                    throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture,
                        Resources.ExceptionMsgs.DocumentNotFoundForFunction,
                        VisibleCallerName, CadCompoOrDoc.DisplayName(compoOrDocName), JointName));
                }

                throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture,
                    Resources.ExceptionMsgs.ComponentNotFoundForFunction,
                    VisibleCallerName, CadCompoOrDoc.DisplayName(compoOrDocName), JointName));
            }
            return cord;
        }

        /// <summary>
        /// Write-only; the value is forwarded to the central model-state scope rather than stored
        /// in this instance.
        /// </summary>
        public Inventor.MemberEditScopeEnum MemberEditScope
        {
            set
            {
                iLogicCentral.Instance.ModelStatesRulesScope.JointMemberEditScope = value;
            }
        }
        #endregion

        #endregion

        // ====================================================================
        #region "private members"

        Inventor.Document m_rootDoc;
        /// <summary>
        /// Holds the label set by the most recent public accessor call.
        /// </summary>
        string m_currentFunctionName;

        #endregion
    }
}
