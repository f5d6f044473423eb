/*
 * Forwards generic DeepCopy calls to ObjectDeepCopier.Copy and returns its result.
 */
namespace Autodesk.Connectivity.WebServices
{
    internal class Util
    {
        internal static T DeepCopy<T>(T input)
        {
            return ObjectDeepCopier.Copy(input);
        }
    }
}
