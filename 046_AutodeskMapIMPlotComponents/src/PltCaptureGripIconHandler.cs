/*
 * Draws icon transients at the grip points of one capture rectangle entity while that entity is in
 * the document's implied selection, and only in model space. The constructor subscribes to
 * selection, layout switch and document destruction events. Selection changes, and view changes
 * once icons exist, call ApplyTransientGraphics, which either creates or updates the icons under
 * an update lock, or erases them. Each accepted drawable is stored in rectangleIcons by
 * modification option and grip index, and EraseTransients enumerates that store to remove them.
 * Detach stops event-driven refreshes, and Dispose unsubscribes and erases unless the handler was
 * detached.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.Map.IM.Plot.Api;

using IMGResources = Autodesk.Map.IM.ImageResources.Desktop.Icons;

namespace Autodesk.Map.IM.Plot.Components
{
	internal class PltCaptureGripIconHandler : IDisposable, IEnumerable<PltMgIconDrawable>
	{
		#region const

		/// <summary>
		/// The order of this list sets the order in which options are processed; each pair gives
		/// the icon drawn at every grip of that option.
		/// </summary>
		private static readonly List<KeyValuePair<ModificationOptions, Icon>> modOptionsIcons = 
			new List<KeyValuePair<ModificationOptions, Icon>>
			{
				new KeyValuePair<ModificationOptions, Icon>(ModificationOptions.Scale, IMGResources.PlotCaptureScale32),
				new KeyValuePair<ModificationOptions, Icon>(ModificationOptions.Rotate, IMGResources.PlotCaptureRotate32),
				new KeyValuePair<ModificationOptions, Icon>(ModificationOptions.Move, IMGResources.PlotCaptureMove32)
			};

		/// <summary>
		/// Gives, per option and grip index, where the icon is anchored relative to its grip point;
		/// grips missing here fall back to TopCenter in CreateOrUpdateTransients.
		/// </summary>
		private static readonly IDictionary<ModificationOptions, Dictionary<int, IconAttachment>> scalingIconPositions =
			new Dictionary<ModificationOptions, Dictionary<int, IconAttachment>>
			{
				{
					ModificationOptions.Scale,
					new Dictionary<int, IconAttachment> {
						{ (int)ScalingMode.TopLeftHandle, IconAttachment.BottomRight },
						{ (int)ScalingMode.BottomRightHandle, IconAttachment.TopLeft },
						{ (int)ScalingMode.TopLeftRotationHandle, IconAttachment.TopCenter },
						{ (int)ScalingMode.BottomRightRotationHandle, IconAttachment.LeftCenter }
					}
				},
				{
					ModificationOptions.Rotate,
					new Dictionary<int, IconAttachment> {
						{ (int)RotationMode.DragHotspot, IconAttachment.BottomCenter }
					}
				},
				{
					ModificationOptions.Move,
					new Dictionary<int, IconAttachment> {
						{ (int)MoveMode.DragHotspot, IconAttachment.BottomCenter }
					}
				}
			}
		;

		/// <summary>
		/// Says whether an option's icons take the rectangle's rotation: Move icons are created
		/// with rotation 0 and keep it on updates, and an option missing here is treated as
		/// rotating.
		/// </summary>
		private static readonly IDictionary<ModificationOptions, bool> scalingIconRotateWithView =
			new Dictionary<ModificationOptions, bool>
			{
				{ ModificationOptions.Scale, true },
				{ ModificationOptions.Rotate, true },
				{ ModificationOptions.Move, false }
			};

		#endregion const

		/// <summary>
		/// Holds only transients the TransientManager accepted; an empty store is what
		/// CreateOrUpdateTransients takes as the signal to create rather than update.
		/// </summary>
		private readonly Dictionary<ModificationOptions, Dictionary<int, PltMgIconDrawable>> rectangleIcons = new Dictionary<ModificationOptions, Dictionary<int, PltMgIconDrawable>>();
		 
		private PltCaptureRectangle captureRectangle;
		/// <summary>
		/// Captured at construction and used both to open the entity in a transaction and to match
		/// it against the implied selection.
		/// </summary>
		private ObjectId rectangleObjectId;
		private Document acadDocument;
		private bool isDisposed;
		/// <summary>
		/// Set by Detach and never cleared; it blocks event-driven refreshes and makes Dispose skip
		/// erasing.
		/// </summary>
		private bool detached;
		/// <summary>
		/// Tracks whether HandleViewChanged is subscribed to PltAutoCadConnector.ViewChanged, so it
		/// is added at most once and removed together with the icons.
		/// </summary>
		private volatile bool viewChangedAttached;
		private bool reactorsAttached;

		public PltCaptureGripIconHandler(PltCaptureRectangle captureRectangle)
		{
			if (captureRectangle == null)
			{
				throw new ArgumentNullException("captureRectangle");
			}

			this.captureRectangle = captureRectangle;
			this.rectangleObjectId = captureRectangle.ObjectId;
			this.acadDocument = captureRectangle.AcadDocument;

			// Only the reactors are attached here; nothing is drawn until ApplyTransientGraphics
			// runs or the implied selection changes.
			this.AttachReactors(true);
		}

		public void Dispose()
		{
			if (isDisposed)
			{
				return;
			}

			// Unsubscribing first keeps the event handlers from redrawing icons while they are
			// being erased.
			AttachReactors(false);

			// A detached handler has already erased its transients through Detach(true), or was
			// told not to through Detach(false), so only the store is cleared.
			if (!detached)
			{
				ApplyTransientGraphics(true);
			}
			if (null != rectangleIcons)
			{
				rectangleIcons.Clear();
			}

			captureRectangle            = null;
			rectangleObjectId			= ObjectId.Null;
			acadDocument                = null;
			isDisposed                  = true;

			GC.SuppressFinalize(this);
		}

		~PltCaptureGripIconHandler()
		{
		}

		/// <summary>
		/// Attaching is guarded by reactorsAttached so repeated calls add each handler once;
		/// detaching also drops the ViewChanged handler, which CreateOrUpdateTransients subscribes
		/// separately.
		/// </summary>
		private void AttachReactors(bool attach)
		{
			if (attach)
			{
				if (!reactorsAttached)
				{
					acadDocument.ImpliedSelectionChanged += HandleImpliedSelectionChanged;
					LayoutManager.Current.LayoutSwitched += HandleLayoutSwitched;
					Application.DocumentManager.DocumentToBeDestroyed += HandleDocumentToBeDestroyed;
				}
				reactorsAttached = true;
				return;
			}
			else if (reactorsAttached)
			{
				acadDocument.ImpliedSelectionChanged -= HandleImpliedSelectionChanged;
				LayoutManager.Current.LayoutSwitched -= HandleLayoutSwitched;
				Application.DocumentManager.DocumentToBeDestroyed -= HandleDocumentToBeDestroyed;
			}

			// Runs even when the three reactors were never attached, because the view handler has
			// its own flag.
			if (viewChangedAttached)
			{
				PltAutoCadConnector.ViewChanged -= HandleViewChanged;
				viewChangedAttached = false;
			}

			reactorsAttached = false;
		}

		/// <summary>
		/// Clears the implied selection when a paper space layout becomes current while grip icons
		/// are shown. Transients are bound to the layout they were created on and can't be erased
		/// from another layout, so the selection is dropped instead.
		/// </summary>
		private void HandleLayoutSwitched(object sender, LayoutEventArgs e)
		{
			Document activeDocument = Application.DocumentManager.MdiActiveDocument;

			// Switches seen while another document is active, or while none is, are ignored.
			if ((null == activeDocument) || (acadDocument != activeDocument))
			{
				return;
			}
			if (detached)
			{
				return;
			}

			// TileMode false means a paper space layout is now current.
			if (!activeDocument.Database.TileMode)
			{
				if (this.rectangleIcons.Count > 0)
				{
					try
					{
						// Passing null empties the implied selection; failures from AutoCAD are
						// swallowed.
						activeDocument.Editor.SetImpliedSelection((ObjectId[])null);
					}
					catch (Autodesk.AutoCAD.Runtime.Exception)
					{ /* no error handling needed */
					}
				}
			}
		}

		private void HandleDocumentToBeDestroyed(object sender, DocumentCollectionEventArgs e)
		{
			Document document = e.Document;

			if (document != acadDocument)
			{
				return;
			}

			// The store is emptied before Detach(false) and Dispose, so no EraseTransient calls
			// are made for a document that is being destroyed; Dispose then only removes reactors.
			rectangleIcons.Clear();
			Detach(false);
			Dispose();
		}

		private void HandleImpliedSelectionChanged(object sender, EventArgs e)
		{
			// A refresh happens only while the handler is attached and not disposed, its document
			// is active, and the rectangle exists and is accessible.
			if (!VerifyAccessibleState())
			{
				return;
			}

			ApplyTransientGraphics();
		}

		/// <summary>
		/// With false, the shown transients stay on screen and in the store, and a later Dispose
		/// won't erase them.
		/// </summary>
		public void Detach(bool eraseTransients)
		{
			detached = true;
			if (eraseTransients)
			{
				ApplyTransientGraphics(true);
			}
		}

		#region IEnumerable Implementation

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// EraseTransients loops over this enumerator and clears the store only after the loop, so
		/// the dictionaries must not change while it is being enumerated.
		/// </summary>
		public IEnumerator<PltMgIconDrawable> GetEnumerator()
		{
			foreach (Dictionary<int, PltMgIconDrawable> item in rectangleIcons.Values)
			{
				foreach (PltMgIconDrawable iconDrawable in item.Values)
				{
					yield return iconDrawable;
				}
			}
		}

		#endregion IEnumerable Implementation

		/// <summary>
		/// Returns false and keeps the existing drawable when the grip index is already taken for
		/// that option.
		/// </summary>
		private bool AddDrawable(ModificationOptions modificationOptions, int gripIndex, PltMgIconDrawable iconDrawable)
		{
			if (null == iconDrawable)
			{
				throw new ArgumentNullException("iconDrawable");
			}

			Dictionary<int, PltMgIconDrawable> iconDrawables;
			if (!rectangleIcons.TryGetValue(modificationOptions, out iconDrawables))
			{
				iconDrawables = new Dictionary<int, PltMgIconDrawable>();
				rectangleIcons.Add(modificationOptions, iconDrawables);
			}

			if (iconDrawables.ContainsKey(gripIndex))
			{
				return false;
			}
			else
			{
				iconDrawables.Add(gripIndex, iconDrawable);
				return true;
			}
		}

		/// <summary>
		/// Returns null when either the option or the grip index has no entry.
		/// </summary>
		private PltMgIconDrawable GetDrawable(ModificationOptions modificationOptions, int gripIndex)
		{
			Dictionary<int, PltMgIconDrawable> iconDrawables;
			if (!rectangleIcons.TryGetValue(modificationOptions, out iconDrawables))
			{
				return null;
			}
			PltMgIconDrawable iconDrawable;
			iconDrawables.TryGetValue(gripIndex, out iconDrawable);
			return iconDrawable;
		}

		private void HandleViewChanged(object sender, EventArgs e)
		{
			// A call that arrives after disposal unsubscribes the handler and stops.
			if (isDisposed)
			{
				PltAutoCadConnector.ViewChanged -= HandleViewChanged;
				viewChangedAttached = false;
				return;
			}

			if (!VerifyAccessibleState())
			{
				return;
			}

			// When the rectangle isn't selected, nothing is done here; erasing is left to the
			// selection path.
			if (!RectangleContainedInImpliedSelection())
            {
				return;
            }
			ApplyTransientGraphics();
		}

		#region Transient Graphics

		/// <summary>
		/// Shows the transient grips. Should be called on initalizing this class and whenever the
		/// implied selection or the view has changed. 
		/// 
		/// In a paper space layout the transients are erased instead.
		/// </summary>
		public void ApplyTransientGraphics()
		{
			ApplyTransientGraphics(false);
		}

		/// <summary>
		/// Shows the transient grips. Should be called on initalizing this class and whenever the
		/// implied selection or the view has changed. 
		/// 
		/// In a paper space layout the transients are erased instead.
		/// </summary>
		/// <param name="forceTransientCleanup">
		/// If set to true clean up the transients even in model space. This is necessary if the plot map capture
		/// rectangle is detached from the drawing
		/// </param>
		public void ApplyTransientGraphics(bool forceTransientCleanup)
		{
			Document activeDocument = Application.DocumentManager.MdiActiveDocument;
			if (activeDocument != acadDocument)
			{
				/* Don't fire if the active document differs from our target document.
				 * This can happen when the Show method fires after a delay.
				 */
				return;
			}

			// Forced cleanup or a paper space layout always erases, without taking the update
			// lock.
			if (forceTransientCleanup || !acadDocument.Database.TileMode)
			{
				EraseTransients();
			}
			else
			{
				using (PltCaptureRectangleUpdateLock updateLock = new PltCaptureRectangleUpdateLock(captureRectangle))
				{
					// If the lock can't be acquired, this refresh is skipped rather than waited
					// for.
					if (!updateLock.LockAcquired)
					{
						return;
					}

					if (RectangleContainedInImpliedSelection())
					{
						CreateOrUpdateTransients();
					}
					else
					{
						EraseTransients();
					}
				}
			}
		}

		/// <summary>
		/// This method erases the transient grips.
		/// </summary>
		private void EraseTransients()
		{
			Document activeDocument = Application.DocumentManager.MdiActiveDocument;
			if (activeDocument != acadDocument)
			{
				/* Don't fire if the active document differs from our target document.
				 * This can happen when the Show method fires after a delay.
				 */
				return;
			}

			DocumentLock documentLock = null;

			try
			{
				// Lock the document while erasing transients.
				using (documentLock = acadDocument.LockDocument())
				{
					TransientManager transManager = TransientManager.CurrentTransientManager;
					IntegerCollection intCol = new IntegerCollection();

					// The view handler is only needed while icons exist, so it is removed together
					// with them.
					if (rectangleIcons.Count > 0)
					{
						if (viewChangedAttached)
                        {
							PltAutoCadConnector.ViewChanged -= HandleViewChanged;
                        }
						viewChangedAttached = false;
					}

					foreach (PltMgIconDrawable iconDrawable in this)
					{
						// Each erase is caught on its own so that one failure doesn't leave the
						// later icons on screen.
						try
						{
							bool result = transManager.EraseTransient(iconDrawable, intCol);
							/* For instance if AutoCAD is disposing and we're erasing
							 * transients at the same time.
							 */
						}
						catch (Autodesk.AutoCAD.Runtime.Exception)
						{ /* no error handling needed */
						}
					}

					// The store is cleared even if some erases threw, so the next refresh creates
					// every icon again; it stays unchanged only if locking the document fails.
					rectangleIcons.Clear();
				}

				documentLock = null;
			}
			catch (Autodesk.AutoCAD.Runtime.Exception)
			{ /* no error handling needed */
			}
		}

		/// <summary>
		/// This method creates or updates the transient grips.
		/// </summary>
		private void CreateOrUpdateTransients()
		{
			#region Initialize variables

			TransientManager transManager = TransientManager.CurrentTransientManager;
			IntegerCollection intCol = new IntegerCollection();

			Autodesk.AutoCAD.ApplicationServices.TransactionManager transManager2 = acadDocument.TransactionManager;
			#endregion Initialize variables

			try
			{
				using (acadDocument.LockDocument())
				{
					using (Transaction tr = transManager2.StartTransaction())
					{
						// The object is opened read-only, and its rotation is applied to the icons
						// of rotating options.
						PltMgCaptureRectangle captureRect = (PltMgCaptureRectangle)tr.GetObject(rectangleObjectId, OpenMode.ForRead);
						var rot = captureRect.Rotation;

						// On an empty store every grip gets a new icon; otherwise only the
						// existing drawables are moved, and grips without one are skipped.
						bool create = rectangleIcons.Count == 0;

						foreach (var icon in modOptionsIcons)
						{
							ModificationOptions modOption = icon.Key;
							Icon iconBitmap = icon.Value;

							IEnumerable<KeyValuePair<int, Point2d>> grips = null;

							// Fills grips by ref with pairs of grip index and world point for this
							// option.
							captureRect.GetWorldGripPositions(modOption, ref grips);
							foreach (var grip in grips)
							{
								using (Bitmap bitmap = iconBitmap.ToBitmap())
								{
									Point2d point = grip.Value;
									var gripIndex = grip.Key;
									IconAttachment iconAttachment;
									Dictionary<int, IconAttachment> iconPositions;
									// Fallback example: a Rotate grip whose index isn't
									// RotationMode.DragHotspot gets TopCenter.
									if (!scalingIconPositions.TryGetValue(modOption, out iconPositions) || iconPositions == null || !iconPositions.TryGetValue(gripIndex, out iconAttachment))
									{
										iconAttachment = IconAttachment.TopCenter;
									}
									if (create)
									{
										var icRot = rot;
										bool rotWithView;
										if (scalingIconRotateWithView.TryGetValue(modOption, out rotWithView)
											&& !rotWithView)
                                        {
											icRot = 0d;
                                        }
										PltMgIconDrawable iconDrawable = new PltMgIconDrawable();
										iconDrawable.Set(point, icRot, iconAttachment, bitmap);

										// Only transients that were added are stored, so a
										// rejected one is never updated or erased later.
										bool success = transManager.AddTransient(iconDrawable, TransientDrawingMode.DirectTopmost, 0, intCol);
										if (success)
										{
											AddDrawable(modOption, gripIndex, iconDrawable);
										}
									}
									else
									{
										//update
										PltMgIconDrawable iconDrawable = GetDrawable(modOption, gripIndex);
										if (null != iconDrawable)
										{
											iconDrawable.InsertPoint = point;
											bool rotWithView;
											// Updates rewrite the rotation only for rotating
											// options, so Move icons keep the 0 they were created
											// with.
											if (!scalingIconRotateWithView.TryGetValue(modOption, out rotWithView) || rotWithView)
											{
												iconDrawable.Rotation = rot;
											}
											transManager.UpdateTransient(iconDrawable, intCol);
										}
									}
								}
							}
						}

						// Subscribes only after a creation pass that produced icons, so later view
						// changes reposition them.
						if (create && rectangleIcons.Count > 0 && !viewChangedAttached)
						{
							viewChangedAttached = true;
							PltAutoCadConnector.ViewChanged += HandleViewChanged;
						}
					}
				} /* using acDoc.LockDocument() */
			}
			catch (Autodesk.AutoCAD.Runtime.Exception)
			{ /* no error handling needed */
			}
		}


		#endregion Transient Graphics

		private bool RectangleContainedInImpliedSelection()
		{
			PromptSelectionResult selResult = GetEditorImpliedSelection();
			// A selection that couldn't be read (null) or a status other than OK counts as not
			// containing the rectangle.
			if (null == selResult || PromptStatus.OK != selResult.Status)
			{
				return false;
			}
			SelectionSet selectionSet = selResult.Value;

			foreach (SelectedObject selectedObject in selectionSet)
			{
				if (this.rectangleObjectId == selectedObject.ObjectId)
				{
					return true;
				}
			}
			return false;
		}

		private PromptSelectionResult GetEditorImpliedSelection()
		{
			try
			{
				// AutoCAD exceptions are swallowed and turned into a null result.
				return acadDocument.Editor.SelectImplied();
			}
			catch (Autodesk.AutoCAD.Runtime.Exception)
			{ /* no error handling needed */
			}
			return null;
		}

		/// <summary>
		/// Any failed check returns false; Erased and IsAccessibleState come from the
		/// captureRectangle wrapper.
		/// </summary>
		private bool VerifyAccessibleState()
		{
			if (isDisposed)
			{
				return false;
			}
			if (detached)
			{
				return false;
			}
			if (null == acadDocument || acadDocument != Application.DocumentManager.MdiActiveDocument)
			{
				return false;
			}
			if (null == captureRectangle)
			{
				return false;
			}
			if (captureRectangle.Erased)
			{
				return false;
			}
			if (!captureRectangle.IsAccessibleState)
			{
				return false;
			}

			return true;
		}
	}
}
