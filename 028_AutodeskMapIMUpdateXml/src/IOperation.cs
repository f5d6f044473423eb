namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// A node that carries the operation to perform on it when an update is applied.
	/// </summary>
	public interface IOperation
	{
		/// <summary>
		/// Gets/sets the operation that must be performed on this instance.
		/// </summary>
		StructureOperation Operation { get; set; }

		/// <summary>
		/// Sets the operation in this node and all items which are operation dependent recursively.
		/// </summary>
		void SetOperationRecursive(StructureOperation newOperation);
	}
}
