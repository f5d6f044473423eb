/*
 * Checks that an exception built from a format string, a cause and format arguments fills the
 * arguments into its message and keeps the cause as its inner exception.
 */
using System;
using Autodesk.Map.IM.CommandRegistry.API;
using Xunit;

namespace Autodesk.Map.IM.CommandRegistry.API.Tests
{
    public class ExceptionMessageTests
    {
        [Fact]
        public void AnExceptionWithACauseAndParametersFormatsItsMessageAndKeepsTheCause()
        {
            var cause = new InvalidOperationException("no adapter");

            // The cause sits between the format and its arguments, so "Zoom" fills {0} and "Map"
            // fills {1}.
            var error = new NoCommandAdapterFoundException("Command {0} of {1} has no adapter", cause, "Zoom", "Map");

            Assert.Equal("Command Zoom of Map has no adapter", error.Message);
            Assert.Same(cause, error.InnerException);
        }
    }
}
