using System;
using Autodesk.Map.IM.Forms.WebClient;

namespace Autodesk.Map.IM.Forms.WebClient
{
    /// <summary>
    /// Deriving from MarshalByRefObject makes callers in another application domain get a proxy
    /// instead of a copy.
    /// </summary>
    public class Factory : MarshalByRefObject
    {
        public Factory()
        {
        }
        public IClient Create(string assembylFile,string TypeName)
        {
            // Loads the assembly from the given path and creates TypeName with its parameterless
            // constructor. A type that does not implement IClient fails the cast with
            // InvalidCastException.
            return (IClient)(System.Activator.CreateInstanceFrom(assembylFile, TypeName).Unwrap());
        }
        public override object InitializeLifetimeService()
        {
            // Returns null to indicate that the object will not die.
            // until no reference pointing on it
            return null;
        }
    }
}
