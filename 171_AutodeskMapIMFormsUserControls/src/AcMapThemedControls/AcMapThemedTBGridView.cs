using Autodesk.Map.IM.Forms.UserControls.GridView;

namespace Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls
{
    /// <summary>
    /// The feature container's grid drawn in the current theme's colours from the start.
    /// </summary>
    public class AcMapThemedTBGridView : TBGridView
    {
        public AcMapThemedTBGridView()
        {
            RefreshForTheme();
        }
    }
}
