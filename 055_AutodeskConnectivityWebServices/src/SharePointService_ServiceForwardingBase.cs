/*
 * Forwards the two ISharePointService calls, which read all SharePoint folders and set them from a
 * given array, to a wrapped ISharePointServiceWebService through protected underscore twins that
 * subclasses can call from their overrides.
 */
namespace Autodesk.Connectivity.WebServices
{
	public abstract class SharePointService_ServiceForwardingBase : ServiceForwardingBase<ISharePointServiceWebService>, ISharePointService
	{
		protected SharePointService_ServiceForwardingBase(ISharePointServiceWebService forwardTo) : base(forwardTo)
		{
		}

		protected SharePointFolder[] GetAllSharePointFolders_()
		{
			return ForwardTo.GetAllSharePointFolders();
		}

		protected SharePointFolder[] SetAllSharePointFolders_(SharePointFolder[] folders)
		{
			return ForwardTo.SetAllSharePointFolders(folders);
		}

		public virtual SharePointFolder[] GetAllSharePointFolders()
		{
			return this.GetAllSharePointFolders_();
		}

		public virtual SharePointFolder[] SetAllSharePointFolders(SharePointFolder[] folders)
		{
			return this.SetAllSharePointFolders_(folders);
		}
	}
}
