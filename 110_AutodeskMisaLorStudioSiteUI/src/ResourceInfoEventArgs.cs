/*
 * Pairs a ResourceInfo with a full-name string for event handlers; both are set once in the
 * constructor and exposed through read-only properties.
 */
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.Site.UI
{
	public class ResourceInfoEventArgs
	{
		private ResourceInfo resourceInfo;
        private string originalFullName;

		/// <summary>
		/// Neither argument is checked, so a null is stored and later returned as is.
		/// </summary>
		public ResourceInfoEventArgs(ResourceInfo resourceInfo, string originalFullName)
		{
            this.resourceInfo = resourceInfo;
            this.originalFullName = originalFullName;
		}

		public ResourceInfo ResourceInfo
		{
            get
            {
                return resourceInfo;
            }
		}

        public string OriginalFullName
        {
            get
            {
                return originalFullName;
            }
        }
	}
}
