/*
 * Dialog reporting the chosen Action; DidNotAskYet means no choice has been made yet.
 */
using System;
using System.Drawing.Imaging;

namespace Autodesk.Map.IM.Map
{
	internal enum Action
	{
		DidNotAskYet,
		LeaveExistingIntact,
		EraseExisting,
		AbortAction
	}

	internal interface IInsertEntitiesActionForm : IDisposable
	{
		Action WhatToDo { get; }
	}
}
