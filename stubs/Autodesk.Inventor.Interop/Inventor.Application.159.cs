// Stands in for the parametric CAD host's COM API (namespace Inventor): the text of the host's
// status bar. Plain interface implemented by the host.
namespace Inventor
{
    public partial interface Application
    {
        string StatusBarText { get; set; }
    }
}
