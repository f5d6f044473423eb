using System;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Vault
{
    /// <summary>
    /// Class for extending and adding functionality to the AuthenticationFlags enumeration.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class AuthenticationFlagsExtensionMethods
    {
       /// <summary>
       /// Tests whether the flag bit is One or Zero for the applicable flag 
       /// in the base object.
       /// </summary>
       /// <param name="baseObject">The current AuthenticationFlag</param>
       /// <param name="testBit">The AuthenticationFlag bit to check.</param>
       /// <returns>True if the Flag bit is 1, false if it is 0.</returns>
       public static Boolean IsFlagSet(this Currency.Connections.AuthenticationFlags baseObject, Currency.Connections.AuthenticationFlags testBit)
       {
           // Returns true only when every bit of testBit is set in baseObject, so a combined
           // testBit needs all of its bits. A zero testBit always returns true.
           return (baseObject & testBit) ==  testBit;
       }
    }
}
