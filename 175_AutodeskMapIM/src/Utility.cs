using System;

namespace Autodesk.Map.IM
{
    /// <summary>
    /// Provides access to some general utlity functions.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Appends a numeric postfix to the suggested name until the name is accepted.
        /// </summary>
        /// <param name="suggested">the suggested name</param>
        /// <param name="isAccepted">tells whether a name can be used</param>
        /// <returns>the first accepted name</returns>
        public static string MakeUniqueWithPostfix(string suggested, Func<string, bool> isAccepted)
        {
            string result = suggested;
            int postfix = 1;
            // The loop never ends if isAccepted rejects every name.
            while (!isAccepted(result))
            {
                // Each postfix is added to the original suggestion rather than to the previous
                // result, giving x_1, x_2 and not x_1_2.
                result = string.Format("{0}_{1}", suggested, postfix++);
            }
            return result;
        }
    }
}
