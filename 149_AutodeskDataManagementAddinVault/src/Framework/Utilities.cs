namespace Autodesk.DataManagement.Addin.Framework.Utilities
{
	/// <summary>
	/// A mapping between a file property and a server property.
	/// </summary>
	public class PropertyMapping
	{
	}
}

namespace Autodesk.DataManagement.Addin.Framework.Utilities
{
	/// <summary>
	/// Writes an object as XML text and reads it back.
	/// </summary>
	public static class StringXmlSerializer
	{
		public static string Serialize(object obj)
		{
			return Autodesk.DataManagement.Client.Framework.Internal.Automation.StringXmlSerializer.Serialize(obj);
		}

		public static object Deserialize(System.Type type, string data)
		{
			return Autodesk.DataManagement.Client.Framework.Internal.Automation.StringXmlSerializer.Deserialize(type, data);
		}
	}
}
