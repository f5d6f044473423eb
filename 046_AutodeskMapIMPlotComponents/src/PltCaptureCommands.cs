using Autodesk.Map.IM.Plot.Api;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Components
{
	/// <summary>Commands for <see cref="PltCaptureRectangle"/>.</summary>
	public class PltCaptureCommands
	{
		/// <summary>Send the capture rectangle to top of the drawing order.  Useful if 
		/// you draw something after you have placed the rectangle -- you can use this
		/// to ensure it's still visible.</summary>
		public const string TBPLOTCAPTURESETTOPMOST = "_TBPLOTCAPTURESETTOPMOST";
		/// <summary>Select the capture rectangle.</summary>
		public const string TBPLOTCAPTURESELECT = "_TBPLOTCAPTURESELECT";
		/// <summary>Zoom to the capture rectangle.</summary>
		public const string TBPLOTCAPTUREZOOMTO = "_TBPLOTCAPTUREZOOMTO";

		/// <overloads>
		/// Command to set the rectangle to top of drawing order, ensuring it's visible.
		/// </overloads>
		/// <summary>Command to set the rectangle to top of drawing order, ensuring it's 
		/// visible.</summary>
		[CommandMethod(TBPLOTCAPTURESETTOPMOST)]
		public void SetRectangleTopMost()
		{
			// Null makes the method use the active document's capture rectangle.
			SetCaptureEntitiesTopMost(null);
		}

		/// <overloads>
		/// Command to select the capture rectangle, ensuring it's visible.
		/// </overloads>
		/// <summary>Command to select the capture rectangle, ensuring it's visible.</summary>
		[CommandMethod(TBPLOTCAPTURESELECT)]
		public void SelectRectangle()
		{
			PltCaptureRectangle captureRectangle;
			// The command does nothing when no usable rectangle is found for the active document.
			if (!GetDocumentCaptureRect(out captureRectangle))
				return;

			Document doc = Application.DocumentManager.MdiActiveDocument;
			try
			{
				// This preselects the rectangle so the next command works on it.
				doc.Editor.SetImpliedSelection(new ObjectId[] { captureRectangle.ObjectId });
			}
			catch(Autodesk.AutoCAD.Runtime.Exception)
			{
				// No recourse available here.
			}
		}

		/// <overloads>
		/// Command to zoom to the capture rectangle.
		/// </overloads>
		/// <summary>Command to zoom to the capture rectangle.</summary>
		[CommandMethod(TBPLOTCAPTUREZOOMTO)]
		public void ZoomToCapture()
		{
			ZoomToCaptureRectangle();
		}

		#region Utilities

		/// <summary>Zoom the display to the capture rectangle for the current active 
		/// document.</summary>
		internal static void ZoomToCaptureRectangle()
		{
			PltCaptureRectangle captureRectangle;
			if (!GetDocumentCaptureRect(out captureRectangle))
				return;

			try
			{
				Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
				Editor ed = doc.Editor;
				using(ViewTableRecord view = ed.GetCurrentView())
				{
					// Get capture rect info
					double capRectWidth, capRectHeight;
					Point2d capRectCenter;
					Autodesk.AutoCAD.DatabaseServices.TransactionManager tm = doc.TransactionManager;
					using(Transaction trans = tm.StartTransaction())
					{
						PltMgCaptureRectangle mgRect =
                            (PltMgCaptureRectangle)tm.GetObject(captureRectangle.ObjectId, OpenMode.ForRead);
						capRectCenter = mgRect.CenterPoint;
						capRectHeight = mgRect.ModelHeight;
						capRectWidth = mgRect.ModelWidth;

						trans.Commit();
					}

					// Set the width and height so that it includes the capture rect and is
					// constrained by the window aspect.
					//
					// First pick the largest dimension, then calculate the requested aspect
					// based on the active window aspect.
					if (capRectHeight > capRectWidth)
					{
						// Dividing by .5 doubles the larger side. The other side follows the
						// view's aspect. For example, a 40 x 100 rectangle in an 800 x 400 view
						// becomes 200 high and 400 wide.
						capRectHeight = capRectHeight / .5;
						capRectWidth = capRectHeight * (view.Width / view.Height);
					}
					else
					{
						capRectWidth = capRectWidth / .5;
						capRectHeight = capRectWidth / (view.Width / view.Height);
					}

					// Set the width and height to capture rect times 2 (so that it encapsulates
					// the capture rect).
					view.Width = capRectWidth;
					view.Height = capRectHeight;

					// Calc the required transformation matrix to get from world coordinates to
					// the viewport (points are in world coordinates when we get them from mg)
					Matrix3d ecsToWorld = Matrix3d.PlaneToWorld(view.ViewDirection);
					// The view center must be in view coordinates. This builds view-to-world from
					// the view direction, target and twist, and the next step inverts it.
					ecsToWorld = Matrix3d.Displacement(view.Target - Point3d.Origin) * ecsToWorld;
					ecsToWorld = Matrix3d.Rotation(-view.ViewTwist, view.ViewDirection, view.Target) * ecsToWorld;
					// Inverse to get points into the canvas (viewport) ECS
					ecsToWorld = ecsToWorld.Inverse();
					// Get the transformed center
					Point3d transformedCenter = new Point3d(
						capRectCenter.X, capRectCenter.Y, 0)
						.TransformBy(ecsToWorld);

					// Now set the center point.
					view.CenterPoint = new Point2d(transformedCenter.X, transformedCenter.Y);

					// Apply the new view
					ed.SetCurrentView(view);
				}
			}
			catch(Autodesk.AutoCAD.Runtime.Exception)
			{
				// Can't do much about it from here -- eat the exception.
			}
		}

		/// <summary>Send the specified command to the current active document in AutoCAD.</summary>
		/// <param name="commandName">The command name to send, in uppercase, prefixed by an 
		/// underscore for intl compatibility.</param>
		/// <param name="forceAsyncCall">If true, it forces an asynchronous call to ensure 
		/// safety when calling from an event handler that's at significant risk of 
		/// affecting AutoCAD's internal state.  If false, it calls synchronously.</param>
		internal static void SendCaptureCommand(string commandName, bool forceAsyncCall)
		{
			// The trailing newline makes AutoCAD run the command instead of leaving it typed at
			// the prompt.
			SendCaptureCommandString(commandName + "\n", forceAsyncCall);
		}

		/// <summary>Send the specified command to the current active document in AutoCAD.</summary>
		/// <param name="commandString">The command string to send -- must end with '\n'.</param>
		/// <param name="forceAsyncCall">If true, it forces an asynchronous call to ensure 
		/// safety when calling from an event handler that's at significant risk of 
		/// affecting AutoCAD's internal state.  If false, it calls synchronously.</param>
		internal static void SendCaptureCommandString(string commandString, bool forceAsyncCall)
		{
			ExecuteInApplicationContextCallback callback =
				delegate(object userParameter)
				{
					try
					{
						Application.DocumentManager.MdiActiveDocument.SendStringToExecute(
							commandString,
							true, // activate document window
							false, // no echo to command window
							false); // no command filtering
					}
					catch(Autodesk.AutoCAD.Runtime.Exception)
					{
						// Not much more that we can do about this
					}
				};

			// The asynchronous path queues the command in the application context instead of
			// running it inside the calling event.
			if(forceAsyncCall)
				Application.DocumentManager.ExecuteInApplicationContext(callback, null);
			else
				callback(null);
		}

		/// <summary>Set the capture entities and parents to top of the current drawing's
		/// draw order.</summary>
		/// <param name="mgCaptureRectangle">The capture rectangle, or null to use the
		/// active one.</param>
		/// <returns>True if successful, false if not (typically means not much we can do
		/// about it).</returns>
		internal static bool SetCaptureEntitiesTopMost([CanBeNull] PltMgCaptureRectangle mgCaptureRectangle)
		{
			ObjectId capRectId;
			if(null == mgCaptureRectangle)
			{
				// Get the capture rect
				PltCaptureRectangle captureRectangle;
				if(!GetDocumentCaptureRect(out captureRectangle))
					return false;
				capRectId = captureRectangle.ObjectId;
			}
			else
			{
				capRectId = mgCaptureRectangle.ObjectId;
			}

			Document doc = Application.DocumentManager.MdiActiveDocument;
			Database database = doc.Database;
			// The original undo state is kept so that the finally block turns recording back on
			// only if it was on before.
			bool? origUndoEnabled = database.UndoRecording;
			try
			{
				// no-op for no change
				if(origUndoEnabled == true)
					database.DisableUndoRecording(true);

				// Start a transaction unless one is already running.
				Autodesk.AutoCAD.DatabaseServices.TransactionManager tm = doc.TransactionManager;
					
				Transaction trans = null;
				// When an outer transaction is running, objects are opened in it and it is left
				// uncommitted here.
				if(null == tm.TopTransaction)
					trans = tm.StartTransaction();

				try
				{
					// Get the capture rect object id into a collection
					ObjectIdCollection idColl = new ObjectIdCollection();
					idColl.Add(capRectId);

					// Get the draw order table from the model space block record
					BlockTable blockTable = (BlockTable) tm.GetObject(database.BlockTableId, OpenMode.ForRead);
					BlockTableRecord modelSpace = (BlockTableRecord) tm.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForRead);
					DrawOrderTable drawOrderTable = (DrawOrderTable) tm.GetObject(modelSpace.DrawOrderTableId, OpenMode.ForWrite);

					// Move it to the top
					drawOrderTable.MoveToTop(idColl);

					if(null != trans)
						trans.Commit();
					// After a commit, trans is cleared, so the finally block disposes only a
					// transaction that was not committed, which rolls it back.
					trans = null;
				}
				finally
				{
					if(null != trans)
						trans.Dispose();
				}

				return true;
			}
			catch(Autodesk.AutoCAD.Runtime.Exception)
			{
				// Not much more that we can do about this
				return false;
			}
			finally
			{
				// Undo recording is turned back on on every path, including failures.
				if(origUndoEnabled.HasValue && origUndoEnabled.Value)
					database.DisableUndoRecording(false);
			}
		}

		/// <summary>Get the <see cref="PltCaptureRectangle"/> associated with the 
		/// current active document.</summary>
		/// <param name="captureRectangle">[out] The PltCaptureRectangle.</param>
		/// <returns>True if successful, false in all other cases.</returns>
		internal static bool GetDocumentCaptureRect(out PltCaptureRectangle captureRectangle)
		{
			captureRectangle = null;
			// Get ref to doc for tm
			Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
			if(null == doc)
				return false;

			// Get the active capture rect
			PltCaptureRectangleController controller = PltCaptureRectangleController.Instance;
			PltCaptureRectangle activeCaptureRectangle = controller.Current;
			// No capture rectangle is active.
			if(null == activeCaptureRectangle)
				return false;

			// Only available in model space.
			if(!doc.Database.TileMode)
				return false;

			if(!activeCaptureRectangle.IsAccessibleState)
				return false;

			// The active rectangle may belong to another open drawing. It is used only when it
			// belongs to the active one.
			if(activeCaptureRectangle.AcadDocument != doc)
				return false;

			captureRectangle = activeCaptureRectangle;
			return true;
		}

		#endregion // Utilities
	}
}
