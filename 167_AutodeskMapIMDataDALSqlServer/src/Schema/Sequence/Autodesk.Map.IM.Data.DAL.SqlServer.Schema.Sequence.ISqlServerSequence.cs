using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Schema.Sequence
{
    /// <summary>
    /// CRUD operations for SqlServer database sequences.
    /// </summary>
    internal interface ISqlServerSequence
    {
        /// <summary>
        /// Creates a new sequence.
        /// </summary>
        /// <param name="name">Name of the sequence.</param>
        /// <param name="value">Start value.</param>
        void CreateSequence(string name, long value);

        /// <summary>
        /// Drops the specified sequence.
        /// </summary>
        /// <param name="name">Name of the sequence.</param>
        void DropSequence(string name);

        /// <summary>
        /// Checks whether a sequence exists or not.
        /// </summary>
        /// <param name="name">Name of the sequence.</param>
        /// <returns>Returns true if the sequence exists.</returns>
        bool ExistsSequence(string name);

        /// <summary>
        /// Retrieves a collection of sequence names.
        /// </summary>
        /// <returns>Collection of sequence names.</returns>
        ICollection<string> GetSequenceNames();

        /// <summary>
        /// Gets the sequence value and increments afterwards.
        /// </summary>
        /// <param name="name">Name of the sequence.</param>
        /// <returns>The sequence value.</returns>
        long GetSequenceValueAndIncrement(string name);

        /// <summary>
        /// Advances sequence to the next sequence and then allocates a block of sequence values.
        /// </summary>
        /// <param name="name">Name of the sequence.</param>
        /// <param name="amount">Number of sequence values in the block.</param>
        /// <returns>The first sequence value in the block.</returns>
        long GetSequenceValueAndIncrement(string name, int amount);

        /// <summary>
        /// Sets the sequence value to the specific state.
        /// </summary>
        /// <param name="name">Name of the sequence.</param>
        /// <param name="minValue">Start value.</param>
        void ResetSequence(string name, long minValue);
    }
}
