/*
 * Declares the calls rule code uses to read and switch assembly constraints and iMate definitions
 * by name. Reads and writes come as get_/set_ method pairs, where each setter takes its getter's
 * arguments plus the new bool last. Overloads differ only in how the target is named: by nothing
 * (the rule's document), by an object-typed component or document, or by a string document name.
 */
using Inventor;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// Constraint in rule code: suppresses and restores assembly constraints and iMate definitions
    /// by name, in the rule's document, a component or a subassembly.
    /// </summary>
    public interface IAssemConstraint
    {
        bool get_IsActive(string constraintName);
        void set_IsActive(string constraintName, bool value);
        /// <summary>
        /// Suppressed takes the same arguments as IsActive and gives a second bool for the same
        /// constraint name.
        /// </summary>
        bool get_Suppressed(string constraintName);
        void set_Suppressed(string constraintName, bool value);
        bool get_IsActive(object compoOrDocName, string constraintName);
        void set_IsActive(object compoOrDocName, string constraintName, bool value);
        /// <summary>
        /// InComponent and InCompo have identical signatures, so either spelling reaches a
        /// component with the same argument types.
        /// </summary>
        bool get_IsActiveInComponent(object compoName, string constraintName);
        void set_IsActiveInComponent(object compoName, string constraintName, bool value);
        bool get_IsActiveInCompo(object compoName, string constraintName);
        void set_IsActiveInCompo(object compoName, string constraintName, bool value);
        /// <summary>
        /// Only these overloads type the target as a string; the others take it as object.
        /// </summary>
        bool get_IsActiveInDoc(string docName, string constraintName);
        void set_IsActiveInDoc(string docName, string constraintName, bool value);
        bool get_IsActiveInSubassembly(object componentName, string constraintName);
        void set_IsActiveInSubassembly(object componentName, string constraintName, bool value);
        bool get_SuppressedInSubassembly(object componentName, string constraintName);
        void set_SuppressedInSubassembly(object componentName, string constraintName, bool value);
        /// <summary>
        /// The iMateDef members repeat the IsActive overloads one for one, but target iMate
        /// definitions instead of constraints.
        /// </summary>
        bool get_iMateDefIsActive(string constraintName);
        void set_iMateDefIsActive(string constraintName, bool value);
        bool get_iMateDefIsActive(object compoOrDocName, string constraintName);
        void set_iMateDefIsActive(object compoOrDocName, string constraintName, bool value);
        bool get_iMateDefIsActiveInComponent(object compoName, string constraintName);
        void set_iMateDefIsActiveInComponent(object compoName, string constraintName, bool value);
        bool get_iMateDefIsActiveInCompo(object compoName, string constraintName);
        void set_iMateDefIsActiveInCompo(object compoName, string constraintName, bool value);
        bool get_iMateDefIsActiveInDoc(string docName, string constraintName);
        void set_iMateDefIsActiveInDoc(string docName, string constraintName, bool value);
        /// <summary>
        /// Set-only, so callers can choose the edit scope but cannot read it back.
        /// </summary>
        MemberEditScopeEnum MemberEditScope { set; }
    }
}
