namespace Autodesk.Map.IM.Security.Events;

/// <summary>
/// Event arguments for the Status event
/// </summary>
public class StatusEventArgs : System.EventArgs
{
    /// <summary>
    /// Starts empty rather than null, so a handler can read Message before any text is set.
    /// </summary>
    string _message = "";

    /// <summary>
    /// No range check against MaximumValue; a consumer computing a percentage must handle a zero
    /// maximum.
    /// </summary>
    int _currentValue;

    int _maximumValue;

    /// <summary>
    /// Status message
    /// </summary>
    public string Message
    {
        get { return _message; }
        set { _message = value; }
    }

    /// <summary>
    /// Current value
    /// </summary>
    public int CurrentValue
    {
        get { return _currentValue; }
        set { _currentValue = value; }
    }

    /// <summary>
    /// Maximum value
    /// </summary>
    public int MaximumValue
    {
        get { return _maximumValue; }
        set { _maximumValue = value; }
    }
}

/// <summary>
/// Event arguments for the guestuser event
/// </summary>
public class GuestUserEventArgs : System.EventArgs
{
    /// <summary>
    /// The constructor overwrites these defaults, so a null argument leaves the property null.
    /// </summary>
    readonly string _GuestUsername = "";

    readonly string _Password = "";

    /// <summary>
    /// Holds the reference handed in; handlers see the caller's instance, not a copy.
    /// </summary>
    readonly Security _Security;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="security">Security</param>
    /// <param name="guestUsername">Guest username</param>
    /// <param name="password">Password</param>
    public GuestUserEventArgs(Security security, string guestUsername, string password)
    {
        _Security = security;
        _GuestUsername = guestUsername;
        _Password = password;
    }

    /// <summary>
    /// Guest username
    /// </summary>
    public string GuestUsername
    {
        get { return _GuestUsername;}
    }

    /// <summary>
    /// Password
    /// </summary>
    public string Password
    {
        get { return _Password; }
    }

    /// <summary>
    /// Security
    /// </summary>
    public Security Security
    {
        get { return _Security; }
    }
}
