using JetBrains.Annotations;

using Autodesk.Map.IM.Data.DAL;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// Used by code that are able to convert an update XML representation into a dal definition.
	/// </summary>
	/// <typeparam name="TDal">The return type of the conversion.</typeparam>
	public interface IConvertibleToDal<TDal>
	{
		/// <summary>
		/// Convert the current update XML representation to its dal counter part.
		/// </summary>
		/// <param name="schemaInfo">A schema info object that described the outcome of the conversion.</param>
		/// <returns>More describing result to be defined.</returns>
		TDal ConvertToDalInstance([NotNull] ISchemaInfo schemaInfo);
	}
}
