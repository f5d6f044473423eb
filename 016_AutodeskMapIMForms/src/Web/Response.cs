using Debug = System.Diagnostics.Debug;

namespace Autodesk.Map.IM.Forms.Web
{
    public class Response
    {
        private Page mPage;
        public Response(Page page)
        {
            mPage = page;
        }

        // Write a string to the response
        public void Write(string value)
        {
            mPage.Write(value);
            // Mirrors every write to the debug output, indented four spaces, so traces show the
            // page text.
            Debug.Write("    " + value);
        }

        // Write a string to the response
        public void WriteLine(string value)
        {
            mPage.WriteLine(value);
            Debug.WriteLine("    " + value);
        }
    }
}
