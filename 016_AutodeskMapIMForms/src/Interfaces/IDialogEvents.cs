using System;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Forms.Interfaces
{
	/// <summary>
	/// Interface Definition describing the events of an interactive
	/// synchronized map ~dash~ foam dialog
	/// </summary>
	internal interface IDialogEvents
	{
        /// <summary>
        /// The (ISMF ~dash~ FORM) PreLoad event
        /// </summary>
        event EventHandler PreLoad;

        /// <summary>
        /// The (ISMF ~dash~ FORM) PageLoad event
        /// </summary>
        event WebPageLoadEventHandler PageLoad;

        /// <summary>
        /// The Unload event
        /// </summary>
        event EventHandler Unload;

        /// <summary>
        /// The Opened event
        /// </summary>
        event EventHandler Opened;

        /// <summary>
        /// The Closing event
        /// </summary>
        event EventHandler Closing;

        /// <summary>
        /// The (ISMF ~dash~ FORM) InitMenu event
        /// </summary>
        event MenuEventHandler InitMenu;

        /// <summary>
        /// The (ISMF ~dash~ FORM) InitContextMenu event
        /// </summary>
        event MenuEventHandler InitContextMenu;

        event ToolBarEventHandler InitToolbar;

        /// <summary>
        /// The (ISMF ~dash~ FORM) InitComplete event
        /// </summary>
        event EventHandler InitComplete;

        /// <summary>
        /// The Requerying event
        /// </summary>
        event RecordFilteringEventHandler Requerying;

        /// <summary>
        /// The Requeried event
        /// </summary>
        event RecordFilteringEventHandler Requeried;

        /// <summary>
        /// The (ISMF ~dash~ FORM) ModeChanged event
        /// </summary>
        event EventHandler ModeChanged;

        /// <summary>
        /// The (ISMF ~dash~ FORM) ModeChanging event
        /// </summary>
        event EventHandler ModeChanging;

        /// <summary>
        /// The (ISMF ~dash~ FORM) RecordMoved event
        /// </summary>
        event RecordMovedEventHandler RecordMoved;

        /// <summary>
        /// The (ISMF ~dash~ FORM) RecordUpdating event
        /// </summary>
        event RecordModifyCancelEventHandler RecordUpdating;

        /// <summary>
        /// The (ISMF ~dash~ FORM) RecordUpdatingCanceled event
        /// </summary>
        event RecordModifyEventHandler RecordUpdatingCanceled;

        /// <summary>
        /// The (ISMF ~dash~ FORM) RecordUpdated event
        /// </summary>
        event RecordModifyEventHandler RecordUpdated;

        /// <summary>
        /// The (ISMF ~dash~ FORM) RecordGlobalUpdating event
        /// </summary>
        event CancelEventHandler RecordGlobalUpdating;

        /// <summary>
        /// The (ISMF ~dash~ FORM) RecordGlobalUpdatingCanceled event
        /// </summary>
        event EventHandler RecordGlobalUpdatingCanceled;

        /// <summary>
        /// The (ISMF ~dash~ FORM) RecordGlobalUpdated event
        /// </summary>
        event EventHandler RecordGlobalUpdated;

        /// <summary>
        /// The (ISMF ~dash~ FORM) RecordGlobalDeleting event
        /// </summary>
        event CancelEventHandler RecordGlobalDeleting;

        /// <summary>
        /// The (ISMF ~dash~ FORM) RecordGlobalDeletingCanceled event
        /// </summary>
        event EventHandler RecordGlobalDeletingCanceled;

        /// <summary>
        /// The (ISMF ~dash~ FORM) RecordGlobalDeleted event
        /// </summary>
        event EventHandler RecordGlobalDeleted;

        /// <summary>
        /// The (ISMF ~dash~ FORM) RecordDeleting event
        /// </summary>
        event RecordModifyCancelEventHandler RecordDeleting;

        /// <summary>
        /// The (ISMF ~dash~ FORM) RecordDeletingCanceled event
        /// </summary>
        event RecordModifyEventHandler RecordDeletingCanceled;


        /// <summary>
        /// The (ISMF ~dash~ FORM) RecordDeleted event
        /// </summary>
        event RecordModifyEventHandler RecordDeleted;

        /// <summary>
        /// The (ISMF ~dash~ FORM) RecordInserting event
        /// </summary>
        event RecordModifyCancelEventHandler RecordInserting;

        /// <summary>
        /// The (ISMF ~dash~ FORM) RecordInsertingCanceled event
        /// </summary>
        event RecordModifyEventHandler RecordInsertingCanceled;

        /// <summary>
        /// The (ISMF ~dash~ FORM) RecordInserted event
        /// </summary>
        event RecordModifyEventHandler RecordInserted;

        /// <summary>
        /// The (ISMF ~dash~ FORM) RecordCopied event
        /// </summary>
        event EventHandler RecordCopied;

        /// <summary>
        /// The (ISMF ~dash~ FORM) RecordPasting event
        /// </summary>
        event EventHandler RecordPasting;

        /// <summary>
        /// The (ISMF ~dash~ FORM) RecordPasted event
        /// </summary>
        event EventHandler RecordPasted;

        /// <summary>
        /// The (ISMF ~dash~ FORM) RecordChecking event
        /// </summary>
        event RecordCheckingEventHandler RecordChecking;

	}
}
