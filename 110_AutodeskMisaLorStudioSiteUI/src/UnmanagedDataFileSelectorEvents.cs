using System.Runtime.CompilerServices;

namespace Autodesk.MisaLor.Studio.Site.UI
{
    /// <summary>
	/// Use this delegate to scan folders from a FolderEnumerator class.
	/// </summary>
	public delegate void FolderInfoEventHandler( object sender,
		FolderInfoEventArgs e );
    /// <summary>
    /// Use this delegate to scan resources from a ResourceEnumerator class.
    /// </summary>
    public delegate void ResourceInfoEventHandler( object sender,
        ResourceInfoEventArgs e );
    /// <summary>
    /// Use this delegate to report received files.
    /// </summary>
    public delegate void FilesReceivedEventHandler( object sender,
        FilesReceivedEventArgs e );
    /// <summary>
	/// Use this delegate to report a connection event
	/// </summary>
	public delegate void ConnectionEventHandler( object sender, ConnectionEventArgs e );
}
