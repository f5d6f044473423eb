/*
 * Checks how DetailedWaringDialog shows an exception chain. It reads private controls through
 * reflection and calls the private link handler that reveals the details panel.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Site.UI;
using Xunit;

namespace Autodesk.MisaLor.Studio.Site.UI.Tests
{
    public class ErrorDetailsTests
    {
        /// <summary>
        /// Reads a private instance field by name. A renamed field makes GetField return null, so
        /// the test then fails with a NullReferenceException.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        [Fact]
        public void TheErrorDialogListsTheErrorAndItsCausesOutermostFirstBehindMoreInformation()
        {
            Exception error = new InvalidOperationException("site refused", new ApplicationException("session expired", new TimeoutException("no answer")));
            using (DetailedWaringDialog dialog = new DetailedWaringDialog())
            {
                dialog.Message = "Cannot connect.";
                dialog.UnKnownError = error;
                dialog.Show();

                // The details text must begin with the outermost message, and each inner cause
                // follows its outer one after a Caused by: line.
                string details = Field<TextBox>(dialog, "txbDetailMessage").Text;
                int outer = details.IndexOf("site refused");
                int middle = details.IndexOf("Caused by:\r\nsession expired");
                int inner = details.LastIndexOf("Caused by:\r\nno answer");
                Assert.True(outer == 0 && middle > outer && inner > middle, details);

                Panel more = Field<Panel>(dialog, "panelMoreInfo");
                // The details panel starts hidden. Calling the link handler with null sender and
                // args must show it and make the dialog taller.
                Assert.False(more.Visible);
                int height = dialog.Height;
                typeof(DetailedWaringDialog).GetMethod("linkLabelMoreInformation_LinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(dialog, new object[] { null, null });
                Assert.True(more.Visible);
                Assert.True(dialog.Height > height);
            }
        }
    }
}
