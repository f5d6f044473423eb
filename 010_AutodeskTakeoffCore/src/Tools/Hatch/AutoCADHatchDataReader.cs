/*
 * Loads hatch pattern definitions from a text file at the configured hatch path and keeps them in
 * a static cache keyed by name. If the file is missing, it is first created from embedded resource
 * bytes. LoadAutoCADHatches turns the text into AutoCADHatchData objects, each holding AutoCADLine
 * entries whose fields come from ParseDegree and ParseDouble. The cache is replaced only after a
 * complete read. GetTakeoffHatchData answers lookups from that cache and triggers a load first
 * when the cache is empty.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using System.IO;
using System.Globalization;
using Autodesk.Takeoff.Core.Properties;

namespace Autodesk.Takeoff.Core.Tools.Hatch
{
    class AutoCADHatchDataReader
    {
        /// <summary>
        /// ParseDouble checks hatch names against this prefix and divides the distances of matching
        /// hatches by 25.4.
        /// </summary>
        private const string ARFamaly = "AR-";
        public static IList<ITakeoffHatchData> LoadAutoCADHatches()
        {

            string userSettingFolder = TakeoffHatch.HatchConfigPath;
            // An existing file is never overwritten. FileMode.CreateNew throws if the file appears
            // between this check and the open.
            if(!File.Exists(userSettingFolder))
            {
                using (FileStream fs = new FileStream(userSettingFolder, FileMode.CreateNew))
                {
                    fs.Write(Resources.acadiso,0,Resources.acadiso.Length);
                }
            }

            List<ITakeoffHatchData> fh = new List<ITakeoffHatchData>();
            string readStr = string.Empty;
            List<AutoCADLine> lineCache = null;
            AutoCADHatchData autoHatchData = null;

            // Parsed hatches collect here instead of in fh, so a read that fails returns the
            // still-empty fh and leaves the cache as it was.
            List<ITakeoffHatchData> localFH = new List<ITakeoffHatchData>();

            using (FileStream fs = new FileStream(userSettingFolder, FileMode.Open))
            {
                using (StreamReader sr = new StreamReader(fs))
                {
                    try
                    {
                        while (!sr.EndOfStream)
                        {
                            readStr = sr.ReadLine().Trim();
                            if (string.IsNullOrEmpty(readStr))
                            {
                                continue;
                            }
                            // Lines starting with ";;" are comments and carry no data.
                            if (readStr.StartsWith(";;"))
                            {
                                continue;
                            }
                            if (readStr.StartsWith("*"))
                            {
                                // The previous hatch is stored only if it got at least one pattern
                                // line, so a header followed directly by another header is
                                // dropped.
                                if (autoHatchData != null && lineCache != null)
                                {
                                    autoHatchData.Lines = lineCache.ToArray();
                                    lineCache = null;
                                    localFH.Add((ITakeoffHatchData)autoHatchData);
                                }
                                autoHatchData = new AutoCADHatchData();
                                string msg = readStr.Substring(1).Trim();
                                // The name ends at the first comma; a header with no comma is
                                // all name and has an empty description.
                                int comma = msg.IndexOf(',');
                                string name = comma < 0 ? msg : msg.Substring(0, comma);
                                string description = comma < 0 ? string.Empty : msg.Substring(name.Length + 1).Trim();
                                autoHatchData.Name = name;
                                autoHatchData.Description = description;
                            }
                            else
                            {
                                AutoCADLine line = new AutoCADLine();
                                // Fields in order are angle, origin X, origin Y, offset X, offset
                                // Y, then any number of dash lengths. Absent fields keep
                                // AutoCADLine's defaults and unparseable ones become 0. For
                                // example, "45, 0,0, 0,3.175" gives angle π/4, delta Y 3.175 and
                                // no dashes.
                                string[] pv = readStr.Split(new char[] { ',' });

                                if (pv.Length > 0)
                                {
                                    line.Angle = ParseDegree(pv[0]);
                                }

                                if (pv.Length > 1)
                                {
                                    line.OriginalX = ParseDouble(autoHatchData, pv[1]);
                                }

                                if (pv.Length > 2)
                                {
                                    line.OriginalY = ParseDouble(autoHatchData, pv[2]);
                                }

                                if (pv.Length > 3)
                                {
                                    line.DeltaX = ParseDouble(autoHatchData, pv[3]);
                                }

                                if (pv.Length > 4)
                                {
                                    line.DeltaY = ParseDouble(autoHatchData, pv[4]);
                                }

                                if (pv.Length > 5)
                                {
                                    List<double> dashes = new List<double>();
                                    for (int i = 5; i < pv.Length; i++)
                                    {
                                        dashes.Add(ParseDouble(autoHatchData, pv[i]));
                                    }
                                    line.Dashes = dashes.ToArray();
                                }
                                if (lineCache == null)
                                {
                                    lineCache = new List<AutoCADLine>();
                                }

                                lineCache.Add(line);
                            }
                        }
                        // The last hatch in the file has no following header to close it, so it is
                        // flushed here.
                        if (autoHatchData != null && lineCache != null)
                        {
                            autoHatchData.Lines = lineCache.ToArray();
                            lineCache = null;
                            localFH.Add((ITakeoffHatchData)autoHatchData);
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                        // On any of these read errors the caller gets an empty list and the cache
                        // is not touched.
                        return fh;
                    }
                    catch (OutOfMemoryException)
                    {
                        return fh;
                    }
                    catch (IOException)
                    {
                        return fh;
                    }
                }
            }

            // Dictionary.Add throws ArgumentException on a repeated name. Because this runs after
            // Clear, a duplicate leaves the cache partly filled.
            mCachedHatches.Clear();
            foreach (ITakeoffHatchData hatch in localFH)
            {
                mCachedHatches.Add(hatch.Name, hatch);
            }
            fh = localFH;
            return fh;
        }

        public static ITakeoffHatchData GetTakeoffHatchData(string name)
        {
            if(string.IsNullOrEmpty(name))
            {
                return null;
            }
            // The load is lazy. If the file yields no hatches, the cache stays empty and every
            // call reloads the file.
            if (mCachedHatches.Count == 0)
            {
                AutoCADHatchDataReader.LoadAutoCADHatches();
            }
            // The lookup uses the dictionary's default comparer, so names must match exactly,
            // including case.
            if (mCachedHatches.ContainsKey(name))
            {
                return mCachedHatches[name];
            }
            else return null;
        }
        private static Dictionary<string, ITakeoffHatchData> mCachedHatches = new Dictionary<string, ITakeoffHatchData>();

        private static double ParseDegree(string p)
        {
            double result = 0;
            if (double.TryParse(p, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                // Converts degrees to radians, e.g. 90 gives 90 * 2π / 360 = π/2.
                return result * 2 * Math.PI / 360;
            }
            else
            {
                return 0;
            }
        }

        private static double ParseDouble(ITakeoffHatchData hatch, string p)
        {
            double result = 0;

            if (double.TryParse(p, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                // For a hatch named with the AR- prefix, 25.4 becomes 1. The hatch is null for
                // lines before any header, so those values are not scaled.
                if (hatch != null && hatch.Name.StartsWith(ARFamaly))
                {
                    result = result / 25.4;
                }
                return result;
            }
            else
            {
                // An unparseable field such as an empty string between two commas yields 0 rather
                // than failing the whole line.
                return 0;
            }
        }
    }
}
