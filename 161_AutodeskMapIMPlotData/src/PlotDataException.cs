using System;

using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// Base class for exceptions of the Plot data framework
    /// </summary>
    /// <seealso cref="IndustryModelException">IndustryModelException: base class of this exception</seealso>
    [Serializable]
    public class PlotDataException : IndustryModelException
    {
        /// <since>DevKit 13</since>
        public PlotDataException()
            : base()
        {
        }
        
        /// <since>DevKit 13</since>
        public PlotDataException(string message)
            : base(message)
        {
        }
    }
}
