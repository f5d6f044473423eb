/*
 * Accumulates text in a StringBuilder. The Line variants add "\r\n", and ToString returns
 * everything appended so far without clearing it.
 */
namespace Autodesk.Map.IM.Forms.Web
{
    public class Stream
    {
        private System.Text.StringBuilder mStream;

        public Stream()
        {
            mStream = new System.Text.StringBuilder();
        }

        public void Append(string value)
        {
            mStream.Append(value);
        }

        public void AppendLine(string value)
        {
            mStream.Append(value + "\r\n");
        }

        public void AppendFormatLine(string format, params object[] args)
        {
            // The CRLF is appended to the format string before formatting, so the usual format
            // rules apply, and literal braces in format must be doubled.
            mStream.AppendFormat(format + "\r\n", args);
        }

        public void AppendFormat(string format, params object[] args)
        {
            mStream.AppendFormat(format, args);
        }
        public override string ToString()
        {
            return mStream.ToString();
        }
    }
}
