/*
 * Checks the security scan of rule code while rule inspection is on. Start-up matches
 * RuleRunningTests, and in addition RuleInspectionEnabled is switched on and
 * AcceptedRules.BaseFolderPath points into a per-instance temporary folder. Dispose deletes that
 * folder, so grants stored by one test are not seen by the next. A rule using System.IO.File is
 * refused until a grant is stored for the rule and its source code id. An explicit compile only
 * reports what the scan found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.iLogic.Core.RuleProcessing;
using Autodesk.iLogic.Core.Security;
using Autodesk.iLogic.Exec;
using Autodesk.iLogic.Interfaces;
using Inventor;
using iLogic;
using iLogic.RuleStorage;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    /// <summary>
    /// The security scan of rule code while rule inspection is on: a rule that calls a member
    /// reaching outside the model is refused until its code is accepted, and an explicit compile
    /// reports what the scan found without refusing.
    /// </summary>
    [Collection("iLogicCentral")]
    public class RuleSecurityScanTests : IDisposable
    {
        /// <summary>
        /// A new Guid in "N" format, without dashes, gives each test instance its own folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "iLogicScan" + Guid.NewGuid().ToString("N"));
        private readonly HostEvents _events = new HostEvents();
        private readonly Dictionary<string, object> _store = new Dictionary<string, object>();
        private readonly PartDocument _part;
        private readonly ApplicationAddInServer _addIn;

        public RuleSecurityScanTests()
        {
            Parameter width = RuleParameterTests.NewParameter("Width", "ul", 3.0, _store);
            _part = Host.NewPart("/parts/Plate.ipt", _events, Host.WithReferenceKey(width));
            Application app = Host.NewDesktopApplication(_events);
            var site = HostObject.Create<ApplicationAddInSite>((name, args) =>
                name == "get_Application" ? app : throw new NotSupportedException(name));
            Type addInType = Type.GetType("Autodesk.iLogic.Core.iLogicAddIn, Autodesk.iLogic.Core", true);
            _addIn = (ApplicationAddInServer)Activator.CreateInstance(addInType);
            _addIn.Activate(site, true);
            iLogicCentral.Instance.CommonSettings.RuleInspectionEnabled = true;
            AcceptedRules.BaseFolderPath = Path.Combine(_folder, "Grants");
        }

        public void Dispose()
        {
            _addIn.Deactivate();
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        private RuleInDocument Add(string name, string text)
        {
            return DocumentRuleListUtil.AddRuleWithoutRunning(_part, name, text, "", new RuleOptions(), true);
        }

        [Fact]
        public void RuleCallingAFileMemberRunsOnlyOnceItsCodeIsAccepted()
        {
            var manager = new RuleRunManager(_part, iLogicCentral.Instance);
            Add("Safe", "Width = 5\r\n");
            RuleInDocument files = Add("Files", "If Not System.IO.File.Exists(\"/no/such/file\") Then Width = 7\r\n");

            Assert.Equal(0, manager.RunRule("Safe", null));
            Assert.Equal("5 ul", _store["Width.Expression"]);
            // The refused rule returns DisabledForSecurity and leaves Width at the 5 the earlier
            // rule set.
            Assert.Equal(RuleEvalStatus.DisabledForSecurity, manager.RunRule("Files", null));
            Assert.Equal("5 ul", _store["Width.Expression"]);

            // The grant covers this single rule and is tied to the id of its current text.
            AcceptedRules.StoreAcceptedScope(AcceptedScope.SingleRule, _part, RuleReference.CreateRuleReference(files),
                AppDomExec.SourceCodeId(files.RuleText));

            Assert.Equal(0, manager.RunRule("Files", null));
            // The file does not exist, so the accepted rule sets Width to 7.
            Assert.Equal("7 ul", _store["Width.Expression"]);
        }

        [Fact]
        public void ExplicitCompileReportsTheScanAndTheErrors()
        {
            RuleInDocument files = Add("Files", "System.IO.File.Delete(\"/no/such/file\")\r\n");
            RuleInDocument broken = Add("Broken", "Width = NoSuchThing(\r\n");

            CompileResult result = new ExplicitRuleCompiler(_part).CompileRule(files);
            Assert.Equal(0, result.ErrorCount);
            Assert.True(result.SecurityChecked);
            // The compile succeeds and the scan lists the flagged member by its full name.
            Assert.Equal(new[] { "System.IO.File.Delete" }, result.SecurityIssues.Cast<string>());

            result = new ExplicitRuleCompiler(_part).CompileRule(broken);
            Assert.True(result.ErrorCount > 0);
            // When compilation fails, the result does not claim the scan was done.
            Assert.False(result.SecurityChecked);
        }
    }
}
