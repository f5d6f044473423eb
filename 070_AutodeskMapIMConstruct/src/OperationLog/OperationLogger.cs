using System.Globalization;
using log4net;

namespace Autodesk.Map.IM.Data.Util.OperationLog
{
    /// <summary>
    /// Records the edits that a command makes to the features of a connection in the operation
    /// log (log4net logger "OperationLog"), one line per operation, so that an edit can be traced
    /// back afterwards. Point insertion logs the split of a line at the inserted point.
    /// </summary>
    public class OperationLogger
    {
        private static readonly ILog log = LogManager.GetLogger("OperationLog");

        private readonly TBConnection connection;

        public OperationLogger(TBConnection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Logs that <paramref name="original"/> was split at (x, y, z) into <paramref name="first"/>
        /// and <paramref name="second"/>.
        /// </summary>
        public void LogSplit(Feature original, Feature first, Feature second, double x, double y, double z)
        {
            if (log.IsInfoEnabled)
            {
                log.Info(string.Format(CultureInfo.InvariantCulture, "{0}: split {1} FID {2} at ({3}, {4}, {5}) into FID {6} and FID {7}",
                    connection == null ? string.Empty : connection.DocumentName, original.FeatureClass.Name, original.FID, x, y, z,
                    first == null ? (object)"-" : first.FID, second == null ? (object)"-" : second.FID));
            }
        }
    }
}
