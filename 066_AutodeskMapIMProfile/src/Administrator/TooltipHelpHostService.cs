using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Profile.Administrator
{
    /// <summary>
    /// The host service the profile designer hands to the host's component manager, so that tooltip
    /// help resolves against the designer's document.
    /// </summary>
    internal class TooltipHelpHostService
    {
        private readonly Document document;

        public TooltipHelpHostService(Document document)
        {
            this.document = document;
        }
    }
}
