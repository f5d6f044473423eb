/*
 * Content that can move its view to the current item.
 */
using System.Windows.Forms;

using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.MisaLor.Studio.UI.PublishService
{
    internal interface IPublishServiceWMSContent
    {
        void NavigateToCurrent();
    }
}
