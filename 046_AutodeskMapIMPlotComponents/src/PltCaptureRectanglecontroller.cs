using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Manages the current active blue rectangle
    /// Blue Rectangle is a live graphic element
    /// Because it must be alive while the user moves the mouse out of the map screen
    /// (e.g. for setting the plot scale of the plot capture dialog)
    /// So it's created independent from IslandMapDialog class
    /// </summary>
    internal class PltCaptureRectangleController
    {
        /// <summary>
        /// The rectangle is stored in each document's UserData under this key, so every open
        /// drawing holds at most one; changing the key orphans rectangles already stored.
        /// </summary>
        private const string IslandActiveKey = "AB4AA622-8C78-4010-A207-82F98BC0AC67";

        private PltCaptureRectangleController()
        {
        }

        private static readonly PltCaptureRectangleController instance = new PltCaptureRectangleController();

        /// <summary>
        /// Get the instance of the PltCaptureRectangleController
        /// It's a singleton
        /// </summary>
        public static PltCaptureRectangleController Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Get the current active PltCaptureRectangle
        /// </summary>
        public PltCaptureRectangle Current
        {
            get
            {
                return GetCurrent();
            }
        }

        /// <summary>
        /// Gets the current active capture rectangle
        /// </summary>
        public PltCaptureRectangle GetCurrent()
        {
            Document doc = MdiActiveDoc;
            if (null == doc)
                return null;
            
            return GetFromDocument(doc);
        }

        /// <summary>
        /// Gets the PltCaptureRectanlge instance for the specified AutoCAD document.
        /// In case of an invalid instance, null will be returned.
        /// </summary>
        /// <param name="acadDoc">AutoCAD document</param>
        /// <returns>PltCaptureRetangle-instance or null</returns>
        public PltCaptureRectangle GetFromDocument(Document acadDoc)
        {
            if (null == acadDoc)
            {
                throw new ArgumentNullException("acadDoc");
            }

            if (!acadDoc.UserData.ContainsKey(IslandActiveKey))
            {
                return null;
            }

            // The "as" cast yields null for a foreign object stored under the key, which then
            // falls through to removal below.
            PltCaptureRectangle rectangle = acadDoc.UserData[IslandActiveKey] as PltCaptureRectangle;

            if (null != rectangle)
            {
                // A rectangle kept for another document, or one whose document is gone or that was
                // disposed, is disposed here and its entry dropped, so callers get either a live
                // rectangle for this document or null.
                if (rectangle.Disposed ||                       // disposed
                    null == rectangle.AcadDocument ||      // document closed
                    acadDoc != rectangle.AcadDocument)
                {
                    // remove if it does not refer to the active document
                    rectangle.Dispose();
                }
                else
                {
                    return rectangle;
                }
            }

            // Reached both for a stale rectangle and for a non-rectangle value, so the key never
            // keeps an unusable entry after a lookup.
            acadDoc.UserData.Remove(IslandActiveKey);
            return null;
        }

        /// <summary>
        /// Create a new PltCaptureRectangle
        /// If there is already one, the old object will be disposed
        /// </summary>
        public PltCaptureRectangle Create(PlotCaptureInfo plotCaptureInfo, MeasuringUnit lengthUnit, PltCaptureMapHandler.BlockedOperations blockedOperations)
        {
            if (null == plotCaptureInfo)
            {
                throw new ArgumentNullException("plotCaptureInfo");
            }

            // NONE is rejected because the rectangle needs a real length unit to work out the plot
            // scale.
            if (MeasuringUnit.NONE == lengthUnit)
            {
                throw new ArgumentException("Parameter is not a valid length unit", "lengthUnit");
            }

            // Returns null rather than throwing when no drawing is active, so callers must check
            // the result.
            Document doc = MdiActiveDoc;
            if (null == doc)
                return null;

            // Reading Current also disposes and removes a stale entry as a side effect.
            PltCaptureRectangle current = Current;
            // The entry is removed even when Current returned null, because Hashtable.Add below
            // throws if the key is still present.
            if (null != current || doc.UserData.ContainsKey(IslandActiveKey))
            {
                try
                {
                    if (null != current)
                        current.Dispose();
                }
                finally
                {
                    doc.UserData.Remove(IslandActiveKey);
                }
            }

            PltCaptureRectangle newRect = new PltCaptureRectangle(doc, plotCaptureInfo,
                lengthUnit, blockedOperations);

            doc.UserData.Add(IslandActiveKey, newRect);

            return newRect;
        }

        /// <summary>
        /// Returns false when the active document has no valid rectangle; otherwise disposes it and
        /// clears the key.
        /// </summary>
        public bool DeleteCurrent()
        {
            PltCaptureRectangle current = GetCurrent();
            if (null == current)
                return false;

            try
            {
                current.Dispose();
            }
            finally
            {
                // Runs in finally so the key is cleared even if Dispose throws, which keeps a
                // later Create from finding a half-disposed rectangle.
                MdiActiveDoc.UserData.Remove(IslandActiveKey);
            }

            return true;
        }

        /// <summary>
        /// Only drops the key and does not dispose the stored rectangle, so the caller keeps
        /// responsibility for disposing it.
        /// </summary>
        public bool RemoveFromDocument(Document document)
        {
            Hashtable userData = document.UserData;
            if (!userData.ContainsKey(IslandActiveKey))
            {
                return false;
            }

            userData.Remove(IslandActiveKey);
            return true;
        }

        /// <summary>
        /// Gets all capture rectangles for all open documents
        /// </summary>
        public IEnumerable<PltCaptureRectangle> GetAllRectangles()
        {
            // Lazy: each document is checked only as the sequence is enumerated, and stale entries
            // found on the way are disposed and removed.
            foreach (Document doc in Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager)
            {
                PltCaptureRectangle rect = GetFromDocument(doc);
                if (null != rect)
                {
                    yield return rect;
                }
            }
        }

        private Document MdiActiveDoc
        {
            get
            {
                return Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            }
        }

    }
}
