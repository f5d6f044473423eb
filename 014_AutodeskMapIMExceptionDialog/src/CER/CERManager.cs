using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using Autodesk.Map.IM.Config;

namespace Autodesk.Map.IM.CER
{
    /// <summary>
    /// Customer error reports: a report (product, exception and additional information) is written
    /// as a text file and filed into the report folder under the product's temp directory, and the
    /// metrics (sessions ended, reports filed) are counted in a small file there. Nothing is sent
    /// over a network.
    /// </summary>
    public static class CERManager
    {
        private const string SessionsCounter = "Sessions";
        private const string ReportsCounter = "Reports";

        /// <summary>
        /// Gets the folder the error reports are filed into.
        /// </summary>
        public static string ReportDirectory
        {
            get { return Path.Combine(InstallationInfo.TempDirectory, "CER"); }
        }

        private static string MetricsFile
        {
            get { return Path.Combine(ReportDirectory, "Metrics.txt"); }
        }

        /// <summary>
        /// Writes the error report of the exception, files it into <see cref="ReportDirectory"/>
        /// and counts it in the metrics.
        /// </summary>
        public static void StartCERProcess(System.Exception exception, IEnumerable<KeyValuePair<string, string>> additionalInformation)
        {
            string product;
            try
            {
                Assembly productAssembly = Assembly.GetEntryAssembly() ?? typeof(CERManager).Assembly;
                product = string.Format(CultureInfo.InvariantCulture, "{0} {1}", ProductInfo.CurrentProductName, productAssembly.GetName().Version);
            }
            catch (System.Exception ex)
            {
                throw new GetProductInfoException("Unable to read the product information.", ex);
            }

            // The report is written beside the report folder first and filed only when complete,
            // so that the folder never holds a partial report.
            string name = string.Format(CultureInfo.InvariantCulture, "CER_{0:yyyyMMdd_HHmmss}_{1:N}", DateTime.Now, Guid.NewGuid());
            string dumpFile = Path.Combine(InstallationInfo.TempDirectory, name + ".tmp");
            try
            {
                var report = new StringBuilder();
                report.AppendLine("Product: " + product);
                report.AppendLine("Time: " + DateTime.Now.ToString("u", CultureInfo.InvariantCulture));
                if (additionalInformation != null)
                {
                    foreach (var kvp in additionalInformation)
                    {
                        report.AppendLine(kvp.Key + ": " + kvp.Value);
                    }
                }
                report.AppendLine();
                report.AppendLine(Convert.ToString(exception, CultureInfo.InvariantCulture));
                File.WriteAllText(dumpFile, report.ToString(), Encoding.UTF8);
            }
            catch (System.Exception ex)
            {
                throw new CreateDMPException("Unable to write the error report.", ex);
            }

            try
            {
                Directory.CreateDirectory(ReportDirectory);
                File.Move(dumpFile, Path.Combine(ReportDirectory, name + ".txt"));
            }
            catch (System.Exception ex)
            {
                File.Delete(dumpFile);
                throw new SendCERException("Unable to file the error report into " + ReportDirectory + ".", ex);
            }

            UpdateMetrics(ReportsCounter);
        }

        /// <summary>
        /// Counts one ended session in the metrics.
        /// </summary>
        public static void UpdateMetrics()
        {
            UpdateMetrics(SessionsCounter);
        }

        /// <summary>
        /// Reads the metrics file (one "name=count" a line), adds one to the counter and writes it
        /// back.
        /// </summary>
        private static void UpdateMetrics(string counter)
        {
            try
            {
                var counts = new SortedDictionary<string, int>(StringComparer.Ordinal);
                string file = MetricsFile;
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int index = line.IndexOf('=');
                        counts[line.Substring(0, index)] = int.Parse(line.Substring(index + 1), CultureInfo.InvariantCulture);
                    }
                }

                int count;
                counts.TryGetValue(counter, out count);
                counts[counter] = count + 1;

                var lines = new List<string>();
                foreach (var kvp in counts)
                {
                    lines.Add(kvp.Key + "=" + kvp.Value.ToString(CultureInfo.InvariantCulture));
                }
                Directory.CreateDirectory(ReportDirectory);
                File.WriteAllLines(file, lines);
            }
            catch (System.Exception ex)
            {
                throw new UpdateMetricsException("Unable to update the metrics in " + MetricsFile + ".", ex);
            }
        }
    }
}
