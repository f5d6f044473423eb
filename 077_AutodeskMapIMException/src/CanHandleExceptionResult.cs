/*
 * Accumulates Response flags for an exception, plus messages keyed by flag groups and stored
 * either as strings or as Func<string> callbacks. MergeWith adds only flags not yet set, so the
 * first message recorded for a flag is the one GetMessageFor returns. ParallelMergeWith combines
 * results from sibling exceptions.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Exception
{
  public class CanHandleExceptionResult
  {
    private Response response;
    /// <summary>
    /// Stays null until a merge carries a message, then grows by one entry for each such merge.
    /// </summary>
    private KeyValuePair<Response, object>[] messages;

    public Response Response
    {
      get { return response; }
      internal set { response = value; }
    }

    [CanBeNull]
    public string GetMessageFor(Response flag)
    {
      int index;

      var message = this.InternalGetMessageFor(flag, out index);
      string ret;
      // A callback runs on first request and its string is written back to the same slot, so later
      // calls reuse it. Index is -1 only when message is null, which takes the other branch.
      if (message is Func<string> getMessage)
      {
        ret = getMessage();
        messages[index] = new KeyValuePair<Response, object>(messages[index].Key, ret);
      }
      else
      {
        ret = (string) message;
      }

      return ret;
    }

    object InternalGetMessageFor(Response flag, out int index)
    {
      if (messages != null)
      {
        for (var i = 0; i < messages.Length; i++)
        {
          var response = messages[i].Key;
          if (@response.Test(flag))
          {
            index = i;
            return messages[i].Value;
          }
        }
      }

      index = -1;
      return null;
    }

    [DelegationMethod]
    public void MergeWith(Response newResponse, string message)
    {
      // Already-set bits are masked off: with A set and A|B merged, only B is recorded with this
      // message. If nothing is new, nothing changes.
      this.InternalMerge(newResponse & ~this.response, message);
    }

    [DelegationMethod]
    public void MergeWith(Response newResponse, Func<string> getMessage)
    {
      this.InternalMerge(newResponse & ~this.response, getMessage);
    }

    public void MergeWith(CanHandleExceptionResult result)
    {
      var flags = result.Response & ~this.response;
      if (flags != Response.None)
      {
        // Only runs when the other result adds a new flag; a result with flags but no messages
        // has a null messages field, so only its flags are merged.
        for (var i = 0; result.messages != null && i < result.messages.Length; i++)
        {
          this.InternalMerge(result.messages[i].Key & ~this.response, result.messages[i].Value);
        }

        // Adds the new flags that none of the other result's message entries carried.
        this.InternalMerge(flags & ~this.response, null);
      }
    }

    void InternalMerge(Response newResponse, object message)
    {
      if (newResponse == Response.None)
      {
        return;
      }

      var newEntry = new KeyValuePair<Response, object>(newResponse, message);
      if (message != null)
      {
        if (messages == null)
        {
          this.messages = new[] {newEntry};
        }
        else
        {
          var i = this.messages.Length;
          var newMessages = new KeyValuePair<Response, object>[messages.Length + 1];
          this.messages.CopyTo(newMessages, 0);
          newMessages[i] = newEntry;
          this.messages = newMessages;
        }
      }

      this.response |= newResponse;
    }

    internal void ParallelMergeWith(CanHandleExceptionResult result)
    {
      // A flag is added only if the other side holds it or holds a flag whose Extend implies it.
      // For example, this AbortAction with other CloseWorkspace adds CloseWorkspace, since
      // AbortAction extends to it.
      var diff = ((this.response & result.Response.Extend()) | (result.Response & this.response.Extend())) &
                 ~this.response;
      foreach (var flags in diff.Split())
      {
        this.InternalMerge(flags, result.InternalGetMessageFor(flags, out _));
      }
    }
  }
}
