/*
 * Enabled from construction; executing it always throws NotSupportedException and leaves the
 * exception to the caller.
 */
using System;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    internal class DbgCrashNowCommand : ACommand
    {
        public DbgCrashNowCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            this.Enabled = true;
        }

        public override void DoExecute()
        {
            throw new NotSupportedException();
        }
    }
}
