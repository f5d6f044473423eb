/*
 * Tests of the rule log's level filtering, saving, entry and exit level mapping and the indenting
 * of rule messages. Each test gets its own temporary log folder. The tests share the
 * "iLogicCentral" xUnit collection, so they do not run in parallel with other classes in it that
 * touch the static LoggerFactory state. Dispose clears the factory's folder and deletes this one.
 * The third test builds a real iLogicCentral and drives RuleContextLogger in the order a rule run
 * would: group start, explicit run, rule entry, rule message, rule exit, context exit, group end.
 */
using System;
using System.IO;
using Autodesk.iLogic.Core.ForRuleCode;
using Autodesk.iLogic.Core.LogWrapper;
using Inventor;
using iLogic;
using iLogic.RuleStorage;
using Autodesk.iLogic.Interfaces;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    [Collection("iLogicCentral")]
    public class LogControlTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets a fresh folder name; the
        /// "N" format gives the GUID as 32 hex digits without dashes.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "iLogicLog" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Clears the folder on the shared LoggerFactory before the directory goes, so that
            // static state set by a test is not left pointing at a deleted path.
            LoggerFactory.SetLogFolder(null);
            // A test may fail before anything is written, so the folder may not exist; the delete
            // is recursive because the first test writes into a "saved" subfolder.
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        [Fact]
        public void TheLogKeepsMessagesAtOrAboveItsLevelAndCanBeSaved()
        {
            LogControl log = new LogControlImplementation(true);
            log.Folder = _folder;
            log.Level = LogLevel.kInfo;

            // The format arguments are applied, so this line reads "Mass is 12 kg" behind the
            // "INFO|iLogic| " prefix that the assertion below expects.
            log.Log(LogLevel.kInfo, "Mass is {0} kg", new object[] { 12 });
            // Debug is below the Info level set above, so this message must not reach the file.
            log.Log(LogLevel.kDebug, "hidden detail");
            log.Level = LogLevel.kOff;
            // With the level at kOff, even an error is dropped.
            log.Log(LogLevel.kError, "after switching off");
            string copy = Path.Combine(_folder, "saved", "copy.txt");
            // The "saved" subfolder is never created by the test, so reading the copy back depends
            // on SaveLogAs making the missing directory.
            log.SaveLogAs(copy);

            string text = File.ReadAllText(copy);
            Assert.Equal(_folder, log.Folder);
            Assert.Contains("INFO|iLogic| Mass is 12 kg", text);
            Assert.DoesNotContain("hidden detail", text);
            Assert.DoesNotContain("after switching off", text);
        }

        [Fact]
        public void RuleEntryMessagesFollowTheLogLevel()
        {
            // A trace entry and exit level under a debug log level is filtered out, so the NLog
            // level reported is Off.
            var log = new LogControlImplementation(true) { Level = LogLevel.kDebug, RuleEntryExitMessageLevel = LogLevel.kTrace };
            Assert.Equal(NLog.LogLevel.Off, log.GetRuleEntryExitMessageLevel());
            log.RuleEntryExitMessageLevel = LogLevel.kInfo;
            // Info is at or above Debug, so it maps straight to NLog's Info.
            Assert.Equal(NLog.LogLevel.Info, log.GetRuleEntryExitMessageLevel());
            // With no log folder set, SaveLogAs throws InvalidOperationException instead of
            // writing a copy.
            Assert.Throws<InvalidOperationException>(() => { LoggerFactory.SetLogFolder(null); log.SaveLogAs(Path.Combine(_folder, "x.txt")); });
        }

        [Fact]
        public void RuleCodeMessagesAreIndentedUnderTheRunningRule()
        {
            // The instance is not stored; only the side effects of constructing it are used by the
            // calls that follow.
            new iLogicCentral(Host.NewApplication(), new CommonSettingsImplementation(), null);
            Document doc = Host.NewDocument("/parts/Bracket.ipt", DocumentTypeEnum.kPartDocumentObject);
            RuleInDocument rule = DocumentRuleListUtil.AddRuleWithoutRunning(doc, "Size", "d0 = 1\r\n", "", new RuleOptions(), true);
            LogControlImplementation log = LoggerFactory.LogControl;
            log.Folder = _folder;
            log.Level = LogLevel.kTrace;
            log.RuleEntryExitMessageLevel = LogLevel.kInfo;
            // The "{0}" receives the group's run number, which is 1 for this first group, as the
            // expected first line shows.
            LoggerFactory.SeparatorLine = "--- run {0} ---";

            RuleContextLogger.StartRegisteredRuleGroup();
            RuleContextLogger.EnterExplicitRun(doc);
            RuleContextLogger.LogRuleEntry(rule, "Bracket.ipt");
            // The message is logged between entry and exit, so it appears with a leading tab under
            // the "Entering rule" line.
            new RuleLogger(doc).Info("Mass is {0} kg", 3);
            RuleContextLogger.LogRuleExit(rule, "Bracket.ipt");
            RuleContextLogger.ExitCurrentContext();
            RuleContextLogger.EndRegisteredRuleGroup();
            // SeparatorLine is static, so it is reset here and later tests do not get a separator
            // line.
            LoggerFactory.SeparatorLine = null;

            // The whole file is compared, so exactly these four lines may have been written during
            // the run.
            string[] lines = File.ReadAllLines(LoggerFactory.GetLogFilename());
            Assert.Equal(new[]
            {
                "INFO|iLogic| --- run 1 ---",
                "INFO|iLogic| Entering rule: Size (in Bracket.ipt)",
                "INFO|iLogic| \tMass is 3 kg",
                "INFO|iLogic| Exiting rule: Size (in Bracket.ipt)",
            }, lines);
        }
    }
}
