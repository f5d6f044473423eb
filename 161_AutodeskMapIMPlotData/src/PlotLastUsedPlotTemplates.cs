/*
 * Keeps the FIDs of the last five plot templates used, newest first, in the security-level
 * settings of the plot theme. The constructor loads the stored collection, or starts empty if none
 * exists. PushTemplateFID moves or adds a FID at the front, cuts the list back to five and writes
 * the whole list back.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Plot.Data
{
    internal class PlotLastUsedPlotTemplates : IPlotLastUsedPlotTemplates
    {
        private const string LastUsedPlotTemplatesKey = "LastUsedPlotTemplates";
        private const int NumberOfEntries = 5;

        private readonly string thema;

        private Database topobaseSettings;
        private IList<Int64> lastUsedList;


        public PlotLastUsedPlotTemplates(IPlotSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            this.thema = settings.Theme;
            this.topobaseSettings = settings.Connection.Document.Settings;
            this.lastUsedList = this.topobaseSettings.ReadCollection<Int64>(thema, LastUsedPlotTemplatesKey, Dependency.Security);
            if (this.lastUsedList == null)
            {
                this.lastUsedList = new List<Int64>();
            }
        }

        /// <summary>
        /// Returns the live internal list, so later pushes show up through a reference the caller
        /// already holds.
        /// </summary>
        public ICollection<Int64> TemplateFIDs()
        {
            return this.lastUsedList;
        }

        public void PushTemplateFID(Int64 fid)
        {

            if (this.lastUsedList.Contains(fid))
            {
                // Only the first match is removed, which is enough when the list came from this
                // method, since it never stores a FID twice.
                this.lastUsedList.Remove(fid);
            }
            this.lastUsedList.Insert(0, fid);

            // With five entries stored, a new FID makes six, and the oldest, last entry is
            // removed.
            while(this.lastUsedList.Count > NumberOfEntries)
            {
                this.lastUsedList.RemoveAt(this.lastUsedList.Count-1);
            }

            this.topobaseSettings.Write<Int64>(this.thema, LastUsedPlotTemplatesKey, Dependency.Security, this.lastUsedList);
        }
    }
}
