/*
 * Turns native document state notifications into Document callbacks. It watches the scene-set and
 * viewer parts, including their pre-write notices, plus the active-sheet event. For each part,
 * Notify maps a write-lock access to the "changing" callback and any other access to "changed".
 * NotifyEvent raises a changing notice for phases before the switch, and afterwards either a
 * sheet-id change or a reset.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Internal.ApiImplementation;

internal class DocumentWatcher : LcOpSwigStateWatcher
{
	private global::Autodesk.Pelvotor.Api.Document m_doc;

	public DocumentWatcher(global::Autodesk.Pelvotor.Api.Document doc)
	{
		m_doc = doc;
		bool success = false;
		try
		{
			BeginWatch(doc.State, LcOpStatePart.ePART_SCENE_SET | LcOpStatePart.ePART_VIEWER);
			// Pre-write watching is what delivers eACCESS_NOTIFY_WRITE_LOCK, which produces the
			// "changing" calls.
			AddPreWriteWatch(LcOpStatePart.ePART_SCENE_SET | LcOpStatePart.ePART_VIEWER);
			AddWatch((LcOpStateEvent)(object)doc.State.GetActiveSheetEvent());
			global::System.GC.KeepAlive(this);
			success = true;
		}
		finally
		{
			if (!success)
			{
				base.Dispose(true);
			}
		}
	}

	public override void Notify(LcOpStatePart parts, LcOpStateAccess access)
	{
		// Both parts can arrive in one call; each is handled, scene set first.
		if ((parts & LcOpStatePart.ePART_SCENE_SET) != 0)
		{
			if (access == LcOpStateAccess.eACCESS_NOTIFY_WRITE_LOCK)
			{
				m_doc.OnSceneSetChanging();
			}
			else
			{
				m_doc.OnSceneSetChanged();
			}
		}
		if ((parts & LcOpStatePart.ePART_VIEWER) != 0)
		{
			if (access == LcOpStateAccess.eACCESS_NOTIFY_WRITE_LOCK)
			{
				m_doc.OnViewerChanging();
			}
			else
			{
				m_doc.OnViewerChanged();
			}
		}
		global::System.GC.KeepAlive(this);
	}

    public override void NotifyEvent(LcOpStateEvent evnt, LcOpStateAccess access)
	{
		LcOpActiveSheetEvent sheet = (LcOpActiveSheetEvent)(object)evnt;
		// Every phase other than eAFTER_CHANGE is treated as changing.
		if (sheet.GetPhase() == LcOpActiveSheetEventPhase.eAFTER_CHANGE)
		{
			string oldSheet = sheet.GetOldSheetId();
			string newSheet = sheet.GetNewSheetId();
			// Both ids must be non-null and non-empty; if either is null or "", a reset is raised
			// instead.
			if (oldSheet != null && oldSheet != string.Empty && newSheet != null && newSheet != string.Empty)
			{
				m_doc.DocumentInfo.RaiseChangedCurrentSheetId(oldSheet, newSheet);
			}
			else
			{
				m_doc.DocumentInfo.RaiseChangedReset();
			}
		}
		else
		{
			m_doc.DocumentInfo.RaiseChanging();
		}
		global::System.GC.KeepAlive(this);
	}
}
