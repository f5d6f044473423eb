/*
 * Implements ICompositeIterator so that reading Current and calling MoveNext or Reset each throw
 * an Exception whose message is the localized string ResourceMgr returns for the
 * OperationNotImplement key, or an empty message if that key is missing.
 */
namespace Autodesk.Map.Metadata.Common
{
	using System;
	using System.Text;

	/// <summary>
	/// A default composite iterator.
	/// </summary>
	public class DefaultCompositeIterator : ICompositeIterator
	{
		public DefaultCompositeIterator( IComposite composite )
		{
		}

		#region ICompositeIterator Members

		public IComposite Current
		{
			get
			{
				throw new Exception( ResourceMgr.Instance.GetString( "OperationNotImplement" ) );
			}
		}

		public bool MoveNext()
		{
			throw new Exception( ResourceMgr.Instance.GetString( "OperationNotImplement" ) );
		}

		public void Reset()
		{
			throw new Exception( ResourceMgr.Instance.GetString( "OperationNotImplement" ) );
		}

		#endregion
	}
}
