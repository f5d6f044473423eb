/*
 * Collapses the failures of one bulk database statement into a single message box. The constructor
 * feeds each error of the exception to AddException, which groups errors by their exact runtime
 * type and counts them. ShowMessage then writes one line per type.
 */
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Config;
using System;
using System.Collections.Generic;

internal class BulkExceptionHandler
{
    private List<BulkExceptionItem> exceptions;
    private Autodesk.Map.IM.Forms.Application application;
    
    internal BulkExceptionHandler(Autodesk.Map.IM.Forms.Application application, BulkStatementFailedException bulkException)
    {
        this.application = application;
        exceptions = new List<BulkExceptionItem>();
        for (int i = 0; i < bulkException.ErrorCount; i++)
        {
            Exception sysEx = bulkException[i].Value;
            AddException(sysEx);
        }
    }

    internal void AddException(Exception sysEx)
    {
        foreach (BulkExceptionItem ex in exceptions)
        {
            // Errors are grouped by exact runtime type, not by message. Two errors of one type
            // with different messages count as one, and only the first message is kept.
            if (ex.SysEx.GetType() == sysEx.GetType())
            {
                ex.countUp();
                return;
            }
        }

        exceptions.Add(new BulkExceptionItem(sysEx));
    }

    internal void ShowMessage()
    {
        string message = "";
        foreach (BulkExceptionItem ex in exceptions)
        {
            message += ex.SysEx.Message;
            // A count of 1 gets no suffix. For example, three errors of one type give "msg (3)".
            if (ex.Counter > 1)
            {
                message += string.Format(" ({0})", ex.Counter);
            }
            message += "\n";
        }
        application.MessageBox(message, ProductInfo.CurrentProductName);
    }
}

internal class BulkExceptionItem
{
    private Exception sysEx;
    private int counter;

    internal BulkExceptionItem(Exception sysEx)
    {
        this.sysEx = sysEx;
        counter = 1;
    }

    internal void countUp()
    {
        counter++;
    }

    internal Exception SysEx
    {
        get { return sysEx; }
    }

    internal int Counter
    {
        get { return counter; }
    }
}
