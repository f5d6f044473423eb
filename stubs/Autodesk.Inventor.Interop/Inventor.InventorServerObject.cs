// Stands in for the parametric CAD host's COM API (namespace Inventor): the host application
// object. Plain interfaces implemented by the host program.
using System.Collections;

namespace Inventor
{
    public partial interface InventorServerObject
    {
        AssetLibraries AssetLibraries { get; }
        TransactionManager TransactionManager { get; }
        Documents Documents { get; }
    }

    public partial interface InventorServer : InventorServerObject
    {
    }

    public partial interface Application : InventorServerObject
    {
    }

    public partial interface AssetLibrary
    {
        string FullFileName { get; }
        string InternalName { get; }
        string DisplayName { get; }
        AssetsEnumerator AppearanceAssets { get; }
    }

    public partial interface AssetLibraries : IEnumerable
    {
        int Count { get; }
    }

    public partial interface Asset
    {
        string Name { get; }
        string DisplayName { get; }
    }

    public partial interface AssetsEnumerator : IEnumerable
    {
        int Count { get; }
    }

    /// <summary>
    /// These two enums take the default values 0, 1 and 2 here, unlike the host's type library,
    /// which gives their members larger values of its own.
    /// </summary>
    public enum EventTimingEnum
    {
        kBefore,
        kAfter,
        kAbort,
    }

    public enum HandlingCodeEnum
    {
        kEventNotHandled,
        kEventHandled,
        kEventCanceled,
    }
}

namespace Inventor
{
    public partial interface InventorServerObject
    {
        DesignProjectManager DesignProjectManager { get; }
    }

    public partial interface DesignProjectManager
    {
        DesignProject ActiveDesignProject { get; }
    }

    public partial interface DesignProject
    {
        string FullFileName { get; }
        string WorkspacePath { get; }
        ProjectPaths LibraryPaths { get; }
    }

    public partial interface ProjectPaths : System.Collections.IEnumerable
    {
        int Count { get; }
    }

    public partial interface ProjectPath
    {
        string Name { get; }
        string Path { get; }
    }
}
