using System.Collections.Generic;

namespace Autodesk.Takeoff.Utilities.Common
{
    /// <summary>
    /// Shares one proxy per distinct text, so the many property rows that repeat the same names,
    /// units and categories hold a single string each.
    /// </summary>
    public static class StringPool
    {
        private static readonly Dictionary<string, StringProxy> msPool = new Dictionary<string, StringProxy>();
        private static readonly StringProxy msNull = new StringProxy(null);

        public static StringProxy RetrieveString(string str)
        {
            if (str == null)
            {
                return msNull;
            }
            lock (msPool)
            {
                StringProxy proxy;
                if (!msPool.TryGetValue(str, out proxy))
                {
                    proxy = new StringProxy(str);
                    msPool.Add(str, proxy);
                }
                return proxy;
            }
        }
    }
}
