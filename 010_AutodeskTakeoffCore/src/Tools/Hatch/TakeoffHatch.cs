using System;
using System.IO;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Tools.Hatch
{
    /// <summary>
    /// An area's hatch: the pattern it draws with, turned by an angle and scaled.
    /// </summary>
    [Serializable]
    public class TakeoffHatch : ITakeoffHatch
    {
        public TakeoffHatch()
            : this(null, 0d, 1d)
        {
        }

        public TakeoffHatch(ITakeoffHatchData data, double angle, double scale)
        {
            Data = data;
            Angle = angle;
            Scale = scale;
        }

        /// <summary>
        /// The user's copy of the hatch pattern file, in the user's application data folder.
        /// </summary>
        public static string HatchConfigPath
        {
            get
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Autodesk", "Takeoff");
                Directory.CreateDirectory(folder);
                return Path.Combine(folder, "acadiso.pat");
            }
        }

        public ITakeoffHatchData Data { get; set; }

        public double Angle { get; set; }

        public double Scale { get; set; }

        public object Clone()
        {
            return new TakeoffHatch(Data, Angle, Scale);
        }
    }
}
