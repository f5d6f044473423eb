using System;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Base of the exceptions the plot components throw (a missing AutoCAD document, a capture or a plot
    /// operation already running).
    /// </summary>
    [Serializable]
    public class PlotComponentException : System.Exception
    {
        public PlotComponentException()
        {
        }

        public PlotComponentException(string message)
            : base(message)
        {
        }

        public PlotComponentException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        protected PlotComponentException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
