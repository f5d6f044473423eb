/*
 * Starts the given stopwatch when constructed and stops it on Dispose, so a using block times its
 * body; elapsed time accumulates across repeated uses of one stopwatch.
 */
using System;
using System.Diagnostics;

namespace Autodesk.Connectivity.Extensibility.Framework
{
    internal class StopwatchStartAndStop : IDisposable
    {
        public StopwatchStartAndStop(Stopwatch stopWatch)
        {
            Stopwatch = stopWatch;
            Stopwatch.Start();
        }

        public Stopwatch Stopwatch { get; set; }

        void IDisposable.Dispose()
        {
            if (this.Stopwatch != null)
            {
                this.Stopwatch.Stop();
            }
        }
    }
}
