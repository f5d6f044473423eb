/*
 * Decides how an exception can be handled by walking it and its inner exceptions and collecting
 * Response flags into a CanHandleExceptionResult. For each exception in an array, before handlers,
 * ExaminingException subscribers, built-in type checks and after handlers run in that order
 * against a fresh result. Inner exceptions are then checked recursively and merged in serially,
 * while sibling results are combined with ParallelMergeWith. Also supplies the flag helpers Test,
 * Split and Extend. The two static events are shared by all callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Autodesk.Map.IM.Exception.Properties;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Exception
{
  public static class Extensions
  {
    /// <summary>
    /// Filled on first use of Logger, which happens only when a ThreadAbortException is examined.
    /// </summary>
    [CanBeNull] private static ILog logger;

    [NotNull]
    private static ILog Logger
    {
      get
      {
        if (logger == null)
        {
          logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        }

        return logger;
      }
    }

    public static bool Test(this Response response, Response flag)
    {
      if (flag == Response.None)
      {
        throw new ArgumentOutOfRangeException(nameof(flag), "The flag should not be None.");
      }

      // True only when every bit of flag is set; for example, AbortAction|LogoutUser tested for
      // LogoutUser is true.
      return (response & flag) == flag;
    }

    public static Response[] Split(this Response response)
    {
      var result = new List<Response>();
      var i = (ulong) response;
      while (i != 0)
      {
        // i & ~(i - 1) isolates the lowest set bit: for 0b1100, i - 1 is 0b1011, giving 0b0100.
        // The XOR then clears that bit, so flags come out lowest first, and None yields an empty
        // array.
        var curFlag = i & ~(i - 1);
        result.Add((Response) curFlag);
        i ^= curFlag;
      }

      return result.ToArray();
    }

    internal static Response Extend(this Response response)
    {
      var result = response;
      // The two checks chain: AbortAction adds CloseWorkspace, and the second check then sees it
      // and adds LogoutUser, so AbortAction alone becomes all three.
      if (result.Test(Response.AbortAction))
      {
        result |= Response.CloseWorkspace;
      }

      if (result.Test(Response.CloseWorkspace))
      {
        result |= Response.LogoutUser;
      }

      return result;
    }

    /// <summary>
    /// Returns null for a null handler. Otherwise it captures handler and context in an adapter and
    /// returns the adapter's method as a non-generic delegate.
    /// </summary>
    public static CanHandleException Fixed<T>([CanBeNull] this CanHandleException<T> handleException, T context)
    {
      if (handleException == null)
      {
        return null;
      }

      var transaction = new CanHandleExceptionTAsCanHandleException<T>(handleException, context);
      return transaction.CanHandleException;
    }

    static System.Exception[] GetInnerExceptionsToTest([NotNull] System.Exception ex)
    {
      if (ex == null)
      {
        throw new ArgumentNullException(nameof(ex));
      }

      // Starts from the type-specific inner list, then appends what GettingInnerExceptionToTest
      // subscribers return; PutExceptions skips entries already present by reference.
      var result = NoExceptions;
      if (ex is IndustryModelException)
      {
        PutExceptions(ref result, ((IndustryModelException) ex).InnerExceptionsToTest);
      }
      else if (ex is TargetInvocationException)
      {
        PutExceptions(ref result, ex.InnerException);
      }
      else if (ex is AggregateException)
      {
        PutExceptions(ref result, ((AggregateException) ex).InnerExceptions.ToArray());
      }

      var additionalExceptions = OnGetInnerExceptionsToTest(ex);
      PutExceptions(ref result, additionalExceptions);
      return result;
    }

    readonly static System.Exception[] NoExceptions = new System.Exception[0];

    public static event GetInnerExceptionsToTest GettingInnerExceptionToTest;

    private static System.Exception[] OnGetInnerExceptionsToTest(System.Exception ex)
    {
      if (GettingInnerExceptionToTest == null)
      {
        return NoExceptions;
      }

      var getExceptions = GettingInnerExceptionToTest.GetInvocationList();
      var result = NoExceptions;
      for (var i = 0; i < getExceptions.Length; i++)
      {
        var eachGetExceptions = getExceptions[i];
        var exceptions = ((GetInnerExceptionsToTest) eachGetExceptions)(ex);
        PutExceptions(ref result, exceptions);
      }

      // Returns null rather than an empty array when no subscriber contributed; PutExceptions
      // treats null like empty.
      return result == null || result.Length == 0 ? null : result;
    }

    private static void PutExceptions(ref System.Exception[] exceptions, params System.Exception[] newExceptions)
    {
      if (newExceptions == null || newExceptions.Length == 0)
      {
        return;
      }

      // When nothing is collected yet, the new array is adopted as is, with no null or duplicate
      // filtering.
      if (exceptions.Length == 0)
      {
        exceptions = newExceptions;
        return;
      }

      // dup counts the entries that will be appended: non-null ones not already present by
      // reference. Rejected entries are set to null in newExceptions itself.
      var dup = 0;
      for (var i = 0; i < newExceptions.Length; i++)
      {
        var ex = newExceptions[i];
        var allNotNull = ex != null;
        for (var j = 0; allNotNull && j < exceptions.Length; j++)
        {
          allNotNull = !object.ReferenceEquals(exceptions[j], ex);
        }

        if (allNotNull)
        {
          dup++;
        }
        else
        {
          newExceptions[i] = null;
        }
      }

      if (dup != 0)
      {
        // For example, existing [a, b] and new [b, c] give dup 1 and a result of [a, b, c].
        var result = new System.Exception[exceptions.Length + dup];

        exceptions.CopyTo(result, 0);
        var j = exceptions.Length;
        for (var i = 0; i < newExceptions.Length; i++)
        {
          var ex = newExceptions[i];
          if (ex != null)
          {
            result[j++] = ex;
          }
        }

        exceptions = result;
      }
    }

    [DelegationMethod]
    public static CanHandleExceptionResult CanHandleException([NotNull] this System.Exception ex)
    {
      if (ex == null)
      {
        throw new ArgumentNullException(nameof(ex));
      }

      return CanHandleException(new[] {ex}, null, null);
    }

    [DelegationMethod]
    public static CanHandleExceptionResult CanHandleException(
      [NotNull] this System.Exception[] exceptions, CanHandleException handlersBefore, CanHandleException handlersAfter)
    {
      return RecursiveCanHandleException(exceptions, handlersBefore, handlersAfter);
    }

    static CanHandleExceptionResult RecursiveCanHandleException(
      [NotNull] this System.Exception[] exceptions, CanHandleException handlersBefore, CanHandleException handlersAfter)
    {
      if (exceptions == null)
      {
        throw new ArgumentNullException(nameof(exceptions));
      }

      if (exceptions.Length == 0)
      {
        throw new ArgumentException("Array must not be empty.", nameof(exceptions));
      }

      // The first exception's result becomes the merged result, and later siblings are folded into
      // it with ParallelMergeWith.
      var mergedResult = default(CanHandleExceptionResult);
      for (var outerIndex = 0; outerIndex < exceptions.Length; outerIndex++)
      {
        var ex = exceptions[outerIndex];
        if (ex == null)
        {
          throw new ArgumentException("Items in array must not be null.", nameof(exceptions));
        }

        // Each exception gets a fresh result. The order of handlers matters because MergeWith
        // keeps the first message recorded for a flag.
        var result = new CanHandleExceptionResult();
        if (handlersBefore != null)
        {
          handlersBefore(ex, result);
        }

        var handler = ExaminingException;
        if (handler != null)
        {
          handler(ex, result);
        }

        StaticCanHandleException(ex, result);
        if (handlersAfter != null)
        {
          handlersAfter(ex, result);
        }

        var innerExceptions = GetInnerExceptionsToTest(ex);
        if (innerExceptions.Length != 0)
        {
          // Inner exceptions form their own sibling group, checked with the same handlers. Their
          // combined result is merged serially, adding only flags this exception lacks.
          var innerResult = RecursiveCanHandleException(innerExceptions, handlersBefore, handlersAfter);
          result.MergeWith(innerResult);
        }

        if (mergedResult == null)
        {
          mergedResult = result;
        }
        else
        {
          mergedResult.ParallelMergeWith(result);
        }
      }

      return mergedResult;
    }

    public static event CanHandleException ExaminingException;

    private static void StaticCanHandleException(System.Exception ex, CanHandleExceptionResult result)
    {
      var customCanHandle = false;
      if (ex is IndustryModelException industryModelException)
      {
        var fixedResponse = industryModelException.FixedResponse;
        // A FixedResponse takes over: the database and configuration checks below are skipped,
        // though the ThreadAbortException check still runs.
        if (fixedResponse != null)
        {
          customCanHandle = true;
          result.MergeWith(fixedResponse.Value, () => ex.Message);
        }
      }

      if (ex is IDatabaseOperationException && !customCanHandle)
      {
        result.MergeWith(
          Response.AbortAction,
          () => ex.Message);
      }

      if (ex is IConfigurationRelatedException && !customCanHandle)
      {
        result.MergeWith(
          Response.AbortAction,
          () => ex.Message);
      }

      if (ex is ThreadAbortException)
      {
        Logger.Debug(
          "\"" + ex.GetType().FullName +
          "\" should be handled separately. Normally a background thread should not catch it or re-throw it directly. This special exception will be caught by the .NET framework.",
          ex);
        // A thread abort adds AbortAction with a resource message, whether or not a FixedResponse
        // was applied.
        result.MergeWith(Response.AbortAction, Resources.AnOperationInABackgroundWorkerProcessHasBeenStopped);
      }
    }

    /// <summary>
    /// Holds a generic handler and its context, so its CanHandleException method matches the
    /// non-generic delegate and supplies the stored context on each call.
    /// </summary>
    private class CanHandleExceptionTAsCanHandleException<T>
    {
      private readonly CanHandleException<T> handler;
      private readonly T context;

      internal CanHandleExceptionTAsCanHandleException(CanHandleException<T> handler, T context)
      {
        this.handler = handler;
        this.context = context;
      }

      internal void CanHandleException(System.Exception ex, CanHandleExceptionResult result)
      {
        this.handler(ex, this.context, result);
      }
    }
  }
}
