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
        /// <summary>
        /// The default property rule code uses: SharedVariable("Name") = value.
        /// </summary>
        object this[string name] { get; set; }
        object get_Value(string name);
        void set_Value(string name, object Value);
        bool Exists(string name);
        void Remove(string name);
        void RemoveAll();
    }
}
