namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// Joint in rule code: suppresses and restores assembly joints by name, in the rule's document
    /// or a subassembly.
    /// </summary>
    public interface IAssemJoint
    {
        bool get_IsActive(string JointName);
        void set_IsActive(string JointName, bool value);
        bool get_Suppressed(string JointName);
        void set_Suppressed(string JointName, bool value);
        bool get_IsActive(object compoOrDocName, string JointName);
        void set_IsActive(object compoOrDocName, string JointName, bool value);
        bool get_IsActiveInSubassembly(object compoOrDocName, string jointName);
        void set_IsActiveInSubassembly(object compoOrDocName, string jointName, bool value);
        bool get_SuppressedInSubassembly(object compoOrDocName, string jointName);
        void set_SuppressedInSubassembly(object compoOrDocName, string jointName, bool value);
        Inventor.MemberEditScopeEnum MemberEditScope { set; }
    }
}
