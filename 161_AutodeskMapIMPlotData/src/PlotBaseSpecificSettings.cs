/*
 * Keeps a process-wide list of up to 20 recently used plot base FIDs and stores it as a
 * semicolon-separated string in the document's user settings, under the plot settings theme plus
 * ".PlotBases" and the key "InUse". Each instance brings only its own FID and theme. The queue,
 * the hash, the loaded theme and the read flag are static and shared by every instance. The InUse
 * property locks the queue, reloads the list when it was never read or the theme changed, and
 * writes the list back after each change. Any exception clears the read flag, so the next access
 * reloads from settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Plot.Data; 

internal class PlotBaseSpecificSettings : IPlotBaseSpecificSettings
{
   private const int MaxRecordedInUseCount = 0x14;
   private const string InUseThemeSuffix = ".PlotBases";
   private const string InUseKey = "InUse";
   private const char FidSeparatorChar = ';';
   /// <summary>
   /// Settings theme this instance's list lives under. It is compared with loadedInUseTheme, so
   /// switching between instances of different themes forces a reload.
   /// </summary>
   private readonly string InUseTheme;
   private IPlotSettings plotSettings;
   private IPlotBase plotBase;
   private Database documentSettings;
   /// <summary>
   /// Set only in the constructor, so InUse refers to the feature FID the plot base had when this
   /// object was built.
   /// </summary>
   private long plotBaseFID = long.MinValue;
   internal PlotBaseSpecificSettings(IPlotSettings plotSettings, IPlotBase plotBase)
   {
      this.plotSettings = plotSettings;
      this.plotBase = plotBase;
      this.plotBaseFID = this.plotBase.Feature.FID;
      this.InUseTheme = this.plotSettings.Theme + ".PlotBases";
      this.documentSettings = this.plotSettings.Connection.Document.Settings;
   }
   public IPlotSettings PlotSettings => this.plotSettings;
   public IPlotBase PlotBase => this.plotBase;
   public bool InUse
   {
      get
      {
         // Locking on the static queue serializes every instance, because ReadInUsePlots and
         // WriteInUsePlots take no lock of their own.
         lock (currentInUsePlots)
         {
            if (!settingsRead || loadedInUseTheme != this.InUseTheme)
            {
               ReadInUsePlots(this);
            }
            return currentInUsePlotsHash.Contains(this.plotBaseFID);
         }
      }
      set
      {
         lock (currentInUsePlots)
         {
            try
            {
               if (!settingsRead || loadedInUseTheme != this.InUseTheme)
               {
                  ReadInUsePlots(this);
               }
               bool isInUse = currentInUsePlotsHash.Contains(this.plotBaseFID);
               // This condition reduces to isInUse != value, so setting the current state again
               // neither changes the list nor writes settings.
               if ((!isInUse || !value) && (isInUse || value))
               {
                  if (value)
                  {
                     long removedFid = long.MinValue;
                     // The oldest entry is evicted first. With 20 FIDs queued, marking a 21st
                     // dequeues the head and leaves 20.
                     if (currentInUsePlots.Count >= 20)
                     {
                        removedFid = currentInUsePlots.Dequeue();
                        currentInUsePlotsHash.Remove(removedFid);
                     }
                     currentInUsePlots.Enqueue(this.plotBaseFID);
                     currentInUsePlotsHash.Put(this.plotBaseFID);
                  }
                  else
                  {
                     // Queue has no removal by value, so it is rebuilt from an array copy without
                     // the last occurrence of this FID. The hash is not changed here;
                     // WriteInUsePlots rebuilds it from the queue.
                     long[] fids = currentInUsePlots.ToArray();
                     if (fids != null && fids.Length != 0)
                     {
                        for (int foundIndex = fids.Length - 1; foundIndex >= 0; --foundIndex)
                        {
                           long fid = fids[foundIndex];
                           if (fid == this.plotBaseFID)
                           {
                              currentInUsePlots.Clear();
                              for (int before = 0; before < foundIndex; ++before)
                                 currentInUsePlots.Enqueue(fids[before]);
                              for (int after = foundIndex + 1; after < fids.Length; ++after)
                                 currentInUsePlots.Enqueue(fids[after]);
                              break;
                           }
                        }
                     }
                  }
                  WriteInUsePlots(this);
               }
            }
            catch
            {
               // Cached state may be half-updated, so clearing the flag makes the next access
               // reread it from settings.
               settingsRead = false;
               throw;
            }
         }
      }
   }
   /// <summary>
   /// Serializes the queue from oldest to newest and skips non-positive FIDs and repeats, e.g. a
   /// queue of 5, 7, 5 is written as "5;7". An empty queue writes an empty string. Afterwards the
   /// queue and hash hold exactly the written FIDs, so memory matches the stored value. Callers
   /// hold the queue lock.
   /// </summary>
   private static void WriteInUsePlots(PlotBaseSpecificSettings currentSettings)
   {
      try
      {
         if (!settingsRead)
         {
            ReadInUsePlots(currentSettings);
         }
         int count = currentInUsePlots.Count;
         List<long> writtenFids = new List<long>();
         Collections.Generic.HashSet<long> seenFids = new Collections.Generic.HashSet<long>();
         StringBuilder stringBuilder = new StringBuilder();
         if (count > 0)
         {
            long[] fids = currentInUsePlots.ToArray();
            if (fids != null && fids.Length != 0)
            {
               for (int index = 0; index < fids.Length; ++index)
               {
                  long fid = fids[index];
                  if (fid > 0L && !seenFids.Contains(fid))
                  {
                     stringBuilder.Append(fid.ToString(invariantCulture)).Append(';');
                     writtenFids.Add(fid);
                     seenFids.Put(fid);
                  }
               }
               int length = stringBuilder.Length;
               // Drops the separator the loop leaves after the last FID.
               if (length > 0)
                  stringBuilder.Remove(length - 1, 1);
            }
         }
         currentSettings.documentSettings.Write(currentSettings.InUseTheme, "InUse", Dependency.User, stringBuilder.ToString());
         currentInUsePlots.Clear();
         currentInUsePlotsHash.Clear();
         foreach (long fid in writtenFids)
         {
            currentInUsePlots.Enqueue(fid);
            currentInUsePlotsHash.Put(fid);
         }
      }
      catch
      {
         settingsRead = false;
         throw;
      }
   }
   /// <summary>
   /// Replaces the cached list with the stored one for the caller's theme. Entries that are empty,
   /// not numeric or not positive are skipped. NumberStyles.Number also accepts thousands
   /// separators, so "1,234" reads as 1234. Repeated FIDs are queued as stored; only the next write
   /// removes them.
   /// </summary>
   private static void ReadInUsePlots(PlotBaseSpecificSettings currentSettings)
   {
      try
      {
         settingsRead = false;
         currentInUsePlots.Clear();
         currentInUsePlotsHash.Clear();
         // Recorded before reading, so a theme whose stored value is empty still counts as loaded.
         loadedInUseTheme = currentSettings.InUseTheme;
         string storedValue = currentSettings.documentSettings.ReadString(currentSettings.InUseTheme, "InUse", Dependency.User, string.Empty);
         if (string.IsNullOrEmpty(storedValue))
         {
            settingsRead = true;
         }
         else
         {
            string[] parts = storedValue.Split(new char[1]
            {
                  ';'
            }, StringSplitOptions.RemoveEmptyEntries);
            if (parts == null || parts.Length == 0)
            {
               settingsRead = true;
            }
            else
            {
               for (int index = 0; index < parts.Length && currentInUsePlots.Count <= 20; ++index)
               {
                  long fid = long.MinValue;
                  if (long.TryParse(parts[index], NumberStyles.Number, invariantCulture, out fid) && fid > 0L)
                  {
                     currentInUsePlots.Enqueue(fid);
                     currentInUsePlotsHash.Put(fid);
                  }
               }
               settingsRead = true;
            }
         }
      }
      catch
      {
         settingsRead = false;
         throw;
      }
   }
   private static CultureInfo invariantCulture = CultureInfo.InvariantCulture;
   /// <summary>
   /// Shared by all instances; only one theme's list is cached at a time, and settingsRead tells
   /// whether it matches the stored value.
   /// </summary>
   private static bool settingsRead = false;
   private static string loadedInUseTheme = null;
   /// <summary>
   /// Keeps insertion order, with the oldest entry at the head, for eviction and writing; the hash
   /// below answers membership for InUse.
   /// </summary>
   private static Queue<long> currentInUsePlots = new Queue<long>(20);
   private static Collections.Generic.HashSet<long> currentInUsePlotsHash = new Collections.Generic.HashSet<long>();
}
