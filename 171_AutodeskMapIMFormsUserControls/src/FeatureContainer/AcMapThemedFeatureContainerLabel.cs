/*
 * Supplies the text colour for a themed label used in the feature container. While the control is
 * disabled it returns the system gray-text colour; otherwise it returns whatever colour the themed
 * base label provides.
 */
using System.Drawing;

using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureContainer
{
    internal class AcMapThemedFeatureContainerLabel : AcMapThemedLabel
    {
        /// <summary>
        /// Gets the color of the text.
        /// </summary>
        protected override Color TextColor
        {
            get
            {
                if (Enabled == false)
                    return SystemColors.GrayText;

                return base.TextColor;
            }
        }
    }
}
