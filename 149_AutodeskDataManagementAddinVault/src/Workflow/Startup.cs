using Autodesk.DataManagement.Addin.Framework.Currency;

namespace Autodesk.DataManagement.Addin.Workflow
{
	/// <summary>
	/// Starts the add-in in the root it is run with (the system-started event's workflow);
	/// fails without a root, or when the root has not been initialized.
	/// </summary>
	public class Startup : Framework.Currency.Workflow
	{
		public override Result Execute(ExecutionParam param)
		{
			return new Result(param != null && param.Root != null && param.Root.Startup());
		}
	}
}
