namespace Autodesk.Takeoff.Utilities.Common
{
    /// <summary>
    /// Wraps a string and converts implicitly back to it.
    /// </summary>
    public class StringProxy
    {
        private string mString;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="str">The wrapped string</param>
        public StringProxy(string str)
        {
            this.mString = str;
        }

        /// <summary>
        /// The wrapped string
        /// </summary>
        public string String
        {
            get { return this.mString; }
        }

        /// <summary>
        /// Converts the proxy to its wrapped string.
        /// </summary>
        /// <param name="proxy">The proxy</param>
        /// <returns></returns>
        public static implicit operator string(StringProxy proxy)
        {
            // A null proxy cannot be converted, because reading proxy.String throws
            // NullReferenceException.
            return proxy.String;
        }
    }
}
