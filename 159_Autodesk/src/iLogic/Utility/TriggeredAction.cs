using System;
using Inventor;

namespace iLogic.Utility
{
	partial class TriggeredAction
	{
		Action action;
		private const string ClientId = "iLogic";
		private const string OperationName = "TriggeredAction";

		/// <summary>
		/// Reports every client operation as not handled, and runs the stored action only for the
		/// matching client and operation, and only before it executes.
		/// </summary>
		void OperationEvents_OnClientOperation(string clientId, string operationName, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
		{
			handlingCode = HandlingCodeEnum.kEventNotHandled;
			if (beforeOrAfter != EventTimingEnum.kBefore)
				return;
			if (clientId != ClientId || operationName != OperationName)
				return;
			// Reporting not handled lets the operation itself proceed after the action runs.
			handlingCode = HandlingCodeEnum.kEventNotHandled;
			action();
		}
	}
}
