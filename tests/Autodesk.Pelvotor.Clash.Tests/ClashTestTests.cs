/*
 * Checks ClashTest settings and its IgnoreRules RuleCollection, using natively created tests and
 * rules wrapped with eWRAPPER ownership. The collection is tested for what it refuses: null,
 * disposed or eEXTERNAL rules, and out-of-range indices. It is also tested for its indexer
 * returning copies and for CreateCopy giving an independent collection.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Clash.Tests
{
    public unsafe class ClashTestTests
    {
        private static ClashTest NewTest()
        {
            return ClashTest.InternalCreator((IntPtr)NativeMethods.ClashTestNew(), NativeHandleOwnership.eWRAPPER, null);
        }

        private static Rule NewRule(string name)
        {
            return Rule.InternalCreator((IntPtr)NativeMethods.RuleNew(name), NativeHandleOwnership.eWRAPPER, null);
        }

        [Fact]
        public void ATestKeepsItsSettingsAndItsIgnoreRules()
        {
            var test = NewTest();
            test.Status = ClashTestStatus.New;
            test.Tolerance = 0.01;
            test.Priority = 2;
            test.CustomTestName = "ducts vs beams";
            test.MergeComposites = true;
            test.SimulationStep = 0.5;

            test.IgnoreRules.Add(NewRule("Items in same layer"));
            test.IgnoreRules.Add(NewRule("Items in same file"));
            test.IgnoreRules[1].IsEnabled = false;

            Assert.Equal(ClashTestStatus.New, test.Status);
            Assert.Equal(0.01, test.Tolerance);
            Assert.Equal(2, test.Priority);
            Assert.Equal("ducts vs beams", test.CustomTestName);
            Assert.True(test.MergeComposites);
            Assert.Equal(0.5, test.SimulationStep);
            // A test that has never run has no LastRun value.
            Assert.Null(test.LastRun);

            RuleCollection rules = test.IgnoreRules;
            Assert.Equal(2, rules.Count);
            Assert.Equal("Items in same file", rules[1].DisplayName);
            // The indexer gives a copy, so the rule in the test stays enabled.
            Assert.True(rules[1].IsEnabled);
            // IndexOf finds a separately built rule with the same name at index 1, so it matches
            // rules by value, not by reference. The first ignore rule reports IsImplemented as
            // false.
            Assert.Equal(1, rules.IndexOf(NewRule("Items in same file")));
            Assert.False(rules[0].IsImplemented);
        }

        [Fact]
        public void RuleCollectionsRefuseBadRulesAndCopyIndependently()
        {
            RuleCollection rules = NewTest().IgnoreRules;
            rules.Add(NewRule("a"));

            Assert.Throws<ArgumentNullException>(() => rules.Add(null));
            // The collection holds one rule at index 0, so index 1 is out of range.
            Assert.Throws<ArgumentOutOfRangeException>(() => rules[1]);
            var disposed = NewRule("gone");
            disposed.Dispose();
            Assert.Throws<ArgumentException>(() => rules.Add(disposed));
            // A read-only rule cannot be handed to the collection.
            Assert.Throws<ArgumentException>(() => rules.Add(Rule.InternalCreator((IntPtr)NativeMethods.RuleNew("b"), NativeHandleOwnership.eEXTERNAL, null)));

            // Clearing the original leaves one rule in the copy, so the copy is independent.
            // ValueEquals compares by content: a fresh rule named a equals the copied one, while
            // one named b does not.
            RuleCollection copy = rules.CreateCopy();
            rules.Clear();
            Assert.Empty(rules);
            Assert.Single(copy);
            Assert.Equal("a", copy[0].DisplayName);
            Assert.False(Rule.ValueEquals(copy[0], NewRule("b")));
            Assert.True(Rule.ValueEquals(copy[0], NewRule("a")));
        }
    }
}
