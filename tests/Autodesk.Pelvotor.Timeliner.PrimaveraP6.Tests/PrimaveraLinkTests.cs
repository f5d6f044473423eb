/*
 * Tests the schedule-link plug-in as the host meets it and piece by piece. TimelinerHost loads the
 * plug-in assembly, creates its one link and passes itself in through InitPlugin. The other tests
 * use the provider's static Provider and tables directly and build projects, a connection and a
 * login dialog. They reach ActivityPrimaveraP6, SetUDFValue and ParseUDFObject by reflection, so
 * renaming those breaks the tests only at run time.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Pelvotor.Timeliner.Api;
using Primavera.Ws.P6.Activity;
using Primavera.Ws.P6.Code;
using PelvotorTimeLiner;
using Xunit;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6.Tests
{
    public class PrimaveraLinkTests
    {
        [Fact]
        public void HostFindsAndStartsTheLink()
        {
            // LoadLinks loads the plug-in from the test output folder and creates every exported
            // concrete class that implements InwTimeLinerImpl, is COM-visible and carries a
            // ProgId. It then calls InitPlugin with the host on each.
            InwTimeLinerImpl[] links = new TimelinerHost().LoadLinks(TimelinerHost.PluginFile);

            InwTimeLinerImpl link = Assert.Single(links);
            Assert.True(link.IsValid());
            Assert.Equal(nwETLIdentifierType.nwETLUserTextEntry, link.IdentifierType);
            // The host reports MainWindow through GetMainWindow, and the same value shows up as
            // the shared provider's parent window handle, so InitPlugin carried the host window
            // through.
            Assert.Equal((IntPtr)TimelinerHost.MainWindow, ProjectProviderPrimaveraP6.Provider.ParentWindow.Handle);
        }

        [Fact]
        public void ProviderPairsActivityDatesWithTheirSpecifiedFlags()
        {
            // Each entry pairs an activity field's reflected value property with its Specified
            // property; Name has no key at all.
            var pairs = ProjectProviderPrimaveraP6.ActivityPropertyPairs;

            Assert.Equal("StartDateSpecified", pairs[ActivityFieldType.StartDate].specifiedProperty.Name);
            Assert.Equal("FinishDate", pairs[ActivityFieldType.FinishDate].valueProperty.Name);
            Assert.False(pairs.ContainsKey(ActivityFieldType.Name));
        }

        [Fact]
        public void ProjectExposesTheProviderFieldsOneBasedToTheHost()
        {
            var project = new ProxyPrimaveraP6WSProject(new ProjectPrimaveraP6(ProjectProviderPrimaveraP6.Provider));

            Assert.Equal(ProjectProviderPrimaveraP6.Provider.DefaultFields.Count, project.FieldCount);
            Assert.Equal("Name", project.fieldid(1));
            Assert.Equal(string.Empty, project.Identifier);
        }

        [Fact]
        public void ProjectKeepsItsIdFieldsWhenGivenEmptyNames()
        {
            var project = new ProxyPrimaveraP6WSProject(new ProjectPrimaveraP6(ProjectProviderPrimaveraP6.Provider));

            // An empty StartFieldID is ignored and the default StartDate stays, whereas
            // BaseStartFieldID takes the empty value.
            project.StartFieldID = "";
            project.BaseStartFieldID = "";

            Assert.Equal("StartDate", project.StartFieldID);
            Assert.Equal("", project.BaseStartFieldID);
        }

        [Fact]
        public void LoginToAnUnreachableServerLeavesTheConnectionLoggedOut()
        {
            var connection = new P6Connection("localhost", 8080, false, "user", "secret");

            // CompletionException is read right after BeginLogin returns, so the attempt has ended
            // by then and its WebException is stored instead of thrown. Without a login,
            // BeginEnumerateProjects returns false.
            connection.BeginLogin();

            Assert.IsType<WebException>(connection.CompletionException);
            Assert.False(connection.IsLoggedIn);
            Assert.False(connection.BeginEnumerateProjects());
        }

        [Fact]
        public void AUserFieldValueOfAnUnknownTypeIsImportedEmpty()
        {
            // The activity class is found by name and created through reflection from an activity
            // with ObjectId 7 and an empty field list.
            Type activityType = typeof(ProjectPrimaveraP6).Assembly.GetType("Autodesk.Pelvotor.Timeliner.PrimaveraP6.ActivityPrimaveraP6");
            object activity = Activator.CreateInstance(activityType,
                new Activity { ObjectId = 7, WBSObjectId = 1 }, new List<BaseProjectField>());

            // The value names UDF type 42, which the empty type dictionary does not hold, and
            // ForeignObjectId 7, which matches the activity.
            activityType.GetMethod("SetUDFValue").Invoke(activity, new object[]
            {
                new UDFValue { UDFTypeObjectId = 42, ForeignObjectId = 7, Text = "x" },
                new Dictionary<int, UDFType>(),
            });

            Assert.Equal(string.Empty, ((BaseProjectActivity)activity)["42"]);
        }

        [Fact]
        public void NumberUserFieldsAreDeclaredAsNumbers()
        {
            var udf = new UDFType { ObjectId = 42, Title = "Weight", DataType = UDFTypeDataType.Number };
            object[] args = { udf, null, null, null };

            // Reflection copies the method's out values back into args, so args[1] receives the
            // CLR type and args[2] the field use.
            typeof(ProjectPrimaveraP6).GetMethod("ParseUDFObject", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);

            Assert.Equal(typeof(double), args[1]);
            Assert.Equal(FieldUse.Number, args[2]);
        }

        /// <summary>
        /// A saved link is colon-separated: a prefix, then server, port, SSL flag and further
        /// parts. A non-numeric port or a different prefix leaves every value at its default: empty
        /// server, port 8080 and SSL off.
        /// </summary>
        [Theory]
        [InlineData("PrimaveraP6WS:p6.example:8443:True:guid:12", "p6.example", 8443, true)]
        [InlineData("PrimaveraP6WS:p6.example:port:True:guid:12", "", 8080, false)]
        [InlineData("Other:p6.example:8443:True:guid:12", "", 8080, false)]
        public void LoginDialogTakesTheServerFromASavedLink(string link, string server, int port, bool ssl)
        {
            using (var dialog = new LoginDialog(link))
            {
                Assert.Equal(server, dialog.ServerAddress);
                Assert.Equal(port, dialog.ServerPort);
                Assert.Equal(ssl, dialog.UseSLL);
            }
        }
    }
}
