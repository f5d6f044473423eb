namespace Autodesk.MisaLor.Studio.Fdo
{
	/// <summary>
	/// Summary description for CalculationUtil.
	/// </summary>
	public class CalculationUtil
	{
		/// <summary>
		/// The constructor is private, so the class cannot be created from outside it.
		/// </summary>
		private CalculationUtil()
		{
		}
	}
}
