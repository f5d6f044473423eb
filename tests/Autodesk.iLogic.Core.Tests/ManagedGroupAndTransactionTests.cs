/*
 * Covers three helpers. GetManageGroups is private and static, so it is reached by reflection; it
 * must still read a group from rule text that ends inside a BeginManage call. After EndTxn, a
 * later AbortTxn must not reach the host transaction. While TriggeredAction.Run listens to client
 * operations, it must answer operations raised by others with kEventNotHandled. Host objects are
 * HostObject.Create stubs whose callback receives each member name ("get_X" for getters, "add_X"
 * for event subscriptions) and its arguments.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Inventor;
using iLogic;
using iLogic.Utility;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    // The group names a rule's text declares for its managed items, the transactions that the
    // rule functions start and end, and the client operation that runs an action on the host.
    public class ManagedGroupAndTransactionTests
    {
        [Theory]
        [InlineData("Frame.BeginManage", "")]
        [InlineData("Frame.BeginManage(\"Bolts\"", null)]
        public void UnfinishedBeginManageAtTheEndOfTheRuleIsRead(string ruleText, string group)
        {
            // The method is non-public and static, so it is invoked with a null target.
            var names = (HashSet<string>)typeof(ManagedGroupEditing)
                .GetMethod("GetManageGroups", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { ruleText });

            // A null group means no name is expected. A bare "Frame.BeginManage" yields one empty
            // group name. An open parenthesis with an unclosed quoted name yields none.
            Assert.Equal(group == null ? new string[0] : new[] { group }, names.ToArray());
        }

        [Fact]
        public void EndedTransactionIsNotAbortedAfterwards()
        {
            var calls = new List<string>();
            // Every member the code calls on the transaction is recorded by name, and each returns
            // null.
            Transaction txn = HostObject.Create<Transaction>((name, args) => { calls.Add(name); return null; });

            TransactionUtil.EndTxn(ref txn);
            TransactionUtil.AbortTxn(ref txn);

            // Only "End" is recorded, so the abort after the end made no call on the host
            // transaction.
            Assert.Equal(new[] { "End" }, calls);
        }

        [Fact]
        public void TriggeredActionLeavesOtherClientOperationsUnhandled()
        {
            ClientOperationEventsSink_OnClientOperationEventHandler handlers = null;
            var codes = new List<HandlingCodeEnum>();
            ClientOperationEvents operations = HostObject.Create<ClientOperationEvents>((name, args) =>
            {
                // Subscriptions made by TriggeredAction are collected here, so they can be raised
                // by hand while the operation runs.
                if (name == "add_OnClientOperation")
                    handlers += (ClientOperationEventsSink_OnClientOperationEventHandler)args[0];
                else if (name == "RunClientOperation")
                {
                    // Another add-in's operation runs while the action's operation is listened to.
                    handlers("OtherAddIn", "Export", EventTimingEnum.kBefore, null, out HandlingCodeEnum code);
                    // The handler's out code is what TriggeredAction answered for the operation
                    // that is not its own.
                    codes.Add(code);
                }
                return null;
            });
            // The server stub returns the operations object for any member asked of it.
            var server = HostObject.Create<InventorServerObject>((name, args) => operations);

            new TriggeredAction().Run(server, () => { });

            // Assert.Single also checks that exactly one foreign operation was raised.
            Assert.Equal(HandlingCodeEnum.kEventNotHandled, Assert.Single(codes));
        }
    }
}
