// Stands in for the host's current-issue tracker of the clash tool (LcClCurrentIssue, one for each
// document state) and its notifies, which part 008's LcClCurrentIssue wrapper calls. What the API
// does to it is kept for real: the current test and issue, the notifies that are told when either
// changes (not while updates are disabled), and the checks of a test (held by a clash element) and
// of an issue. The host's clash engine cannot be had: its tests hold no results, so no issue is
// ever found in the current test.
using System;
using System.Collections.Generic;

public unsafe partial struct LcClCurrentIssue
{
    public enum ValidateIssueResult { Valid, WrongType, NoCurrentTest, NotInElement, NotInTest }
}

internal sealed class CurrentIssueRecord
{
    internal IntPtr Test;
    internal IntPtr Issue;
    internal int Disabled;
    internal readonly List<IntPtr> Notifies = new List<IntPtr>();
}

internal sealed class CurrentIssueNotifyRecord
{
    internal Action<bool> IssueChanged;
    internal Action TestChanged;
}

public static unsafe partial class NativeMethods
{
    private static readonly Dictionary<IntPtr, IntPtr> s_currentIssues = new Dictionary<IntPtr, IntPtr>();

    /// <summary>The tracker of a document state, made on first use.</summary>
    public static LcClCurrentIssue* ClashCurrentIssueGetInstance(LcOpState* state)
    {
        lock (s_currentIssues)
        {
            IntPtr tracker;
            if (!s_currentIssues.TryGetValue((IntPtr)state, out tracker))
            {
                tracker = (IntPtr)NativeRecordStore<CurrentIssueRecord>.New(new CurrentIssueRecord());
                s_currentIssues[(IntPtr)state] = tracker;
            }
            return (LcClCurrentIssue*)tracker;
        }
    }

    /// <summary>A notify written in managed code: the tracker calls these back.</summary>
    public static LcClCurrentIssueNotify* ClashCurrentIssueNotifyNew(Action<bool> issueChanged, Action testChanged)
    {
        return (LcClCurrentIssueNotify*)NativeRecordStore<CurrentIssueNotifyRecord>.New(new CurrentIssueNotifyRecord { IssueChanged = issueChanged, TestChanged = testChanged });
    }
}

public static unsafe partial class Module1
{
    private static CurrentIssueRecord IssueOf(LcClCurrentIssue* tracker) { return NativeRecordStore<CurrentIssueRecord>.Of(tracker); }

    private static void TellNotifies(CurrentIssueRecord record, bool test, bool show)
    {
        if (record.Disabled > 0) return;
        foreach (IntPtr notify in record.Notifies.ToArray())
        {
            CurrentIssueNotifyRecord n = NativeRecordStore<CurrentIssueNotifyRecord>.Of((void*)notify);
            if (test) { if (n.TestChanged != null) n.TestChanged(); }
            else if (n.IssueChanged != null) n.IssueChanged(show);
        }
    }

    /// <summary>The number of custom clash tests the host's plug-ins registered: none here.</summary>
    public static int bov() { return 0; }

    public static void brg() { }
    public static void brf() { }
    public static bool bre() { return true; }
    public static void bra(LcClCurrentIssue* tracker) { }
    public static void bmo(LcClCurrentIssue* tracker) { }

    public static LcOpSavedItem* bqz(LcClCurrentIssue* tracker) { return (LcOpSavedItem*)IssueOf(tracker).Issue; }

    public static void bqy(LcClCurrentIssue* tracker, LcOpSavedItem* issue, int commentIndex, bool forceTakeCommentElement, bool show)
    {
        CurrentIssueRecord record = IssueOf(tracker);
        record.Issue = (IntPtr)issue;
        TellNotifies(record, false, show);
    }

    public static void bmm(LcClCurrentIssue* tracker)
    {
        CurrentIssueRecord record = IssueOf(tracker);
        if (record.Issue == IntPtr.Zero) return;
        record.Issue = IntPtr.Zero;
        TellNotifies(record, false, false);
    }

    public static LcOclClashTest* bqx(LcClCurrentIssue* tracker) { return (LcOclClashTest*)IssueOf(tracker).Test; }

    /// <summary>Setting another test clears the current issue, which belonged to the old test.</summary>
    public static void buj(LcClCurrentIssue* tracker, LcOclClashTest* test)
    {
        CurrentIssueRecord record = IssueOf(tracker);
        if (record.Test == (IntPtr)test) return;
        record.Test = (IntPtr)test;
        record.Issue = IntPtr.Zero;
        TellNotifies(record, true, false);
    }

    public static void bmn(LcClCurrentIssue* tracker) { buj(tracker, null); }

    public static void bqw(LcClCurrentIssue* tracker, LcClCurrentIssueNotify* notify)
    {
        if (notify != null && !IssueOf(tracker).Notifies.Contains((IntPtr)notify)) IssueOf(tracker).Notifies.Add((IntPtr)notify);
    }

    public static void bqv(LcClCurrentIssue* tracker, LcClCurrentIssueNotify* notify) { IssueOf(tracker).Notifies.Remove((IntPtr)notify); }

    public static void bqu(LcClCurrentIssue* tracker) { IssueOf(tracker).Disabled++; }

    public static void bqt(LcClCurrentIssue* tracker)
    {
        CurrentIssueRecord record = IssueOf(tracker);
        if (record.Disabled > 0) record.Disabled--;
    }

    public static bool bqs(LcClCurrentIssue* tracker) { return IssueOf(tracker).Issue == IntPtr.Zero; }

    public static LcClCurrentIssue.ValidateIssueResult bqr(LcClCurrentIssue* tracker, LcOpSavedItem* issue)
    {
        CurrentIssueRecord record = IssueOf(tracker);
        if (issue == null) return LcClCurrentIssue.ValidateIssueResult.WrongType;
        if (record.Test == IntPtr.Zero) return LcClCurrentIssue.ValidateIssueResult.NoCurrentTest;
        return LcClCurrentIssue.ValidateIssueResult.NotInTest;
    }

    public static bool bqq(LcClCurrentIssue* tracker)
    {
        IntPtr test = IssueOf(tracker).Test;
        return test == IntPtr.Zero || NativeFunctions.ClashElementHoldsTest((LcOclClashTest*)test);
    }

    /// <summary>A test may be current only while a clash element holds it.</summary>
    public static bool bqp(LcClCurrentIssue* tracker, LcOclClashTest* test) { return test != null && NativeFunctions.ClashElementHoldsTest(test); }
}
