/*
 * Context-menu state for a select-all-instances command: the item is always shown and never
 * checked, and it is enabled only when the inherited SectionType is Sheet or Raster.
 */
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Common.Interfaces
{
    public class SelectAllInstancesContextMenuStateHelper : ContextMenuStateHelper
    {
        #region ContextMenuStateHelper Members

        public override bool Enabled
        {
            get
            {
                // Every other SectionType value leaves the item disabled.
                if(SectionType == SectionType.Sheet ||SectionType == SectionType.Raster)
                {
                    return true;
                }
                return false;
            }
        }

        public override bool Visible
        {
            get
            {
               return true;
            }
        }

        public override bool Checked
        {
            get { return false; }
        }

        #endregion

    
    }
}
