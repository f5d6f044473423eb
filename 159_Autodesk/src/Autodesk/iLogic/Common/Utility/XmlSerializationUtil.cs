/*
 * WriteToFile serializes an object by its runtime type into a file it creates or truncates,
 * letting no other handle share it while writing; RestoreFromFile reads it back as T, with other
 * readers allowed meanwhile. The retry loops call RestoreFromFile or File.Copy, sleep
 * retrySleepTime milliseconds after each IOException, and let the exception through once
 * retryCount retries are spent.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml.Serialization;

namespace Autodesk.iLogic.Common.Utility
{
    /// <summary>
    /// Writes and reads settings objects as XML files; the retrying forms wait for another
    /// process (another session) that holds the file.
    /// </summary>
    public static class XmlSerializationUtil
    {
        public static void WriteToFile(object value, Type[] extraTypes, string fileName)
        {
            var serializer = new XmlSerializer(value.GetType(), extraTypes);
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                serializer.Serialize(stream, value);
            }
        }

        public static T RestoreFromFile<T>(string fileName, Type[] extraTypes)
        {
            var serializer = new XmlSerializer(typeof(T), extraTypes);
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return (T)serializer.Deserialize(stream);
            }
        }

        public static T RestoreFromFileWithRetry<T>(string fileName, Type[] extraTypes, int retryCount, int retrySleepTime)
        {
            // With retryCount 3 the read is tried up to four times; a missing file ends the loop
            // at once by rethrowing, and errors that are not IOException, such as malformed XML,
            // are never retried.
            for (int i = 0; ; i++)
            {
                try
                {
                    return RestoreFromFile<T>(fileName, extraTypes);
                }
                catch (IOException) when (i < retryCount && File.Exists(fileName))
                {
                    Thread.Sleep(retrySleepTime);
                }
            }
        }

        /// <summary>
        /// The target is overwritten; unlike the read, a missing source is retried as well, since
        /// the filter checks only the count.
        /// </summary>
        public static void CopyFileWithRetry(string sourceFile, string targetFile, int retryCount, int retrySleepTime)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    File.Copy(sourceFile, targetFile, true);
                    return;
                }
                catch (IOException) when (i < retryCount)
                {
                    Thread.Sleep(retrySleepTime);
                }
            }
        }
    }
}
