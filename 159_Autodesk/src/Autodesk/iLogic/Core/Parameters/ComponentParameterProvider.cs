using iLogic;
using Inventor;
using Autodesk.iLogic.Types;

namespace Autodesk.iLogic.Core.Parameters
{
	/// <summary>
	/// Provides access to a managed component's iLogic parameters.
	/// </summary>
	class ComponentParameterProvider : IManagedComponentParameterProvider
	{
		/// <summary>
		/// A new wrapper is built on every call, so parameter values are read through a fresh
		/// ParamDynamic each time rather than cached per occurrence.
		/// </summary>
		public IManagedComponentParameters GetParameters (ComponentOccurrence componentOccurrence)
		{
			return new ManagedComponentParameters (componentOccurrence);
		}
	}

	/// <summary>
	/// Provides access to a component's iLogic parameters.
	/// </summary>
	class ManagedComponentParameters : IManagedComponentParameters
	{
		readonly ParamDynamic _params;

		internal ManagedComponentParameters (ComponentOccurrence componentOccurrence)
		{
			// Parameters come from the occurrence's definition document, so all occurrences of the
			// same part or assembly report the same values.
			_params = new ParamDynamic (componentOccurrence.Definition.Document as Inventor.Document, false);
		}

		public object GetParameterValue (string parameterName)
		{
			return _params [parameterName];
		}
	}
}
