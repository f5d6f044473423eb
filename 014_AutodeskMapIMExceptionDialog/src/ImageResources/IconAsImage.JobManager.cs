/*
 * Adds job pictures for state changes, creation, undo, deletion, editing and selection; each read
 * builds a distinct bitmap through GetIconAsImage.
 */
using System.Drawing;

namespace Autodesk.Map.IM.ImageResources.Desktop
{
    public static partial class IconAsImage
    {
        public static Image ChangeJobState => GetIconAsImage("ChangeJobState");
        /// <summary>
        /// CreateJob is in IconNames and ChangeJobState is not, yet both paths end in a clone of
        /// the application icon.
        /// </summary>
        public static Image CreateJob => GetIconAsImage("CreateJob");
        public static Image UndoAllJobModifications => GetIconAsImage("UndoAllJobModifications");
        public static Image DeleteJob => GetIconAsImage("DeleteJob");
        public static Image EditJob => GetIconAsImage("EditJob");
        public static Image SelectJob => GetIconAsImage("SelectJob");
        public static Image SelectJobPerimeter => GetIconAsImage("SelectJobPerimeter");
        public static Image ProblemChecker => GetIconAsImage("ProblemChecker");
        public static Image JobManager => GetIconAsImage("JobManager");
    }
}
