using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Tools.DataValidation.Reflection
{
	/// <summary>
	/// Compares runtime type handles without boxing, for the type descriptor cache.
	/// </summary>
	internal sealed class RuntimeTypeHandleComparer : IEqualityComparer<RuntimeTypeHandle>
	{
		public bool Equals(RuntimeTypeHandle x, RuntimeTypeHandle y)
		{
			return x.Equals(y);
		}

		public int GetHashCode(RuntimeTypeHandle obj)
		{
			return obj.GetHashCode();
		}
	}
}
