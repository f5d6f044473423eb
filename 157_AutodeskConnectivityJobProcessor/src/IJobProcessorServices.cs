/*
 * Services given to a job: a Vault connection, an Inventor object, an error list and a settable
 * retry flag. Messages are logged at one of three levels or with an exception, and progress is
 * reported as a percentage.
 */
using System;
using System.Collections.Generic;
using Vault = Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;


namespace Autodesk.Connectivity.JobProcessor.Extensibility
{
	public enum MessageType : int
	{
		eVerbose = 0,
		eInformation = 1,
		eError = 2
	}

    public interface IJobProcessorServices
	{
		Vault.Connection Connection { get; }
		object InventorObject { get; }
		List<string> Errors { get; }
		bool AllowRetry { get; set; }
		void Log(string msg, MessageType type);
        void Log(Exception ex, string msg);
        void ReportProgress(int percentComplete);        
	}
}
