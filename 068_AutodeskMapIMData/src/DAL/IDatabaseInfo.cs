namespace Autodesk.Map.IM.Data.DAL
{
    using JetBrains.Annotations;

    using Provider;

    using System.Collections.Generic;

    /// <summary>
    /// Database information retrieval methods.
    /// </summary>
    public interface IDatabaseInfo
    {
        /// <summary>
        /// Raw method for retrieving a list of open connections. This exists to aid the server alias interfaces. The return type of this method is not committed to and may change in future releases.
        /// </summary>
        /// <param name="identifier">
        /// The connection identifier to the user to be checked.
        /// </param>
        /// <returns>
        /// A list of TBSYS users that are multiply connected with the specified ConnectionIdentifier.
        /// </returns>
        [NotNull]
        ICollection<string> ReadOpenConnections([NotNull] ConnectionIdentifier identifier);

        /// <summary>
        /// Checks whether a user exists in database.
        /// </summary>
        /// <param name="userIdentifier">
        /// ConnectionIdentifier object containing information about the TB3 User to be checked.
        /// </param>
        /// <returns>
        /// A boolean value indicating if the user exists in database or not.
        /// </returns>
        bool UserExists(ConnectionIdentifier userIdentifier);

        /// <summary>
        /// Returns predefined installed Coordinate Systems
        /// </summary>
        IEnumerable<CoordinateSystemDetails> ValidCoordinateSystems { get; }

        /// <summary>
        /// This method returns the maximal allowed size of a DataType in bytes.
        /// </summary>
        /// <remarks>
        /// For Text based attributes the returned values reflect the length in characters.
        /// </remarks>
        /// <param name="dataType">Datatype Enum which specifies the datatype.</param>
        /// <returns>The maximal allowed size of the data type.</returns>
        long MaxAllowedSizeInBytes(DataType dataType);


        /// <summary>
        /// This method retrieves the database version. If an exception occurs during execution of the query, a <see cref="TBException"/> is thrown.
        /// </summary>
        IDatabaseVersion GetDatabaseVersion();

        /// <summary>
        /// This method retrieves the database version. If an exception occurs during execution of the query, a <see cref="TBException"/> is thrown.
        /// </summary>
        IDatabaseVersion GetDatabaseVersion(System.Func<string, System.Collections.Generic.IEnumerable<object[]>> executeQuery);
    }
}
