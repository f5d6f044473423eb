using System.Text;
using System.Text.RegularExpressions;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.SqLite.Structure;

/// <summary>
/// Handles the (raw) DataCheck part of the DataCheck class
/// </summary>
public class SqLiteDataCheck : DAL.Structure.Common.CommonDataCheck
{
	/// <summary>
	/// Initializes a new instance of the SqLiteDataCheck class.
	/// </summary>
	/// <param name="connection">The Connection to the TopoBase database</param>
	/// <param name="dataCheck">The DataCheck class</param>
	public SqLiteDataCheck([NotNull] TBConnection connection, [NotNull] Data.DataCheck dataCheck)
		: base(connection, dataCheck)
	{ }

	/// <summary>
	/// Prepares the syntax check
	/// </summary>
	/// <param name="statement">A String object containing the statement to check</param>
	public override string PrepareSyntaxCheck(string statement)
	{
		// The statement is always kept unchanged and at most gains a suffix.
		StringBuilder builder = new StringBuilder();

		builder.Append(statement);

		//Check are we using where or group start.
		Regex regex = new Regex(@"\s+(where|group)\s+", RegexOptions.IgnoreCase);

		// The pattern matches either whole keyword, in any letter case, surrounded by
		// whitespace.
		System.Text.RegularExpressions.Match match = regex.Match(statement);

		//If not limit to only return one result.
		if (!match.Success)
		{
			// LIMIT 1 is appended only when nothing matched, so only one row is fetched for the
			// check.
			builder.Append(" LIMIT 1");
		}

		return builder.ToString();
	}
}
