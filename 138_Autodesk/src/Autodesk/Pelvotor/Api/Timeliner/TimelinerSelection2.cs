using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Timeliner
{

public partial class TimelinerSelection {

	/// <summary>
	///   Returns the display string for this Timliner Selection.
	/// </summary>
	/// <returns>
	///   Returns the display string for this Timliner Selection.
	/// </returns>
	public string DisplayString
	{
		get
		{
			// DescribeSelection fills the text through an out parameter; the null here only
			// satisfies definite assignment.
			string result = null;
			DescribeSelection(out result);
			return result;
		}
	}

}

}
