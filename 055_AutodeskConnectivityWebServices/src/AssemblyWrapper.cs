using System.Reflection;

namespace Autodesk.Connectivity.WebServices
{
	/// <summary>
	/// This class wraps the static methods and properties of the Assembly object.
	/// </summary>
	public class AssemblyWrapper
	{
		/// <summary>
		/// Returns the assembly containing this wrapper, since the call is made from inside it, not
		/// the assembly of whoever calls the wrapper.
		/// </summary>
		public static Assembly GetExecutingAssembly() { return Assembly.GetExecutingAssembly(); }
		public static Assembly Caller(Assembly parent) { return parent; }
		public static AssemblyName GetAssemblyName(Assembly asm) { return asm.GetName(); }
		public static string GetLocation(Assembly caller) { return caller.Location; }
	}

}
