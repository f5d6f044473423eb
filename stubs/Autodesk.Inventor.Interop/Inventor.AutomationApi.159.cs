// Stands in for the parametric CAD host's COM API (namespace Inventor): the members that the rule
// runtime's automation API and its iLogicVb object call (view camera, main window handle, VBA
// projects of the host, parameters by index). Plain declarations; the host implements them.
using System.Collections;

namespace Inventor
{
    public partial interface View
    {
        Camera Camera { get; }
    }

    public partial interface Camera
    {
        UnitVector UpVector { get; set; }
        void SetExtents(double Width, double Height);
        void Fit();
        void Apply();
    }

    public partial interface Application
    {
        int MainFrameHWND { get; }
    }

    public partial interface InventorServerObject
    {
        InventorVBAProjects VBAProjects { get; }
    }

    public partial interface InventorVBAProjects : IEnumerable
    {
    }

    public partial interface InventorVBAProject
    {
        string Name { get; }
        InventorVBAComponents InventorVBAComponents { get; }
    }

    public partial interface InventorVBAComponents : IEnumerable
    {
    }

    public partial interface InventorVBAComponent
    {
        string Name { get; }
        InventorVBAMembers InventorVBAMembers { get; }
    }

    public partial interface InventorVBAMembers : IEnumerable
    {
    }

    public partial interface InventorVBAMember
    {
        string Name { get; }
        InventorVBAArguments Arguments { get; }
        void Execute(ref object ReturnValue);
    }

    public partial interface InventorVBAArguments : IEnumerable
    {
        int Count { get; }
        InventorVBAArgument this[object Index] { get; }
    }

    public partial interface InventorVBAArgument
    {
        object Value { get; set; }
    }

    public partial interface Parameters
    {
        Parameter this[object Index] { get; }
    }
}

namespace Inventor
{
    public partial interface Property
    {
        void Delete();
    }
}
