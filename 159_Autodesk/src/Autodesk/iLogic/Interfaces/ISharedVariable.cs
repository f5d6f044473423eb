using System.Runtime.InteropServices;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// Values that rules share during a session (SharedVariable in rule code). Value is an
    /// indexed property by name.
    /// </summary>
    [ComVisible(true)]
    public interface ISharedVariable
    {
        object get_Value(string name);
        void set_Value(string name, object Value);
        bool Exists(string name);
        void Remove(string name);
        void RemoveAll();
    }
}
