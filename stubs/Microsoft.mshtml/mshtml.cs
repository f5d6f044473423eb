// Stands in for the browser's HTML document COM interop (mshtml): the document, frame, window
// and form interfaces that the remote Client walks to reach the web client's page. Plain
// interfaces; the objects come from a running browser, which this machine has none of.
namespace mshtml
{
    public interface FramesCollection
    {
        int length { get; }

        object item(ref object pvarIndex);
    }

    public interface IHTMLWindow2
    {
        object execScript(string code, string language);
    }

    public interface IHTMLElementCollection
    {
        int length { get; }

        object item(object name, object index);
    }

    public interface HTMLDocument
    {
        FramesCollection frames { get; }

        IHTMLWindow2 parentWindow { get; }

        IHTMLElementCollection forms { get; }
    }

    public interface HTMLFormElement
    {
        int length { get; }

        object item(object name, object index);
    }
}
