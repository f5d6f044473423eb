/*
 * Keeps a list of temporary plot FIDs in the document settings, stored per theme under one fixed
 * key. The settings collection is the only shared state: each method that changes the list reads
 * the whole list, changes it in memory and writes the whole list back.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// Temporary list of plots.
    /// </summary>
    internal class PlotTemporaryList : IPlotTemporaryList
    {
        private const string TemporaryPlotsKey = "TemporaryPlots";

        private readonly string thema;
        private readonly Database topobaseSettings;

        /// <summary>
        /// Creates a new Temporary plot list <see cref="PlotTemporaryList"/>
        /// </summary>
        /// <param name="settings"> plot settings (never null)</param>
        public PlotTemporaryList(IPlotSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            // The theme and the settings database are fixed at construction, so every read and
            // write of this instance goes to the same stored entry.
            this.thema = settings.Theme;
            this.topobaseSettings = settings.Connection.Document.Settings;
        }

        /// <inheritdoc/>
        public ICollection<long> ReadTemporaryPlotFIDs()
        {
            var tempPlotsString = this.topobaseSettings.ReadCollection<long>(this.thema, TemporaryPlotsKey, Dependency.Document);
            // A null read is replaced by an empty list, so callers never receive null.
            if (tempPlotsString == null)
            {
                tempPlotsString = new List<long>();
            }

            return tempPlotsString;
        }

        /// <inheritdoc/>
        public void PushTemporaryPltoFID(long fid)
        {
            var tempPlotsString = this.ReadTemporaryPlotFIDs() as IList<long>;
            // Writes happen only for an FID not yet stored, so pushing twice stores it once; with
            // [5, 7], pushing 7 writes nothing.
            if (!tempPlotsString.Contains(fid))
            {
                tempPlotsString.Add(fid);

                this.topobaseSettings.Write(this.thema, TemporaryPlotsKey, Dependency.Document, tempPlotsString);
            }
        }

        /// <inheritdoc/>
        public void RemoveTemporaryPlotFID(long fid)
        {
            var tempPlotsString = this.ReadTemporaryPlotFIDs() as IList<long>;
            // An FID that is not stored causes no write.
            if (tempPlotsString.Contains(fid))
            {
                tempPlotsString.Remove(fid);

                this.topobaseSettings.Write(this.thema, TemporaryPlotsKey, Dependency.Document, tempPlotsString);
            }
        }

        /// <inheritdoc/>
        public void Clear()
        {
            var tempPlotsString = this.ReadTemporaryPlotFIDs() as IList<long>;

            // An already empty list is not written again.
            if (tempPlotsString.Count > 0)
            {
                IList<long> writeBackString = new List<long>();

                this.topobaseSettings.Write(this.thema, TemporaryPlotsKey, Dependency.Document, writeBackString);
            }
        }
    }
}
