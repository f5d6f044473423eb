/*
 * Builds a BigInteger with value 10 and returns its text, "10".
 */
using System.Numerics;

namespace Autodesk.iLogic.Core.Utility
{
	class Numerics
	{

		internal string Initialize(){
			BigInteger b = new BigInteger(10);
			return b.ToString();
		}
	}
}
