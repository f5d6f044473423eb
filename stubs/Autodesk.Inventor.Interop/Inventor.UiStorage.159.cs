// Stand-in for the host's (Inventor) document and project members that the rule forms' storage
// (Autodesk.iLogic.Core.UiBuilderStorage, built in Autodesk.iLogic.UiBuilder) calls. Plain
// stand-in: the host implements them.
namespace Inventor
{
    public partial interface _Document
    {
        bool IsModifiable { get; }
    }

    public partial interface DesignProject
    {
        string DesignDataPath { get; }
    }
}

namespace Inventor
{
    public partial interface Application
    {
        SoftwareVersion SoftwareVersion { get; }
    }

    public partial interface SoftwareVersion
    {
        string DisplayVersion { get; }
    }
}
