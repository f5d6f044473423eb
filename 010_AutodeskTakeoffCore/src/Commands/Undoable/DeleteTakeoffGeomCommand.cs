/*
 * Deletes markup geometry through an IGeometryProcessor as an undoable step. Execute and redo
 * delete the markups. Undo recreates them, sending auto-takeoff and custom markups to separate
 * processor calls, and then reapplies draw properties to those whose attributes had changed.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
	class DeleteTakeoffGeomCommand : AUndoableCommand
	{
		IGeometryProcessor mGeometryProcessor = null;
		IList<Markup> mMarkupNodes = null;
		/// <summary>
		/// Only the single-markup constructor sets this; the list constructor leaves it false.
		/// DoExecute passes its negation and Redo always passes true, so with deleteFromADR true
		/// the first delete and a redo pass different flags.
		/// </summary>
		bool mDeleteFromADR;

		#region constructors
		public DeleteTakeoffGeomCommand(IList<Markup> markupNodes, IGeometryProcessor geoProcessor)
		{
			mMarkupNodes = markupNodes;
			mGeometryProcessor = geoProcessor;
		}

		public DeleteTakeoffGeomCommand(Markup markupNode, IGeometryProcessor geoProcessor, bool deleteFromADR)
		{
			mMarkupNodes = new List<Markup>();
			mMarkupNodes.Add(markupNode);
			mGeometryProcessor = geoProcessor;
			mDeleteFromADR = deleteFromADR;
		}

		#endregion

		#region ACuiCommand Methods
		public override void DoExecute()
		{
			if (mMarkupNodes != null && mMarkupNodes.Count > 0)
			{
				mGeometryProcessor.DeleteGeometryData(mMarkupNodes, !mDeleteFromADR);
			}
		}

		public override void Undo()
		{
			IList<Markup> customMarkups = new List<Markup>();
			IList<Markup> autoMarkups = new List<Markup>();
			IList<IMarkup> modifiedGeoms = new List<IMarkup>();
			// Unlike DoExecute and Redo, Undo does not check mMarkupNodes; an empty list skips
			// every processor call below.
			foreach (Markup node in mMarkupNodes)
			{
				if (node.IsAutoTakeoff)
				{
					autoMarkups.Add(node);
				}
				else
				{
					customMarkups.Add(node);                   
				}

				// if modified attribute, record modified geoms.
				if (node.Property.IsColorChanged || node.Property.IsLockChanged || node.Property.IsVisibleChanged
					|| node.Property.IsSymbolSizeChanged || node.Property.IsSymbolTypeChanged || node.Property.IsLineWidthChanged
                    || node.Property.IsHatchChanged)
				{
					modifiedGeoms.Add(node);
				}
			}

			if (autoMarkups.Count > 0)
			{
				mGeometryProcessor.CreateAutoGeometryData(autoMarkups);
			}
			if (customMarkups.Count > 0)
			{
				// Custom markups are recreated with CreateGeometryData and a true flag, while
				// auto-takeoff ones use CreateAutoGeometryData.
				mGeometryProcessor.CreateGeometryData(customMarkups, true);
			}

			if (modifiedGeoms.Count > 0)
			{
				mGeometryProcessor.UpdateGeometryDrawProperties(modifiedGeoms);
			}
		}

		public override void Redo()
		{
			if (mMarkupNodes != null && mMarkupNodes.Count > 0)
			{
				mGeometryProcessor.DeleteGeometryData(mMarkupNodes, true);
			}
		}
		#endregion
	}
}
