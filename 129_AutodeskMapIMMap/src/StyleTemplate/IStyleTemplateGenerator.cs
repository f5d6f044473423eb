using System;

namespace Autodesk.Map.IM.Map.StyleTemplate
{
    /// <summary>
    /// Interface for style template generators.
    /// </summary>
    public interface IGenerator : IDisposable
    {
        /// <summary>
        /// Starts the generation operation.
        /// </summary>
        /// <returns>Handle to wait for the completion of the generator.</returns>
        IGeneratorWaitHandle Start();

        /// <summary>
        /// The class that will receive reports about the progress of the generator.
        /// </summary>
        /// <value>The generator report.</value>
        /// <remarks>To clear the reference to an IGeneratorReport that is no longer needed, set the value to null.</remarks>
        IGeneratorReport Report { get; set; }
    }

    /// <summary>
    /// Interface to wait for a generator's event.
    /// </summary>
    public interface IGeneratorWaitHandle
    {
        /// <summary>
        /// Gets a value indicating whether this instance is completed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is completed; otherwise, <c>false</c>.
        /// </value>
        bool IsCompleted { get; }

        /// <summary>
        /// Occurs when the publisher of this wait handle has completed it's task.
        /// </summary>        
        /// <remarks>
        /// Check <see cref="GeneratorCompletedEventArgs.Result"/> to see whether 
        /// the publisher succeeded or failed.
        /// </remarks>
        event EventHandler<GeneratorCompletedEventArgs> Completed;
    }

    /// <summary>
    /// To receive reports from a IGenerator instance.
    /// </summary>
    public interface IGeneratorReport
    {
        /// <summary>
        /// Called when a report message is written.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="percent">Percentage of completion.</param>
        void WriteMessage(string message, int percent);
    }
}
