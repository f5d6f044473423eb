/*
 * Tests the log4net setup in two ways. One test configures logging with a product name and
 * captures console output, checking that an info event is written as log4IM XML carrying the
 * product and that a debug event is filtered out. The other formats a hand-built event straight
 * through CallContextLayout, with a session value placed in the remoting call context, and checks
 * the attributes and data elements it writes.
 */
using System;
using System.IO;
using System.Runtime.Remoting.Messaging;
using Autodesk.Map.IM.Logging;
using log4net;
using log4net.Core;
using Xunit;

namespace Autodesk.Map.IM.Logging.Tests
{
    public class LoggingTests
    {
        [Fact]
        public void ConfigureReadsTheShippedConfigurationAndEventsCarryTheProduct()
        {
            // The current directory is recorded first, because Configure must leave it as it found
            // it.
            string directory = Environment.CurrentDirectory;
            Log4Net.Configure("Map 3D Editor");

            Assert.Equal(directory, Environment.CurrentDirectory);
            Assert.True(LogManager.GetRepository().Configured);
            var output = new StringWriter();
            TextWriter console = Console.Out;
            // The console is redirected only around the two log calls and restored in finally, so
            // a failure cannot leave later tests writing into this StringWriter.
            Console.SetOut(output);
            try
            {
                LogManager.GetLogger("Start").Info("started");
                LogManager.GetLogger("Start").Debug("below the configured level");
            }
            finally
            {
                Console.SetOut(console);
            }

            string xml = output.ToString();
            Assert.Contains("<log4IM:event logger=\"Start\"", xml);
            Assert.Contains("level=\"INFO\"", xml);
            Assert.Contains("<log4IM:message>started</log4IM:message>", xml);
            Assert.Contains("<log4IM:data name=\"PRODUCT\" value=\"Map 3D Editor\" />", xml);
            // The debug message is missing because the shipped configuration's level sits above
            // Debug.
            Assert.DoesNotContain("below the configured level", xml);
        }

        [Fact]
        public void TheLayoutWritesSessionUserExceptionAndLocation()
        {
            // The timestamp is one and a half seconds after the Unix epoch, and the layout writes
            // it as 1500 milliseconds.
            var data = new LoggingEventData
            {
                LoggerName = "L", Level = Level.Error, Message = "failed", UserName = "anna", Domain = "app.exe",
                TimeStampUtc = new DateTime(1970, 1, 1, 0, 0, 1, 500, DateTimeKind.Utc),
                ExceptionString = "boom", Properties = new log4net.Util.PropertiesDictionary(),
            };
            var loggingEvent = new LoggingEvent(null, LogManager.GetRepository(), data);
            var output = new StringWriter();
            // The session slot is freed in finally so its value does not carry over to other tests
            // on the same thread.
            CallContext.SetData("SESSION", "s-7");
            try
            {
                new CallContextLayout(true).Format(output, loggingEvent);
            }
            finally
            {
                CallContext.FreeNamedDataSlot("SESSION");
            }

            string xml = output.ToString();
            Assert.Contains("timestamp=\"1500\"", xml);
            Assert.Contains("<log4IM:data name=\"SESSION\" value=\"s-7\" />", xml);
            Assert.Contains("<log4IM:data name=\"UserName\" value=\"anna\" />", xml);
            Assert.Contains("<log4IM:data name=\"app\" value=\"app.exe\" />", xml);
            // The user name appears as a log4IM data element, not under the log4net prefix.
            Assert.DoesNotContain("log4net:UserName", xml);
            Assert.Contains("<log4IM:throwable>boom</log4IM:throwable>", xml);
            Assert.Contains("<log4IM:locationInfo", xml);
        }
    }
}
