/*
 * Checks that EventRapper.Run calls the stored handler with exactly the stored sender and
 * EventArgs instance, and that it clears the static Server.ActiveInteractionRunning flag.
 */
using System;
using Autodesk.Map.IM.Forms.Web;
using Xunit;

namespace Autodesk.Map.IM.Forms.Tests
{
    public class EventRapperTests
    {
        [Fact]
        public void RunCallsTheStoredHandlerAndEndsTheInteraction()
        {
            object seenSender = null;
            EventArgs seenArgs = null;
            var args = new EventArgs();
            var rapper = new EventRapper
            {
                Sender = "sender",
                e = args,
                EventHandler = new EventHandler((s, e) => { seenSender = s; seenArgs = e; })
            };
            // The flag is set beforehand so the last assertion shows that Run itself cleared it.
            Server.ActiveInteractionRunning = true;

            rapper.Run();

            Assert.Equal("sender", seenSender);
            Assert.Same(args, seenArgs);
            Assert.False(Server.ActiveInteractionRunning);
        }
    }
}
