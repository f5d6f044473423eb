using System;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Converter;

/// <summary>
///     Abstract class representing a general Conversion Conflict.
/// </summary>
public abstract class AbstractConversionConflict
{
    /// <summary>
    /// Set once by the constructor and never reassigned here, so every conflict stays bound to the
    /// connection it was created with.
    /// </summary>
    private Connection connection;

    /// <summary>
    ///     Stores if the conflict has been solved.
    /// </summary>
    protected bool isResolved;

    /// <summary>
    ///     Holds the connection object to the Data Provider.
    /// </summary>
    public Connection Connection => connection;

    /// <summary>
    ///     Flag which returns if the message related to this conflict should be displayed to the user.
    /// </summary>
    public virtual bool ShowMessage => !isResolved;

    /// <summary>
    ///     Holds the message, which describes the conflict.
    /// </summary>
    public abstract string Message { get; }

    /// <summary>
    ///     Returns if the conflict has been solved. Default is false.
    /// </summary>
    public bool Resolved => isResolved;

    /// <summary>
    ///     Default Constructor for AbstractConversionConflict with one default parameter.
    ///     sets the connection the this conflict.
    /// </summary>
    /// <param name="connection">The connection object.</param>
    public AbstractConversionConflict(Connection connection)
    {
        // Rejecting null here means Connection never returns null for any conflict.
        if (connection == null) throw new ArgumentNullException("connection");

        this.connection = connection;
        // Every conflict starts open, so ShowMessage is true until a subclass sets isResolved.
        isResolved = false;
    }
}
