/*
 * Shows the content browser's property view for a document element. DoExecute without data uses
 * the focused element, or the activated section if nothing is focused. DoExecute(data) uses data
 * when it is an IDocumentElement.
 */
using Autodesk.Takeoff.Common;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.Core.Commands
{
    class SheetPropertiesCommand : ACommand
    {
        public SheetPropertiesCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            Enabled = false;
        }

        public override void DoExecute()
        {
            ShowProperties(null);
        }
        public override void DoExecute(object data)
        {
            // Data that is not an IDocumentElement becomes null through the cast, so it falls back
            // just like DoExecute().
            ShowProperties((data as IDocumentElement));
        }

        private void ShowProperties(IDocumentElement element)
        {
            if (null != TakeoffInstance && null != TakeoffInstance.TakeoffCore)
            {
                IHContentBrowser contentBrowser = TakeoffInstance.TakeoffForm.HContentBrowser;
                if (null != contentBrowser)
                {
                    // The order is: the explicit element, then the focused element, then the
                    // activated section.
                    IDocumentElement e = element ?? TakeoffInstance.ActiveProject.DocumentManager.FocusedElement;
                    if (null== e)
                        e = TakeoffInstance.ActiveProject.DocumentManager.ActivatedSection;

                    // e may still be null here if nothing is focused and no section is activated.
                    contentBrowser.ShowProperties(
                        e,
                        0);
                }
            }
        }
    }
}
